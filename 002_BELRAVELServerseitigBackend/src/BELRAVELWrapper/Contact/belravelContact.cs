using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

// Notwendig um das .NET Framework in COM Portieren zu können
using System.Runtime.InteropServices;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    [DataContract(IsReference = true)]
    public class belravelContact
    {
        public event ObjectChangedEventHandler ObjectChanged;

        [DataMember(Name = "ParentAddress")]
        public belravelAddress ParentAddress { get; set; }

        public belravelAddress Parent
        {
            get { return ParentAddress; }
            set { ParentAddress = value; }
        }

        public belravelContact()
        {
            ContactHashID = Encryption.GetHash(DateTime.Now.ToString("yyyyMMddHHmmssffff"), Encryption.HashType.Md5);
            Type = belravelContactTypes.None;
            Title = "";
            Firstname = "";
            Lastname = "";
            DatabaseID = 0;
            Context.State = belravelObjectStates.Added;
        }

        public belravelContact(belravelContactTypes Type)
            : this()
        {
            this.Type = Type;
        }

        public void Delete()
        {
            ParentAddress.RemoveContact(this);
        }

        public belravelContact Clone()
        {
            belravelContact newcontact = new belravelContact(Type);
            newcontact.Context = Context.Clone();
            newcontact.Title = Title;
            newcontact.Firstname = Firstname;
            newcontact.Lastname = Lastname;
            newcontact.DatabaseID = DatabaseID;
            newcontact.ContactHashID = ContactHashID;
            newcontact.ProcessFlowID = ProcessFlowID;
            foreach (belravelCommunication c in Communications)
            {
                newcontact.AddCommunication(c.Clone());
            }
            return newcontact;
        }

        [DataMember(Name = "Type")]
        private belravelContactTypes _Type;
        private BindingList<belravelElementHistory> _TypeHistory;
        public BindingList<belravelElementHistory> TypeHistory
        {
            get
            {
                if (_TypeHistory == null)
                {
                    _TypeHistory = new BindingList<belravelElementHistory>();
                }
                return _TypeHistory;
            }
        }

        public belravelContactTypes Type
        {
            get { return _Type; }
            set
            {
                if (_Type != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        TypeHistory.Add(new belravelElementHistory(_Type));
                    }
                    OnTypeChanged(new PropertyChangedEventArgs(_Type, value, this));
                    _Type = value;
                }
            }
        }

        protected void OnTypeChanged(PropertyChangedEventArgs e)
        {
            if (TypeChanged != null)
            {
                TypeChanged(this, e);
            }
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }

        public event PropertyChangedEventHandler TypeChanged;

        [DataMember(Name = "ContactHashID")]
        private string _ContactHashID;
        private BindingList<belravelElementHistory> _ContactHashIDHistory;
        public BindingList<belravelElementHistory> ContactHashIDHistory
        {
            get
            {
                if (_ContactHashIDHistory == null)
                {
                    _ContactHashIDHistory = new BindingList<belravelElementHistory>();
                }
                return _ContactHashIDHistory;
            }
        }
        public string ContactHashID
        {
            get { return _ContactHashID; }
            set
            {
                if (_ContactHashID != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        ContactHashIDHistory.Add(new belravelElementHistory(_ContactHashID));
                    }
                    OnContactHashIDChanged(new PropertyChangedEventArgs(_ContactHashID, value, this));
                    _ContactHashID = value;
                }
            }
        }

        protected void OnContactHashIDChanged(PropertyChangedEventArgs e)
        {
            if (ContactHashIDChanged != null)
            {
                ContactHashIDChanged(this, e);
            }
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler ContactHashIDChanged;

        [DataMember(Name = "Title")]
        private string _Title;
        private BindingList<belravelElementHistory> _TitleHistory;
        public BindingList<belravelElementHistory> TitleHistory
        {
            get
            {
                if (_TitleHistory == null)
                {
                    _TitleHistory = new BindingList<belravelElementHistory>();
                }
                return _TitleHistory;
            }
        }
        public string Title
        {
            get { return _Title; }
            set
            {
                if (_Title != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        TitleHistory.Add(new belravelElementHistory(_Title));
                    }
                    OnTitleChanged(new PropertyChangedEventArgs(_Title, value, this));
                    _Title = value;
                }
            }
        }

        protected void OnTitleChanged(PropertyChangedEventArgs e)
        {
            if (TitleChanged != null)
            {
                TitleChanged(this, e);
            }
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }

        public event PropertyChangedEventHandler TitleChanged;

        [DataMember(Name = "Firstname")]
        private string _Firstname;
        private BindingList<belravelElementHistory> _FirstnameHistory;
        public BindingList<belravelElementHistory> FirstnameHistory
        {
            get
            {
                if (_FirstnameHistory == null)
                {
                    _FirstnameHistory = new BindingList<belravelElementHistory>();
                }
                return _FirstnameHistory;
            }
        }
        public string Firstname
        {
            get { return _Firstname; }
            set
            {
                if (_Firstname != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        FirstnameHistory.Add(new belravelElementHistory(_Firstname));
                    }
                    OnFirstnameChanged(new PropertyChangedEventArgs(_Firstname, value, this));
                    _Firstname = value;
                }
            }
        }

        protected void OnFirstnameChanged(PropertyChangedEventArgs e)
        {
            if (FirstnameChanged != null)
            {
                FirstnameChanged(this, e);
            }
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }

        public event PropertyChangedEventHandler FirstnameChanged;

        [DataMember(Name = "Lastname")]
        private string _Lastname;
        private BindingList<belravelElementHistory> _LastnameHistory;
        public BindingList<belravelElementHistory> LastnameHistory
        {
            get
            {
                if (_LastnameHistory == null)
                {
                    _LastnameHistory = new BindingList<belravelElementHistory>();
                }
                return _LastnameHistory;
            }
        }
        public string Lastname
        {
            get { return _Lastname; }
            set
            {
                if (_Lastname != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        LastnameHistory.Add(new belravelElementHistory(_Lastname));
                    }
                    OnLastnameChanged(new PropertyChangedEventArgs(_Lastname, value, this));
                    _Lastname = value;
                }
            }
        }

        protected void OnLastnameChanged(PropertyChangedEventArgs e)
        {
            if (LastnameChanged != null)
            {
                LastnameChanged(this, e);
            }
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }

        public event PropertyChangedEventHandler LastnameChanged;

        private string _PrintTitle;
        private BindingList<belravelElementHistory> _PrintTitleHistory;
        public BindingList<belravelElementHistory> PrintTitleHistory
        {
            get
            {
                if (_PrintTitleHistory == null)
                {
                    _PrintTitleHistory = new BindingList<belravelElementHistory>();
                }
                return _PrintTitleHistory;
            }
        }

        public string PrintTitle
        {
            get { return _PrintTitle; }
            set
            {
                if (_PrintTitle != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        PrintTitleHistory.Add(new belravelElementHistory(_PrintTitle));
                    }
                    OnPrintTitleChanged(new PropertyChangedEventArgs(_PrintTitle, value, this));
                    _PrintTitle = value;
                }
            }
        }

        protected void OnPrintTitleChanged(PropertyChangedEventArgs e)
        {
            if (PrintTitleChanged != null)
            {
                PrintTitleChanged(this, e);
            }
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }

        public event PropertyChangedEventHandler PrintTitleChanged;


        public int DatabaseID { get; set; }

        [DataMember(Name = "ProcessFlowID")]
        public int ProcessFlowID { get; set; }

        [DataMember]
        public int ProcessFlowAddressId { get; set; }

        [DataMember(Name = "Context")]
        private belravelObjectContext _Context;
        public belravelObjectContext Context
        {
            get
            {
                if (_Context == null)
                {
                    _Context = new belravelObjectContext();
                }
                return _Context;
            }
            private set
            {
                _Context = value;
            }
        }

        [DataMember(Name = "Communications")]
        private BindingList<belravelCommunication> _Communications;
        public BindingList<belravelCommunication> Communications
        {
            get
            {
                if (_Communications == null)
                {
                    ClearCommunications();
                }
                return _Communications;
            }
        }

        public System.Collections.ArrayList CommunicationsCOM
        {
            get
            {
                System.Collections.ArrayList arr = new System.Collections.ArrayList();
                arr.AddRange(Communications);
                return arr;
            }
        }

        public belravelCommunication AddCommunication(belravelCommunication Communication)
        {
            Communication.Parent = this;
            Communications.Add(Communication);
            return Communication;
        }

        public BindingList<belravelCommunication> AddCommunications(IEnumerable<belravelCommunication> Communications)
        {
            foreach (belravelCommunication com in Communications)
            {
                com.Parent = this;
            }
            this.Communications.AddRange(Communications);
            return this.Communications;
        }

        public belravelCommunication AddCommunication()
        {
            return AddCommunication(new belravelCommunication());
        }

        public belravelCommunication RemoveCommunication(belravelCommunication Communication)
        {
            Communication.Parent = null;
            Communications.Remove(Communication);
            return Communication;
        }

        public BindingList<belravelCommunication> SetCommunications(BindingList<belravelCommunication> Communications)
        {
            foreach (belravelCommunication com in Communications)
            {
                com.Parent = this;
            }
            this._Communications = Communications;
            return this.Communications;
        }

        public BindingList<belravelCommunication> ClearCommunications()
        {
            this._Communications = new BindingList<belravelCommunication>();
            return _Communications;
        }

        public belravelCommunication AddCommunication(belravelComTypes Type, string Value)
        {
            belravelCommunication newCom = new belravelCommunication(Type, Value);
            return AddCommunication(newCom);
        }

        public string GetDescription()
        {
            belravelContact cont = this;
            string desc = "";
            desc += "[Type]: [" + Enum.GetName(typeof(belravelContactTypes), cont.Type) + "]\r\n";
            if (!string.IsNullOrEmpty(cont.Title))
            {
                desc += "[Title]: " + cont.Title + "\r\n";
            }
            if (!string.IsNullOrEmpty(cont.Firstname))
            {
                desc += "[Firstname]: " + cont.Firstname + "\r\n";
            }
            if (!string.IsNullOrEmpty(cont.Lastname))
            {
                desc += "[Lastname]: " + cont.Lastname + "\r\n";
            }
            foreach (belravelCommunication com in cont.Communications)
            {
                if (!string.IsNullOrEmpty(com.Value))
                {
                    switch (com.Type)
                    {
                        case belravelComTypes.EMA:
                            desc += "[Email]: " + com.Value + "\r\n";
                            break;
                        case belravelComTypes.FAX:
                            desc += "[Fax]: " + com.Value + "\r\n";
                            break;
                        case belravelComTypes.MOB:
                            desc += "[Mobile]: " + com.Value + "\r\n";
                            break;
                        case belravelComTypes.TEL:
                            desc += "[Phone]: " + com.Value + "\r\n";
                            break;
                        default:
                            //nothing to do here
                            break;
                    }
                }
            }
            return desc;
        }

        public string GetName()
        {
            string result = "";
            if (!string.IsNullOrEmpty(this.Lastname))
            {
                result = result + this.Lastname;
            }
            if (!string.IsNullOrEmpty(this.Firstname))
            {
                if (!string.IsNullOrEmpty(this.Lastname))
                {
                    result = result + ", ";
                }
                result = result + this.Firstname;
            }
            if (!string.IsNullOrEmpty(this.Title))
            {
                result = result + " ( " + this.Title + ")";
            }
            return result;
        }
    }
}

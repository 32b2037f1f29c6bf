using System;
using System.Collections.Generic;
using System.ComponentModel;
using NLog;
using System.Data.SqlTypes;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using Torrilix.Utilities;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true), DataContract(IsReference = true)]
    public class belravelContact
    {

        // EventHandler --------------------------------------------------------------------------------------------------

        public event ObjectChangedEventHandler ObjectChanged;

        // Properties ----------------------------------------------------------------------------------------------------
        #region - Properties -


        [DataMember(Name = "ParentAddress")]
        public belravelAddress ParentAddress { get; set; }
        public belravelAddress Parent
        {
            get { return ParentAddress; }
            set { this.ParentAddress = value; }
        }

        // Attributes ----------------------------------------------------------------------------------------------------

        [DataMember(Name = "Type")]
        private belravelContactTypes _Type;

        private BindingList<belravelElementHistory> _TypeHistory;
        public event PropertyChangedEventHandler TypeChanged;
        public belravelContact() 
        {
            ContactHashID = Encryption.GetHash(DateTime.Now.ToString("yyyyMMddHHmmssffff"), Encryption.HashType.MD5);
            this.Type =  belravelContactTypes.None;
            this.Title = "";
            this.Firstname = ""; 
            this.Lastname = "";
            this.DatabaseID = 0;
            this.Context.State = belravelObjectStates.Added;
        }
        public belravelContact(belravelContactTypes Type)
            :this()
        {
            this.Type = Type;
        }
        public void Delete()
        {
            this.ParentAddress.RemoveContact(this);
        }
        public belravelContact Clone()
        {
            belravelContact contact = new belravelContact(Type);
            contact.Context = this.Context.Clone();
            contact.Title = this.Title;
            contact.Firstname = this.Firstname;
            contact.Lastname = this.Lastname;
            contact.DatabaseID = this.DatabaseID;
            contact.ContactHashID = this.ContactHashID;
            contact.ProcessFlowID = this.ProcessFlowID;
            foreach (belravelCommunication com in Communications)
            {
                contact.AddCommunication(com.Clone());
            }
            return contact;
        }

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
            get
            {
                return _Type;
            }
            set
            {
                if (_Type != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        TypeHistory.Add(new belravelElementHistory(_Type));
                    }
                    OnTypeChanged(new PropertyChangedEventArgs(this._Type, value, this));
                    _Type = value;
                }
            }
        }

        protected void OnTypeChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = this.TypeChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
            ObjectChangedEventHandler objectChanged = this.ObjectChanged;
            if (objectChanged != null)
            {
                objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }



        [DataMember(Name = "ContactHashID")]
        private string _ContactHashID;

        private BindingList<belravelElementHistory> _ContactHashIDHistory;
        public event PropertyChangedEventHandler ContactHashIDChanged;
       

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
            get
            {
                return _ContactHashID;
            }
            set
            {
                if (_ContactHashID != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        ContactHashIDHistory.Add(new belravelElementHistory(_ContactHashID));
                    }
                    OnContactHashIDChanged(new PropertyChangedEventArgs(this._ContactHashID, value, this));
                    _ContactHashID = value;
                }
            }
        }

        protected void OnContactHashIDChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = this.ContactHashIDChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
            ObjectChangedEventHandler objectChanged = this.ObjectChanged;
            if (objectChanged != null)
            {
                objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }



        [DataMember(Name = "Title")]
        private string _Title;

        private BindingList<belravelElementHistory> _TitleHistory;
        public event PropertyChangedEventHandler TitleChanged;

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
            get
            {
                return _Title;
            }
            set
            {
                if (_Title != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        TitleHistory.Add(new belravelElementHistory(_Title));
                    }
                    OnTitleChanged(new PropertyChangedEventArgs(this._Title, value, this));
                    _Title = value;
                }
            }
        }

        protected void OnTitleChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = this.TitleChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
            ObjectChangedEventHandler objectChanged = this.ObjectChanged;
            if (objectChanged != null)
            {
                objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }



        [DataMember(Name = "Firstname")]
        private string _Firstname;

        private BindingList<belravelElementHistory> _FirstnameHistory;
        public event PropertyChangedEventHandler FirstnameChanged;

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
            get
            {
                return _Firstname;
            }
            set
            {
                if (_Firstname != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        FirstnameHistory.Add(new belravelElementHistory(_Firstname));
                    }
                    OnFirstnameChanged(new PropertyChangedEventArgs(this._Firstname, value, this));
                    _Firstname = value;
                }
            }
        }

        protected void OnFirstnameChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = this.FirstnameChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
            ObjectChangedEventHandler objectChanged = this.ObjectChanged;
            if (objectChanged != null)
            {
                objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }



        [DataMember(Name = "Lastname")]
        private string _Lastname;

        private BindingList<belravelElementHistory> _LastnameHistory;
        public event PropertyChangedEventHandler LastnameChanged;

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
            get
            {
                return _Lastname;
            }
            set
            {
                if (_Lastname != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        LastnameHistory.Add(new belravelElementHistory(_Lastname));
                    }
                    OnLastnameChanged(new PropertyChangedEventArgs(this._Lastname, value, this));
                    _Lastname = value;
                }
            }
        }

        protected void OnLastnameChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = this.LastnameChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
            ObjectChangedEventHandler objectChanged = this.ObjectChanged;
            if (objectChanged != null)
            {
                objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }



        [DataMember(Name = "ProcessFlowID")]
        public int ProcessFlowID { get; set; }

        [DataMember]
        public int ProcessFlowAddressId { get; set; }

        [DataMember]
        public belravelPrintingContact ProcessFlowPrintingContact { get; set; }

        // Get/Set

        public int DatabaseID { get; set; }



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

                return this._Context;
            }
            private set { this._Context = value; }
        }

        [DataMember(Name = "Communications")]
        private BindingList<belravelCommunication> _Communications;

        #endregion
        // Properties ----------------------------------------------------------------------------------------------------
        #region - Properties -

        public BindingList<belravelCommunication> Communications
        {
            get
            {
                if (this._Communications == null)
                {
                    ClearCommunications();
                }
                return this._Communications;
            }
        }





        public System.Collections.ArrayList CommunicationsCOM
        {
            get
            {
                System.Collections.ArrayList temp = new System.Collections.ArrayList();
                temp.AddRange(Communications);
                return temp;
            }
        }

        // Methods -------------------------------------------------------------------------------------------------------
        #region - Methods -

        public belravelCommunication AddCommunication(belravelCommunication Communication)
        {
            Communication.Parent = this;
            this.Communications.Add(Communication);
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
            return this.AddCommunication(new belravelCommunication());
        }
        public belravelCommunication RemoveCommunication(belravelCommunication Communication)
        {
            Communication.Parent = null;
            this.Communications.Remove(Communication);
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
            return this._Communications;
        }
        public belravelCommunication AddCommunication(belravelComTypes Type, string Value)
        {
            belravelCommunication com = new belravelCommunication(Type, Value);
            return AddCommunication(com);
        }

        public string GetDescription()
        {
            belravelContact c = this;
            string retval = "";
            retval += "[Type]: [" + Enum.GetName(typeof(belravelContactTypes), c.Type) + "]\r\n";
            if (!string.IsNullOrEmpty(c.Title))
            {
                retval += "[Title]: " + c.Title + "\r\n";
            }
            if (!string.IsNullOrEmpty(c.Firstname))
            {
                retval += "[Firstname]: " + c.Firstname + "\r\n";
            }
            if (!string.IsNullOrEmpty(c.Lastname))
            {
                retval += "[Lastname]: " + c.Lastname + "\r\n";
            }
            foreach (belravelCommunication com in c.Communications)
            {
                if (!string.IsNullOrEmpty(com.Value))
                {
                    switch (com.Type)
                    {
                        case belravelComTypes.EMA:
                            {
                                retval += "[Email]: " + com.Value + "\r\n";
                                break;
                            }
                        case belravelComTypes.FAX:
                            {
                                retval += "[Fax]: " + com.Value + "\r\n";
                                break;
                            }
                        case belravelComTypes.MOB:
                            {
                                retval += "[Mobile]: " + com.Value + "\r\n";
                                break;
                            }
                        case belravelComTypes.TEL:
                            {
                                retval += "[Phone]: " + com.Value + "\r\n";
                                break;
                            }
                    }
                }
            }
            return retval;
        }

        public string GetName()
        {
            string retval = "";
            if (!string.IsNullOrEmpty(this.Lastname))
            {
                retval += this.Lastname;
            }
            if (!string.IsNullOrEmpty(this.Firstname))
            {
                if (!string.IsNullOrEmpty(this.Lastname))
                {
                    retval += ", ";
                }
                retval += this.Firstname;
            }
            if (!string.IsNullOrEmpty(this.Title))
            {
                retval += " ( " + this.Title + ")";
            }
            return retval;
        }

        #endregion
        #endregion
    }


    [ComVisible(true), DataContract(IsReference = true)]
    public class belravelCommunication
    {

        // EventHandler --------------------------------------------------------------------------------------------------

        public event ObjectChangedEventHandler ObjectChanged;

        // Properties ----------------------------------------------------------------------------------------------------
        #region - Properties -

        [DataMember(Name = "ParentContact")]
        public belravelContact ParentContact { get; set; }
        public belravelContact Parent
        {
            get { return ParentContact; }
            set { this.ParentContact = value; }
        }

        // Attributes ----------------------------------------------------------------------------------------------------

        [DataMember(Name = "Type")]
        private belravelComTypes _Type;

        private BindingList<belravelElementHistory> _TypeHistory;
        public event PropertyChangedEventHandler TypeChanged;
        public belravelCommunication()
        { }
        public belravelCommunication(belravelComTypes Type, string Value)
        {
            this.Type = Type;
            this.Value = Value;
        }
        public void Delete()
        {
            this.ParentContact.RemoveCommunication(this);
        }
        public belravelCommunication Clone()
        {
            belravelCommunication com= new belravelCommunication();
            com.Context = this.Context.Clone();
            com.DatabaseID = this.DatabaseID;
            com.Type = this.Type;
            com.Value = this.Value;
            return com;
        }

        public string GetDescription()
        {
            return "[" + Enum.GetName(typeof(belravelComTypes), Type) + "]: " + Value;
        }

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

        public belravelComTypes Type
        {
            get
            {
                return _Type;
            }
            set
            {
                if (_Type != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        TypeHistory.Add(new belravelElementHistory(_Type));
                    }
                    OnTypeChanged(new PropertyChangedEventArgs(this._Type, value, this));
                    _Type = value;
                }
            }
        }

        protected void OnTypeChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = this.TypeChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
            ObjectChangedEventHandler objectChanged = this.ObjectChanged;
            if (objectChanged != null)
            {
                objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }



        [DataMember(Name = "Value")]
        private string _Value;

        private BindingList<belravelElementHistory> _ValueHistory;
        public event PropertyChangedEventHandler ValueChanged;

        public BindingList<belravelElementHistory> ValueHistory
        {
            get
            {
                if (_ValueHistory == null)
                {
                    _ValueHistory = new BindingList<belravelElementHistory>();
                }
                return _ValueHistory;
            }

        }

        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                if (_Value != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        ValueHistory.Add(new belravelElementHistory(_Value));
                    }
                    OnValueChanged(new PropertyChangedEventArgs(this._Value, value, this));
                    _Value = value;
                }
            }
        }

        protected void OnValueChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = this.ValueChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
            ObjectChangedEventHandler objectChanged = this.ObjectChanged;
            if (objectChanged != null)
            {
                objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }


        // Get/Set

        public int DatabaseID { get; set; }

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

                return this._Context;
            }
            private set { this._Context = value; }
        }
        #endregion
    }



}

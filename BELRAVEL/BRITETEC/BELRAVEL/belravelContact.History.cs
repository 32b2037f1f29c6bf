/*
 * Holds the part of a contact that tracks its fields' history and change events and manages its
 * communications. The type, hash ID, title, first name, last name and print title each have a
 * history list that is created on first use, plus a change event whose raiser also fires the
 * shared ObjectChanged event. The PrintTitle setter records the old value and marks the context
 * Modified, but only when the context is still Unchanged, then notifies and stores the new value.
 * Each communication's Parent points back at this contact. Clone copies the fields, the context
 * and the communications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

// Notwendig um das .NET Framework in COM Portieren zu können
using System.Runtime.InteropServices;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    public partial class belravelContact
    {
        /// <summary>
        /// Raised by every On...Changed method here after its property-specific event, carrying the
        /// belravelObject taken from that event's arguments.
        /// </summary>
        public event ObjectChangedEventHandler ObjectChanged;

        [DataMember(Name = "ParentAddress")]
        public belravelAddress ParentAddress { get; set; }

        /// <summary>
        /// Alias for ParentAddress: reads and writes the same value, so only ParentAddress carries
        /// the DataMember attribute.
        /// </summary>
        public belravelAddress Parent
        {
            get { return ParentAddress; }
            set { ParentAddress = value; }
        }



        /// <summary>
        /// Asks the parent address to remove this contact, so ParentAddress must be set before
        /// calling.
        /// </summary>
        public void Delete()
        {
            ParentAddress.RemoveContact(this);
        }

        /// <summary>
        /// Type goes through the constructor and the scalar fields through their properties.
        /// Context is assigned after those setters, so the clone ends with a copy of the source's
        /// context whatever the setters did to the fresh one. Communications are cloned one by one
        /// and added through AddCommunication, so each copy's Parent is the new contact.
        /// </summary>
        public belravelContact Clone()
        {
            belravelContact newcontact = new belravelContact(Type);
            newcontact.Title = Title;
            newcontact.Firstname = Firstname;
            newcontact.Lastname = Lastname;
            newcontact.PrintTitle = PrintTitle;
            newcontact.DatabaseID = DatabaseID;
            newcontact.ContactHashID = ContactHashID;
            newcontact.ProcessFlowID = ProcessFlowID;
            newcontact.ProcessFlowAddressId = ProcessFlowAddressId;
            newcontact.Context = Context.Clone();
            foreach (belravelCommunication c in Communications)
            {
                newcontact.AddCommunication(c.Clone());
            }
            return newcontact;
        }

        [DataMember(Name = "Type")]
        private belravelContactTypes _Type;
        /// <summary>
        /// Created lazily so the getter never returns null. The other history lists follow the same
        /// pattern.
        /// </summary>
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


        /// <summary>
        /// The property event fires before ObjectChanged. The null checks skip events with no
        /// subscribers.
        /// </summary>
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

        /// <summary>
        /// Unlike the neighbouring backing fields, this one carries no DataMember attribute.
        /// </summary>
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
                // Assigning the current value does nothing. Example: "Dr." to "Prof." while the
                // context is Unchanged sets the state to Modified and adds "Dr." to the history. A
                // later change while Modified only raises the event, so the history holds the
                // value from before the first change.
                if (_PrintTitle != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        PrintTitleHistory.Add(new belravelElementHistory(_PrintTitle));
                    }
                    // Raised before the field is updated, so handlers reading PrintTitle still see
                    // the old value. The arguments carry both the old and the new value.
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

        [DataMember(Name = "Communications")]
        private BindingList<belravelCommunication> _Communications;

        /// <summary>
        /// Builds a new ArrayList snapshot for COM callers on each read. Adding to or removing from
        /// it does not change Communications.
        /// </summary>
        public System.Collections.ArrayList CommunicationsCOM
        {
            get
            {
                System.Collections.ArrayList arr = new System.Collections.ArrayList();
                arr.AddRange(Communications);
                return arr;
            }
        }

        /// <summary>
        /// Parent is set before the add, so handlers of the list's ListChanged event already see
        /// the back reference. Returns the same instance so callers can keep configuring it.
        /// </summary>
        public belravelCommunication AddCommunication(belravelCommunication Communication)
        {
            Communication.Parent = this;
            Communications.Add(Communication);
            return Communication;
        }

        /// <summary>
        /// The parameter shadows the property, hence this.Communications. Every item gets its
        /// Parent first, then all are appended, and the contact's own list is returned.
        /// </summary>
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

        /// <summary>
        /// The Parent link is cleared even if the item is not in the list. In that case Remove just
        /// returns false.
        /// </summary>
        public belravelCommunication RemoveCommunication(belravelCommunication Communication)
        {
            Communication.Parent = null;
            Communications.Remove(Communication);
            return Communication;
        }

        /// <summary>
        /// Adopts the caller's list instance itself rather than a copy, so later changes to that
        /// list show up in this contact.
        /// </summary>
        public BindingList<belravelCommunication> SetCommunications(BindingList<belravelCommunication> Communications)
        {
            foreach (belravelCommunication com in Communications)
            {
                com.Parent = this;
            }
            this._Communications = Communications;
            return this.Communications;
        }

        /// <summary>
        /// Replaces the backing list with a new empty one instead of clearing it. Anyone holding
        /// the previous list still sees its items, whose Parent is left unchanged.
        /// </summary>
        public BindingList<belravelCommunication> ClearCommunications()
        {
            this._Communications = new BindingList<belravelCommunication>();
            return _Communications;
        }

        /// <summary>
        /// Convenience overload that builds the communication from a type and value and attaches it
        /// like any other.
        /// </summary>
        public belravelCommunication AddCommunication(belravelComTypes Type, string Value)
        {
            return AddCommunication(new belravelCommunication(Type, Value));
        }


        /// <summary>
        /// Builds "Lastname, Firstname ( Title)", leaving out empty parts. The comma appears only
        /// when both names are present. Example: Smith, Jane and Dr. give "Smith, Jane ( Dr.)".
        /// Only Jane gives "Jane". Only Dr. gives " ( Dr.)" with a leading space. All empty gives
        /// "".
        /// </summary>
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

/*
 * Models a contact (type, title, first and last name, a generated hash ID and a list of
 * communications) and a single communication entry (type plus value), both serializable through
 * data contracts. Every tracked property setter follows the same path: an equal value does
 * nothing; otherwise, if the shared object context is Unchanged, it flips the context to Modified
 * and stores the old value in that property's history list, then raises the change event, and only
 * then stores the new value. Communication entries point back to their parent contact, through
 * which Delete removes them, and each class builds a readable text summary in GetDescription.
 */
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
    public partial class belravelContact
    {

        // Properties ----------------------------------------------------------------------------------------------------
        #region - Properties -

        // Attributes ----------------------------------------------------------------------------------------------------


        public belravelContact() 
        {
            // The hash input is the current time down to ten-thousandths of a second followed by a
            // fresh GUID, so the GUID makes the input differ even for contacts created in the same
            // tick; the result is an MD5 hash from Encryption.GetHash.
            ContactHashID = Encryption.GetHash(DateTime.Now.ToString("yyyyMMddHHmmssffff") + Guid.NewGuid(), Encryption.HashType.MD5);
            this.Type =  belravelContactTypes.None;
            this.Title = "";
            this.Firstname = ""; 
            this.Lastname = "";
            this.DatabaseID = 0;
            // The state is set to Added only after the defaults are assigned. Setters record
            // history only while the state is Unchanged, so edits made to a new contact before
            // anything sets it to Unchanged add no history entries.
            this.Context.State = belravelObjectStates.Added;
        }
        /// <summary>
        /// Chains to the default constructor so the hash ID, empty strings and Added state are set
        /// first; the given Type then replaces None.
        /// </summary>
        public belravelContact(belravelContactTypes Type)
            :this()
        {
            this.Type = Type;
        }


        public belravelContactTypes Type
        {
            get
            {
                return _Type;
            }
            set
            {
                // Assigning the current value is a no-op, so it causes no state change, no history
                // entry and no event.
                if (_Type != value)
                {
                    // History is written only on the first change from Unchanged. Once the state
                    // is Modified, later changes still raise events but add nothing, so the
                    // history keeps the value from before the first edit.
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        TypeHistory.Add(new belravelElementHistory(_Type));
                    }
                    // The event fires before _Type is assigned, so a handler reading Type still
                    // sees the old value; the event arguments carry both the old and the new
                    // value.
                    OnTypeChanged(new PropertyChangedEventArgs(this._Type, value, this));
                    _Type = value;
                }
            }
        }

        /// <summary>
        /// Same tracking pattern as Type; the constructor assigns the generated hash through this
        /// setter rather than the field.
        /// </summary>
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
                    // As with Type, handlers run while ContactHashID still returns the old value.
                    OnContactHashIDChanged(new PropertyChangedEventArgs(this._ContactHashID, value, this));
                    _ContactHashID = value;
                }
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

        /// <summary>
        /// Unlike the tracked properties, this auto-property has no change detection, history or
        /// event.
        /// </summary>
        [DataMember]
        public belravelPrintingContact ProcessFlowPrintingContact { get; set; }

        // Get/Set

        public belravelObjectContext Context
        {
            get
            {
                // Created on first read, so setters and callers never see a null context. This
                // also covers instances built by data-contract deserialization, which does not run
                // constructors.
                if (_Context == null)
                {
                    _Context = new belravelObjectContext();
                }

                return this._Context;
            }
            // The private setter means only this class can replace the context object.
            private set { this._Context = value; }
        }


        #endregion
        // Properties ----------------------------------------------------------------------------------------------------
        #region - Properties -

        public BindingList<belravelCommunication> Communications
        {
            get
            {
                // A null backing list is set up by calling ClearCommunications before it is
                // returned, so a new or deserialized contact goes through that method on first
                // access.
                if (this._Communications == null)
                {
                    ClearCommunications();
                }
                return this._Communications;
            }
        }

        // Methods -------------------------------------------------------------------------------------------------------
        #region - Methods -


        public string GetDescription()
        {
            // Builds one CRLF-terminated line per non-empty field. For example, Type SU, Firstname
            // "A" and one EMA communication "a@x" give "[Type]: [SU]\r\n[Firstname]: A\r\n[Email]:
            // a@x\r\n".
            belravelContact c = this;
            string retval = "";
            // The Type line is always written; for a value with no named enum member Enum.GetName
            // returns null and the line reads "[Type]: []".
            retval += "[Type]: [" + Enum.GetName(typeof(belravelContactTypes), c.Type) + "]\r\n";
            // Title, first name and last name are each left out when null or empty.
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
                // Communications with a null or empty value are skipped.
                if (!string.IsNullOrEmpty(com.Value))
                {
                    // Only EMA, FAX, MOB and TEL get a labelled line; any other type, such as WWW,
                    // matches no case and adds nothing.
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


        #endregion
        #endregion
    }


    /// <summary>
    /// One communication entry of a contact, tracked the same way as the contact's properties. A
    /// change to Type or Value raises both the specific event and ObjectChanged.
    /// </summary>
    [ComVisible(true), DataContract(IsReference = true)]
    public class belravelCommunication
    {

        // EventHandler --------------------------------------------------------------------------------------------------

        public event ObjectChangedEventHandler ObjectChanged;

        // Properties ----------------------------------------------------------------------------------------------------
        #region - Properties -

        [DataMember(Name = "ParentContact")]
        public belravelContact ParentContact { get; set; }
        /// <summary>
        /// Alias for ParentContact; only ParentContact is serialized, under the name
        /// "ParentContact".
        /// </summary>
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
        /// <summary>
        /// Leaves Type at its default enum value and Value null; Clone starts from this
        /// constructor.
        /// </summary>
        public belravelCommunication()
        { }
        /// <summary>
        /// Assigns through the property setters, so the tracking logic runs, but no handler can be
        /// subscribed yet, so no listener sees these initial values.
        /// </summary>
        public belravelCommunication(belravelComTypes Type, string Value)
        {
            this.Type = Type;
            this.Value = Value;
        }
        /// <summary>
        /// Needs ParentContact to be set; with a null parent this throws a NullReferenceException.
        /// </summary>
        public void Delete()
        {
            this.ParentContact.RemoveCommunication(this);
        }
        /// <summary>
        /// Copies DatabaseID, Type, Value and a cloned context, but not ParentContact, the history
        /// lists or event subscribers.
        /// </summary>
        public belravelCommunication Clone()
        {
            belravelCommunication com= new belravelCommunication();
            com.DatabaseID = this.DatabaseID;
            com.Type = this.Type;
            com.Value = this.Value;
            // The context is replaced last, so any state change the setters above made on the
            // fresh object is overwritten by the copied state.
            com.Context = this.Context.Clone();
            return com;
        }

        public string GetDescription()
        {
            // Uses the raw enum name rather than the contact's labels; for example, TEL with "123"
            // gives "[TEL]: 123".
            return "[" + Enum.GetName(typeof(belravelComTypes), Type) + "]: " + Value;
        }

        public BindingList<belravelElementHistory> TypeHistory
        {
            get
            {
                if (_TypeHistory == null)
                {
                    // Created on first use, so the list is never null when read.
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
                    // Same first-change-only history rule as on the contact.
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

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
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
                // ObjectChanged gets a new argument object that wraps e.belravelObject, not the
                // property-level arguments.
                objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }

        /// <summary>
        /// Serialized under "Value"; deserialization writes this field directly, so the setter's
        /// tracking and events do not run.
        /// </summary>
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
                // The string comparison is by value, so assigning an equal string is ignored.
                if (_Value != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        ValueHistory.Add(new belravelElementHistory(_Value));
                    }
                    // As with Type, handlers see the old Value while the event runs.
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

        /// <summary>
        /// The context is a data member, so the object's state travels with it; DatabaseID and the
        /// history lists carry no DataMember attribute and so are not serialized.
        /// </summary>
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

/*
 * Describes one contact attached to a print address: its type, a change-tracked type description,
 * and a link to a process-flow contact by id and object. Setting the description switches the
 * lazily created context to Modified on the first change, keeps the old value in a history list,
 * and raises a specific event followed by ObjectChanged. Data-contract serialization writes only
 * the description field and the two process-flow members; Parent, ContactType, the context and the
 * history are left out.
 */
using System.Runtime.InteropServices;


namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    [System.Runtime.Serialization.DataContract(IsReference = true)]
    public class belravelPrintingContact
    {
        #region CORE

        public event ObjectChangedEventHandler ObjectChanged;

        public belravelPrintingAddress ParentPrintingAddress { get; set; }

        public belravelPrintingAddress Parent
        {
            get { return this.ParentPrintingAddress; }
            set { this.ParentPrintingAddress = value; }
        }

        public belravelPrintingContact() { }
        public belravelPrintingContact(belravelContactTypes ContactType): this()
        {
            this.ContactType = ContactType; 
        }

        public void Delete()
        {
            // Hands removal to the parent address, which also clears Parent; throws when no parent
            // is set.
            this.ParentPrintingAddress.RemovePrintingContact(this);
        }

        public belravelPrintingContact Clone()
        {
            // Context is assigned first, so the ContactTypeDescription setter then runs against
            // the copied context. If that context reads Unchanged and the description is not null,
            // the copy turns Modified and its history gets one null entry. ProcessFlowContact is
            // shared by reference; the history and the parent are not copied.
            return new belravelPrintingContact()
            {
                Context = this.Context.Clone(),
                ContactTypeDescription = this.ContactTypeDescription,
                ContactType = this.ContactType,
                ProcessFlowContactId = this.ProcessFlowContactId,
                ProcessFlowContact = this.ProcessFlowContact,
            };
        }
        #endregion

        #region ContactTypeDescription

        private System.ComponentModel.BindingList<belravelElementHistory> _ContactTypeDescriptionHistory;
        public System.ComponentModel.BindingList<belravelElementHistory> ContactTypeDescriptionHistory
        {
            get
            {
                if (this._ContactTypeDescriptionHistory == null)
                {
                    this._ContactTypeDescriptionHistory = new System.ComponentModel.BindingList<belravelElementHistory>();
                }
                return this._ContactTypeDescriptionHistory;
            }
        }
        /// <summary>
        /// The attribute sits on the private field, so the serializer writes and restores the value
        /// directly, without the setter's tracking or events.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ContactTypeDescription")]
        private string _ContactTypeDescription;
        public string ContactTypeDescription
        {
            get { return this._ContactTypeDescription; }
            set
            {
                // Re-assigning the current value is ignored, and only the first change from an
                // Unchanged context is recorded in history.
                if (this._ContactTypeDescription != value)
                {
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        this.ContactTypeDescriptionHistory.Add(new belravelElementHistory(this._ContactTypeDescription));
                    }
                    // Handlers run before the field is written, so reading the property inside
                    // them gives the old value.
                    this.OnContactTypeDescriptionChanged(new PropertyChangedEventArgs(_ContactTypeDescription, value, this));
                    this._ContactTypeDescription = value;
                }
            }
        }
        protected void OnContactTypeDescriptionChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler ContactTypeDescriptionChanged = this.ContactTypeDescriptionChanged;
            if (ContactTypeDescriptionChanged != null)
            {
                ContactTypeDescriptionChanged(this, e);
            }
            ObjectChangedEventHandler ObjectChanged = this.ObjectChanged;
            if (ObjectChanged != null)
            {
                ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler ContactTypeDescriptionChanged;
        #endregion

        #region ContactType

        public belravelContactTypes ContactType { get; set; }

        #endregion

        #region ProcessFlow
        [System.Runtime.Serialization.DataMember]
        public int ProcessFlowContactId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public belravelContact ProcessFlowContact { get; set; }
        #endregion

        #region Context

        private belravelObjectContext _Context;
        public belravelObjectContext Context
        {
            get
            {
                if (this._Context == null)
                {
                    this._Context = new belravelObjectContext();
                }
                return this._Context;
            }

            private set
            {
                this._Context = value;
            }
        }

        #endregion
    }
}

using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// The three string properties track changes. The first change while the Context is Unchanged
    /// marks it Modified and logs the old value, and every real change raises the property event
    /// and then ObjectChanged.
    /// </summary>
    [ComVisible(true)]
    public class belravelVendorCommunicationData
    {
        public event ObjectChangedEventHandler ObjectChanged;

        /// <summary>
        /// Hier können Sie einen Link zur übergeordneten belravelHead Klasse festlegen
        /// </summary>
        public belravelHead ParentHead { get; set; }

        /// <summary>
        /// Der Link soll auch COM-sichtbar gelten
        /// </summary>
        public belravelHead Parent { get { return ParentHead; } set { ParentHead = value; } }
        


        /// <summary>
        /// belravelVendorCommunicationData
        /// </summary>
        public belravelVendorCommunicationData()
        {
            
        }



        /// <summary>
        /// Löscht das Objekt im Eltern-Objekt
        /// </summary>
        public void Delete()
        {
            // This clears the link from the head side; ParentHead must be set or the call throws.
            ParentHead.ClearVendorCommunicationData();
        }

        /// <summary>
        /// Clont das aktuelle Objekt und gibt das Ergebnis zurück
        /// </summary>
        /// <returns>Das geclonte Objekt</returns>
        public belravelVendorCommunicationData Clone()
        {
            // ParentHead and the three history lists are not carried over, so the copy starts with
            // empty histories.
            belravelVendorCommunicationData CloneObject = new belravelVendorCommunicationData();

            // The Context is cloned rather than shared, so state changes on the copy do not touch
            // this object's state.
            CloneObject.Context = this.Context.Clone();

            // These assignments go through the setters, so they can switch the clone's Context to
            // Modified, log history and raise events on the new object.
            CloneObject.OrderNumber = this.OrderNumber;

            CloneObject.DeliveryDate = this.DeliveryDate;

            CloneObject.DocumentType = this.DocumentType;

            foreach (belravelVendorCommunication item in this.VendorCommunications)
            {
                // Each item is cloned and added through AddVendorCommunication, so every copy
                // points to the clone as its parent, not to this object.
                CloneObject.AddVendorCommunication(item.Clone());
            }

           
            return CloneObject;
        }

        /// <summary>
        /// Liefert alle Eigenschaften und Ihre Werte als Beschreibungstext
        /// </summary>
        /// <returns></returns>
        public string GetDescription()
        {
            string Description = "";

            // A null value concatenates as empty text, e.g. "[OrderNumber]: \r\n". The vendor
            // communications are not listed.
            Description += "[OrderNumber]: " + this.OrderNumber + "\r\n";
            Description += "[DeliveryDate]: " + this.DeliveryDate + "\r\n";
            Description += "[DocumentType]: " + this.DocumentType + "\r\n";

            return Description;

        }



        private BindingList<belravelElementHistory> _OrderNumberHistory = null;
        /// <summary>
        /// Stellt die BindingListe mit Report Informationen zur Eigenschaft dar.
        /// </summary>
        public BindingList<belravelElementHistory> OrderNumberHistory
        {
            get
            {
                // The list is created on first read, so reading the property never returns null.
                if (this._OrderNumberHistory == null)
                {
                    this._OrderNumberHistory = new BindingList<belravelElementHistory>();
                }

                return this._OrderNumberHistory;
            }
        }

        private string _OrderNumber = null;
        /// <summary>
        /// PO Nummer / Reference vom Kunden
        /// </summary>
        public string OrderNumber
        {
            get
            {
                return this._OrderNumber;
            }
            set
            {
                // String comparison is by value. Assigning an equal value raises no event and logs
                // no history.
                if (this._OrderNumber != value)
                {
                    //Hat beim Hinzufügen den Wert auf 'Inserted'
                    //ansonsten versucht er bei der Speicherung einen Update auf eigentlich noch nicht vorhandene Datensätze
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        // History holds the value from before the first change after the object
                        // was Unchanged. Further changes while Modified are not logged.
                        this.OrderNumberHistory.Add(new belravelElementHistory(this._OrderNumber));
                    }

                    // The event fires before the field is assigned, so a handler that reads
                    // OrderNumber still sees the old value. The arguments carry both the old and
                    // the new value.
                    this.OnOrderNumberChanged(new PropertyChangedEventArgs(this._OrderNumber, value, this));

                    this._OrderNumber = value;
                }
            }
        }
        /// <summary>
        /// This event is raised when a property value changes.
        /// </summary>
        protected void OnOrderNumberChanged(PropertyChangedEventArgs e)
        {
            if (this.OrderNumberChanged != null)
            {
                this.OrderNumberChanged(this, e);
            }

            if (this.ObjectChanged != null)
            {
                // ObjectChanged always follows the property-specific event, and only the object
                // from the arguments is passed on.
                this.ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler OrderNumberChanged;



        private BindingList<belravelElementHistory> _DeliveryDateHistory = null;
        /// <summary>
        /// Stellt die BindingListe mit Report Informationen zur Eigenschaft dar.
        /// </summary>
        public BindingList<belravelElementHistory> DeliveryDateHistory
        {
            get
            {
                if (this._DeliveryDateHistory == null)
                {
                    this._DeliveryDateHistory = new BindingList<belravelElementHistory>();
                }

                return this._DeliveryDateHistory;
            }
        }

        private string _DeliveryDate = null;
        /// <summary>
        /// Requested delivery date by TORRILIX
        /// </summary>
        public string DeliveryDate
        {
            get
            {
                return this._DeliveryDate;
            }
            set
            {
                if (this._DeliveryDate != value)
                {
                    //Hat beim Hinzufügen den Wert auf 'Inserted'
                    //ansonsten versucht er bei der Speicherung einen Update auf eigentlich noch nicht vorhandene Datensätze
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        // As with OrderNumber, only the value from before the first change is
                        // logged.
                        this.DeliveryDateHistory.Add(new belravelElementHistory(this._DeliveryDate));
                    }

                    // The handler still sees the old DeliveryDate; the field changes after the
                    // event.
                    this.OnDeliveryDateChanged(new PropertyChangedEventArgs(this._DeliveryDate, value, this));

                    this._DeliveryDate = value;
                }
            }
        }
        /// <summary>
        /// This event is raised when a property value changes.
        /// </summary>
        protected void OnDeliveryDateChanged(PropertyChangedEventArgs e)
        {
            if (this.DeliveryDateChanged != null)
            {
                this.DeliveryDateChanged(this, e);
            }

            if (this.ObjectChanged != null)
            {
                this.ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler DeliveryDateChanged;



        private BindingList<belravelElementHistory> _DocumentTypeHistory = null;
        /// <summary>
        /// Stellt die BindingListe mit Report Informationen zur Eigenschaft dar.
        /// </summary>
        public BindingList<belravelElementHistory> DocumentTypeHistory
        {
            get
            {
                if (this._DocumentTypeHistory == null)
                {
                    this._DocumentTypeHistory = new BindingList<belravelElementHistory>();
                }

                return this._DocumentTypeHistory;
            }
        }

        private string _DocumentType = null;
        /// <summary>
        /// PO, REP as Freetext Input, ConfirmedItems, TrackingNo, Schedule, ReProject, ReOrder, Packaging, Complaint
        /// </summary>
        public string DocumentType
        {
            get
            {
                return this._DocumentType;
            }
            set
            {
                if (this._DocumentType != value)
                {
                    //Hat beim Hinzufügen den Wert auf 'Inserted'
                    //ansonsten versucht er bei der Speicherung einen Update auf eigentlich noch nicht vorhandene Datensätze
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        this.DocumentTypeHistory.Add(new belravelElementHistory(this._DocumentType));
                    }

                    // The handler still sees the old DocumentType; the field changes after the
                    // event.
                    this.OnDocumentTypeChanged(new PropertyChangedEventArgs(this._DocumentType, value, this));

                    this._DocumentType = value;
                }
            }
        }
        /// <summary>
        /// This event is raised when a property value changes.
        /// </summary>
        protected void OnDocumentTypeChanged(PropertyChangedEventArgs e)
        {
            if (this.DocumentTypeChanged != null)
            {
                this.DocumentTypeChanged(this, e);
            }

            if (this.ObjectChanged != null)
            {
                this.ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler DocumentTypeChanged;





        private belravelObjectContext _Context = null;
        /// <summary>
        /// Gibt den Kontext des aktuellen Objektes zurück
        /// </summary>
        public belravelObjectContext Context
        {
            get
            {
                if (this._Context == null)
                {
                    // The first read creates a new context, so a setter that checks the state also
                    // creates the context.
                    this._Context = new belravelObjectContext();
                }

                return this._Context;
            }
            private set
            {
                this._Context = value;
            }
        }





        private BindingList<belravelVendorCommunication> _VendorCommunications;
        /// <summary>
        /// Zugriff auf alle enthalteten Objekte vom Typ belravelVendorCommunication
        /// </summary>
        public BindingList<belravelVendorCommunication> VendorCommunications
        {
            get
            {
                if (this._VendorCommunications == null)
                {
                    // The first read creates an empty list through ClearVendorCommunications.
                    this.ClearVendorCommunications();
                }

                return this._VendorCommunications;
            }
        }
        /// <summary>
        /// Zugriff auf alle enthaltenen Objekte vom Typ belravelVendorCommunication, für den COM-Zugriff
        /// </summary>
        public ArrayList VendorCommunicationsCOM
        {
            get
            {
                // Each read returns a new snapshot. Adding to or removing from it does not change
                // VendorCommunications.
                ArrayList returnCol = new ArrayList(); 
                returnCol.AddRange(this.VendorCommunications);
                return returnCol;
            }
        }
        /// <summary>
        /// belravelVendorCommunication
        /// </summary>
        /// <returns></returns>
        public belravelVendorCommunication AddVendorCommunication(belravelVendorCommunication VendorCommunication)
        {
            // Parent is set before the item is added, so list-changed handlers already see the
            // link.
            VendorCommunication.Parent = this;

            this.VendorCommunications.Add(VendorCommunication);
            
            return VendorCommunication;
        }
        /// <summary>
        /// belravelVendorCommunication
        /// </summary>
        /// <returns></returns>
        public BindingList<belravelVendorCommunication> AddVendorCommunications(BindingList<belravelVendorCommunication> VendorCommunications)
        {
            foreach (belravelVendorCommunication VendorCommunication in VendorCommunications)
            {
                // All parents are assigned before any item enters the list.
                VendorCommunication.Parent = this;
            }

            this.VendorCommunications.AddRange(VendorCommunications);

            return VendorCommunications;
        }
        /// <summary>
        /// belravelVendorCommunication
        /// </summary>
        /// <returns></returns>
        public belravelVendorCommunication AddVendorCommunication()
        {
            return this.AddVendorCommunication(new belravelVendorCommunication());
        }
        public belravelVendorCommunication RemoveVendorCommunication(belravelVendorCommunication VendorCommunication)
        {
            // Parent is cleared even when the item is not in this list.
            VendorCommunication.Parent = null;

            this.VendorCommunications.Remove(VendorCommunication);

            return VendorCommunication;
        }
        public BindingList<belravelVendorCommunication> SetVendorCommunications(BindingList<belravelVendorCommunication> VendorCommunications)
        {
            foreach (belravelVendorCommunication VendorCommunication in VendorCommunications)
            {
                VendorCommunication.Parent = this;
            }
            // The caller's list is kept by reference, not copied, so later changes to it show up
            // here.
            this._VendorCommunications = VendorCommunications;
            return this.VendorCommunications;
        }
        public BindingList<belravelVendorCommunication> ClearVendorCommunications()
        {
            // A new list replaces the old one instead of clearing it. Items in the old list keep
            // their Parent, and callers that hold the old list keep their entries.
            this._VendorCommunications = new BindingList<belravelVendorCommunication>();
            return this._VendorCommunications;
        }
        /// <summary>
        /// belravelVendorCommunication
        /// </summary>
        /// <returns></returns>
        public belravelVendorCommunication AddVendorCommunication(string Vendor, belravelAddressTypes AddressType)
        {
            return this.AddVendorCommunication(new belravelVendorCommunication(Vendor,AddressType));
        }
    }
}

using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Project record with change tracking per property. On the first change from Unchanged, each
    /// tracked setter marks Context as Modified, keeps the prior value in that property's history
    /// list, and raises its own event and then ObjectChanged.
    /// </summary>
    [ComVisible(true)]
    public class belravelProject
    {
        /// <summary>
        /// Raised after the property-specific event for every change of a tracked property.
        /// </summary>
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
        /// belravelProject
        /// </summary>
        public belravelProject()
        {
            
        }

        /// <summary>
        /// belravelProject
        /// </summary>
        /// <param name="ParentHead"></param>
        public belravelProject(belravelHead ParentHead)
        {
            this.ParentHead = ParentHead;
        }



        /// <summary>
        /// Löscht das Objekt im Eltern-Objekt
        /// </summary>
        public void Delete()
        {
            // Requires ParentHead; with none set this throws NullReferenceException.
            ParentHead.ClearProject();
        }

        /// <summary>
        /// Clont das aktuelle Objekt und gibt das Ergebnis zurück
        /// </summary>
        /// <returns>Das geclonte Objekt</returns>
        public belravelProject Clone()
        {
            // The clone starts without ParentHead, history entries or this project's Context; only
            // values are copied.
            belravelProject CloneObject = new belravelProject();

            // Values go through the public setters, so the clone runs its own change tracking and
            // events as for any edit. No handlers are attached to the new object yet.
            CloneObject.ProjectNumber = this.ProjectNumber;

            CloneObject.ProjectName = this.ProjectName;

            CloneObject.Status = this.Status;

            CloneObject.ValidUntil = this.ValidUntil;

            CloneObject.Notes = this.Notes;

            
            // CreatedOn and EditedOn have no setters, so the Set methods are the only way to copy
            // them.
            CloneObject.SetCreatedOn(this.CreatedOn);

            
            CloneObject.SetEditedOn(this.EditedOn);

            // Reading CrmData on the source creates an empty instance there if none exists.
            // SetCrmData links the copied CrmData to the clone.
            CloneObject.SetCrmData(this.CrmData.Clone());

           
            return CloneObject;
        }



        /// <summary>
        /// Created on first access, so a project whose number never changes carries no list.
        /// </summary>
        private BindingList<belravelElementHistory> _ProjectNumberHistory = null;
        /// <summary>
        /// Stellt die BindingListe mit Report Informationen zur Eigenschaft dar.
        /// </summary>
        public BindingList<belravelElementHistory> ProjectNumberHistory
        {
            get
            {
                if (this._ProjectNumberHistory == null)
                {
                    this._ProjectNumberHistory = new BindingList<belravelElementHistory>();
                }

                return this._ProjectNumberHistory;
            }
        }

        private string _ProjectNumber = null;
        /// <summary>
        /// Nummer eines Projekts
        /// </summary>
        public string ProjectNumber
        {
            get
            {
                return this._ProjectNumber;
            }
            set
            {
                // Ordinal string comparison: assigning the same text again raises no event and
                // adds no history.
                if (this._ProjectNumber != value)
                {
                    //Hat beim Hinzufügen den Wert auf 'Inserted'
                    //ansonsten versucht er bei der Speicherung einen Update auf eigentlich noch nicht vorhandene Datensätze
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        // Only the first change from Unchanged is recorded, so history gets the
                        // value as last loaded. Later edits while Modified add nothing, and other
                        // states such as Inserted stay as they are.
                        this.Context.State = belravelObjectStates.Modified;
                        this.ProjectNumberHistory.Add(new belravelElementHistory(this._ProjectNumber));
                    }

                    // Raised before the field is written, so a handler that reads ProjectNumber
                    // still sees the old value. The args carry both the old and the new value.
                    this.OnProjectNumberChanged(new PropertyChangedEventArgs(this._ProjectNumber, value, this));

                    this._ProjectNumber = value;
                }
            }
        }
        /// <summary>
        /// This event is raised when a property value changes.
        /// </summary>
        protected void OnProjectNumberChanged(PropertyChangedEventArgs e)
        {
            // Each handler list is checked for null, so a change with no subscribers raises
            // nothing.
            if (this.ProjectNumberChanged != null)
            {
                this.ProjectNumberChanged(this, e);
            }

            if (this.ObjectChanged != null)
            {
                // ObjectChanged receives the object stored in the args, which the setters set to
                // this project.
                this.ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler ProjectNumberChanged;



        private BindingList<belravelElementHistory> _ProjectNameHistory = null;
        /// <summary>
        /// Stellt die BindingListe mit Report Informationen zur Eigenschaft dar.
        /// </summary>
        public BindingList<belravelElementHistory> ProjectNameHistory
        {
            get
            {
                if (this._ProjectNameHistory == null)
                {
                    this._ProjectNameHistory = new BindingList<belravelElementHistory>();
                }

                return this._ProjectNameHistory;
            }
        }

        private string _ProjectName = null;
        /// <summary>
        /// Name des Projekts
        /// </summary>
        public string ProjectName
        {
            get
            {
                return this._ProjectName;
            }
            set
            {
                // Same tracking and event order as ProjectNumber.
                if (this._ProjectName != value)
                {
                    //Hat beim Hinzufügen den Wert auf 'Inserted'
                    //ansonsten versucht er bei der Speicherung einen Update auf eigentlich noch nicht vorhandene Datensätze
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        this.ProjectNameHistory.Add(new belravelElementHistory(this._ProjectName));
                    }

                    this.OnProjectNameChanged(new PropertyChangedEventArgs(this._ProjectName, value, this));

                    this._ProjectName = value;
                }
            }
        }
        /// <summary>
        /// This event is raised when a property value changes.
        /// </summary>
        protected void OnProjectNameChanged(PropertyChangedEventArgs e)
        {
            if (this.ProjectNameChanged != null)
            {
                this.ProjectNameChanged(this, e);
            }

            if (this.ObjectChanged != null)
            {
                this.ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler ProjectNameChanged;



        private BindingList<belravelElementHistory> _StatusHistory = null;
        /// <summary>
        /// Stellt die BindingListe mit Report Informationen zur Eigenschaft dar.
        /// </summary>
        public BindingList<belravelElementHistory> StatusHistory
        {
            get
            {
                if (this._StatusHistory == null)
                {
                    this._StatusHistory = new BindingList<belravelElementHistory>();
                }

                return this._StatusHistory;
            }
        }

        private int _Status = 0;
        /// <summary>
        /// Status des Projekts: Used in Project, Canceled
        /// </summary>
        public int Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                // Starts at 0, and the history entry stores the old int value.
                if (this._Status != value)
                {
                    //Hat beim Hinzufügen den Wert auf 'Inserted'
                    //ansonsten versucht er bei der Speicherung einen Update auf eigentlich noch nicht vorhandene Datensätze
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        this.StatusHistory.Add(new belravelElementHistory(this._Status));
                    }

                    this.OnStatusChanged(new PropertyChangedEventArgs(this._Status, value, this));

                    this._Status = value;
                }
            }
        }
        /// <summary>
        /// This event is raised when a property value changes.
        /// </summary>
        protected void OnStatusChanged(PropertyChangedEventArgs e)
        {
            if (this.StatusChanged != null)
            {
                this.StatusChanged(this, e);
            }

            if (this.ObjectChanged != null)
            {
                this.ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler StatusChanged;



        private BindingList<belravelElementHistory> _ValidUntilHistory = null;
        /// <summary>
        /// Stellt die BindingListe mit Report Informationen zur Eigenschaft dar.
        /// </summary>
        public BindingList<belravelElementHistory> ValidUntilHistory
        {
            get
            {
                if (this._ValidUntilHistory == null)
                {
                    this._ValidUntilHistory = new BindingList<belravelElementHistory>();
                }

                return this._ValidUntilHistory;
            }
        }

        private DateTime? _ValidUntil = null;
        /// <summary>
        /// Projekt gültig bis
        /// </summary>
        public DateTime? ValidUntil
        {
            get
            {
                return this._ValidUntil;
            }
            set
            {
                // Two nulls or two equal dates count as no change. Null to a date, or a date to
                // null, counts as a change.
                if ((this._ValidUntil != value)
                    &&!(
                        (this._ValidUntil == null) == (value == null)
                        && (this._ValidUntil != null && ((DateTime)this._ValidUntil) == ((DateTime)value))
                    ))
                {
                    //Hat beim Hinzufügen den Wert auf 'Inserted'
                    //ansonsten versucht er bei der Speicherung einen Update auf eigentlich noch nicht vorhandene Datensätze
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        this.ValidUntilHistory.Add(new belravelElementHistory(this._ValidUntil));
                    }

                    this.OnValidUntilChanged(new PropertyChangedEventArgs(this._ValidUntil, value, this));

                    this._ValidUntil = value;
                }
            }
        }
        /// <summary>
        /// This event is raised when a property value changes.
        /// </summary>
        protected void OnValidUntilChanged(PropertyChangedEventArgs e)
        {
            if (this.ValidUntilChanged != null)
            {
                this.ValidUntilChanged(this, e);
            }

            if (this.ObjectChanged != null)
            {
                this.ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler ValidUntilChanged;



        private BindingList<belravelElementHistory> _NotesHistory = null;
        /// <summary>
        /// Stellt die BindingListe mit Report Informationen zur Eigenschaft dar.
        /// </summary>
        public BindingList<belravelElementHistory> NotesHistory
        {
            get
            {
                if (this._NotesHistory == null)
                {
                    this._NotesHistory = new BindingList<belravelElementHistory>();
                }

                return this._NotesHistory;
            }
        }

        private string _Notes = null;
        /// <summary>
        /// Notizen
        /// </summary>
        public string Notes
        {
            get
            {
                return this._Notes;
            }
            set
            {
                // Same tracking and event order as ProjectNumber.
                if (this._Notes != value)
                {
                    //Hat beim Hinzufügen den Wert auf 'Inserted'
                    //ansonsten versucht er bei der Speicherung einen Update auf eigentlich noch nicht vorhandene Datensätze
                    if (this.Context.State == belravelObjectStates.Unchanged)
                    {
                        this.Context.State = belravelObjectStates.Modified;
                        this.NotesHistory.Add(new belravelElementHistory(this._Notes));
                    }

                    this.OnNotesChanged(new PropertyChangedEventArgs(this._Notes, value, this));

                    this._Notes = value;
                }
            }
        }
        /// <summary>
        /// This event is raised when a property value changes.
        /// </summary>
        protected void OnNotesChanged(PropertyChangedEventArgs e)
        {
            if (this.NotesChanged != null)
            {
                this.NotesChanged(this, e);
            }

            if (this.ObjectChanged != null)
            {
                this.ObjectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
            }
        }
        public event PropertyChangedEventHandler NotesChanged;



        private belravelObjectContext _Context = null;
        /// <summary>
        /// Gibt den Kontext des aktuellen Objektes zurück
        /// </summary>
        public belravelObjectContext Context
        {
            get
            {
                // Created lazily so the setters can read State on any instance. The setter is
                // private, so only this class can replace the context.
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



        private DateTime _CreatedOn;
        /// <summary>
        /// Zeitpunkt der Erstellung
        /// </summary>
        public System.DateTime CreatedOn
        {
            get
            {
                return this._CreatedOn;
            }
        }
        /// <summary>
        /// Method to be used from COM Objects to set a value
        /// </summary>
        /// <param name="CreatedOn"></param>
        /// <returns></returns>
        public bool SetCreatedOn(System.DateTime CreatedOn)
        {
            // Returns a bool so COM callers get a status value instead of an exception.
            try
            {
                this._CreatedOn = CreatedOn;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private DateTime _EditedOn;
        /// <summary>
        /// Zeitpunkt der letzten Änderung
        /// </summary>
        public System.DateTime EditedOn
        {
            get
            {
                return this._EditedOn;
            }
        }
        /// <summary>
        /// Method to be used from COM Objects to set a value
        /// </summary>
        /// <param name="EditedOn"></param>
        /// <returns></returns>
        public bool SetEditedOn(System.DateTime EditedOn)
        {
            try
            {
                this._EditedOn = EditedOn;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }





        private belravelCrmData _CrmData = null;
        /// <summary>
        /// CRM-Daten des Projekts
        /// </summary>
        public belravelCrmData CrmData
        {
            get
            {
                // Never returns null: a missing instance is replaced by an empty one linked to
                // this project.
                if (this._CrmData == null)
                {
                    this.ClearCrmData();
                }

                return this._CrmData;
            }
        }
        public belravelCrmData SetCrmData(belravelCrmData CrmData)
        {
            // Throws NullReferenceException for a null argument. The passed object itself is
            // stored and relinked, not copied, and a project that held it before still holds it.
            CrmData.Parent = this;
            this._CrmData = CrmData;
            return this._CrmData;
        }
        public belravelCrmData ClearCrmData()
        {
            // Drops the current instance and links a new empty one. belravelCrmData.Delete relies
            // on this.
            this._CrmData = new belravelCrmData(this);
            return this._CrmData;
        }

        
    }
}

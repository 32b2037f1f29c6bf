/*
 * Keeps a head's list of phases and tracks edits to each phase. belravelPhasesData owns a
 * BindingList of belravelPhase and sets each phase's Parent back-reference when the phase is added
 * or assigned; a phase removes itself through that parent. Each tracked belravelPhase setter
 * compares the old and new value. If the shared context is Unchanged, the setter marks it Modified
 * and records the old value in that property's history. It then raises the property event and
 * ObjectChanged, and only after that stores the new value. Clones copy the values and a context
 * with the same state, but not histories, handlers or parents.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Torrilix.Utilities;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    public class belravelPhasesData
    {
        /// <summary>
        /// Created on first read of Context, so it is never null to callers; Clone depends on that.
        /// </summary>
        private belravelObjectContext _Context;
        /// <summary>
        /// Null until first read of Phases, which calls ClearPhases. SetPhases replaces it with the
        /// caller's own list object, not a copy.
        /// </summary>
        private BindingList<belravelPhase> _Phases;

        public belravelHead ParentHead { get; set; }

        /// <summary>
        /// Same backing value as ParentHead under a second name; setting either one changes both.
        /// </summary>
        public belravelHead Parent
        {
            get { return ParentHead; }
            set { ParentHead = value; }
        }

        public belravelPhasesData()
        {
        }

        /// <summary>
        /// Needs ParentHead to be set, or the call throws NullReferenceException; the head does the
        /// actual removal.
        /// </summary>
        public void Delete()
        {
            ParentHead.ClearPhasesData();
        }

        /// <summary>
        /// Each phase is cloned and added through AddPhase, so every copy's Parent is the new
        /// container rather than this one. ParentHead is not copied, so Delete on the clone throws
        /// until a head is assigned.
        /// </summary>
        public belravelPhasesData Clone()
        {
            belravelPhasesData PhasesData = new belravelPhasesData();
            foreach (belravelPhase Phase in Phases)
            {
                PhasesData.AddPhase(Phase.Clone());
            }
            // Reading Context creates a default context first if none exists, so cloning an
            // untouched container still works.
            PhasesData.Context = Context.Clone();
            return PhasesData;
        }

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
            private set { _Context = value; }
        }

        /// <summary>
        /// Read-only property, but the returned list is live: adding to it directly skips the
        /// Parent assignment that AddPhase does.
        /// </summary>
        public BindingList<belravelPhase> Phases
        {
            get
            {
                if (_Phases == null)
                {
                    ClearPhases();
                }
                return _Phases;
            }
        }

        /// <summary>
        /// Builds a new ArrayList snapshot on every read, because generic lists are not exposed to
        /// COM. Edits to the snapshot do not reach Phases.
        /// </summary>
        public ArrayList PhasesCOM
        {
            get
            {
                ArrayList List = new ArrayList();
                List.AddRange(Phases);
                return List;
            }
        }

        /// <summary>
        /// Sets the back-reference before adding, so BindingList ListChanged handlers already see
        /// the phase's Parent. Adding the same phase twice puts it in the list twice.
        /// </summary>
        public belravelPhase AddPhase(belravelPhase Phase)
        {
            Phase.Parent = this;
            Phases.Add(Phase);
            return Phase;
        }

        /// <summary>
        /// The parameter hides the Phases property, so this.Phases is needed to reach the stored
        /// list. The method returns the argument list, not the stored one.
        /// </summary>
        public BindingList<belravelPhase> AddPhases(BindingList<belravelPhase> Phases)
        {
            foreach (belravelPhase Phase in Phases)
            {
                Phase.Parent = this;
            }
            this.Phases.AddRange(Phases);
            return Phases;
        }

        public belravelPhase AddPhase()
        {
            return AddPhase(new belravelPhase());
        }

        /// <summary>
        /// Parent is cleared even if the phase was not in the list; BindingList.Remove then just
        /// returns false, and nothing is reported.
        /// </summary>
        public belravelPhase RemovePhase(belravelPhase Phase)
        {
            Phase.Parent = null;
            Phases.Remove(Phase);
            return Phase;
        }

        /// <summary>
        /// Parents are reassigned first, then the caller's list becomes the stored list, so later
        /// edits through either reference affect both. Phases still owned by the old list keep this
        /// container as Parent.
        /// </summary>
        public BindingList<belravelPhase> SetPhases(BindingList<belravelPhase> Phases)
        {
            foreach (belravelPhase Phase in Phases)
            {
                Phase.Parent = this;
            }
            _Phases = Phases;
            return this.Phases;
        }

        /// <summary>
        /// Drops the old list without clearing the removed phases' Parent references.
        /// </summary>
        public BindingList<belravelPhase> ClearPhases()
        {
            _Phases = new BindingList<belravelPhase>();
            return _Phases;
        }
    }

    [ComVisible(true)]
    [DataContract(IsReference = true)]
    public class belravelPhase
    {
        /// <summary>
        /// Null after construction; the Context getter creates one in state Undefined. Because it
        /// starts Undefined, the constructor's property assignments record no history.
        /// </summary>
        [DataMember(Name = "Context")] private belravelObjectContext _Context = null;

        [DataMember(Name = "PhaseHashID")] private string _PhaseHashID;

        /// <summary>
        /// The history lists have no DataMember, so serialization drops them. After deserialization
        /// they start empty, because their getters create them on demand.
        /// </summary>
        private BindingList<belravelElementHistory> _PhaseHashIDHistory;

        [DataMember(Name = "Name")] private string _Name;

        private BindingList<belravelElementHistory> _NameHistory;

        [DataMember(Name = "Description")] private string _Description;

        private BindingList<belravelElementHistory> _DescriptionHistory;

        [DataMember(Name = "From")] private DateTime? _From;

        private BindingList<belravelElementHistory> _FromHistory;

        [DataMember(Name = "To")] private DateTime? _To;

        private BindingList<belravelElementHistory> _ToHistory;

        [DataMember(Name = "Quantity")] private double? _Quantity;

        private BindingList<belravelElementHistory> _QuantityHistory;

        [DataMember(Name = "QuantityUnit")] private belravelPhaseQuantityUnit _QuantityUnit;

        private BindingList<belravelElementHistory> _QuantityUnitHistory;

        [DataMember(Name = "Delivery")] private DateTime? _Delivery;

        private BindingList<belravelElementHistory> _DeliveryHistory;

        [DataMember(Name = "Loading")] private DateTime? _Loading;

        private BindingList<belravelElementHistory> _LoadingHistory;

        public belravelPhase()
        {
            Name = string.Empty;
            // Seeds the hash with an 18-digit timestamp string followed by a new GUID's text, so
            // two phases created in the same tick still get different IDs.
            PhaseHashID = Encryption.GetHash(DateTime.Now.ToString("yyyyMMddHHmmssffff") + Guid.NewGuid(), Encryption.HashType.MD5);
            Description = string.Empty;
            From = null;
            To = null;
            // Quantity is set to 0.0 rather than left null.
            Quantity = 0.0;
            QuantityUnit = belravelPhaseQuantityUnit.Workstation;
            Delivery = null;
            Loading = null;
            Creator = string.Empty;
            Created = DateTime.Now;
            Modifier = string.Empty;
            Modified = DateTime.Now;
        }

        /// <summary>
        /// Joins labelled segments with no separator. For example, Name "Cut", Quantity 2 and unit
        /// Workstation with no dates give "[Name]: Cut[Quantity]: 2 [Workstation]". A null Quantity
        /// prints as an empty value.
        /// </summary>
        public string GetDescription()
        {
            belravelPhase Phase = this;
            string Description = "";
            Description += "[Name]: " + Phase.Name;
            if (Phase.From.HasValue)
            {
                // From, Delivery and Loading are concatenated as nullables, while To uses .Value;
                // both produce the same text once HasValue is checked.
                Description += "[From]: " + Phase.From;
            }
            if (Phase.To.HasValue)
            {
                Description += "[To]: " + Phase.To.Value;
            }
            Description += "[Quantity]: " + Phase.Quantity + " [" + Enum.GetName(typeof(belravelPhaseQuantityUnit), Phase.QuantityUnit) + "]";
            if (Phase.Delivery.HasValue)
            {
                Description += "[Delivery]: " + Phase.Delivery;
            }
            if (Phase.Loading.HasValue)
            {
                Description += "[Loading]: " + Phase.Loading;
            }
            return Description;
        }

        /// <summary>
        /// Needs ParentPhasesData to be set; after Delete, Parent is null, so a second call throws.
        /// </summary>
        public void Delete()
        {
            ParentPhasesData.RemovePhase(this);
        }

        public belravelPhasesData ParentPhasesData { get; set; }

        public belravelPhasesData Parent
        {
            get { return ParentPhasesData; }
            set { ParentPhasesData = value; }
        }

        /// <summary>
        /// The initializer runs against a fresh phase whose context is still Undefined, so the
        /// copied values record no history. Context is assigned last, replacing that context with a
        /// copy of this one's state. PhaseHashID is copied too, so the clone has the same ID. The
        /// ProcessFlow properties are not copied.
        /// </summary>
        public belravelPhase Clone()
        {
            return new belravelPhase
                       {
                           Name = Name,
                           PhaseHashID = PhaseHashID,
                           Description = Description,
                           From = From,
                           To = To,
                           Quantity = Quantity,
                           QuantityUnit = QuantityUnit,
                           Delivery = Delivery,
                           Loading = Loading,
                           Creator = Creator,
                           Created = Created,
                           Modifier = Modifier,
                           Modified = Modified,
                           Context = Context.Clone()
                       };
        }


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
            private set { _Context = value; }
        }

        public BindingList<belravelElementHistory> PhaseHashIDHistory
        {
            get
            {
                if (_PhaseHashIDHistory == null)
                {
                    _PhaseHashIDHistory = new BindingList<belravelElementHistory>();
                }
                return _PhaseHashIDHistory;
            }
        }

        /// <summary>
        /// Setters share one pattern: history is recorded only while Context.State is Unchanged.
        /// The first tracked change to any property switches the state to Modified, so later
        /// changes to any property add no history until something sets the state back to Unchanged.
        /// </summary>
        public string PhaseHashID
        {
            get { return _PhaseHashID; }
            set
            {
                if (_PhaseHashID != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        // Records the value being replaced, not the new one, timestamped at the
                        // moment of change.
                        PhaseHashIDHistory.Add(new belravelElementHistory(_PhaseHashID));
                    }
                    // The event fires before the field is assigned, so handlers that read
                    // PhaseHashID still see the old value; the new value is in the event args.
                    OnPhaseHashIDChanged(new PropertyChangedEventArgs(_PhaseHashID, value, this));
                    _PhaseHashID = value;
                }
            }
        }

        /// <summary>
        /// Raises the property-specific event and then the object-wide ObjectChanged. The
        /// null-conditional calls make raising safe when nothing is subscribed.
        /// </summary>
        protected void OnPhaseHashIDChanged(PropertyChangedEventArgs e)
        {
            PhaseHashIDChanged?.Invoke(this, e);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler PhaseHashIDChanged;

        public BindingList<belravelElementHistory> NameHistory
        {
            get
            {
                if (_NameHistory == null)
                {
                    _NameHistory = new BindingList<belravelElementHistory>();
                }
                return _NameHistory;
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    // Setting Name to its current value does nothing, since the outer check
                    // filters it out. The constructor's string.Empty assignment differs from the
                    // initial null, so it does raise NameChanged, though no handler can be
                    // attached that early.
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        NameHistory.Add(new belravelElementHistory(_Name));
                    }
                    OnNameChanged(new PropertyChangedEventArgs(_Name, value, this));
                    _Name = value;
                }
            }
        }

        protected void OnNameChanged(PropertyChangedEventArgs e)
        {
            NameChanged?.Invoke(this, e);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler NameChanged;

        public BindingList<belravelElementHistory> DescriptionHistory
        {
            get
            {
                if (_DescriptionHistory == null)
                {
                    _DescriptionHistory = new BindingList<belravelElementHistory>();
                }
                return _DescriptionHistory;
            }
        }

        public string Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        DescriptionHistory.Add(new belravelElementHistory(_Description));
                    }
                    OnDescriptionChanged(new PropertyChangedEventArgs(_Description, value, this));
                    _Description = value;
                }
            }
        }

        protected void OnDescriptionChanged(PropertyChangedEventArgs e)
        {
            DescriptionChanged?.Invoke(this, e);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler DescriptionChanged;

        public BindingList<belravelElementHistory> FromHistory
        {
            get
            {
                if (_FromHistory == null)
                {
                    _FromHistory = new BindingList<belravelElementHistory>();
                }
                return _FromHistory;
            }
        }

        public DateTime? From
        {
            get { return _From; }
            set
            {
                // Lifted nullable comparison: two nulls are equal, and null versus any date counts
                // as a change.
                if (_From != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        FromHistory.Add(new belravelElementHistory(_From));
                    }
                    OnFromChanged(new PropertyChangedEventArgs(_From, value, this));
                    _From = value;
                }
            }
        }

        protected void OnFromChanged(PropertyChangedEventArgs e)
        {
            FromChanged?.Invoke(this, e);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler FromChanged;

        public BindingList<belravelElementHistory> ToHistory
        {
            get
            {
                if (_ToHistory == null)
                {
                    _ToHistory = new BindingList<belravelElementHistory>();
                }
                return _ToHistory;
            }
        }

        public DateTime? To
        {
            get { return _To; }
            set
            {
                if (_To != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        ToHistory.Add(new belravelElementHistory(_To));
                    }
                    OnToChanged(new PropertyChangedEventArgs(_To, value, this));
                    _To = value;
                }
            }
        }

        protected void OnToChanged(PropertyChangedEventArgs e)
        {
            ToChanged?.Invoke(this, e);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler ToChanged;

        public BindingList<belravelElementHistory> QuantityHistory
        {
            get
            {
                if (_QuantityHistory == null)
                {
                    _QuantityHistory = new BindingList<belravelElementHistory>();
                }
                return _QuantityHistory;
            }
        }

        public double? Quantity
        {
            get { return _Quantity; }
            set
            {
                // With double?, NaN never equals itself, so assigning NaN when the value is
                // already NaN still counts as a change and raises QuantityChanged.
                if (_Quantity != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        QuantityHistory.Add(new belravelElementHistory(_Quantity));
                    }
                    OnQuantityChanged(new PropertyChangedEventArgs(_Quantity, value, this));
                    _Quantity = value;
                }
            }
        }

        protected void OnQuantityChanged(PropertyChangedEventArgs e)
        {
            QuantityChanged?.Invoke(this, e);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler QuantityChanged;

        public BindingList<belravelElementHistory> QuantityUnitHistory
        {
            get
            {
                if (_QuantityUnitHistory == null)
                {
                    _QuantityUnitHistory = new BindingList<belravelElementHistory>();
                }
                return _QuantityUnitHistory;
            }
        }

        /// <summary>
        /// The constructor always starts this at Workstation.
        /// </summary>
        public belravelPhaseQuantityUnit QuantityUnit
        {
            get { return _QuantityUnit; }
            set
            {
                if (_QuantityUnit != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        QuantityUnitHistory.Add(new belravelElementHistory(_QuantityUnit));
                    }
                    OnQuantityUnitChanged(new PropertyChangedEventArgs(_QuantityUnit, value, this));
                    _QuantityUnit = value;
                }
            }
        }

        protected void OnQuantityUnitChanged(PropertyChangedEventArgs e)
        {
            QuantityUnitChanged?.Invoke(this, e);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler QuantityUnitChanged;

        public BindingList<belravelElementHistory> DeliveryHistory
        {
            get
            {
                if (_DeliveryHistory == null)
                {
                    _DeliveryHistory = new BindingList<belravelElementHistory>();
                }
                return _DeliveryHistory;
            }
        }

        public DateTime? Delivery
        {
            get { return _Delivery; }
            set
            {
                if (_Delivery != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        DeliveryHistory.Add(new belravelElementHistory(_Delivery));
                    }
                    OnDeliveryChanged(new PropertyChangedEventArgs(_Delivery, value, this));
                    _Delivery = value;
                }
            }
        }

        protected void OnDeliveryChanged(PropertyChangedEventArgs e)
        {
            DeliveryChanged?.Invoke(this, e);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler DeliveryChanged;

        public BindingList<belravelElementHistory> LoadingHistory
        {
            get
            {
                if (_LoadingHistory == null)
                {
                    _LoadingHistory = new BindingList<belravelElementHistory>();
                }
                return _LoadingHistory;
            }
        }

        public DateTime? Loading
        {
            get { return _Loading; }
            set
            {
                if (_Loading != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        LoadingHistory.Add(new belravelElementHistory(_Loading));
                    }
                    OnLoadingChanged(new PropertyChangedEventArgs(_Loading, value, this));
                    _Loading = value;
                }
            }
        }

        protected void OnLoadingChanged(PropertyChangedEventArgs e)
        {
            LoadingChanged?.Invoke(this, e);
            ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler LoadingChanged;


        /// <summary>
        /// Raised after every tracked property event, with the phase taken from that event's args,
        /// so one handler can watch all tracked properties.
        /// </summary>
        public event ObjectChangedEventHandler ObjectChanged;

        /// <summary>
        /// The audit and ProcessFlow properties are plain auto-properties: they are serialized but
        /// not change-tracked, and raise no events.
        /// </summary>
        [DataMember]
        public string Creator { get; set; }

        [DataMember]
        public DateTime? Created { get; set; }

        [DataMember]
        public string Modifier { get; set; }

        [DataMember]
        public DateTime? Modified { get; set; }

        [DataMember]
        public int ProcessFlowID { get; set; }

        [DataMember]
        public Document ProcessFlowDocument { get; set; }

        [DataMember]
        public int ProcessFlowDocumentId { get; set; }

        [DataMember]
        public User ProcessFlowUserCreated { get; set; }

        [DataMember]
        public User ProcessFlowUserModified{ get; set; }
    }

    /// <summary>
    /// Holds one replaced value and when it was replaced; both are fixed at construction.
    /// </summary>
    public class belravelElementHistory
    {
        /// <summary>
        /// Typed as Object so one history type can hold strings, nullable dates, doubles or enum
        /// values; callers must cast back.
        /// </summary>
        public Object Value { get; private set; }
        public DateTime Date { get; private set; }

        public belravelElementHistory(Object Object)
        {
            Value = Object;
            // Local time, matching the Created and Modified defaults in belravelPhase.
            Date = DateTime.Now;
        }
    }

    /// <summary>
    /// IsReference lets a serialized context shared between objects keep its identity instead of
    /// being written out separately for each one.
    /// </summary>
    [DataContract(IsReference = true)]
    public class belravelObjectContext
    {
        [DataMember]
        public belravelObjectStates State { get; set; }

        /// <summary>
        /// Starts at Undefined, not Unchanged, so owners record no history until some caller sets
        /// State to Unchanged.
        /// </summary>
        public belravelObjectContext()
        {
            State = belravelObjectStates.Undefined;
        }


        /// <summary>
        /// Copies only State, so a clone and its source can change state independently.
        /// </summary>
        public belravelObjectContext Clone()
        {
            return new belravelObjectContext {State = State};
        }
    }
}

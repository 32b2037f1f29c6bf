/*
 * Holds one address record with change tracking. When a tracked string or enum property gets a
 * different value, it raises its own changed event and then the shared ObjectChanged event. On the
 * first change while Context.State is Unchanged, it also sets the state to Modified and saves the
 * prior value in that property's history list. The class also owns a list of contacts: it keeps
 * each contact's Parent pointing back at this address and records the ProcessFlowID of each
 * removed contact in DeletedContactsIds. Clone builds a separate copy with cloned contacts and a
 * cloned context, Load copies another address's values into this one through the tracked setters,
 * and GetDescription and GetName turn the fields into display text. The lazily created collections
 * and context mean that an instance read back through a data contract, where constructors do not
 * run, still hands out non-null objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.ComponentModel;

using System.Data.Common;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Exposed to COM and serialized as a data contract. IsReference = true keeps object identity
    /// in the serialized graph, so an instance reached more than once, for example through contact
    /// back references, is written once and then referenced.
    /// </summary>
    [ComVisible(true)]
    [DataContract(IsReference = true)]
    public class belravelAddress
    {
        /// <summary>
        /// Backing list for DeletedContactsIds. It is not a data member, so after a data contract
        /// round trip it is null until first read.
        /// </summary>
        List<int> _DeletedContactsIds;
        /// <summary>
        /// Holds the ProcessFlowIDs of contacts passed to RemoveContact, in removal order, and
        /// keeps duplicates if the same contact or id is removed twice. It is created empty on
        /// first read, and nothing in this class clears it.
        /// </summary>
        public List<int> DeletedContactsIds
        {
            get
            {
                if (_DeletedContactsIds == null)
                {
                    _DeletedContactsIds = new List<int>();
                }
                return _DeletedContactsIds;
            }
        }

        /// <summary>
        /// Raised after each tracked property's own changed event, so one subscriber can watch
        /// every tracked field. Its args carry the belravelObject value taken from the property
        /// event's args.
        /// </summary>
        public event ObjectChangedEventHandler ObjectChanged = null;

        // AddressHashID
        [DataMember(Name = "AddressHashID")]
        string _AddressHashID;

        /// <summary>
        /// Old values of AddressHashID saved by the setter. Like every history list here it is not
        /// a data member, so history does not survive serialization.
        /// </summary>
        BindingList<belravelElementHistory> _AddressHashIDHistory;

        /// <summary>
        /// Created empty on first read, so callers can bind to it before any change has happened.
        /// </summary>
        public BindingList<belravelElementHistory> AddressHashIDHistory
        {
            get
            {
                if (_AddressHashIDHistory == null)
                {
                    _AddressHashIDHistory = new BindingList<belravelElementHistory>();
                }
                return _AddressHashIDHistory;
            }
        }

        public string AddressHashID
        {
            get { return _AddressHashID; }
            // Shared pattern for every tracked property below: compare, maybe mark Modified and
            // record history, raise events, then store.
            set
            {
                // String inequality compares contents, so assigning an equal string does nothing:
                // no state change, no history entry and no events.
                if (_AddressHashID != value)
                {
                    // History is written only on the change that moves the context out of
                    // Unchanged. While State stays Modified, later assignments skip this block.
                    // Example: State Unchanged, field "a", set "b" and then "c": the history gets
                    // one entry holding "a", and State stays Modified.
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        AddressHashIDHistory.Add(new belravelElementHistory(_AddressHashID));
                    }
                    // Events fire before the field is written, so a handler that reads
                    // AddressHashID still sees the old value; the old and new values are passed in
                    // the args.
                    OnAddressHashIDChanged(new PropertyChangedEventArgs(_AddressHashID, value, this));
                    // If a handler throws, this store is skipped and the field keeps its old
                    // value, although State and history may already have been updated above.
                    _AddressHashID = value;
                }
            }
        }

        /// <summary>
        /// Raises the property-specific event first and ObjectChanged second; subscribers to both
        /// see them in that order.
        /// </summary>
        protected void OnAddressHashIDChanged(PropertyChangedEventArgs e)
        {
            // Each delegate is copied to a local before the null check, so an unsubscription
            // between the check and the call cannot lead to invoking null.
            PropertyChangedEventHandler propertyChanged = AddressHashIDChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler AddressHashIDChanged = null;

        // Type
        [DataMember(Name = "Type")]
        belravelAddressTypes _Type;

        BindingList<belravelElementHistory> _TypeHistory;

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
        /// Enum values compare by value; the parameterless constructor assigns None, and the Type
        /// constructor then assigns the requested type through this same setter.
        /// </summary>
        public belravelAddressTypes Type
        {
            get { return _Type; }
            set
            {
                if (_Type != value)
                {
                    // Same rule as the other setters: only a change from Unchanged adds a history
                    // entry, here holding the previous enum value.
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        TypeHistory.Add(new belravelElementHistory(_Type));
                    }
                    // Handlers see the old Type in the field while the event runs.
                    OnTypeChanged(new PropertyChangedEventArgs(_Type, value, this));
                    _Type = value;
                }
            }
        }

        /// <summary>
        /// Same two-step raise as the other On...Changed methods.
        /// </summary>
        protected void OnTypeChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = TypeChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler TypeChanged = null;

        // AddressNumber
        [DataMember(Name = "AddressNumber")]
        string _AddressNumber;

        BindingList<belravelElementHistory> _AddressNumberHistory;

        public BindingList<belravelElementHistory> AddressNumberHistory
        {
            get
            {
                if (_AddressNumberHistory == null)
                {
                    _AddressNumberHistory = new BindingList<belravelElementHistory>();
                }
                return _AddressNumberHistory;
            }
        }

        /// <summary>
        /// GetDescription prints this first, and GetName uses it as the prefix of the short label.
        /// </summary>
        public string AddressNumber
        {
            get { return _AddressNumber; }
            set
            {
                if (_AddressNumber != value)
                {
                    // A first change from Unchanged records the old number; later changes only
                    // raise events.
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        AddressNumberHistory.Add(new belravelElementHistory(_AddressNumber));
                    }
                    OnAddressNumberChanged(new PropertyChangedEventArgs(_AddressNumber, value, this));
                    _AddressNumber = value;
                }
            }
        }

        protected void OnAddressNumberChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = AddressNumberChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler AddressNumberChanged = null;

        // SpecialAddressNumbers
        Dictionary<string, string> _SpecialAddressNumbers;
        /// <summary>
        /// Key/value pairs outside change tracking, with no history, no events and no data member.
        /// The setter accepts null, and the getter then hands out a fresh empty dictionary. Clone
        /// gives the copy its own dictionary, while Load shares the source's instance, so edits
        /// made through either address afterwards show up in both.
        /// </summary>
        public Dictionary<string, string> SpecialAddressNumbers
        {
            get
            {
                if (_SpecialAddressNumbers == null)
                {
                    _SpecialAddressNumbers = new Dictionary<string, string>();
                }
                return _SpecialAddressNumbers;
            }
            set
            {
                _SpecialAddressNumbers = value;
            }
        }

        // Title
        [DataMember(Name = "Title")]
        string _Title;

        BindingList<belravelElementHistory> _TitleHistory;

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

        /// <summary>
        /// Tracked, cloned and loaded like the other fields, but neither GetDescription nor GetName
        /// prints it.
        /// </summary>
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

        /// <summary>
        /// Same raise order as the other changed methods: TitleChanged, then ObjectChanged.
        /// </summary>
        protected void OnTitleChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = TitleChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler TitleChanged = null;

        // Name1
        [DataMember(Name = "Name1")]
        string _Name1;

        BindingList<belravelElementHistory> _Name1History;

        public BindingList<belravelElementHistory> Name1History
        {
            get
            {
                if (_Name1History == null)
                {
                    _Name1History = new BindingList<belravelElementHistory>();
                }
                return _Name1History;
            }
        }

        /// <summary>
        /// GetName uses Name1 as the main label after the address number, and GetDescription prints
        /// it on its own line.
        /// </summary>
        public string Name1
        {
            get { return _Name1; }
            set
            {
                if (_Name1 != value)
                {
                    // Only the first change from Unchanged records the prior name.
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        Name1History.Add(new belravelElementHistory(_Name1));
                    }
                    OnName1Changed(new PropertyChangedEventArgs(_Name1, value, this));
                    _Name1 = value;
                }
            }
        }

        protected void OnName1Changed(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = Name1Changed;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler Name1Changed = null;

        // Name2
        [DataMember(Name = "Name2")]
        string _Name2;

        BindingList<belravelElementHistory> _Name2History;

        public BindingList<belravelElementHistory> Name2History
        {
            get
            {
                if (_Name2History == null)
                {
                    _Name2History = new BindingList<belravelElementHistory>();
                }
                return _Name2History;
            }
        }

        /// <summary>
        /// GetName wraps Name2 in parentheses only when Name1 is non-empty; otherwise it is
        /// appended bare.
        /// </summary>
        public string Name2
        {
            get { return _Name2; }
            set
            {
                if (_Name2 != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        Name2History.Add(new belravelElementHistory(_Name2));
                    }
                    OnName2Changed(new PropertyChangedEventArgs(_Name2, value, this));
                    // Written after the events, so Name2Changed handlers still read the old value.
                    _Name2 = value;
                }
            }
        }

        protected void OnName2Changed(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = Name2Changed;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler Name2Changed = null;

        // Street
        [DataMember(Name = "Street")]
        string _Street;

        BindingList<belravelElementHistory> _StreetHistory;

        public BindingList<belravelElementHistory> StreetHistory
        {
            get
            {
                if (_StreetHistory == null)
                {
                    _StreetHistory = new BindingList<belravelElementHistory>();
                }
                return _StreetHistory;
            }
        }

        /// <summary>
        /// GetDescription prints Street and StreetNo together on one [Street] line, which appears
        /// if either of them is non-empty.
        /// </summary>
        public string Street
        {
            get { return _Street; }
            set
            {
                if (_Street != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        StreetHistory.Add(new belravelElementHistory(_Street));
                    }
                    OnStreetChanged(new PropertyChangedEventArgs(_Street, value, this));
                    _Street = value;
                }
            }
        }

        protected void OnStreetChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = StreetChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler StreetChanged = null;

        // StreetNo
        [DataMember(Name = "StreetNo")]
        string _StreetNo;

        BindingList<belravelElementHistory> _StreetNoHistory;

        public BindingList<belravelElementHistory> StreetNoHistory
        {
            get
            {
                if (_StreetNoHistory == null)
                {
                    _StreetNoHistory = new BindingList<belravelElementHistory>();
                }
                return _StreetNoHistory;
            }
        }

        /// <summary>
        /// Second half of the [Street] line in GetDescription, placed after a single space.
        /// </summary>
        public string StreetNo
        {
            get { return _StreetNo; }
            set
            {
                if (_StreetNo != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        StreetNoHistory.Add(new belravelElementHistory(_StreetNo));
                    }
                    OnStreetNoChanged(new PropertyChangedEventArgs(_StreetNo, value, this));
                    _StreetNo = value;
                }
            }
        }

        protected void OnStreetNoChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = StreetNoChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler StreetNoChanged = null;

        // PostalCode
        [DataMember(Name = "PostalCode")]
        string _PostalCode;

        BindingList<belravelElementHistory> _PostalCodeHistory;

        public BindingList<belravelElementHistory> PostalCodeHistory
        {
            get
            {
                if (_PostalCodeHistory == null)
                {
                    _PostalCodeHistory = new BindingList<belravelElementHistory>();
                }
                return _PostalCodeHistory;
            }
        }

        /// <summary>
        /// GetDescription prints this with Location on one [City] line, separated by a space.
        /// </summary>
        public string PostalCode
        {
            get { return _PostalCode; }
            set
            {
                if (_PostalCode != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        PostalCodeHistory.Add(new belravelElementHistory(_PostalCode));
                    }
                    OnPostalCodeChanged(new PropertyChangedEventArgs(_PostalCode, value, this));
                    _PostalCode = value;
                }
            }
        }

        protected void OnPostalCodeChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = PostalCodeChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler PostalCodeChanged = null;

        // Location
        [DataMember(Name = "Location")]
        string _Location;

        BindingList<belravelElementHistory> _LocationHistory;

        public BindingList<belravelElementHistory> LocationHistory
        {
            get
            {
                if (_LocationHistory == null)
                {
                    _LocationHistory = new BindingList<belravelElementHistory>();
                }
                return _LocationHistory;
            }
        }

        /// <summary>
        /// Second half of the [City] line; the line appears if either it or PostalCode is
        /// non-empty.
        /// </summary>
        public string Location
        {
            get { return _Location; }
            set
            {
                if (_Location != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        LocationHistory.Add(new belravelElementHistory(_Location));
                    }
                    OnLocationChanged(new PropertyChangedEventArgs(_Location, value, this));
                    _Location = value;
                }
            }
        }

        protected void OnLocationChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = LocationChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler LocationChanged = null;

        // CountyCode
        [DataMember(Name = "CountyCode")]
        string _CountyCode;

        BindingList<belravelElementHistory> _CountyCodeHistory;

        public BindingList<belravelElementHistory> CountyCodeHistory
        {
            get
            {
                if (_CountyCodeHistory == null)
                {
                    _CountyCodeHistory = new BindingList<belravelElementHistory>();
                }
                return _CountyCodeHistory;
            }
        }

        /// <summary>
        /// Tracked and copied by Clone and Load, but GetDescription does not print it.
        /// </summary>
        public string CountyCode
        {
            get { return _CountyCode; }
            set
            {
                if (_CountyCode != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        CountyCodeHistory.Add(new belravelElementHistory(_CountyCode));
                    }
                    OnCountyCodeChanged(new PropertyChangedEventArgs(_CountyCode, value, this));
                    _CountyCode = value;
                }
            }
        }

        protected void OnCountyCodeChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = CountyCodeChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler CountyCodeChanged = null;

        // PostalCodePOBox
        [DataMember(Name = "PostalCodePOBox")]
        string _PostalCodePOBox;

        BindingList<belravelElementHistory> _PostalCodePOBoxHistory;

        public BindingList<belravelElementHistory> PostalCodePOBoxHistory
        {
            get
            {
                if (_PostalCodePOBoxHistory == null)
                {
                    _PostalCodePOBoxHistory = new BindingList<belravelElementHistory>();
                }
                return _PostalCodePOBoxHistory;
            }
        }

        /// <summary>
        /// GetDescription joins this with POBox on one [POBox] line, using " - " between them.
        /// </summary>
        public string PostalCodePOBox
        {
            get { return _PostalCodePOBox; }
            set
            {
                if (_PostalCodePOBox != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        PostalCodePOBoxHistory.Add(new belravelElementHistory(_PostalCodePOBox));
                    }
                    OnPostalCodePOBoxChanged(new PropertyChangedEventArgs(_PostalCodePOBox, value, this));
                    _PostalCodePOBox = value;
                }
            }
        }

        protected void OnPostalCodePOBoxChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = PostalCodePOBoxChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler PostalCodePOBoxChanged = null;

        // POBox
        [DataMember(Name = "POBox")]
        string _POBox;

        BindingList<belravelElementHistory> _POBoxHistory;

        public BindingList<belravelElementHistory> POBoxHistory
        {
            get
            {
                if (_POBoxHistory == null)
                {
                    _POBoxHistory = new BindingList<belravelElementHistory>();
                }
                return _POBoxHistory;
            }
        }

        /// <summary>
        /// Second half of the [POBox] line; the line is printed when either box field is non-empty.
        /// </summary>
        public string POBox
        {
            get { return _POBox; }
            set
            {
                if (_POBox != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        POBoxHistory.Add(new belravelElementHistory(_POBox));
                    }
                    OnPOBoxChanged(new PropertyChangedEventArgs(_POBox, value, this));
                    _POBox = value;
                }
            }
        }

        protected void OnPOBoxChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = POBoxChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler POBoxChanged = null;

        // CountryCode
        [DataMember(Name = "CountryCode")]
        string _CountryCode;

        BindingList<belravelElementHistory> _CountryCodeHistory;

        public BindingList<belravelElementHistory> CountryCodeHistory
        {
            get
            {
                if (_CountryCodeHistory == null)
                {
                    _CountryCodeHistory = new BindingList<belravelElementHistory>();
                }
                return _CountryCodeHistory;
            }
        }

        /// <summary>
        /// GetDescription prints this code under the [Country] label.
        /// </summary>
        public string CountryCode
        {
            get { return _CountryCode; }
            set
            {
                if (_CountryCode != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        CountryCodeHistory.Add(new belravelElementHistory(_CountryCode));
                    }
                    OnCountryCodeChanged(new PropertyChangedEventArgs(_CountryCode, value, this));
                    _CountryCode = value;
                }
            }
        }

        protected void OnCountryCodeChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = CountryCodeChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler CountryCodeChanged = null;

        [DataMember(Name = "Country")]
        string _Country;

        BindingList<belravelElementHistory> _CountryHistory;

        public BindingList<belravelElementHistory> CountryHistory
        {
            get
            {
                if (_CountryHistory == null)
                {
                    _CountryHistory = new BindingList<belravelElementHistory>();
                }
                return _CountryHistory;
            }
        }

        /// <summary>
        /// The country name is tracked and copied, but GetDescription prints only CountryCode; the
        /// constructor sets both to empty.
        /// </summary>
        public string Country
        {
            get { return _Country; }
            set
            {
                if (_Country != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        CountryHistory.Add(new belravelElementHistory(_Country));
                    }
                    OnCountryChanged(new PropertyChangedEventArgs(_Country, value, this));
                    _Country = value;
                }
            }
        }

        protected void OnCountryChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = CountryChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler CountryChanged = null;

        // Source
        [DataMember(Name = "Source")]
        string _Source;

        BindingList<belravelElementHistory> _SourceHistory;

        public BindingList<belravelElementHistory> SourceHistory
        {
            get
            {
                if (_SourceHistory == null)
                {
                    _SourceHistory = new BindingList<belravelElementHistory>();
                }
                return _SourceHistory;
            }
        }

        /// <summary>
        /// The constructor starts this at "Unknown", unlike the other tracked strings, which start
        /// empty.
        /// </summary>
        public string Source
        {
            get { return _Source; }
            set
            {
                if (_Source != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged)
                    {
                        Context.State = belravelObjectStates.Modified;
                        SourceHistory.Add(new belravelElementHistory(_Source));
                    }
                    OnSourceChanged(new PropertyChangedEventArgs(_Source, value, this));
                    _Source = value;
                }
            }
        }

        protected void OnSourceChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = SourceChanged;
            if (propertyChanged != null) propertyChanged(this, e);
            ObjectChangedEventHandler objectChanged = ObjectChanged;
            if (objectChanged != null) objectChanged(this, new ObjectChangedEventArgs(e.belravelObject));
        }

        public event PropertyChangedEventHandler SourceChanged = null;

        /// <summary>
        /// Owning container, assigned from outside this class. Delete calls RemoveAddress on it, so
        /// calling Delete on an address with no parent throws NullReferenceException.
        /// </summary>
        public belravelAddressData ParentAddressData { get; set; }
        /// <summary>
        /// Alias of ParentAddressData; reading or writing either one uses the same auto-property.
        /// </summary>
        public belravelAddressData Parent
        {
            get { return ParentAddressData; }
            set { ParentAddressData = value; }
        }

        /// <summary>
        /// Not a data member, so it is not carried through data contract serialization; Clone and
        /// Load copy it.
        /// </summary>
        public int DatabaseID { get; set; }

        /// <summary>
        /// Also not a data member; Clone and Load copy it, and the constructor sets it to false.
        /// </summary>
        public bool IsDefault { get; set; }

        [DataMember]
        public int ProcessFlowID { get; set; }

        /// <summary>
        /// Serialized, but Clone and Load do not copy it, so copies and loaded addresses keep their
        /// own value.
        /// </summary>
        [DataMember]
        public ProcessFlow.Document ProcessFlowDocument { get; set; }

        [DataMember]
        public int ProcessFlowDocumentId { get; set; }

        /// <summary>
        /// Left null until a caller assigns it; nothing in this class creates, fills or copies it.
        /// </summary>
        [DataMember]
        public List<int> ProcessFlowContactIds { get; set; }

        /// <summary>
        /// The constructor sets this to local time. The tracked setters never update ModifiedOn, so
        /// property changes do not advance it.
        /// </summary>
        [DataMember(Name = "CreatedOn")]
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// Not set by the constructor and not copied by Clone or Load.
        /// </summary>
        [DataMember(Name = "Creator")]
        public string Creator { get; set; }

        [DataMember(Name = "ModifiedOn")]
        public DateTime ModifiedOn { get; set; }

        [DataMember(Name = "Modifier")]
        public string Modifier { get; set; }

        /// <summary>
        /// Serialized so the tracked state survives a round trip. When the field is absent, the
        /// getter creates a new context.
        /// </summary>
        [DataMember(Name = "Context")]
        belravelObjectContext _Context;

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
            // Private, so only this class can swap the context; Clone uses it to give the copy a
            // cloned context.
            private set
            {
                _Context = value;
            }
        }

        /// <summary>
        /// Serialized list behind Contacts; SetContacts and ClearContacts replace the instance,
        /// while Load clears it in place.
        /// </summary>
        [DataMember(Name = "Contacts")]
        private BindingList<belravelContact> _Contacts;

        /// <summary>
        /// Contact list associated with
        /// this interface
        /// </summary>
        public BindingList<belravelContact> Contacts
        {
            // The list is created through ClearContacts, which assigns _Contacts, so the first
            // read never returns null.
            get
            {
                if (_Contacts == null)
                {
                    ClearContacts();
                }
                return _Contacts;
            }
        }

		/// <summary>
		/// COM-friendly snapshot: each read builds a new ArrayList from the current contacts.
		/// Adding to it or removing from it does not change Contacts, but the contact objects
		/// themselves are shared.
		/// </summary>
		public ArrayList ContactsCOM
		{
			get
			{
				ArrayList list = new ArrayList();
				list.AddRange(Contacts);
				return list;
			}
		}

		/// <summary>
        /// Add a new Contact to this interface, and 
        /// return the newly created Contact
        /// </summary>
        /// <returns>The newly created Contact</returns>
        public belravelContact AddContact(belravelContact Contact)
        {
            // Parent is set before the add, so list-change handlers already see the back
            // reference. Passing the same contact twice adds it twice.
            Contact.Parent = this;
            Contacts.Add(Contact);
            return Contact;
        }

        /// <summary>
        /// The parameter hides the Contacts property, hence this.Contacts below. The sequence is
        /// enumerated twice, once to set parents and once by AddRange, so it must yield the same
        /// items on both passes.
        /// </summary>
        public BindingList<belravelContact> AddContacts(IEnumerable<belravelContact> Contacts)
        {
            foreach(belravelContact Contact in Contacts)
            {
                Contact.Parent = this;
            } 
            this.Contacts.AddRange(Contacts);
            return this.Contacts;
        }

        /// <summary>
        /// Add a new Contact to this interface, and 
        /// return the newly created Contact
        /// </summary>
        /// <returns>The newly created Contact</returns>
        public belravelContact AddContact()
        {
            // Creates a contact with its parameterless constructor and goes through
            // AddContact(belravelContact) so that Parent is set.
            return AddContact(new belravelContact());
        }

        /// <summary>
        /// Remove a Contact from the list of Contacts
        /// </summary>
        /// <param name="Contact">The Contact to remove</param>
        public belravelContact RemoveContact(belravelContact Contact)
        {
            // The id is recorded before removal, whatever its value, and even if the contact is
            // not in the list.
            DeletedContactsIds.Add(Contact.ProcessFlowID);
            // Parent is cleared even when Remove finds nothing to remove.
            Contact.Parent = null;
            Contacts.Remove(Contact);
            return Contact;
        }

        /// <summary>
        /// Adopts the given list instance instead of copying it, so later changes the caller makes
        /// through that list affect this address. A null argument throws in the foreach before
        /// _Contacts is touched.
        /// </summary>
        public BindingList<belravelContact> SetContacts(BindingList<belravelContact> Contacts)
        {
            foreach (belravelContact Contact in Contacts)
            {
                Contact.Parent = this;
            }
            _Contacts = Contacts;
            return this.Contacts;
        }

        /// <summary>
        /// Replaces the list with a new empty instance instead of clearing it, so anyone holding
        /// the old list, such as a binding, keeps the old contents. Dropped contacts keep their
        /// Parent, and no ids are added to DeletedContactsIds.
        /// </summary>
        public BindingList<belravelContact> ClearContacts()
        {
            _Contacts = new BindingList<belravelContact>();
            return _Contacts;
        }

        /// <summary>
        /// Passes the contact type to belravelContact's constructor and adds the result like the
        /// other overloads.
        /// </summary>
        public belravelContact AddContact(belravelContactTypes Type)
        {
            return AddContact(new belravelContact(Type));
        }

        /// <summary>
        /// Each tracked field is assigned through its setter, so every assignment runs the change
        /// logic against the lazily created context. Whether this marks a new instance Modified
        /// depends on the state that context starts in.
        /// </summary>
        public belravelAddress()
        {            
            CreatedOn = DateTime.Now;
            ModifiedOn = DateTime.Now;
            // The identifier is a SHA1 hash, via Encryption.GetHash, of a timestamp with four
            // fractional-second digits joined to a new Guid. The Guid makes the input differ even
            // for two addresses created in the same tick.
            AddressHashID = Encryption.GetHash(DateTime.Now.ToString("yyyyMMddHHmmssffff") + Guid.NewGuid(), Encryption.HashType.SHA1);
            Type = belravelAddressTypes.None;
            AddressNumber = "";
            Title = "";
            Name1 = "";
            Name2 = "";
            Street = "";
            StreetNo = "";
            PostalCode = "";
            Location = "";
            CountyCode = "";
            PostalCodePOBox = "";
            POBox = "";
            CountryCode = "";
            Country = "";
            DatabaseID = 0;
            Source = "Unknown";
            IsDefault = false;
            ProcessFlowID = 0;
        }

        /// <summary>
        /// Runs the parameterless constructor first, then assigns the requested Type through the
        /// tracked setter.
        /// </summary>
        public belravelAddress(belravelAddressTypes Type)
            : this()
        {
            this.Type = Type;
        }

        public void Delete()
        {
            ParentAddressData.RemoveAddress(this);
        }

        /// <summary>
        /// Builds an independent copy. Scalar values go through the copy's setters, and the context
        /// and contacts are cloned.
        /// </summary>
        public belravelAddress Clone()
        {
            // The constructor gives the copy its own fresh hash, which the AddressHashID
            // assignment below overwrites, so the clone and the source end up with the same hash.
            belravelAddress Address = new belravelAddress(this.Type);
            Address.AddressNumber = this.AddressNumber;
            // A new dictionary with the same entries, so adding or removing keys on one side does
            // not reach the other.
            Address.SpecialAddressNumbers = new Dictionary<string, string>(this.SpecialAddressNumbers);
            Address.AddressHashID = this.AddressHashID;
            Address.Title = this.Title;
            Address.Name1 = this.Name1;
            Address.Name2 = this.Name2;
            Address.Street = this.Street;
            Address.StreetNo = this.StreetNo;
            Address.PostalCode = this.PostalCode;
            Address.Location = this.Location;
            Address.CountyCode = this.CountyCode;
            Address.PostalCodePOBox = this.PostalCodePOBox;
            Address.POBox = this.POBox;
            Address.CountryCode = this.CountryCode;
            Address.Country = this.Country;
            Address.DatabaseID = this.DatabaseID;
            Address.CreatedOn = this.CreatedOn;
            Address.ModifiedOn = this.ModifiedOn;
            Address.Source = this.Source;
            Address.IsDefault = this.IsDefault;
            Address.ProcessFlowID = this.ProcessFlowID;
            // The context is replaced last, which discards whatever state the copying setters
            // produced, so the clone reports the source's state. Histories are not copied.
            // Creator, Modifier, the ProcessFlow document fields, ProcessFlowContactIds,
            // DeletedContactsIds and the parent link are also left unset.
            Address.Context = this.Context.Clone();

            // Each contact is cloned and added through AddContact, so the copies point at the new
            // address and the source's contacts are left untouched.
            foreach (belravelContact Contact in Contacts)
            {
                Address.AddContact(Contact.Clone());
            }

            return Address;
        }

        /// <summary>
        /// Copies another address's values through the tracked setters. Each differing value fires
        /// events and, from an Unchanged state, marks this address Modified and records history.
        /// Context is not copied.
        /// </summary>
        public void Load(belravelAddress Address, bool LoadHashID)
        {
            this.Type = Address.Type;
            this.AddressNumber = Address.AddressNumber;
            // Shares the source's dictionary instance rather than copying it, unlike Clone.
            this.SpecialAddressNumbers = Address.SpecialAddressNumbers;
            // With LoadHashID false, this address keeps its own hash, so it stays distinguishable
            // from the source.
            if(LoadHashID)
            {
                this.AddressHashID = Address.AddressHashID;
            }
            this.Title = Address.Title;
            this.Name1 = Address.Name1;
            this.Name2 = Address.Name2;
            this.Street = Address.Street;
            this.StreetNo = Address.StreetNo;
            this.PostalCode = Address.PostalCode;
            this.Location = Address.Location;
            this.CountyCode = Address.CountyCode;
            this.PostalCodePOBox = Address.PostalCodePOBox;
            this.POBox = Address.POBox;
            this.CountryCode = Address.CountryCode;
            this.Country = Address.Country;
            this.DatabaseID = Address.DatabaseID;
            // The source's timestamps overwrite this address's own, including the creation time
            // set by its constructor.
            this.CreatedOn = Address.CreatedOn;
            this.ModifiedOn = Address.ModifiedOn;
            this.Source = Address.Source;
            this.IsDefault = Address.IsDefault;
            this.ProcessFlowID = Address.ProcessFlowID;
            // Clear empties the existing list instance, unlike ClearContacts, so bindings to it
            // stay valid. The removed contacts keep their Parent, and nothing is added to
            // DeletedContactsIds.
            Contacts.Clear();
            // The source's contact objects are added directly, not cloned, and their Parent moves
            // to this address while the source's list still holds them. If Address is this same
            // instance, the Clear above has already emptied the list, so nothing is added back.
            AddContacts(Address.Contacts);
        }

        /// <summary>
        /// Full load that also takes over the source's hash identifier.
        /// </summary>
        public void Load(belravelAddress Address)
        {
            Load(Address, true);
        }

        /// <summary>
        /// Builds multi-line text of labeled fields, with each line ending in CR LF. Null or empty
        /// fields are skipped, but the address type line is always present. Example: AddressNumber
        /// "100", Type None, Name1 "Acme", Street "Main" and the rest empty gives the number line,
        /// "[AddressType]: [None]", "[Name1]: Acme", "[Street]: Main " with a trailing space, then
        /// the two date lines.
        /// </summary>
        public string GetDescription()
        {
            belravelAddress Address = this;
            string Description = "";

            if (!String.IsNullOrEmpty(Address.AddressNumber)) Description += "[AdressNumber]: " + Address.AddressNumber + "\r\n";
            // Enum.GetName returns null for a value with no named member, which concatenates as
            // empty and gives "[AddressType]: []".
            Description += "[AddressType]: [" + Enum.GetName(typeof(belravelAddressTypes), Address.Type) + "]\r\n";
            if (!String.IsNullOrEmpty(Address.Name1)) Description += "[Name1]: " + Address.Name1 + "\r\n";
            if (!String.IsNullOrEmpty(Address.Name2)) Description += "[Name2]: " + Address.Name2 + "\r\n";
            // A pair prints when either half is set, with a space between the halves, so a missing
            // half leaves a leading or trailing space.
            if (!String.IsNullOrEmpty(Address.Street) || !String.IsNullOrEmpty(Address.StreetNo)) Description += "[Street]: " + Address.Street + " " + Address.StreetNo + "\r\n";
            if (!String.IsNullOrEmpty(Address.PostalCode) || !String.IsNullOrEmpty(Address.Location)) Description += "[City]: " + Address.PostalCode + " " + Address.Location + "\r\n";
            if (!String.IsNullOrEmpty(Address.PostalCodePOBox) || !String.IsNullOrEmpty(Address.POBox)) Description += "[POBox]: " + Address.PostalCodePOBox + " - " + Address.POBox + "\r\n";
            if (!String.IsNullOrEmpty(Address.CountryCode)) Description += "[Country]: " + Address.CountryCode + "\r\n";
            // DateTime.MinValue is the value of an unset DateTime, for example after
            // deserialization without these members, so such dates are skipped. Dates are
            // formatted with the current culture's default DateTime string.
            if (Address.CreatedOn > DateTime.MinValue) Description += "[CreatedOn]: " + Address.CreatedOn + "\r\n";
            if (Address.ModifiedOn > DateTime.MinValue) Description += "[ModifiedOn]: " + Address.ModifiedOn + "\r\n";

            return Description;
        }

        /// <summary>
        /// Builds a short label: the address number, then ": " and Name1 when both are present,
        /// then Name2, in parentheses when Name1 is present. Example: "100", "Acme" and "Branch"
        /// give "100: Acme (Branch)"; only Name1 "Acme" gives "Acme"; all empty gives an empty
        /// string.
        /// </summary>
        public string GetName()
        {
            string sAddress = "";
            if (!String.IsNullOrEmpty(AddressNumber)) sAddress += AddressNumber;
            if (!String.IsNullOrEmpty(Name1))
            {
                if (!String.IsNullOrEmpty(AddressNumber)) sAddress += ": ";
                sAddress += Name1;
            }
            if (!String.IsNullOrEmpty(Name2))
            {
                // The opening and closing parentheses check the same condition, so they are always
                // added as a pair.
                if (!String.IsNullOrEmpty(Name1)) sAddress += " (";
                sAddress += Name2;
                if (!String.IsNullOrEmpty(Name1)) sAddress += ")";
            }
            return sAddress;
        }
    }
}

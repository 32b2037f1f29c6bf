/*
 * Models a document as an object tree: a document owns head, printing and body sections, the head
 * owns eight subsections including header texts and header discounts, and lists hang below those
 * down to text translations. Each owner creates a missing child the first time its property is
 * read, and the Set and Add calls write the owner into the child's Parent so that the child's
 * Delete can ask that owner to clear or remove it. Clone methods rebuild the tree top-down by
 * cloning each child and attaching it through those same Set or Add calls. Text and translation
 * fields save the prior value when an edit moves their context from Unchanged to Modified, and
 * header discounts convert into calculation discounts with their state mapped across.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Root of the tree. Its three sections are created on demand, so a new document holds none of
    /// them until a property is read or a Set call supplies one.
    /// </summary>
    [ComVisible(true)]
    public class belravelDocument
    {
        #region Fields
        /// <summary>
        /// These fields stay null until the matching property is read or a Set or Clear method
        /// runs, so code in this class should read the properties rather than the fields.
        /// </summary>
        private belravelHead _Head;
        private belravelPrinting _Printing;
        private belravelBody _Body;
        #endregion

        #region Constructors
        public belravelDocument()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Builds a new document, then clones the head and printing and attaches them with SetHead
        /// and SetPrinting so that their Parent points at the copy. Reading Head and Printing here
        /// first creates them on the source if they were still null.
        /// </summary>
        public belravelDocument Clone()
        {
            belravelDocument aNewDocument = new belravelDocument();
            aNewDocument.SetHead(this.Head.Clone());
            aNewDocument.SetPrinting(this.Printing.Clone());

            return aNewDocument;
        }

        #region Properties
        /// <summary>
        /// Never returns null. When no head exists, ClearHead installs a fresh one bound to this
        /// document, so the first read has the side effect of creating it.
        /// </summary>
        public belravelHead Head
        {
            get
            {
                if (_Head == null)
                    ClearHead();
                return _Head;
            }
        }
        /// <summary>
        /// Adopts the given head by pointing its Parent here before storing it. A null argument
        /// throws at the Parent assignment and leaves _Head as it was.
        /// </summary>
        public belravelHead SetHead(belravelHead Head)
        {
            Head.Parent = this;
            _Head = Head;
            return _Head;
        }
        /// <summary>
        /// Discards the current head and installs an empty one whose constructor already records
        /// this document as parent; belravelHead.Delete routes here.
        /// </summary>
        public belravelHead ClearHead()
        {
            _Head = new belravelHead(this);
            return _Head;
        }
        /// <summary>
        /// Same lazy pattern as Head: the first read creates printing data through ClearPrinting.
        /// </summary>
        public belravelPrinting Printing
        {
            get
            {
                if (_Printing == null)
                    ClearPrinting();
                return _Printing;
            }
        }
        public belravelPrinting SetPrinting(belravelPrinting Printing)
        {
            Printing.Parent = this;
            _Printing = Printing;
            return _Printing;
        }
        public belravelPrinting ClearPrinting()
        {
            _Printing = new belravelPrinting(this);
            return _Printing;
        }
        /// <summary>
        /// Same lazy pattern as Head: the first read creates an empty body owned by this document.
        /// </summary>
        public belravelBody Body
        {
            get
            {
                if (_Body == null)
                    ClearBody();
                return _Body;
            }
        }
        public belravelBody SetBody(belravelBody Body)
        {
            Body.Parent = this;
            _Body = Body;
            return _Body;
        }
        /// <summary>
        /// Uses the parameterless constructor and sets Parent afterwards, so the new body is owned
        /// by this document just as ClearHead's head is.
        /// </summary>
        public belravelBody ClearBody()
        {
            _Body = new belravelBody();
            _Body.Parent = this;
            return _Body;
        }
        #endregion
    }

    /// <summary>
    /// Body section. In this class it holds only its link to the owning document.
    /// </summary>
    [ComVisible(true)]
    public class belravelBody
    {
        #region Fields and Constructors
        #region Parent
        public belravelDocument ParentDocument
        {
            get;
            set;
        }
        /// <summary>
        /// Parent and ParentDocument read and write the same value; the owner's SetBody and
        /// ClearBody use Parent.
        /// </summary>
        public belravelDocument Parent
        {
            get
            {
                return ParentDocument;
            }
            set
            {
                ParentDocument = value;
            }
        }
        #endregion

        public belravelBody()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Replaces this body in its document with a new empty one. This instance keeps its
        /// ParentDocument value but is no longer the document's Body. It requires a parent, so a
        /// body that was never attached throws here.
        /// </summary>
        public void Delete()
        {
            this.ParentDocument.ClearBody();
        }

        /// <summary>
        /// Returns a new body with no parent, because a body carries no data of its own to copy.
        /// </summary>
        public belravelBody Clone()
        {
            return new belravelBody();
        }
    }

    /// <summary>
    /// Header section of a document, holding eight lazily created subsections plus a list of saved
    /// header discount states.
    /// </summary>
    [ComVisible(true)]
    public class belravelHead
    {
        #region Fields and Constructors
        #region Parent
        public belravelDocument ParentDocument
        {
            get;
            set;
        }
        public belravelDocument Parent
        {
            get
            {
                return ParentDocument;
            }
            set
            {
                ParentDocument = value;
            }
        }
        #endregion

        #region Project
        private belravelProject _Project;
        #endregion

        #region AddressData
        private belravelAddressData _AddressData;
        #endregion

        #region VendorCommunicationData
        private belravelVendorCommunicationData _VendorCommunicationData;
        #endregion

        #region Finance
        private belravelFinance _Finance;
        #endregion

        #region HistoryData
        private belravelHistoryData _HistoryData;
        #endregion

        #region PhasesData
        private belravelPhasesData _PhasesData;
        #endregion

        #region HeaderTextData
        private belravelHeaderTextData _HeaderTextData;
        #endregion

        #region HeaderDiscountData
        private belravelHeaderDiscountData _HeaderDiscountData;
        #endregion

        #region HeaderDiscountDataHistory
        /// <summary>
        /// Entries added by BackupHeaderDiscountData, in the order they were added; created on
        /// first read of HeaderDiscountDataHistory.
        /// </summary>
        private BindingList<belravelElementHistory> _HeaderDiscountDataHistory;
        #endregion

        /// <summary>
        /// Leaves ParentDocument null. Clone uses this constructor, and the document's SetHead
        /// supplies the parent later.
        /// </summary>
        public belravelHead()
            : base()
        {
        }

        /// <summary>
        /// Used by belravelDocument.ClearHead so that the new head is attached from the start.
        /// </summary>
        public belravelHead(belravelDocument ParentDocument)
        {
            this.ParentDocument = ParentDocument;
        }
        #endregion

        /// <summary>
        /// Makes the parent document replace this head with an empty one; requires ParentDocument
        /// to be set.
        /// </summary>
        public void Delete()
        {
            ParentDocument.ClearHead();
        }

        /// <summary>
        /// Clones each of the eight subsections and attaches them with the Set methods, which point
        /// their Parent at the new head. Reading each property first creates any subsection still
        /// missing on this head, so every section is present to clone. The copy has no
        /// ParentDocument until a document adopts it with SetHead.
        /// </summary>
        public belravelHead Clone()
        {
            belravelHead aNewHead = new belravelHead();

            aNewHead.SetProject(this.Project.Clone());
            aNewHead.SetAddressData(this.AddressData.Clone());
            aNewHead.SetVendorCommunicationData(this.VendorCommunicationData.Clone());
            aNewHead.SetPhasesData(this.PhasesData.Clone());
            aNewHead.SetHistoryData(this.HistoryData.Clone());
            aNewHead.SetTextData(this.HeaderTextData.Clone());
            aNewHead.SetHeaderDiscountData(this.HeaderDiscountData.Clone());
            aNewHead.SetFinance(this.Finance.Clone());

            return aNewHead;
        }

        #region Properties
        /// <summary>
        /// Never returns null. When no project exists, ClearProject creates one bound to this head,
        /// and the same pattern repeats for every subsection below.
        /// </summary>
        public belravelProject Project
        {
            get
            {
                if (_Project == null)
                    ClearProject();
                return _Project;
            }
        }
        /// <summary>
        /// Sets Parent before storing, so a null argument throws and leaves the current project in
        /// place; the other Set methods follow the same order.
        /// </summary>
        public belravelProject SetProject(belravelProject Project)
        {
            Project.Parent = this;
            _Project = Project;
            return _Project;
        }
        public belravelProject ClearProject()
        {
            _Project = new belravelProject(this);
            return _Project;
        }
        public belravelAddressData AddressData
        {
            get
            {
                if (_AddressData == null)
                    ClearAddressData();
                return _AddressData;
            }
        }
        public belravelAddressData SetAddressData(belravelAddressData AddressData)
        {
            AddressData.Parent = this;
            _AddressData = AddressData;
            return _AddressData;
        }
        public belravelAddressData ClearAddressData()
        {
            _AddressData = new belravelAddressData(this);
            return _AddressData;
        }
        public belravelVendorCommunicationData VendorCommunicationData
        {
            get
            {
                if (_VendorCommunicationData == null)
                    ClearVendorCommunicationData();
                return _VendorCommunicationData;
            }
        }
        public belravelVendorCommunicationData SetVendorCommunicationData(belravelVendorCommunicationData VendorCommunicationData)
        {
            VendorCommunicationData.Parent = this;
            _VendorCommunicationData = VendorCommunicationData;
            return _VendorCommunicationData;
        }
        /// <summary>
        /// Creates the section with the parameterless constructor and then sets Parent.
        /// ClearProject and ClearAddressData instead pass this head to the constructor.
        /// </summary>
        public belravelVendorCommunicationData ClearVendorCommunicationData()
        {
            _VendorCommunicationData = new belravelVendorCommunicationData();
            _VendorCommunicationData.Parent = this;
            return _VendorCommunicationData;
        }
        public belravelFinance Finance
        {
            get
            {
                if (_Finance == null)
                    ClearFinance();
                return _Finance;
            }
        }
        public belravelFinance SetFinance(belravelFinance Finance)
        {
            Finance.Parent = this;
            _Finance = Finance;
            return _Finance;
        }
        public belravelFinance ClearFinance()
        {
            _Finance = new belravelFinance();
            _Finance.Parent = this;
            return _Finance;
        }
        public belravelHistoryData HistoryData
        {
            get
            {
                if (_HistoryData == null)
                    ClearHistoryData();
                return _HistoryData;
            }
        }
        public belravelHistoryData SetHistoryData(belravelHistoryData HistoryData)
        {
            HistoryData.Parent = this;
            _HistoryData = HistoryData;
            return _HistoryData;
        }
        public belravelHistoryData ClearHistoryData()
        {
            _HistoryData = new belravelHistoryData();
            _HistoryData.Parent = this;
            return _HistoryData;
        }
        public belravelPhasesData PhasesData
        {
            get
            {
                if (_PhasesData == null)
                    ClearPhasesData();
                return _PhasesData;
            }
        }
        public belravelPhasesData SetPhasesData(belravelPhasesData PhasesData)
        {
            PhasesData.Parent = this;
            _PhasesData = PhasesData;
            return _PhasesData;
        }
        public belravelPhasesData ClearPhasesData()
        {
            _PhasesData = new belravelPhasesData();
            _PhasesData.Parent = this;
            return _PhasesData;
        }
        /// <summary>
        /// Backed by SetTextData and ClearTextData, whose names drop the Header prefix that the
        /// property uses.
        /// </summary>
        public belravelHeaderTextData HeaderTextData
        {
            get
            {
                if (_HeaderTextData == null)
                    ClearTextData();
                return _HeaderTextData;
            }
        }
        public belravelHeaderTextData SetTextData(belravelHeaderTextData TextData)
        {
            TextData.Parent = this;
            _HeaderTextData = TextData;
            return _HeaderTextData;
        }
        public belravelHeaderTextData ClearTextData()
        {
            _HeaderTextData = new belravelHeaderTextData();
            _HeaderTextData.Parent = this;
            return _HeaderTextData;
        }
        /// <summary>
        /// Created empty on first read and never replaced afterwards, so every read returns the
        /// same list instance.
        /// </summary>
        public BindingList<belravelElementHistory> HeaderDiscountDataHistory
        {
            get
            {
                if (_HeaderDiscountDataHistory == null)
                    _HeaderDiscountDataHistory = new BindingList<belravelElementHistory>();
                return _HeaderDiscountDataHistory;
            }
        }
        public belravelHeaderDiscountData HeaderDiscountData
        {
            get
            {
                if (_HeaderDiscountData == null)
                    ClearHeaderDiscountData();
                return _HeaderDiscountData;
            }
        }
        /// <summary>
        /// Appends an entry built from the current discount section. It reads the field rather than
        /// the HeaderDiscountData property, so this call never creates a section when none exists
        /// yet.
        /// </summary>
        public void BackupHeaderDiscountData()
        {
            HeaderDiscountDataHistory.Add(new belravelElementHistory(_HeaderDiscountData));
        }
        /// <summary>
        /// Attaches the given section to this head and replaces the current one;
        /// BackupHeaderDiscountData must run first if the old section should be recorded.
        /// </summary>
        public belravelHeaderDiscountData SetHeaderDiscountData(belravelHeaderDiscountData HeaderDiscountData)
        {
            HeaderDiscountData.Parent = this;
            _HeaderDiscountData = HeaderDiscountData;
            return _HeaderDiscountData;
        }
        public belravelHeaderDiscountData ClearHeaderDiscountData()
        {
            _HeaderDiscountData = new belravelHeaderDiscountData();
            _HeaderDiscountData.Parent = this;
            return _HeaderDiscountData;
        }
        #endregion
    }

    /// <summary>
    /// Ordered list of header discounts with a change-tracking context. Each discount added through
    /// this class points back here so that it can remove itself.
    /// </summary>
    [ComVisible(true)]
    public class belravelHeaderDiscountData
    {
        #region Fields and Constructors
        #region Events
        public event ObjectChangedEventHandler ObjectChanged;
        #endregion

        #region Parent
        public belravelHead ParentHead
        {
            get;
            set;
        }
        public belravelHead Parent
        {
            get
            {
                return ParentHead;
            }
            set
            {
                ParentHead = value;
            }
        }
        #endregion

        #region Context
        /// <summary>
        /// Created by the Context getter on first read, or set by Clone.
        /// </summary>
        private belravelObjectContext _Context;
        #endregion

        #region HeaderDiscounts
        private BindingList<belravelHeaderDiscount> _HeaderDiscounts;
        #endregion

        public belravelHeaderDiscountData()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Makes the parent head replace this section with an empty one; requires ParentHead to be
        /// set.
        /// </summary>
        public void Delete()
        {
            ParentHead.ClearHeaderDiscountData();
        }

        /// <summary>
        /// Copies each discount in list order through AddHeaderDiscount, so the copies point at the
        /// new section, and then copies the context. The result has no ParentHead until a head
        /// adopts it with SetHeaderDiscountData.
        /// </summary>
        public belravelHeaderDiscountData Clone()
        {
            belravelHeaderDiscountData aNewHeaderDiscountData = new belravelHeaderDiscountData();

            foreach (belravelHeaderDiscount aHeaderDiscount in this.HeaderDiscounts)
                aNewHeaderDiscountData.AddHeaderDiscount(aHeaderDiscount.Clone());

            aNewHeaderDiscountData.Context = this.Context.Clone();

            return aNewHeaderDiscountData;
        }

        #region Properties
        /// <summary>
        /// Created on first read, so callers never see null. The private setter lets Clone install
        /// a copied context.
        /// </summary>
        public belravelObjectContext Context
        {
            get
            {
                if (_Context == null)
                    _Context = new belravelObjectContext();
                return _Context;
            }
            private set { _Context = value; }
        }
        /// <summary>
        /// Never returns null: ClearHeaderDiscounts supplies an empty list on first read.
        /// </summary>
        public BindingList<belravelHeaderDiscount> HeaderDiscounts
        {
            get
            {
                if (_HeaderDiscounts == null)
                    ClearHeaderDiscounts();
                return _HeaderDiscounts;
            }
        }
        /// <summary>
        /// Builds a new non-generic ArrayList from the current discounts on every read. Adding to
        /// it or removing from it does not change HeaderDiscounts, but the discount objects in it
        /// are shared.
        /// </summary>
        public ArrayList HeaderDiscountsCOM
        {
            get
            {
                ArrayList aNewArrayList = new ArrayList();
                aNewArrayList.AddRange(HeaderDiscounts);
                return aNewArrayList;
            }
        }
        /// <summary>
        /// Sets Parent so that the discount's Delete can find this section, then appends it at the
        /// end. Adding the same discount twice gives two list entries.
        /// </summary>
        public belravelHeaderDiscount AddHeaderDiscount(belravelHeaderDiscount HeaderDiscount)
        {
            HeaderDiscount.Parent = this;
            HeaderDiscounts.Add(HeaderDiscount);
            return HeaderDiscount;
        }
        /// <summary>
        /// Sets every item's Parent first, then appends the items in order through AddRange and
        /// returns the owned list rather than the argument.
        /// </summary>
        public BindingList<belravelHeaderDiscount> AddHeaderDiscounts(IEnumerable<belravelHeaderDiscount> HeaderDiscounts)
        {
            foreach (belravelHeaderDiscount aHeaderDiscount in HeaderDiscounts)
                aHeaderDiscount.Parent = this;
            this.HeaderDiscounts.AddRange(HeaderDiscounts);
            return this.HeaderDiscounts;
        }
        /// <summary>
        /// Creates an empty discount, attaches it and appends it, and returns it for the caller to
        /// fill in.
        /// </summary>
        public belravelHeaderDiscount AddHeaderDiscount()
        {
            return AddHeaderDiscount(new belravelHeaderDiscount());
        }
        /// <summary>
        /// Clears Parent before removing. A discount that is not in the list still loses its
        /// Parent, and BindingList.Remove takes out only the first matching entry.
        /// </summary>
        public belravelHeaderDiscount RemoveHeaderDiscount(belravelHeaderDiscount HeaderDiscount)
        {
            HeaderDiscount.Parent = null;
            HeaderDiscounts.Remove(HeaderDiscount);
            return HeaderDiscount;
        }
        /// <summary>
        /// Points every item at this section and then uses the passed list itself as the backing
        /// list, so later changes made through the caller's reference show up in HeaderDiscounts. A
        /// null argument throws in the loop before anything is replaced.
        /// </summary>
        public BindingList<belravelHeaderDiscount> SetHeaderDiscounts(BindingList<belravelHeaderDiscount> HeaderDiscounts)
        {
            foreach (belravelHeaderDiscount aHeaderDiscount in HeaderDiscounts)
                aHeaderDiscount.Parent = this;
            this._HeaderDiscounts = HeaderDiscounts;
            return this.HeaderDiscounts;
        }
        /// <summary>
        /// Replaces the list with a new empty one, and the old discounts keep their Parent values.
        /// The getter also calls this to create the list on first read.
        /// </summary>
        public BindingList<belravelHeaderDiscount> ClearHeaderDiscounts()
        {
            _HeaderDiscounts = new BindingList<belravelHeaderDiscount>();
            return _HeaderDiscounts;
        }
        #endregion
    }

    /// <summary>
    /// One header discount as stored in the document. It is serialized as a data contract with
    /// reference tracking, so a discount reached twice is written once. Parent is not a data
    /// member, so a deserialized discount has no parent until it is added to a section.
    /// </summary>
    [ComVisible(true)]
    [DataContract(IsReference = true)]
    public class belravelHeaderDiscount
    {
        #region Fields and Constructors
        #region Events
        public event ObjectChangedEventHandler ObjectChanged;
        #endregion

        #region Parent
        public belravelHeaderDiscountData ParentHeaderDiscountData
        {
            get;
            set;
        }
        public belravelHeaderDiscountData Parent
        {
            get
            {
                return ParentHeaderDiscountData;
            }
            set
            {
                ParentHeaderDiscountData = value;
            }
        }
        #endregion

        #region Context
        /// <summary>
        /// Created by the Context getter on first read, or set by Clone.
        /// </summary>
        private belravelObjectContext _Context;
        #endregion

        public belravelHeaderDiscount()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Removes this discount from its section's list. It requires Parent, which
        /// AddHeaderDiscount sets and RemoveHeaderDiscount clears, so a second Delete on the same
        /// discount throws.
        /// </summary>
        public void Delete()
        {
            ParentHeaderDiscountData.RemoveHeaderDiscount(this);
        }

        /// <summary>
        /// Copies the value fields and a cloned context. ProcessFlowID is not assigned, so the copy
        /// keeps its default of 0, and Parent stays null until the copy is added to a section.
        /// </summary>
        public belravelHeaderDiscount Clone()
        {
            return new belravelHeaderDiscount()
                {
                    Type = this.Type,
                    Action = this.Action,
                    Method = this.Method,
                    Base = this.Base,
                    ValueAbsolute = this.ValueAbsolute,
                    ValuePercentage = this.ValuePercentage,
                    OrderNo = this.OrderNo,
                    Name = this.Name,
                    Context = this.Context.Clone()
                };
        }

        /// <summary>
        /// Builds a calculation discount bound to the given calculation by copying the discount
        /// settings field by field. ValueAbsolute becomes ValueAmount, ProcessFlowID becomes
        /// CalculationDiscountId, and the context state is translated between the two state enums.
        /// </summary>
        public CalculationDiscount GetCalculationDiscount(Calculation Calculation)
        {
            CalculationDiscount aCalculationDiscount = new CalculationDiscount();

            aCalculationDiscount.Calculation = Calculation;

            aCalculationDiscount.Action = Action;
            aCalculationDiscount.Base = Base;
            aCalculationDiscount.Method = Method;
            aCalculationDiscount.Name = Name;
            aCalculationDiscount.OrderNo = OrderNo;
            aCalculationDiscount.Type = Type;

            aCalculationDiscount.ValuePercentage = ValuePercentage;
            aCalculationDiscount.ValueAmount = ValueAbsolute;

            aCalculationDiscount.CalculationDiscountId = this.ProcessFlowID;

            // Added, Deleted and Modified map to their namesakes, and every other state, including
            // Unchanged, maps to Unchanged. For example, a discount whose context is Deleted
            // yields a calculation discount marked Deleted.
            switch (this.Context.State)
            {
                case belravelObjectStates.Added: aCalculationDiscount.Context.State = ProcessFlow.ObjectStates.Added; break;
                case belravelObjectStates.Deleted: aCalculationDiscount.Context.State = ProcessFlow.ObjectStates.Deleted; break;
                case belravelObjectStates.Modified: aCalculationDiscount.Context.State = ProcessFlow.ObjectStates.Modified; break;
                default: aCalculationDiscount.Context.State = ProcessFlow.ObjectStates.Unchanged; break;
            }

            return aCalculationDiscount;
        }

        #region Properties
        [DataMember]
        public CalculationDiscountTypes Type { get; set; }
        [DataMember]
        public DiscountActions Action { get; set; }
        [DataMember]
        public DiscountMethods Method { get; set; }
        [DataMember]
        public CalculationDiscountBases Base { get; set; }
        [DataMember]
        public double ValueAbsolute { get; set; }
        [DataMember]
        public double ValuePercentage { get; set; }
        [DataMember]
        public int OrderNo { get; set; }
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Passed on as CalculationDiscountId by GetCalculationDiscount.
        /// </summary>
        [DataMember]
        public int ProcessFlowID { get; set; }
        /// <summary>
        /// Serialized as a data member. The data contract serializer does not run constructors, so
        /// the lazy getter also covers a deserialized discount whose context was absent.
        /// </summary>
        [DataMember]
        public belravelObjectContext Context
        {
            get
            {
                if (_Context == null)
                    _Context = new belravelObjectContext();
                return _Context;
            }
            private set { _Context = value; }
        }
        #endregion
    }

    /// <summary>
    /// List of header texts. The class itself is not a data contract, while the texts it holds are.
    /// </summary>
    [ComVisible(true)]
    public class belravelHeaderTextData
    {
        #region Fields and Constructors
        #region Parent
        public belravelHead ParentHead
        {
            get;
            set;
        }
        public belravelHead Parent
        {
            get
            {
                return ParentHead;
            }
            set
            {
                ParentHead = value;
            }
        }
        #endregion

        #region Texts
        private BindingList<belravelText> _Texts;
        #endregion

        public belravelHeaderTextData()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Makes the parent head replace this section with an empty one; requires ParentHead to be
        /// set.
        /// </summary>
        public void Delete()
        {
            ParentHead.ClearTextData();
        }

        /// <summary>
        /// Copies each text in order through AddText, so the copies point at the new section.
        /// Parent stays null until a head adopts the copy with SetTextData.
        /// </summary>
        public belravelHeaderTextData Clone()
        {
            belravelHeaderTextData aNewHeaderTextData = new belravelHeaderTextData();

            foreach (belravelText aText in this.Texts)
                aNewHeaderTextData.AddText(aText.Clone());

            return aNewHeaderTextData;
        }

        #region Properties
        public BindingList<belravelText> Texts
        {
            get
            {
                if (_Texts == null)
                    ClearTexts();
                return _Texts;
            }
        }
        /// <summary>
        /// A new ArrayList copy on every read. Changes to it do not reach Texts, but the text
        /// objects in it are shared.
        /// </summary>
        public ArrayList TextsCOM
        {
            get
            {
                ArrayList aNewArrayList = new ArrayList();
                aNewArrayList.AddRange(Texts);
                return aNewArrayList;
            }
        }
        /// <summary>
        /// Sets Parent so that the text's Delete can find this section, then appends the text.
        /// </summary>
        public belravelText AddText(belravelText Text)
        {
            Text.Parent = this;
            Texts.Add(Text);
            return Text;
        }
        /// <summary>
        /// Points each text here and appends the texts, then returns the argument rather than the
        /// owned Texts list, unlike AddHeaderDiscounts, which returns the owned list.
        /// </summary>
        public BindingList<belravelText> AddTexts(BindingList<belravelText> Texts)
        {
            foreach (belravelText aText in Texts)
                aText.Parent = this;
            this.Texts.AddRange(Texts);
            return Texts;
        }
        public belravelText AddText()
        {
            return AddText(new belravelText());
        }
        /// <summary>
        /// Clears Parent before removing; only the first matching entry is removed.
        /// </summary>
        public belravelText RemoveText(belravelText Text)
        {
            Text.Parent = null;
            Texts.Remove(Text);
            return Text;
        }
        /// <summary>
        /// The passed list itself becomes the backing list, after each item is pointed here.
        /// </summary>
        public BindingList<belravelText> SetTexts(BindingList<belravelText> Texts)
        {
            foreach (belravelText aText in Texts)
                aText.Parent = this;
            this._Texts = Texts;
            return this.Texts;
        }
        /// <summary>
        /// Replaces the list with an empty one, and the old texts keep their Parent values. The
        /// getter calls this on first read.
        /// </summary>
        public BindingList<belravelText> ClearTexts()
        {
            _Texts = new BindingList<belravelText>();
            return _Texts;
        }
        #endregion
    }

    /// <summary>
    /// A text entry identified by ID, with translations below it. ID is serialized through its
    /// private field, so deserialization does not go through the ID setter and therefore neither
    /// changes state nor records history.
    /// </summary>
    [ComVisible(true)]
    [DataContract(IsReference = true)]
    public class belravelText
    {
        #region Fields and Constructors
        #region Events
        public event ObjectChangedEventHandler ObjectChanged;
        #endregion

        #region Parent
        public belravelHeaderTextData ParentTextData
        {
            get;
            set;
        }
        public belravelHeaderTextData Parent
        {
            get
            {
                return ParentTextData;
            }
            set
            {
                ParentTextData = value;
            }
        }
        #endregion

        #region Context
        private belravelObjectContext _Context;
        #endregion

        #region ID
        [DataMember(Name = "ID")]
        private string _ID;
        /// <summary>
        /// Values that ID held before edits that moved the context from Unchanged to Modified, in
        /// the order recorded.
        /// </summary>
        private BindingList<belravelElementHistory> _IDHistory;
        #endregion

        public belravelText()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Removes this text from its section; requires ParentTextData to be set.
        /// </summary>
        public void Delete()
        {
            ParentTextData.RemoveText(this);
        }

        /// <summary>
        /// Copies the context first, then assigns ID through the public setter, then clones the
        /// translations in order. If ID is not null and the copy's context state is Unchanged, the
        /// assignment switches that state to Modified and adds a history entry for the old null
        /// value. No handlers are attached to a new object yet, so the events reach no one.
        /// </summary>
        public belravelText Clone()
        {
            belravelText aNewText = new belravelText();

            aNewText.Context = this.Context.Clone();
            aNewText.ID = this.ID;

            foreach (belravelTextTranslation aTextTranslation in this.TextTranslations)
                aNewText.AddTextTranslation(aTextTranslation.Clone());

            return aNewText;
        }

        #region Properties
        public BindingList<belravelElementHistory> IDHistory
        {
            get
            {
                if (_IDHistory == null)
                    _IDHistory = new BindingList<belravelElementHistory>();
                return _IDHistory;
            }
        }
        public string ID
        {
            get
            {
                return _ID;
            }
            // Setting the same value does nothing. Otherwise, the previous value is recorded and
            // the state flips to Modified only if the context is Unchanged; edits made in any
            // other state leave the history alone. For example, with ID "A" and state Unchanged,
            // setting "B" gives state Modified and history ["A"], and then setting "C" leaves the
            // history at ["A"].
            set
            {
                if (_ID != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged) { Context.State = belravelObjectStates.Modified; IDHistory.Add(new belravelElementHistory(_ID)); }
                    // Handlers run before the field is assigned, so reading ID inside IDChanged or
                    // ObjectChanged still returns the old value; the new value is in the event
                    // arguments.
                    OnIDChanged(new PropertyChangedEventArgs(_ID, value, this)); _ID = value;
                }
            }
        }
        /// <summary>
        /// Raises IDChanged with the property arguments, then ObjectChanged with arguments built
        /// from the object recorded in them. Copying ObjectChanged into a local first means a
        /// handler removed between the check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnIDChanged(PropertyChangedEventArgs e)
        {
            if (IDChanged != null) IDChanged(this, e);
            ObjectChangedEventHandler h = ObjectChanged;
            if (h != null) h(this, new ObjectChangedEventArgs(e.belravelObject));
        }
        public event PropertyChangedEventHandler IDChanged;
        /// <summary>
        /// Created on first read and serialized as a data member; Clone installs a copy through the
        /// private setter.
        /// </summary>
        [DataMember]
        public belravelObjectContext Context
        {
            get
            {
                if (_Context == null)
                    _Context = new belravelObjectContext();
                return _Context;
            }
            private set { _Context = value; }
        }
        /// <summary>
        /// ProcessFlow
        /// </summary>
        [DataMember]
        public Document ProcessFlowDocument { get; set; }
        /// <summary>
        /// ProcessFlowID
        /// </summary>
        [DataMember]
        public int ProcessFlowDocumentId { get; set; }
        #region TextTranslations
        private BindingList<belravelTextTranslation> _TextTranslations;
        /// <summary>
        /// Created empty on first read through ClearTextTranslations, and serialized as a data
        /// member.
        /// </summary>
        [DataMember]
        public BindingList<belravelTextTranslation> TextTranslations
        {
            get
            {
                if (_TextTranslations == null)
                    ClearTextTranslations();
                return _TextTranslations;
            }
        }
        /// <summary>
        /// A new ArrayList copy on every read. Changes to it do not reach TextTranslations, but the
        /// translation objects are shared.
        /// </summary>
        public ArrayList TextTranslationsCOM
        {
            get
            {
                ArrayList aNewArrayList = new ArrayList();
                aNewArrayList.AddRange(TextTranslations);
                return aNewArrayList;
            }
        }
        /// <summary>
        /// Sets Parent so that the translation's Delete can find this text, then appends it.
        /// </summary>
        public belravelTextTranslation AddTextTranslation(belravelTextTranslation TextTranslation)
        {
            TextTranslation.Parent = this;
            TextTranslations.Add(TextTranslation);
            return TextTranslation;
        }
        /// <summary>
        /// Points each translation here and appends them, then returns the argument rather than the
        /// owned list.
        /// </summary>
        public BindingList<belravelTextTranslation> AddTextTranslations(BindingList<belravelTextTranslation> TextTranslations)
        {
            foreach (belravelTextTranslation aTextTranslation in TextTranslations)
                aTextTranslation.Parent = this;
            this.TextTranslations.AddRange(TextTranslations);
            return TextTranslations;
        }
        public belravelTextTranslation AddTextTranslation()
        {
            return AddTextTranslation(new belravelTextTranslation());
        }
        /// <summary>
        /// Clears Parent before removing; only the first matching entry is removed.
        /// </summary>
        public belravelTextTranslation RemoveTextTranslation(belravelTextTranslation TextTranslation)
        {
            TextTranslation.Parent = null;
            TextTranslations.Remove(TextTranslation);
            return TextTranslation;
        }
        /// <summary>
        /// The passed list itself becomes the backing list, after each item is pointed here.
        /// </summary>
        public BindingList<belravelTextTranslation> SetTextTranslations(BindingList<belravelTextTranslation> TextTranslations)
        {
            foreach (belravelTextTranslation aTextTranslation in TextTranslations)
                aTextTranslation.Parent = this;
            this._TextTranslations = TextTranslations;
            return this.TextTranslations;
        }
        /// <summary>
        /// Replaces the list with an empty one, and the old translations keep their Parent values.
        /// </summary>
        public BindingList<belravelTextTranslation> ClearTextTranslations()
        {
            _TextTranslations = new BindingList<belravelTextTranslation>();
            return _TextTranslations;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Translation of a text into one language. Both fields are serialized through their private
    /// fields and are edit-tracked the same way as belravelText.ID.
    /// </summary>
    [DataContract(IsReference = true)]
    [ComVisible(true)]
    public class belravelTextTranslation
    {
        #region Fields and Constructors
        #region Events
        public event ObjectChangedEventHandler ObjectChanged;
        #endregion

        #region Parent
        public belravelText ParentText
        {
            get;
            set;
        }
        public belravelText Parent
        {
            get
            {
                return ParentText;
            }
            set
            {
                ParentText = value;
            }
        }
        #endregion

        #region Context
        private belravelObjectContext _Context;
        #endregion

        #region LanguageIsoCode
        [DataMember(Name = "LanguageIsoCode")]
        private string _LanguageIsoCode;
        private BindingList<belravelElementHistory> _LanguageIsoCodeHistory;
        #endregion

        #region Value
        [DataMember(Name = "Value")]
        private string _Value;
        private BindingList<belravelElementHistory> _ValueHistory;
        #endregion

        public belravelTextTranslation()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Removes this translation from its text; requires ParentText to be set.
        /// </summary>
        public void Delete()
        {
            ParentText.RemoveTextTranslation(this);
        }

        /// <summary>
        /// The initializer assigns in order, so Context is set before the two setters run and they
        /// see the cloned state. If that state is Unchanged and the language code is not null,
        /// copying the code marks the copy Modified and records null in LanguageIsoCodeHistory. The
        /// Value assignment then finds Modified and records nothing.
        /// </summary>
        public belravelTextTranslation Clone()
        {
            return new belravelTextTranslation()
            {
                Context = this.Context.Clone(),
                LanguageIsoCode = this.LanguageIsoCode,
                Value = this.Value
            };
        }

        #region Properties
        public BindingList<belravelElementHistory> LanguageIsoCodeHistory
        {
            get
            {
                if (_LanguageIsoCodeHistory == null)
                    _LanguageIsoCodeHistory = new BindingList<belravelElementHistory>();
                return _LanguageIsoCodeHistory;
            }
        }
        public string LanguageIsoCode
        {
            get
            {
                return _LanguageIsoCode;
            }
            // Both fields share one context. Whichever field is edited first while the state is
            // Unchanged records history, and the other field then records nothing. For example,
            // changing Value first leaves LanguageIsoCodeHistory empty when the language changes
            // later.
            set
            {
                if (_LanguageIsoCode != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged) { Context.State = belravelObjectStates.Modified; LanguageIsoCodeHistory.Add(new belravelElementHistory(_LanguageIsoCode)); }
                    // Handlers see the old value in the field; the new value travels in the event
                    // arguments.
                    OnLanguageIsoCodeChanged(new PropertyChangedEventArgs(_LanguageIsoCode, value, this)); _LanguageIsoCode = value;
                }
            }
        }
        /// <summary>
        /// Raises LanguageIsoCodeChanged, then ObjectChanged through a local copy of the handler.
        /// </summary>
        protected void OnLanguageIsoCodeChanged(PropertyChangedEventArgs e)
        {
            if (LanguageIsoCodeChanged != null) LanguageIsoCodeChanged(this, e);
            ObjectChangedEventHandler h = ObjectChanged;
            if (h != null) h(this, new ObjectChangedEventArgs(e.belravelObject));
        }
        public event PropertyChangedEventHandler LanguageIsoCodeChanged;
        public BindingList<belravelElementHistory> ValueHistory
        {
            get
            {
                if (_ValueHistory == null)
                    _ValueHistory = new BindingList<belravelElementHistory>();
                return _ValueHistory;
            }
        }
        public string Value
        {
            get
            {
                return _Value;
            }
            // Same rule as LanguageIsoCode: a different value records history and sets Modified
            // only while the state is Unchanged.
            set
            {
                if (_Value != value)
                {
                    if (Context.State == belravelObjectStates.Unchanged) { Context.State = belravelObjectStates.Modified; ValueHistory.Add(new belravelElementHistory(_Value)); }
                    // Handlers see the old value in the field; the new value travels in the event
                    // arguments.
                    OnValueChanged(new PropertyChangedEventArgs(_Value, value, this)); _Value = value;
                }
            }
        }
        /// <summary>
        /// Raises ValueChanged, then ObjectChanged through a local copy of the handler.
        /// </summary>
        protected void OnValueChanged(PropertyChangedEventArgs e)
        {
            if (ValueChanged != null) ValueChanged(this, e);
            ObjectChangedEventHandler h = ObjectChanged;
            if (h != null) h(this, new ObjectChangedEventArgs(e.belravelObject));
        }
        public event PropertyChangedEventHandler ValueChanged;
        /// <summary>
        /// Created on first read and serialized as a data member. The private setter is used by
        /// Clone.
        /// </summary>
        [DataMember]
        public belravelObjectContext Context
        {
            get
            {
                if (_Context == null)
                    _Context = new belravelObjectContext();
                return _Context;
            }
            private set { _Context = value; }
        }
        /// <summary>
        /// ProcessFlowID
        /// </summary>
        [DataMember]
        public int ProcessFlowId { get; set; }
        #endregion
    }
}

/*
 * Defines the data contracts for calculations, locks, products, product prices, discounts, texts
 * and assignment names, plus the enums their fields use. Every class carries
 * DataContract(IsReference = true), so DataContractSerializer writes each object once and refers
 * back to it, which lets the graph hold cycles such as a Calculation pointing at its
 * CalculationLock and that lock pointing back. Most classes create an ObjectContext in their
 * constructor. Calculation alone offers GetClone and AssignClone, which copy its properties one
 * way and back and share list and entity references rather than duplicating them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Torrilix.Utilities.OEX;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class Calculation
    {
        [DataMember]
        public int CalculationId { get; set; }
        /// <summary>
        /// CalculationId and DocumentId are plain ints beside the Calculation and Document
        /// references; nothing here ties them together, so setting Document leaves DocumentId
        /// unchanged.
        /// </summary>
        [DataMember]
        public int DocumentId { get; set; }
        [DataMember]
        public Document Document { get; set; }
        /// <summary>
        /// Client_InReadOnly has no DataMember, so the serializer neither writes nor reads it and
        /// it is false after a round trip, although GetClone and AssignClone do carry it.
        /// </summary>
        public bool Client_InReadOnly { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Notes { get; set; }
        [DataMember]
        public DateTime? DateValidFrom { get; set; }
        [DataMember]
        public DateTime? DateValidTo { get; set; }
        [DataMember]
        public string CurrencyActual { get; set; }
        [DataMember]
        public string CurrencyReference { get; set; }
        [DataMember]
        public double? ExchangeRatePurchase { get; set; }
        [DataMember]
        public double? ExchangeRateSales { get; set; }
        /// <summary>
        /// DateCreated is not nullable, so an unset value is DateTime.MinValue, while DateLocked
        /// and the validity dates use null instead.
        /// </summary>
        [DataMember]
        public DateTime DateCreated { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }
        [DataMember]
        public int? LockId { get; set; }
        [DataMember]
        public CalculationLock Lock { get; set; }
        /// <summary>
        /// Collections come as an id list beside an object list (LockHistoryIds and LockHistory,
        /// DiscountIds and Discounts, FlagIds and Flags, AssignmentIds and Assignments); nothing in
        /// this class keeps the pairs in step, so code changing one must change its partner.
        /// AssignmentHistory has no id list.
        /// </summary>
        [DataMember]
        public List<int> LockHistoryIds { get; set; }
        [DataMember]
        public BindingList<CalculationLock> LockHistory { get; set; }
        [DataMember]
        public List<int> DiscountIds { get; set; }
        [DataMember]
        public BindingList<CalculationDiscount> Discounts { get; set; }
        [DataMember]
        public List<int> FlagIds { get; set; }
        [DataMember]
        public BindingList<CalculationFlag> Flags { get; set; }
        [DataMember]
        public string UsernameLocked { get; set; }
        [DataMember]
        public User UserLocked { get; set; }
        [DataMember]
        public DateTime? DateLocked { get; set; }
        [DataMember]
        public BindingList<CalculationAssignment> Assignments { get; set; }
        [DataMember]
        public List<int> AssignmentIds { get; set; }
        [DataMember]
        public BindingList<AssignmentCalculation> AssignmentHistory { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }
        [DataMember]
        public bool IsProtected { get; set; }
        [DataMember]
        public string CreationHash { get; set; }

        /// <summary>
        /// Creates every collection and the Context so a new Calculation never exposes a null list;
        /// Document, Lock and the User references stay null. DataContractSerializer does not run
        /// constructors, so a deserialized object holds only what the stream supplied.
        /// </summary>
        public Calculation()
        {
            Context = new ObjectContext();
            LockHistoryIds = new List<int>();
            LockHistory = new BindingList<CalculationLock>();
            AssignmentHistory = new BindingList<AssignmentCalculation>();
            DiscountIds = new List<int>();
            Discounts = new BindingList<CalculationDiscount>();
            FlagIds = new List<int>();
            Flags = new BindingList<CalculationFlag>();
            Assignments = new BindingList<CalculationAssignment>();
            AssignmentIds = new List<int>();
        }

        /// <summary>
        /// Returns a shallow copy: value fields are copied, but the lists, BindingLists, Document,
        /// Lock and User objects are the same instances as in the source, so adding a discount to
        /// the clone's Discounts also adds it to the original's. The empty lists the constructor
        /// made for the clone are replaced.
        /// </summary>
        public Calculation GetClone()
        {
            // Context = { State = ... } is a nested object initializer that sets State on the
            // Context the constructor just created, so the clone gets its own ObjectContext with
            // the same state instead of sharing the source's.
            return new Calculation()
            {
                AssignmentIds = this.AssignmentIds,
                AssignmentHistory = this.AssignmentHistory,
                Assignments = this.Assignments,
                CalculationId = this.CalculationId,
                Client_InReadOnly = this.Client_InReadOnly,
                Context = { State = this.Context.State },
                CreationHash = this.CreationHash,
                CurrencyActual = this.CurrencyActual,
                CurrencyReference = this.CurrencyReference,
                DateCreated = this.DateCreated,
                DateLocked = this.DateLocked,
                DateValidFrom = this.DateValidFrom,
                DateValidTo = this.DateValidTo,
                Description = this.Description,
                DiscountIds = this.DiscountIds,
                Discounts = this.Discounts,
                Document = this.Document,
                DocumentId = this.DocumentId,
                ExchangeRatePurchase = this.ExchangeRatePurchase,
                ExchangeRateSales = this.ExchangeRateSales,
                FlagIds = this.FlagIds,
                Flags = this.Flags,
                Lock = this.Lock,
                LockHistory = this.LockHistory,
                LockHistoryIds = this.LockHistoryIds,
                LockId = this.LockId,
                Name = this.Name,
                Notes = this.Notes,
                UserCreated = this.UserCreated,
                UserLocked = this.UserLocked,
                UsernameCreated = this.UsernameCreated,
                UsernameLocked = this.UsernameLocked,
                IsProtected = this.IsProtected,
            };
        }

        /// <summary>
        /// Copies every property of clone onto this instance, the reverse of GetClone, so
        /// AssignClone(GetClone()) restores the values the object had when cloned. Collections are
        /// taken by reference. Both methods name the same properties, so a property added to the
        /// class must be added to both or it is lost on the round trip. A null clone throws at the
        /// first line.
        /// </summary>
        public void AssignClone(Calculation clone)
        {
            this.AssignmentIds = clone.AssignmentIds;
            this.Assignments = clone.Assignments;
            this.AssignmentHistory = clone.AssignmentHistory;
            this.CalculationId = clone.CalculationId;
            this.Client_InReadOnly = clone.Client_InReadOnly;
            // Only State is copied into the existing Context, which must be non-null; the
            // constructor ensures that for new objects, but a deserialized object has one only if
            // the stream held it.
            this.Context.State = clone.Context.State;
            this.CreationHash = clone.CreationHash;
            this.CurrencyActual = clone.CurrencyActual;
            this.CurrencyReference = clone.CurrencyReference;
            this.DateCreated = clone.DateCreated;
            this.DateLocked = clone.DateLocked;
            this.DateValidFrom = clone.DateValidFrom;
            this.DateValidTo = clone.DateValidTo;
            this.Description = clone.Description;
            this.DiscountIds = clone.DiscountIds;
            this.Discounts = clone.Discounts;
            this.Document = clone.Document;
            this.DocumentId = clone.DocumentId;
            this.ExchangeRatePurchase = clone.ExchangeRatePurchase;
            this.ExchangeRateSales = clone.ExchangeRateSales;
            this.FlagIds = clone.FlagIds;
            this.Flags = clone.Flags;
            this.Lock = clone.Lock;
            this.LockHistory = clone.LockHistory;
            this.LockHistoryIds = clone.LockHistoryIds;
            this.LockId = clone.LockId;
            this.Name = clone.Name;
            this.Notes = clone.Notes;
            this.UserCreated = clone.UserCreated;
            this.UserLocked = clone.UserLocked;
            this.UsernameCreated = clone.UsernameCreated;
            this.UsernameLocked = clone.UsernameLocked;
            this.IsProtected = clone.IsProtected;
        }
    }

    /// <summary>
    /// Base of the three lock kinds. The KnownType attributes let the serializer accept a
    /// CalculationLock, DocumentLock or ProductAssignmentNameLock wherever a Lock is declared;
    /// without them a derived instance in such a place fails to serialize.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(CalculationLock))]
    [KnownType(typeof(DocumentLock))]
    [KnownType(typeof(ProductAssignmentNameLock))]
    public class Lock
    {
        [DataMember]
        public int LockId { get; set; }
        /// <summary>
        /// RemovalCause defaults to CheckIn, the first LockRemovalCauses member, so on its own it
        /// does not show whether a lock was removed; DateRemoved stays null until set.
        /// </summary>
        [DataMember]
        public LockRemovalCauses RemovalCause { get; set; }
        [DataMember]
        public DateTime? DateRemoved { get; set; }
        [DataMember]
        public string UsernameRemoved { get; set; }
        [DataMember]
        public User UserRemoved { get; set; }
        [DataMember]
        public DateTime DateCreated { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// The subclasses declare no constructor, so this one runs for each of them and gives every
        /// lock kind its Context.
        /// </summary>
        public Lock()
        {
            Context = new ObjectContext();
        }
    }

    /// <summary>
    /// Calculation.Lock and Calculation.LockHistory are typed to this class, which points back to
    /// its Calculation by id and by reference.
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationLock : Lock
    {
        [DataMember]
        public int CalculationId { get; set; }
        [DataMember]
        public Calculation Calculation { get; set; }
    }

    [DataContract(IsReference = true)]
    public class DocumentLock : Lock
    {
        [DataMember]
        public int DocumentId { get; set; }
        [DataMember]
        public Document Document { get; set; }
    }

    [DataContract(IsReference = true)]
    public class ProductAssignmentNameLock : Lock
    {
        [DataMember]
        public int ProductAssignmentNameId { get; set; }
        [DataMember]
        public ProductAssignmentName ProductAssignmentName { get; set; }
    }

    [DataContract(IsReference = true)]
    public partial class Product
    {
        [DataMember]
        public string PositionNumber { get; set; }
        [DataMember]
        public BindingList<DocumentFlagRelation> DocumentFlagRelations { get; set; }
        [DataMember]
        public string CreationHash { get; set; }

        /// <summary>
        /// Sets Context and starts ChildProducts, DocumentFlagRelations, DocumentFlags,
        /// ProductTexts and ProductCalculations empty, so a new product can take rows without null
        /// checks; because ChildProducts holds Products, products can nest into a tree.
        /// </summary>
        public Product()
        {
            Context = new ObjectContext();
            ChildProducts = new BindingList<Product>();
            DocumentFlagRelations = new BindingList<DocumentFlagRelation>();
            DocumentFlags = new BindingList<DocumentFlag>();
            ProductTexts = new BindingList<ProductText>();
            ProductCalculations = new BindingList<ProductCalculation>();
        }
    }

    /// <summary>
    /// Links one DocumentFlag to one Product through object references only; there are no id fields
    /// to match on.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DocumentFlagRelation
    {
        [DataMember]
        public DocumentFlag DocumentFlag { get; set; }
        [DataMember]
        public Product Product { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }

        public DocumentFlagRelation()
        {
            Context = new ObjectContext();
        }
    }

    /// <summary>
    /// Joins a Product to a Calculation, by id and by reference, and carries that product's prices
    /// in that calculation as decimals; CurrencyIso is held per row, apart from the calculation's
    /// own currency fields.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ProductCalculation
    {
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public string BelravelInternalId { get; set; }
        [DataMember]
        public Product Product { get; set; }
        [DataMember]
        public int CalculationId { get; set; }
        [DataMember]
        public Calculation Calculation { get; set; }
        [DataMember]
        public BindingList<ProductDiscount> Discounts { get; set; }
        [DataMember]
        public decimal PurchaseGrossPrice { get; set; }
        [DataMember]
        public decimal PurchaseNetPrice { get; set; }
        [DataMember]
        public decimal PositionGrossPrice { get; set; }
        [DataMember]
        public decimal PositionNetPrice { get; set; }
        [DataMember]
        public decimal ValueOfGoods { get; set; }
        [DataMember]
        public decimal Vat { get; set; }
        [DataMember]
        public decimal VatPercentage { get; set; }
        [DataMember]
        public decimal TotalValue { get; set; }
        [DataMember]
        public decimal TargetPrice { get; set; }
        [DataMember]
        public string CurrencyIso { get; set; }
        [DataMember]
        public DateTime? DatePricelistLoading { get; set; }
        /// <summary>
        /// IsModified is a separate flag from Context's state; nothing here sets either one, so
        /// code that changes a row must update them itself.
        /// </summary>
        [DataMember]
        public bool IsModified { get; set; }
        [DataMember]
        public int PricingQuantity { get; set; }
        [DataMember]
        public DateTime DateCreated { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }
        [DataMember]
        public DateTime DateModified { get; set; }
        [DataMember]
        public string UsernameModified { get; set; }
        [DataMember]
        public User UserModified { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }

        public ProductCalculation()
        {
            Context = new ObjectContext();
            Discounts = new BindingList<ProductDiscount>();
        }
    }

    [DataContract(IsReference = true)]
    public class ProductDiscount
    {
        [DataMember]
        public int ProductDiscountId { get; set; }
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public Product Product { get; set; }
        [DataMember]
        public string BelravelInternalId { get; set; }
        [DataMember]
        public int CalculationId { get; set; }
        [DataMember]
        public Calculation Calculation { get; set; }
        [DataMember]
        public ProductCalculation ProductCalculation { get; set; }
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// A new discount has Action and Method Unknown (value 0), but Type is Vendor and Base is
        /// Incremental because those enums have no Unknown member, so an untouched discount carries
        /// real-looking Type and Base values.
        /// </summary>
        [DataMember]
        public ProductDiscountTypes Type { get; set; }
        [DataMember]
        public DiscountActions Action { get; set; }
        [DataMember]
        public DiscountMethods Method { get; set; }
        [DataMember]
        public ProductDiscountBases Base { get; set; }
        [DataMember]
        public decimal ValueAmount { get; set; }
        [DataMember]
        public decimal ValuePercentage { get; set; }
        [DataMember]
        public bool IsProtected { get; set; }
        [DataMember]
        public int OrderNo { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }
        /// <summary>
        /// DateCreated is nullable here, unlike the non-nullable DateCreated of Calculation, Lock
        /// and ProductCalculation.
        /// </summary>
        [DataMember]
        public DateTime? DateCreated { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }
        [DataMember]
        public string CreationHash { get; set; }

        public ProductDiscount()
        {
            Context = new ObjectContext();
        }
    }

    /// <summary>
    /// Has no id of its own; ProductId, TextCode and LanguageIsoCode are its only identifying
    /// fields.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ProductText
    {
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public Product Product { get; set; }
        [DataMember]
        public string TextCode { get; set; }
        [DataMember]
        public string LanguageIsoCode { get; set; }
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }

        public ProductText()
        {
            Context = new ObjectContext();
        }
    }

    [DataContract(IsReference = true)]
    public class ProductAssignmentName
    {
        [DataMember]
        public int ProductAssignmentNameId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int DocumentId { get; set; }
        [DataMember]
        public Document Document { get; set; }
        [DataMember]
        public int? LockId { get; set; }
        [DataMember]
        public ProductAssignmentNameLock Lock { get; set; }
        [DataMember]
        public List<int> LockHistoryIds { get; set; }
        [DataMember]
        public BindingList<ProductAssignmentNameLock> LockHistory { get; set; }
        [DataMember]
        public string UsernameLocked { get; set; }
        [DataMember]
        public User UserLocked { get; set; }
        [DataMember]
        public DateTime? DateLocked { get; set; }
        [DataMember]
        public DateTime DateCreated { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }
        [DataMember]
        public BindingList<ProductAssignmentNameAssignment> Assignments { get; set; }
        [DataMember]
        public List<int> AssignmentIds { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// Only Context is created; LockHistoryIds, LockHistory, Assignments and AssignmentIds
        /// start null, unlike the matching members of Calculation, so code must check them before
        /// use.
        /// </summary>
        public ProductAssignmentName()
        {
            Context = new ObjectContext();
        }
    }

    [DataContract(IsReference = true)]
    public class Configuration
    {
        [DataMember]
        public string ServerVersion { get; set; }
        [DataMember]
        public string MinClientVersion { get; set; }
        [DataMember]
        public long ClientFileSizeLimit { get; set; }

        /// <summary>
        /// The nulls equal the defaults, and ClientFileSizeLimit starts at -1 rather than 0.
        /// Deserialization skips this constructor, so a stream without ClientFileSizeLimit yields
        /// 0, not -1.
        /// </summary>
        public Configuration()
        {
            ServerVersion = null;
            MinClientVersion = null;
            ClientFileSizeLimit = -1L;
        }
    }

    public enum ProductTypes
    {
        Folder,
        Text,
        Product
    }

    public enum AssignableObjectTypes
    {
        Document,
        Calculation,
        ProductAssignmentName
    }

    public enum NotificationTypes
    {
        Info,
        Warning
    }

    public enum NotificationPriorities
    {
        Low,
        Normal,
        High
    }

    /// <summary>
    /// With DataContract on the enum, only members marked EnumMember can be serialized and they
    /// travel by name, so renaming a member breaks the exchange. All four are marked, numbered None
    /// 0 to Admin 3.
    /// </summary>
    [DataContract]
    public enum AssignmentRights
    {
        [EnumMember]
        None,
        [EnumMember]
        Viewer,
        [EnumMember]
        Editor,
        [EnumMember]
        Admin
    }

    [DataContract]
    public enum UserType
    {
        [EnumMember]
        ActiveDirectory,
        [EnumMember]
        UserPassword
    }
    public enum DocumentContactTypes
    {
        None,
        Dealer,
        Country,
        VINT,
        PSIVINT,
        POC,
        Controlling
    }

    /// <summary>
    /// Unlike belravelObjectStates there is no Undefined member, so default(ObjectStates) is
    /// Unchanged (0). The numbers differ between the two enums, for example Added is 1 here and 2
    /// there, so convert between them by name, not by cast.
    /// </summary>
    public enum ObjectStates
    {
        Unchanged,
        Added,
        Modified,
        Deleted
    }

    public enum WorklistWorkRequests
    {
        AssignmentTransactionApproval
    }

    public enum WorklistStatuses
    {
        WaitingForUser,
        Confirmed,
        Declined
    }

    public enum DiscountActions
    {
        Unknown,
        Discount,
        Upcharge
    }

    public enum DiscountMethods
    {
        Unknown,
        Percentage,
        Absolute
    }

    public enum DocumentFlagRuleFields
    {
        ArticleNumber,
        Series
    }

    public enum ProductDiscountTypes
    {
        Vendor,
        Product
    }

    public enum CalculationDiscountTypes
    {
        Vendor,
        Header
    }

    public enum ProductDiscountBases
    {
        Incremental,
        GrossPrice
    }

    /// <summary>
    /// Incremental is 1 here but 0 in ProductDiscountBases, so a cast between the two base enums
    /// changes the meaning; map them by name.
    /// </summary>
    public enum CalculationDiscountBases
    {
        NoneBecauseOfAbsoluteMethod,
        Incremental,
        PositionGrossPriceTotal,
        DocumentGrossPrice,
        PurchaseGrossPrice
    }

    public enum FileTypes
    {
        Unknown,
        PDF,
        JPG,
        PNG
    }

    /// <summary>
    /// With a single member, every in-range value is FileSystem (0).
    /// </summary>
    public enum FileSources
    {
        FileSystem,
    }

    public enum LockRemovalCauses
    {
        CheckIn,
        Deleted
    }

    public enum DocumentStatuses
    {
        None,
        InProgress
    }

    public enum AssignmentActions
    {
        Add,
        Change,
        Delete
    }

    public enum AssignmentTransactionStatuses
    {
        Requested,
        Declined,
        Assigned,
        Canceled
    }

    public enum AssignmentClassifications
    {
        None,
        ProjectOrder,
        ProjectRequest,
        TopUpOrder,
        MockUpOrder,
        Information,
        Creation,
        Declined
    }
}

namespace Torrilix.Utilities.BRITETEC.BELRAVELCompatibility
{
    /// <summary>
    /// Shares three names with belravelAddressTypes but not their numbers: SO 0, EU 1, SH 2 here
    /// against SO 1, SH 2, EU 6 there. An integer cast therefore maps EU to SO and SO to None, and
    /// only SH keeps its meaning; convert by name.
    /// </summary>
    [Obsolete("Do not use! Just for compability with old projects")]
    public enum AddressType
    {
        SO,
        EU,
        SH
    }
}

using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    public enum FileTypes
    {
        Unknown,
        PDF,
        JPG,
        PNG
    }

    public enum FileSources
    {
        FileSystem
    }

    public enum AssignmentClassifications
    {
        None,
        ProjectOrder,
        ProjectRequest,
        TopUpOrder,
        MockUpOrder,
        Information,
        Creation
    }

	public enum AssignmentStatuses
    {
        Requested,
        Declined,
        Approved,
        Assigned
    }

    public enum AssignmentTransactionStatuses
    {
        InProgress,
        Aborted,
        Successful
    }

    public enum CalculationDiscountBases
    {
        NoneBecauseOfAbsoluteMethod,
        Incremental,
        PositionGrossPriceTotal,
        DocumentGrossPrice,
        PurchaseGrossPrice
    }

    public enum CalculationDiscountTypes
    {
        Vendor,
        Header
    }
    public enum ColumnFieldSourceTypes
    {
        Position,
        Calculation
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
    public enum DocumentStatuses
    { 
        None,
        InProgress
    }
    public enum LockRemovalCauses
    {
        CheckIn,
        Deleted
    }
    public enum NotificationPriorities
    {
        Low,
        Normal,
        High
    }
    public enum NotificationTypes
    {
        Info,
        Warning
    }
    public enum ObjectStates
    {
        Unchanged,
        Added,
        Modified,
        Deleted
    }
    public enum ProductDiscountBases
    {
        Incremental,
        PositionGrossPrice
    }

    public enum ProductDiscountTypes
    {
        Vendor,
        Product
    }
    public enum ProductTypes
    {
        Folder,
        Text,
        Product
    }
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
    public enum WorklistStatuses
    {
        WaitingForUser,
        Confirmed,
        Declined
    }
    public enum WorklistWorkRequest
    {
        Approval,
        Acceptance
    }
}

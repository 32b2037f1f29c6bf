using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;

using Torrilix.Utilities.BRITETEC.DB;
using Torrilix.Database.Utilities.GenericFunctions;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
	[DataContract]
	public class WorkflowSearch 
	{
		[DataMember]
		public int? WorkflowId { set; get; }
		[DataMember]
		public int? DocumentId { set; get; }
		[DataMember]
		public bool? Archived { set; get; }
		[DataMember]
		public string ProjectNumber { set; get; }
		[DataMember]
		public string ProjectName { set; get; }
		[DataMember]
		public DateTime? ValidUntilFrom { set; get; }
		[DataMember]
		public DateTime? ValidUntilTo { set; get; }
		[DataMember]
		public int? TypeId { set; get; }
		[DataMember]
		public int? ProgressId { set; get; }
		[DataMember]
		public int? StatusId { set; get; }
		[DataMember]
		public DateTime? WorkflowDateCreatedFrom { set; get; }
		[DataMember]
		public DateTime? WorkflowDateCreatedTo { set; get; }
		[DataMember]
		public DateTime? WorkflowDateModifiedFrom { set; get; }
		[DataMember]
		public DateTime? WorkflowDateModifiedTo { set; get; }
		[DataMember]
		public DateTime? DocumentDateCreatedFrom { set; get; }
		[DataMember]
		public DateTime? DocumentDateCreatedTo { set; get; }
		[DataMember]
		public DateTime? DocumentDateModifiedFrom { set; get; }
		[DataMember]
		public DateTime? DocumentDateModifiedTo { set; get; }
		[DataMember]
		public string WorkflowUsernameCreated { set; get; }
		[DataMember]
		public string WorkflowUsernameModfied { set; get; }
		[DataMember]
		public string DocumentUsernameCreated { set; get; }
		[DataMember]
		public string DocumentUsernameModfied { set; get; }
		[DataMember]
		public string AddressIdentifier { set; get; }
		[DataMember]
		public string DocumentAdminUsername { set; get; }
		[DataMember]
		public string DocumentEditorUsername { set; get; }
		[DataMember]
		public string DocumentViewerUsername { set; get; }
	}

	[DataContract(IsReference = true)]
	public class belravelAddressMetaGetData
	{
		[DataMember]
		public System.ComponentModel.BindingList<belravelAddress> soAddress { set; get; }
		[DataMember]
		public DocumentMetaGetData Document { set; get; }

		[DataMember]
		public belravelContactMetaGetData Contacts { set; get; }

		public belravelAddressMetaGetData()
		{
			this.soAddress = new System.ComponentModel.BindingList<belravelAddress>();
		}
	}

	[DataContract(IsReference = true)]
	public class belravelContactMetaGetData
	{
		[DataMember]
		public System.ComponentModel.BindingList<belravelContact> soAddressContact { set; get; }

		[DataMember]
		public belravelAddressMetaGetData Address { set; get; }

		public belravelContactMetaGetData()
		{
			this.soAddressContact = new System.ComponentModel.BindingList<belravelContact>();
		}
	}

	[DataContract(IsReference = true)]
	public class belravelCommunicationMetaGetData
	{
		[DataMember]
		public belravelContactMetaGetData Contact { set; get; }

		public belravelCommunicationMetaGetData()
		{
		}
	}

	[DataContract(IsReference = true)]
	public class belravelPhaseMetaGetData
	{
		[DataMember]
		public System.ComponentModel.BindingList<belravelPhase> soBelravelPhase { set; get; }

		[DataMember]
		public DocumentMetaGetData Document { set; get; }
		[DataMember]
		public UserMetaGetData UserCreated { set; get; }
		[DataMember]
		public UserMetaGetData UserModified { set; get; }

		public belravelPhaseMetaGetData()
		{
			this.soBelravelPhase = new System.ComponentModel.BindingList<belravelPhase>();
		}
	}

	[DataContract(IsReference = true)]
	public class belravelTextMetaGetData
	{
		[DataMember]
		public System.ComponentModel.BindingList<belravelText> soBelravelText { set; get; }


		public belravelTextMetaGetData()
		{
			this.soBelravelText = new System.ComponentModel.BindingList<belravelText>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class belravelHistoryEntryMetaGetData
	{
		[DataMember]
		public System.ComponentModel.BindingList<belravelHistoryEntry> soBelravelHistoryEntry { set; get; }

		[DataMember]
		public UserMetaGetData UserCreated { set; get; }
		[DataMember]
		public UserMetaGetData UserModified { set; get; }

		public belravelHistoryEntryMetaGetData()
		{
			this.soBelravelHistoryEntry = new System.ComponentModel.BindingList<belravelHistoryEntry>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class DocumentMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<Document> soDocument { set; get; }

		[DataMember]
		public WorkflowMetaGetData Workflow { set; get; }

		[DataMember]
		public UserMetaGetData UserCreated { set; get; }
		[DataMember]
		public UserMetaGetData UserModified { set; get; }
		[DataMember]
		public UserMetaGetData UserLocked { set; get; }
		[DataMember]
		public DocumentAssignmentMetaGetData Assignments { set; get; }

		[DataMember]
		public AssignmentDocumentMetaGetData AssignmentHistory { set; get; }

		[DataMember]
		public CalculationMetaGetData Calculations { set; get; }

		[DataMember]
		public DocumentLockMetaGetData Lock { set; get; }

		[DataMember]
		public DocumentLockMetaGetData LockHistory { set; get; }

		[DataMember]
		public belravelAddressMetaGetData Addresses { set; get; }

		[DataMember]
		public belravelTextMetaGetData Texts { set; get; }

		[DataMember]
		public belravelPhaseMetaGetData Phases { set; get; }

		[DataMember]
		public belravelHistoryEntryMetaGetData HistoryEntries { set; get; }
		[DataMember]
		public DocumentFlagMetaGetData Flags { set; get; }
		[DataMember]
		public FileDocumentMetaGetData Files { set; get; }

		[DataMember]
		public bool CheckOut { set; get; }
		[DataMember]
		public bool VersionQuery { set; get; }

		public DocumentMetaGetData()
		{
			this.soDocument = new System.ComponentModel.BindingList<Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.Document>();
		}
	}

	[DataContract(IsReference = true)]
	[KnownType(typeof(FileAssignmentTransactionMetaGetData))]
	[KnownType(typeof(FileDocumentMetaGetData))]
	public class FileMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.File> soFile { set; get; }

		[DataMember]
		public UserMetaGetData UserCreated { set; get; }

		[DataMember]
		public bool IncludeContent { set; get; }

		public FileMetaGetData()
		{
            this.soFile = new System.ComponentModel.BindingList<Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.File>();
		}
		public void SetProperties(FileMetaGetData NewAssign)
		{
            this.soFile = NewAssign.soFile;
			this.UserCreated = NewAssign.UserCreated;
			this.IncludeContent = NewAssign.IncludeContent;
		}
	}

	[DataContract(IsReference = true)]
	public class FileAssignmentTransactionMetaGetData : FileMetaGetData
	{
		[DataMember]
		public AssignmentTransactionMetaGetData Transaction { set; get; }

		public FileAssignmentTransactionMetaGetData()
		{
		}
	}

	[DataContract(IsReference = true)]
	public class FileDocumentMetaGetData : FileMetaGetData
	{
		[DataMember]
		public DocumentMetaGetData Document { set; get; }

		public FileDocumentMetaGetData()
		{
		}
	}
		
	[DataContract(IsReference = true)]
	public class WorkflowMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<Workflow> soWorkflow { set; get; }

		[DataMember]
		public DocumentMetaGetData Documents { set; get; }

		[DataMember]
		public DocumentMetaGetData ActualDocument { set; get; }

		[DataMember]
		public UserMetaGetData UserCreated { set; get; }
		[DataMember]
		public UserMetaGetData UserModified { set; get; }

		public WorkflowMetaGetData()
		{
			this.soWorkflow = new System.ComponentModel.BindingList<Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.Workflow>();
		}
	}

	[DataContract(IsReference = true)]
	public class WorklistMetaGetData
	{
        [DataMember]
        public List<Worklist> soWorklist { set; get; }

		[DataMember]
		public UserMetaGetData UserModified { set; get; }

		[DataMember]
		public UserMetaGetData TargetUser { set; get; }

		[DataMember]
		public GroupMetaGetData TargetGroup { set; get; }

		[DataMember]
		public AssignmentTransactionMetaGetData Transaction { set; get; }

		public WorklistMetaGetData()
		{
            this.soWorklist = new List<Worklist>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class DocumentAssignmentMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<DocumentAssignment> soDocumentAssignment { set; get; }

		[DataMember]
		public DocumentMetaGetData Document { set; get; }

		[DataMember]
		public UserMetaGetData User { set; get; }

		[DataMember]
		public GroupMetaGetData Group { set; get; }

		[DataMember]
		public AssignmentDocumentMetaGetData Assignment { set; get; }

		public DocumentAssignmentMetaGetData()
		{
            this.soDocumentAssignment = new System.ComponentModel.BindingList<Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.DocumentAssignment>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class DocumentContactMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<DocumentContact> soDocumentContact { set; get; }

		[DataMember]
		public DocumentMetaGetData Document { set; get; }

		[DataMember]
		public UserMetaGetData User { set; get; }

		[DataMember]
		public UserMetaGetData UserCreated { set; get; }

		public DocumentContactMetaGetData()
		{
            this.soDocumentContact = new System.ComponentModel.BindingList<Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.DocumentContact>();
		}
	}

	[DataContract(IsReference = true)]
	public class AssignmentTransactionMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<AssignmentTransaction> soAssignmentTransaction { set; get; }

		[DataMember]
		public UserMetaGetData UserRequested { set; get; }

		[DataMember]
		public GroupMetaGetData GroupRequested { set; get; }

		[DataMember]
		public UserMetaGetData UserApproving { set; get; }

		[DataMember]
		public FileMetaGetData Files { set; get; }

		[DataMember]
		public AssignmentMetaGetData Assignments { set; get; }

		public AssignmentTransactionMetaGetData()
		{
            this.soAssignmentTransaction = new System.ComponentModel.BindingList<AssignmentTransaction>();
		}
		public void SetProperties(AssignmentTransactionMetaGetData NewAssign)
		{
            this.soAssignmentTransaction = NewAssign.soAssignmentTransaction;
			this.UserRequested = NewAssign.UserRequested;
			this.GroupRequested = NewAssign.GroupRequested;
			this.UserApproving = NewAssign.UserApproving;
			this.Files = NewAssign.Files;
			this.Assignments = NewAssign.Assignments;
		}
	}
		
	[DataContract(IsReference = true)]
	public class AssignmentMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<Assignment> soAssignment { set; get; }

		[DataMember]
		public GroupMetaGetData TargetGroup { set; get; }

		[DataMember]
		public UserMetaGetData TargetUser { set; get; }

		[DataMember]
		public AssignmentTransactionMetaGetData Transaction { set; get; }

		[DataMember]
		public bool LoadReferencedMainObject { set; get; }

		public AssignmentMetaGetData()
		{
            this.soAssignment = new System.ComponentModel.BindingList<Assignment>();
		}
		public void SetProperties(AssignmentMetaGetData NewAssign)
		{
            this.soAssignment = NewAssign.soAssignment;
			this.TargetGroup = NewAssign.TargetGroup;
			this.TargetUser = NewAssign.TargetUser;
			this.Transaction = NewAssign.Transaction;
			this.LoadReferencedMainObject = NewAssign.LoadReferencedMainObject;
		}
	}
		
	[DataContract(IsReference = true)]
	public class AssignmentCalculationMetaGetData : AssignmentMetaGetData
	{
		[DataMember]
		public CalculationMetaGetData Calculation { set; get; }

		public AssignmentCalculationMetaGetData()
		{
		}
	}

	[DataContract(IsReference = true)]
	public class AssignmentDocumentMetaGetData : AssignmentMetaGetData
	{
		[DataMember]
		public DocumentMetaGetData Document { set; get; }

		public AssignmentDocumentMetaGetData()
		{
		}
	}

	[DataContract(IsReference = true)]
	public class AssignmentProductAssignmentNameMetaGetData : AssignmentMetaGetData
	{
		[DataMember]
		public ProductAssignmentNameMetaGetData ProductAssignmentName { set; get; }

		public AssignmentProductAssignmentNameMetaGetData()
		{
		}
	}
		
	[DataContract(IsReference = true)]
	public class UserMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<User> soUser { set; get; }

		[DataMember]
		public GroupMetaGetData Group { set; get; }

		[DataMember]
		public NotificationMetaGetData Notifications { set; get; }

		public UserMetaGetData()
		{
            this.soUser = new System.ComponentModel.BindingList<User>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class GroupMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<Group> soGroup { set; get; }

		[DataMember]
		public UserMetaGetData User { set; get; }

		public GroupMetaGetData()
		{
            this.soGroup = new System.ComponentModel.BindingList<Group>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class CalculationMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<Calculation> soCalculation { set; get; }

		[DataMember]
		public DocumentMetaGetData Document { set; get; }

		[DataMember]
		public UserMetaGetData UserCreated { set; get; }
		[DataMember]
		public UserMetaGetData UserLocked { set; get; }
		[DataMember]
		public CalculationLockMetaGetData Lock { set; get; }

		[DataMember]
		public CalculationLockMetaGetData LockHistory { set; get; }

		[DataMember]
		public CalculationAssignmentMetaGetData Assignments { set; get; }

		[DataMember]
		public AssignmentCalculationMetaGetData AssignmentHistory { set; get; }

		[DataMember]
		public CalculationDiscountMetaGetData Discounts { set; get; }
		[DataMember]
		public CalculationFlagMetaGetData Flags { set; get; }

		[DataMember]
		public bool CheckOut { set; get; }

		public CalculationMetaGetData()
		{
            this.soCalculation = new System.ComponentModel.BindingList<Calculation>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class LockMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<Lock> soLock { set; get; }

		[DataMember]
		public UserMetaGetData UserCreated { set; get; }
		[DataMember]
		public UserMetaGetData UserRemoved { set; get; }

		public LockMetaGetData()
		{
            this.soLock = new System.ComponentModel.BindingList<Lock>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class CalculationAssignmentMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<CalculationAssignment> soCalculationAssignment { set; get; }

		[DataMember]
		public CalculationMetaGetData Calculation { set; get; }

		[DataMember]
		public UserMetaGetData User { set; get; }

		[DataMember]
		public GroupMetaGetData Group { set; get; }

		[DataMember]
		public AssignmentCalculationMetaGetData Assignment { set; get; }

		public CalculationAssignmentMetaGetData()
		{
            this.soCalculationAssignment = new System.ComponentModel.BindingList<CalculationAssignment>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class CalculationDiscountMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<CalculationDiscount> soCalculationDiscount { set; get; }

		[DataMember]
		public CalculationMetaGetData Calculation { set; get; }

		[DataMember]
		public UserMetaGetData UserCreated { set; get; }

		public CalculationDiscountMetaGetData()
		{
            this.soCalculationDiscount = new System.ComponentModel.BindingList<CalculationDiscount>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class CalculationFlagMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<CalculationFlag> soCalculationFlag { set; get; }

		[DataMember]
		public CalculationMetaGetData Calculation { set; get; }

		[DataMember]
		public UserMetaGetData UserCreated { set; get; }

		public CalculationFlagMetaGetData()
		{
            this.soCalculationFlag = new System.ComponentModel.BindingList<CalculationFlag>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class CalculationGroupColumnMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<CalculationGroupColumn> soCalculationGroupColumn { set; get; }

		[DataMember]
		public CalculationMetaGetData Calculation { set; get; }

		[DataMember]
		public GroupMetaGetData Group { set; get; }

		public CalculationGroupColumnMetaGetData()
		{
            this.soCalculationGroupColumn = new System.ComponentModel.BindingList<CalculationGroupColumn>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class ColumnChooserDefaultsMetaGetData
	{
        [DataMember]
        public List<ColumnChooserDefaults> soColumnChooserDefaults { set; get; }

		[DataMember]
		public GroupMetaGetData Group { set; get; }

		public ColumnChooserDefaultsMetaGetData()
		{
            this.soColumnChooserDefaults = new List<ColumnChooserDefaults>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class ColumnChooserUserViewMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<ColumnChooserUserView> soColumnChooserUserView { set; get; }

		[DataMember]
		public UserMetaGetData User { set; get; }

		[DataMember]
		public CalculationMetaGetData Calculation { set; get; }

		[DataMember]
		public DocumentMetaGetData Document { set; get; }

		public ColumnChooserUserViewMetaGetData()
		{
            this.soColumnChooserUserView = new System.ComponentModel.BindingList<ColumnChooserUserView>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class ColumnMappingMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<ColumnMapping> soColumnMapping { set; get; }

		[DataMember]
		public GroupMetaGetData Group { set; get; }

		[DataMember]
		public ColumnMappingSourceMetaGetData MappingSources { set; get; }

		public ColumnMappingMetaGetData()
		{
            this.soColumnMapping = new System.ComponentModel.BindingList<ColumnMapping>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class ColumnMappingFieldMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<ColumnMappingField> soColumnMappingField { set; get; }

		[DataMember]
		public ColumnMappingSourceMetaGetData SourceMappingSource { set; get; }

		[DataMember]
		public ColumnMappingSourceMetaGetData DestinationMappingSource { set; get; }

		public ColumnMappingFieldMetaGetData()
		{
            this.soColumnMappingField = new System.ComponentModel.BindingList<ColumnMappingField>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class ColumnMappingSourceMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<ColumnMappingSource> soColumnMappingSource { set; get; }

		[DataMember]
		public ColumnMappingMetaGetData Mapping { set; get; }

		[DataMember]
		public ColumnMappingFieldMetaGetData MappingFieldsAsSource { set; get; }

		[DataMember]
		public ColumnMappingFieldMetaGetData MappingFieldsAsDestination { set; get; }

		public ColumnMappingSourceMetaGetData()
		{
            this.soColumnMappingSource = new System.ComponentModel.BindingList<ColumnMappingSource>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class NotificationMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<Notification> soNotification { set; get; }

		[DataMember]
		public UserMetaGetData User { set; get; }

		[DataMember]
		public UserMetaGetData UserSender { set; get; }

		[DataMember]
		public FileMetaGetData Files { set; get; }

		public NotificationMetaGetData()
		{
            this.soNotification = new System.ComponentModel.BindingList<Notification>();
		}
	}
		
	[DataContract(IsReference = true)]
	public class ProductAssignmentNameAssignmentMetaGetData
	{
        [DataMember]
        public System.ComponentModel.BindingList<ProductAssignmentNameAssignment> soProductAssignmentNameAssignment { set; get; }
		[DataMember]
		public ProductAssignmentNameMetaGetData ProductAssignmentName { set; get; }

		[DataMember]
		public UserMetaGetData User { set; get; }

		[DataMember]
		public GroupMetaGetData Group { set; get; }

		[DataMember]
		public AssignmentProductAssignmentNameMetaGetData Assignment { set; get; }

		public ProductAssignmentNameAssignmentMetaGetData()
		{
            this.soProductAssignmentNameAssignment = new System.ComponentModel.BindingList<ProductAssignmentNameAssignment>();
		}
	}
		

	[DataContract(IsReference = true)]
	public class CalculationLockMetaGetData : LockMetaGetData
	{
		[DataMember]
		public CalculationMetaGetData Calculation { set; get; }

		public CalculationLockMetaGetData()
		{
		}
	}

	[DataContract(IsReference = true)]
	public class DocumentLockMetaGetData : LockMetaGetData
	{
		[DataMember]
		public DocumentMetaGetData Document { set; get; }

		public DocumentLockMetaGetData()
		{
		}
	}

	[DataContract(IsReference = true)]
	public class ProductAssignmentNameLockMetaGetData : LockMetaGetData
	{
		[DataMember]
		public ProductAssignmentNameMetaGetData ProductAssignmentName { set; get; }

		public ProductAssignmentNameLockMetaGetData()
		{
		}
	}
}

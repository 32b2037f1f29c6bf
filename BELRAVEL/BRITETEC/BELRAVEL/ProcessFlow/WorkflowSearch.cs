/*
 * Defines WCF data contracts for a workflow service: a flat criteria object for searching
 * workflows and documents, and MetaGetData containers that attach related users, groups, files,
 * assignments and locks to an entity. Most containers are marked IsReference, so
 * DataContractSerializer writes each instance once and refers back to it later. This lets two-way
 * links serialize without looping, such as a transaction and its files, or a document and its
 * assignment history. Subclasses of the file, assignment and lock containers add a typed back-link
 * to one owning entity. The SetProperties methods copy references from another instance instead of
 * cloning them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;


namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
	/// <summary>
	/// Holds only search criteria, and every member is nullable or a string, so a caller can leave
	/// any criterion unset. Unlike the other contracts here it has no IsReference, so one instance
	/// reached twice in a graph would be written twice.
	/// </summary>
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
	public class belravelCommunicationMetaGetData
	{
		[DataMember]
		public belravelContactMetaGetData Contact { set; get; }

		public belravelCommunicationMetaGetData()
		{
		}
	}


		
		
	[DataContract(IsReference = true)]
	public partial class DocumentMetaGetData
	{


		/// <summary>
		/// Three separate user members; if the same UserMetaGetData instance is assigned to more
		/// than one, IsReference writes it once and refers back to it.
		/// </summary>
		[DataMember]
		public UserMetaGetData UserCreated { set; get; }
		[DataMember]
		public UserMetaGetData UserModified { set; get; }
		[DataMember]
		public UserMetaGetData UserLocked { set; get; }

		/// <summary>
		/// Declared as the document-specific assignment subclass, whose Document member can point
		/// back to this object; IsReference on both types keeps that cycle finite when serialized.
		/// </summary>
		[DataMember]
		public AssignmentDocumentMetaGetData AssignmentHistory { set; get; }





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

	}

	[DataContract(IsReference = true)]
	[KnownType(typeof(FileAssignmentTransactionMetaGetData))]
	[KnownType(typeof(FileDocumentMetaGetData))]
	public partial class FileMetaGetData
	{



		/// <summary>
		/// Copies three members from NewAssign by plain assignment, so both objects then share the
		/// same referenced values. A null NewAssign throws NullReferenceException on the first
		/// read.
		/// </summary>
		public void SetProperties(FileMetaGetData NewAssign)
		{
            this.soFile = NewAssign.soFile;
			this.UserCreated = NewAssign.UserCreated;
			this.IncludeContent = NewAssign.IncludeContent;
		}
	}

	/// <summary>
	/// Listed as a KnownType on FileMetaGetData, so an instance stored in a member declared as the
	/// base, such as AssignmentTransactionMetaGetData.Files, still deserializes as this subclass
	/// with its Transaction back-link.
	/// </summary>
	[DataContract(IsReference = true)]
	public class FileAssignmentTransactionMetaGetData : FileMetaGetData
	{
		[DataMember]
		public AssignmentTransactionMetaGetData Transaction { set; get; }

		public FileAssignmentTransactionMetaGetData()
		{
		}
	}

	/// <summary>
	/// Also a known type of the base; DocumentMetaGetData.Files is declared with this subclass
	/// directly.
	/// </summary>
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
	public partial class WorklistMetaGetData
	{


		[DataMember]
		public UserMetaGetData TargetUser { set; get; }

		[DataMember]
		public GroupMetaGetData TargetGroup { set; get; }

		[DataMember]
		public AssignmentTransactionMetaGetData Transaction { set; get; }

	}
		
		

	[DataContract(IsReference = true)]
	public class AssignmentTransactionMetaGetData
	{
        /// <summary>
        /// The constructor starts this as an empty BindingList, but DataContractSerializer does not
        /// run constructors when deserializing, so a received instance whose payload lacks this
        /// member holds null here.
        /// </summary>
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
		/// <summary>
		/// Shallow copy of all six members: afterwards both objects hold the same BindingList
		/// instance, so a transaction added through one is visible through the other.
		/// </summary>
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
	public partial class AssignmentMetaGetData
	{



		/// <summary>
		/// This and AssignmentTransactionMetaGetData.Assignments can point at each other, a cycle
		/// that IsReference lets serialize.
		/// </summary>
		[DataMember]
		public AssignmentTransactionMetaGetData Transaction { set; get; }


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
	public class GroupMetaGetData
	{
        /// <summary>
        /// Starts empty as other so-prefixed lists do, with the same null case after
        /// deserialization.
        /// </summary>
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
	public partial class CalculationMetaGetData
	{





		/// <summary>
		/// Mirrors DocumentMetaGetData.AssignmentHistory: the calculation-specific subclass can
		/// link back through its Calculation member.
		/// </summary>
		[DataMember]
		public AssignmentCalculationMetaGetData AssignmentHistory { set; get; }



	}
		
		
		
		
		
		
	[DataContract(IsReference = true)]
	public class ColumnChooserDefaultsMetaGetData
	{
        /// <summary>
        /// The only collection here typed as List rather than BindingList, so changes to it raise
        /// no ListChanged events.
        /// </summary>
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
	public partial class ColumnMappingSourceMetaGetData
	{


		/// <summary>
		/// Two members of the same type let one mapping source carry field entries in either role.
		/// </summary>
		[DataMember]
		public ColumnMappingFieldMetaGetData MappingFieldsAsSource { set; get; }

		[DataMember]
		public ColumnMappingFieldMetaGetData MappingFieldsAsDestination { set; get; }

	}
		
	[DataContract(IsReference = true)]
	public partial class NotificationMetaGetData
	{



		[DataMember]
		public FileMetaGetData Files { set; get; }

	}
		
		

	/// <summary>
	/// Each lock subclass adds one typed link to the locked entity; the constructors are empty.
	/// </summary>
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

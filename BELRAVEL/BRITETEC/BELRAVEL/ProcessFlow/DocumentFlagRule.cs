using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
	/// <summary>
	/// Class which implement FlagRuleData
	/// </summary>
	public partial class DocumentFlagRule
	{
		/// <summary>
		/// RuleID
		/// </summary>
		[DataMember]
		public int RuleID { get; set; }

		/// <summary>
		/// ColumnField
		/// </summary>
		[DataMember]
		public ColumnField Field { get; set; }

		/// <summary>
		/// Fieldname
		/// </summary>
		[DataMember]
		public string Fieldname { get; set; }

		/// <summary>
		/// DocumentFlag
		/// </summary>
		[DataMember]
		public DocumentFlag Flag { get; set; }

		/// <summary>
		/// FlagId
		/// </summary>
		[DataMember]
		public int FlagId { get; set; }

		/// <summary>
		/// FilterCondition
		/// </summary>
		[DataMember]
		public string FilterCondition { get; set; }

		/// <summary>
		/// OrderNo
		/// </summary>
		[DataMember]
		public int OrderNo { get; set; }

		/// <summary>
		/// Status
		/// </summary>
		[DataMember]
		public ObjectContext Context { get; set; }

		/// <summary>
		/// Initialisierung.
		/// </summary>
		public DocumentFlagRule() {
			// Context is created here because both GetClone methods read Context.State. All other
			// members keep their defaults: null for strings and references, zero for numbers.
			Context = new ObjectContext();
		}
	}
}

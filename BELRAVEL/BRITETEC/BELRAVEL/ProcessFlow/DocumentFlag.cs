using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
	/// <summary>
	/// Class which implement FlagData
	/// </summary>
	public partial class DocumentFlag
	{
		/// <summary>
		/// Key der Markierung.
		/// </summary>
		[DataMember]
		public int FlagId { get; set; }

		/// <summary>
		/// Name der Markierung.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Notiz des Markierung.
		/// </summary>
		[DataMember]
		public string Note { get; set; }

		/// <summary>
		/// Sortierung der Markierung.
		/// </summary>
		[DataMember]
		public int OrderNo { get; set; }

		/// <summary>
		/// Bindungsliste von der Regeln.
		/// </summary>
		[DataMember]
		public BindingList<DocumentFlagRule> Rules { get; set; }

		/// <summary>
		/// Liste an FlagRuleIds
		/// </summary>
		[DataMember]
		public List<int> RuleIds { get; set; }

		/// <summary>
		/// Bool ob die Zuordnung gestoppt wird, wenn eine Regel zutrifft.
		/// </summary>
		[DataMember]
		public bool StopAssignmentIfRuleApply { get; set; }

		/// <summary>
		/// Datum wann die Markierung erstellt wurde.
		/// </summary>
		[DataMember]
		public DateTime DateCreated { get; set; }

		/// <summary>
		/// Kürzel des Kontakt.
		/// </summary>
		[DataMember]
		public string UsernameCreated { get; set; }

		/// <summary>
		/// Handler des Kontakt.
		/// </summary>
		[DataMember]
		public User UserCreated { get; set; }


		/// <summary>
		/// Initialisierung.
		/// </summary>
		public DocumentFlag() {
			// Creates only Context, which GetClone reads. Rules and RuleIds stay null, so Rules
			// must be assigned before GetClone iterates it.
			Context = new ObjectContext();
		}
	}
}

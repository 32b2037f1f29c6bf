/*
 * Defines serializable settings for grid columns and for column mappings. ColumnChooserDefaults
 * stores, for each group, a field's order position and width. ColumnChooserUserView carries the
 * same OrderNo and Width pair. A ColumnMapping belongs to a group and holds several
 * ColumnMappingSource entries. Each source links back to its mapping by MappingId and by the
 * Mapping object, and keeps two separate lists of ColumnMappingField. Every contract uses
 * IsReference = true, so these parent and child back-references survive serialization without
 * endless recursion.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// One row per field and group: Fieldname is keyed to the group by GroupId and to the Group
    /// object.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ColumnChooserDefaults
    {
        #region Properties

        [DataMember]
        public int ColumnChooserDefaultsId { get; set; }

        [DataMember]
        public string Fieldname { get; set; }

        [DataMember]
        public int GroupId { get; set; }

        [DataMember]
        public Group Group { get; set; }

        [DataMember]
        public int OrderNo { get; set; }

        [DataMember]
        public int Width { get; set; }

        #endregion

        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// Also sets the context state explicitly, unlike the other constructors in this file.
        /// </summary>
        public ColumnChooserDefaults()
        {
            this.Context = new ObjectContext();
            // Marks a freshly built default as Unchanged, so it is not treated as a pending
            // modification.
            Context.State = ObjectStates.Unchanged;
        }
    }

    [DataContract(IsReference = true)]
    public partial class ColumnChooserUserView
    {
        #region Properties








        /// <summary>
        /// Same OrderNo and Width pair as in ColumnChooserDefaults.
        /// </summary>
        [DataMember]
        public int OrderNo { get; set; }

        [DataMember]
        public int Width { get; set; }



        #endregion

        #region Constructors


        #endregion
    }

    [DataContract(IsReference = true)]
    public class ColumnMapping
    {
        #region Properties

        [DataMember]
        public int MappingId { get; set; }

        [DataMember]
        public int GroupId { get; set; }

        [DataMember]
        public Group Group { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Starts empty from the constructor, so sources can be added directly.
        /// </summary>
        [DataMember]
        public BindingList<ColumnMappingSource> MappingSources { get; set; }

        #endregion

        [DataMember]
        public ObjectContext Context { get; set; }

        public ColumnMapping()
        {
            Context = new ObjectContext();
            MappingSources = new BindingList<ColumnMappingSource>();
        }
    }

    [DataContract(IsReference = true)]
    public class ColumnMappingSource
    {
        #region Properties

        [DataMember]
        public int MappingSourceId { get; set; }

        [DataMember]
        public int MappingId { get; set; }

        [DataMember]
        public ColumnMapping Mapping { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Kept apart from MappingFieldsAsDestination, so the same field type can relate to a
        /// source in two roles.
        /// </summary>
        [DataMember]
        public BindingList<ColumnMappingField> MappingFieldsAsSource { get; set; }

        [DataMember]
        public BindingList<ColumnMappingField> MappingFieldsAsDestination { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates both field lists empty and gives the entity its own ObjectContext.
        /// </summary>
        public ColumnMappingSource()
        {
            this.Context = new ObjectContext();
            MappingFieldsAsSource = new BindingList<ColumnMappingField>();
            MappingFieldsAsDestination = new BindingList<ColumnMappingField>();
        }

        #endregion
    }

}

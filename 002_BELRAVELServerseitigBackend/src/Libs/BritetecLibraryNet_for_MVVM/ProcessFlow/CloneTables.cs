using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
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

        public ColumnChooserDefaults()
        {
            this.Context = new ObjectContext();
            Context.State = ObjectStates.Unchanged;
        }
    }

    [DataContract(IsReference = true)]
    public class ColumnChooserUserView
    {
        #region Properties

        [DataMember]
        public int DocumentId { get; set; }

        [DataMember]
        public Document Document { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public User User { get; set; }

        [DataMember]
        public string Fieldname { get; set; }

        [DataMember]
        public int? CalculationId { get; set; }

        [DataMember]
        public Calculation Calculation { get; set; }

        [DataMember]
        public int OrderNo { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public DateTime? DateCreated { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        #endregion

        #region Constructors

        public ColumnChooserUserView()
        {
            this.Context = new ObjectContext();
        }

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

        [DataMember]
        public BindingList<ColumnMappingField> MappingFieldsAsSource { get; set; }

        [DataMember]
        public BindingList<ColumnMappingField> MappingFieldsAsDestination { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        #endregion

        #region Constructors

        public ColumnMappingSource()
        {
            this.Context = new ObjectContext();
            MappingFieldsAsSource = new BindingList<ColumnMappingField>();
            MappingFieldsAsDestination = new BindingList<ColumnMappingField>();
        }

        #endregion
    }

    [DataContract(IsReference = true)]
    public class ColumnMappingField
    {
        #region Properties

        [DataMember]
        public int MappingFieldId { get; set; }

        [DataMember]
        public int SourceMappingSourceId { get; set; }

        [DataMember]
        public ColumnMappingSource SourceMappingSource { get; set; }

        [DataMember]
        public int DestinationMappingSourceId { get; set; }

        [DataMember]
        public ColumnMappingSource DestinationMappingSource { get; set; }

        [DataMember]
        public string SourceFieldname { get; set; }

        [DataMember]
        public string DestinationFieldname { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        #endregion

        #region Constructors

        public ColumnMappingField()
        {
            this.Context = new ObjectContext();
        }

        #endregion
    }
}

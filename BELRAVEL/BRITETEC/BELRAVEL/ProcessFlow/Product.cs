/*
 * Holds one product as DataMember properties: its document, parent and child products, flags,
 * texts, files and calculations, catalog details, phase, assignment name, and creation and
 * modification audit data. Most related objects appear twice, once as an id or id list and once as
 * the object or BindingList, so a product can carry references with or without the related data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    public partial class Product
    {
        /// <summary>
        /// Every id here is a plain auto-property, so setting DocumentId, ParentProductId or
        /// ImageFileId never loads or changes Document, ParentProduct or ImageFile, and the two can
        /// disagree.
        /// </summary>
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public string BelravelInternalId { get; set; }
        [DataMember]
        public int DocumentId { get; set; }
        [DataMember]
        public Document Document { get; set; }
        [DataMember]
        public int? ParentProductId { get; set; }
        [DataMember]
        public bool IsLocked { get; set; }
        [DataMember]
        public bool IsViewableOnly { get; set; }
        [DataMember]
        public Product ParentProduct { get; set; }
        /// <summary>
        /// BindingList raises ListChanged when items are added or removed, while the
        /// List&lt;int&gt; id collections beside it raise nothing; no collection here has an
        /// initializer.
        /// </summary>
        [DataMember]
        public BindingList<Product> ChildProducts { get; set; }
        [DataMember]
        public BindingList<ProductCalculation> ProductCalculations { get; set; }
        /// <summary>
        /// DocumentFlagIds and FileIds are separate from DocumentFlags and Files, and nothing here
        /// keeps their counts or contents in step.
        /// </summary>
        [DataMember]
        public List<int> DocumentFlagIds { get; set; }
        [DataMember]
        public BindingList<DocumentFlag> DocumentFlags { get; set; }
        [DataMember]
        public BindingList<ProductText> ProductTexts { get; set; }
        [DataMember]
        public List<int> FileIds { get; set; }
        [DataMember]
        public BindingList<File> Files { get; set; }
        [DataMember]
        public int OrderNo { get; set; }
        [DataMember]
        public int? ImageFileId { get; set; }
        [DataMember]
        public File ImageFile { get; set; }
        [DataMember]
        public string Manufacturer { get; set; }
        [DataMember]
        public string Series { get; set; }
        [DataMember]
        public string ArticleNumber { get; set; }
        [DataMember]
        public string VariantCode { get; set; }
        [DataMember]
        public bool IsAlternatePosition { get; set; }
        [DataMember]
        public ProductTypes Type { get; set; }
        /// <summary>
        /// Nullable, so a product can have no quantity at all, which is distinct from a quantity of
        /// zero.
        /// </summary>
        [DataMember]
        public decimal? Quantity { get; set; }
        [DataMember]
        public int? PhaseId { get; set; }
        [DataMember]
        public belravelPhase Phase { get; set; }
        [DataMember]
        public int? AssignmentNameId { get; set; }
        [DataMember]
        public ProductAssignmentName AssignmentName { get; set; }
        /// <summary>
        /// Not nullable, so if never set it holds DateTime.MinValue, whereas DateModified stays
        /// null until assigned.
        /// </summary>
        [DataMember]
        public DateTime DateCreated { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }
        [DataMember]
        public DateTime? DateModified { get; set; }
        [DataMember]
        public string UsernameModified { get; set; }
        [DataMember]
        public User UserModified { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }

    }
}

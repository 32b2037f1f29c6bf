using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ColumnChooserUserViewMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ColumnChooserUserViewMetaGetData
    {
        ///<summary>
        ///get/set the Collection ColumnChooserUserView 
        ///</summary>
        [DataMember]
        public BindingList<ColumnChooserUserView> soColumnChooserUserView { get; set; }

        ///<summary>
        ///get/set the Navigation-Property User 
        ///</summary>
        [DataMember]
        public UserMetaGetData User { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Calculation 
        ///</summary>
        [DataMember]
        public CalculationMetaGetData Calculation { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Document 
        ///</summary>
        [DataMember]
        public DocumentMetaGetData Document { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Field 
        ///</summary>
        [DataMember]
        public ColumnFieldMetaGetData Field { get; set; }


        /// <summary>
        /// User, Calculation, Document and Field stay null until set. None of them is created here.
        /// </summary>
        public ColumnChooserUserViewMetaGetData()
        {
            // Callers can add to this list right after construction. DataContractSerializer does
            // not call constructors, so a deserialized instance may carry a null list.
            soColumnChooserUserView = new BindingList<ColumnChooserUserView>();
        }
    }
}

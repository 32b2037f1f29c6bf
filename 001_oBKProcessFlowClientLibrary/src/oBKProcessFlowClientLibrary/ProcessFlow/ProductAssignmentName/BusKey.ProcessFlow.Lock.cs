using System.Runtime.Serialization;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel CalculationLockMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationLockMetaGetData : LockMetaGetData
    {
        ///<summary>
        ///get/set the Navigation-Property Calculation 
        ///</summary>
        [DataMember]
        public CalculationMetaGetData Calculation { get; set; }
    }

    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel DocumentLockMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class DocumentLockMetaGetData : LockMetaGetData
    {
        ///<summary>
        ///get/set the Navigation-Property Document 
        ///</summary>
        [DataMember]
        public DocumentMetaGetData Document { get; set; }
    }

    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ProductAssignmentNameLockMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ProductAssignmentNameLockMetaGetData : LockMetaGetData
    {
        ///<summary>
        ///get/set the Navigation-Property ProductAssignmentName 
        ///</summary>
        [DataMember]
        public ProductAssignmentNameMetaGetData ProductAssignmentName { get; set; }
    }
}

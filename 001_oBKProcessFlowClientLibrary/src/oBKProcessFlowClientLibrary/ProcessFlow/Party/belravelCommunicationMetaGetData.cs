using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel belravelCommunication
    /// </summary>
    [DataContract(IsReference = true)]
    public class belravelCommunicationMetaGetData
    {
        ///<summary>
        ///get/set the Navigation-Property Contact 
        ///</summary>
        [DataMember]
        public belravelContactMetaGetData Contact { get; set; }
    }
}

using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class DocumentLock : Lock
    {
        [DataMember]
        public int DocumentId { get; set; }
        [DataMember]
        public Document Document { get; set; }
    }
}

using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class ProductAssignmentNameLock : Lock
    {
        [DataMember]
        public int ProductAssignmentNameId { get; set; }
        [DataMember]
        public ProductAssignmentName ProductAssignmentName { get; set; }
    }
}

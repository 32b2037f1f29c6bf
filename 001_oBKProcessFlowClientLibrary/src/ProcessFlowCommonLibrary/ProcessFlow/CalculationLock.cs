using System;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class Lock
    {
        [DataMember]
        public int LockId { get; set; }
        [DataMember]
        public LockRemovalCauses RemovalCause { get; set; }
        [DataMember]
        public DateTime? DateRemoved { get; set; }
        [DataMember]
        public string UsernameRemoved { get; set; }
        [DataMember]
        public User UserRemoved { get; set; }
        [DataMember]
        public DateTime DateCreated { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }

        public Lock()
        {
            Context = new ObjectContext();
        }
    }

    [DataContract(IsReference = true)]
    public class CalculationLock : Lock
    {
        [DataMember]
        public int CalculationId { get; set; }
        [DataMember]
        public Calculation Calculation { get; set; }
    }
}

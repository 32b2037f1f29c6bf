namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public class ObjectContext
    {
        [DataMember]
        public ObjectStates State { get; set; }

        public ObjectContext()
        {
            this.State = ObjectStates.Unchanged;
        }
    }
}

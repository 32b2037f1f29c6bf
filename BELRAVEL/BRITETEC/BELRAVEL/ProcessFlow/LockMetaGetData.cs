using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel LockMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class LockMetaGetData
    {
        ///<summary>
        ///get/set the Collection Lock 
        ///</summary>
        [DataMember]
        public BindingList<Lock> soLock { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserCreated 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserCreated { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserRemoved 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserRemoved { get; set; }


        /// <summary>
        /// UserCreated and UserRemoved start null and may hold the same UserMetaGetData instance.
        /// </summary>
        public LockMetaGetData()
        {
            // This runs only when the object is constructed with new. Deserialization does not run
            // it.
            soLock = new BindingList<Lock>();
        }
    }
}

using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel GroupMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class GroupMetaGetData
    {
        ///<summary>
        ///get/set the Collection Group 
        ///</summary>
        [DataMember]
        public BindingList<Group> soGroup { get; set; }

        ///<summary>
        ///get/set the Navigation-Property User 
        ///</summary>
        [DataMember]
        public UserMetaGetData User { get; set; }


        public GroupMetaGetData()
        {
            soGroup = new BindingList<Group>();
        }
    }
}

using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel WorklistGetData
    /// </summary>
    public partial class WorklistMetaGetData
    {
        ///<summary>
        ///get/set the Collection Worklist 
        ///</summary>
        [DataMember]
        public List<Worklist> soWorklist { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserModified 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserModified { get; set; }



        ///<summary>
        ///get/set the Navigation-Property Assignment 
        ///</summary>
        [DataMember]
        public AssignmentMetaGetData Assignment { get; set; }


        public WorklistMetaGetData()
        {
            // Starts empty rather than null for instances built in code. A deserialized instance
            // gets whatever list the message carried, because the serializer skips this
            // constructor.
            soWorklist = new List<Worklist>();
        }
    }
}

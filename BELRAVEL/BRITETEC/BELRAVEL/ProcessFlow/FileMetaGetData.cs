using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel FileMetaGetData
    /// </summary>
    public partial class FileMetaGetData
    {
        ///<summary>
        ///get/set the Collection File 
        ///</summary>
        [DataMember]
        public BindingList<global::Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.File> soFile { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserCreated 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserCreated { get; set; }

        ///<summary>
        ///get/set the IncluteContent-Property 
        ///</summary>
        [DataMember]
        public Boolean IncludeContent { get; set; }


        /// <summary>
        /// Starts with an empty soFile list so callers can add files right away. UserCreated stays
        /// null and IncludeContent stays false until they are set.
        /// </summary>
        public FileMetaGetData()
        {
            soFile = new BindingList<global::Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.File>();
        }
    }
}

using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ColumnChooserProfileMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ColumnChooserProfileMetaGetData
    {
        ///<summary>
        ///get/set the Collection ColumnChooserProfile 
        ///</summary>
        [DataMember]
        public BindingList<ColumnChooserProfile> soColumnChooserProfile { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Group 
        ///</summary>
        [DataMember]
        public GroupMetaGetData Group { get; set; }


        /// <summary>
        /// Group starts null. Only the collection is set up here.
        /// </summary>
        public ColumnChooserProfileMetaGetData()
        {
            // Empty for new instances. This line is not run on deserialization.
            soColumnChooserProfile = new BindingList<ColumnChooserProfile>();
        }
    }
}

using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ColumnChooserProfileSourceMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ColumnChooserProfileSourceMetaGetData
    {
        ///<summary>
        ///get/set the Collection ColumnChooserProfileSource 
        ///</summary>
        [DataMember]
        public BindingList<ColumnChooserProfileSource> soColumnChooserProfileSource { get; set; }

        ///<summary>
        ///get/set the Navigation-Property ColumnChooserProfile 
        ///</summary>
        [DataMember]
        public ColumnChooserProfileMetaGetData ColumnChooserProfile { get; set; }


        /// <summary>
        /// ColumnChooserProfile stays null unless assigned. This class refers to that one, but that
        /// one has no property pointing back.
        /// </summary>
        public ColumnChooserProfileSourceMetaGetData()
        {
            // The list is empty for new instances. Deserialization bypasses this line.
            soColumnChooserProfileSource = new BindingList<ColumnChooserProfileSource>();
        }
    }
}

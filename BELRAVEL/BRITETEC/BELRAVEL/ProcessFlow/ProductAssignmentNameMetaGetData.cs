using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ProductAssignmentNameMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ProductAssignmentNameMetaGetData
    {
        ///<summary>
        ///get/set the Collection ProductAssignmentName 
        ///</summary>
        [DataMember]
        public BindingList<ProductAssignmentName> soProductAssignmentName { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Lock 
        ///</summary>
        [DataMember]
        public ProductAssignmentNameLockMetaGetData Lock { get; set; }

        ///<summary>
        ///get/set the Navigation-Property LockHistory 
        ///</summary>
        [DataMember]
        public ProductAssignmentNameLockMetaGetData LockHistory { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserLocked 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserLocked { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Document 
        ///</summary>
        [DataMember]
        public DocumentMetaGetData Document { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserCreated 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserCreated { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Assignments 
        ///</summary>
        [DataMember]
        public ProductAssignmentNameAssignmentMetaGetData Assignments { get; set; }

        ///<summary>
        ///get/set the checkout
        ///</summary>
        [DataMember]
        public Boolean CheckOut { get; set; }


        /// <summary>
        /// Lock and LockHistory share a type, as do UserLocked and UserCreated, so each pair may
        /// hold one instance. Assignments closes a cycle with
        /// ProductAssignmentNameAssignmentMetaGetData. CheckOut starts false and every navigation
        /// property starts null.
        /// </summary>
        public ProductAssignmentNameMetaGetData()
        {
            // Only instances built with new get this empty list. Deserialization skips the
            // constructor.
            soProductAssignmentName = new BindingList<ProductAssignmentName>();
        }
    }
}

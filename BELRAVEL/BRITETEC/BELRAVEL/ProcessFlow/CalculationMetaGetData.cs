using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel CalculationMetaGetData
    /// </summary>
    public partial class CalculationMetaGetData
    {
        ///<summary>
        ///get/set the Collection Calculation 
        ///</summary>
        [DataMember]
        public BindingList<Calculation> soCalculation { get; set; }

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
        ///get/set the Navigation-Property UserLocked 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserLocked { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Lock 
        ///</summary>
        [DataMember]
        public CalculationLockMetaGetData Lock { get; set; }

        ///<summary>
        ///get/set the Navigation-Property LockHistory 
        ///</summary>
        [DataMember]
        public CalculationLockMetaGetData LockHistory { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Assignments 
        ///</summary>
        [DataMember]
        public CalculationAssignmentMetaGetData Assignments { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Discounts 
        ///</summary>
        [DataMember]
        public CalculationDiscountMetaGetData Discounts { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Flags 
        ///</summary>
        [DataMember]
        public CalculationFlagMetaGetData Flags { get; set; }

        ///<summary>
        ///get/set the CheckOut-Property 
        ///</summary>
        [DataMember]
        public Boolean CheckOut { get; set; }


        /// <summary>
        /// Only soCalculation is created, so every navigation property stays null and CheckOut
        /// starts false until assigned.
        /// </summary>
        public CalculationMetaGetData()
        {
            // DataContractSerializer does not call this constructor, so a payload without the list
            // deserializes to a null soCalculation.
            soCalculation = new BindingList<Calculation>();
        }
    }
}

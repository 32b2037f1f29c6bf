/*
 * A serializable record that ties a calculation to a user name or group together with an
 * assignment right, carrying both the ids and the related objects. IsReference makes the
 * serializer keep shared objects as references rather than copies.
 */
namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public class CalculationAssignment
    {
        [DataMember]
        public int CalculationAssignmentId { get; set; }

        [DataMember]
        public int CalculationId { get; set; }

        [DataMember]
        public Calculation Calculation { get; set; }

        [DataMember]
        public AssignmentRights Right { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public User User { get; set; }

        [DataMember]
        public int GroupId { get; set; }

        [DataMember]
        public Group Group { get; set; }

        [DataMember]
        public AssignmentCalculation Assignment
        {
            get;
            set;
        }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        /// <summary>
        /// New instances start with their own ObjectContext, so Context is not null before it is
        /// read or assigned.
        /// </summary>
        public CalculationAssignment()
        {
            this.Context = new ObjectContext();
        }
    }
}

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public class ProductAssignmentNameAssignment
    {
        [DataMember]
        public int ProductAssignmentNameAssignmentId { get; set; }

        [DataMember]
        public int ProductAssignmentNameId { get; set; }

        [DataMember]
        public ProductAssignmentName ProductAssignmentName { get; set; }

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
        public AssignmentProductAssignmentName Assignment { get; set; }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        public ProductAssignmentNameAssignment()
        {
            this.Context = new ObjectContext();
        }
    }
}

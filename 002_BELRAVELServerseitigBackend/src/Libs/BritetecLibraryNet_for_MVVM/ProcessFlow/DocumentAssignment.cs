using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class DocumentAssignment
    {
        #region "Properties"

        [DataMember]
        public int DocumentAssignmentId { get; set; }

        [DataMember]
        public int DocumentId { get; set; }

        [DataMember]
        public Document Document { get; set; }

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
        public AssignmentDocument Assignment { get; set; }

        #endregion

        [DataMember]
        public ObjectContext Context { get; set; }

        #region Constructors
        public DocumentAssignment()
        {
            this.Context = new ObjectContext();
        }
        #endregion
    }
}

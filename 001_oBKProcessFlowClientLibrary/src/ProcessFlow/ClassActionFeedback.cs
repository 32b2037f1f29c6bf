using System.Runtime.Serialization;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Rückmeldung zu einer Aktion.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ActionFeedback
    {
        /// <summary>
        /// Aktion war erfolgreich.
        /// </summary>
        [DataMember]
        public bool Successful { get; set; }
        /// <summary>
        /// Meldung zur Aktion.
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}

using System.Runtime.Serialization;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Rückmeldung zu einer Aktion.
    /// </summary>
    public partial class ActionFeedback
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

    }
}

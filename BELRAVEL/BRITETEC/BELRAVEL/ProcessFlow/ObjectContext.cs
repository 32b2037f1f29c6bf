using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Status eines Datensatz.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ObjectContext
    {
        /// <summary>
        /// Status des Datensatz.
        /// </summary>
        [DataMember]
        public ObjectStates State { get; set; }

        /// <summary>
        /// Initialisierung.
        /// </summary>
        public ObjectContext() {
            // Every record class creates one of these, so each new record starts as Unchanged
            // until its state is set.
            State = ObjectStates.Unchanged;
        }
    }
}

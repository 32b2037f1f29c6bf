using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract]
    public class ServerConfiguration
    {
        [DataMember]
        public string ServerVersion { get; set; }
        [DataMember]
        public string MinClientVersion { get; set; }
    }
}

/*
 * Plain serializable settings for versions and a thread monitor time, all held as strings. No
 * reference tracking is set.
 */
namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Runtime.Serialization;

    [DataContract()]
    public class ServerConfiguration
    {
        [DataMember]
        public string ServerVersion { get; set; }
        [DataMember]
        public string MinClientVersion { get; set; }
        [DataMember]
        public string MinHeaderVersion { get; set; }
        [DataMember]
        public string ThreadMonitorTime { get; set; }
        
        public ServerConfiguration()
        { }
    }
}

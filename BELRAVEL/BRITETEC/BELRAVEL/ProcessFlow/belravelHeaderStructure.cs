/*
 * Wraps a bindable list of addresses. The constructor starts the list empty, so callers can add
 * entries right away.
 */
namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Runtime.Serialization;
    using System.ComponentModel;

    [DataContract(IsReference = true)]
    public class belravelHeaderStructure
    {
        [DataMember]
        public BindingList<belravelAddress> Addresses { get; set; }

        public belravelHeaderStructure()
        {
            this.Addresses = new BindingList<belravelAddress>();
        }

    }
}

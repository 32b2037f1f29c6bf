/*
 * Declares a public VendorID string field on the partial belravelVendorCommunication class.
 */
namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    public partial class belravelVendorCommunication
    {
        public string VendorID;

    }
}

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    public class belravelVendorCommunication
    {
        public string VendorID;
        public belravelAddressTypes AddressType;

        public belravelVendorCommunication(string VendorID, belravelAddressTypes AddressType)
        {
            this.VendorID = VendorID;
            this.AddressType = AddressType;
        }
    }
}

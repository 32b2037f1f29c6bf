using System.Runtime.InteropServices;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    public partial class belravelVendorCommunication
    {
        /// <summary>
        /// Hier können Sie einen Link zur übergeordneten belravelVendorCommunicationData Klasse festlegen
        /// </summary>
        public belravelVendorCommunicationData ParentVendorCommunicationData { get; set; }

        /// <summary>
        /// Der Link soll auch COM-sichtbar gelten
        /// </summary>
        public belravelVendorCommunicationData Parent { get { return ParentVendorCommunicationData; } set { ParentVendorCommunicationData = value; } }
        


        /// <summary>
        /// belravelVendorCommunication
        /// </summary>
        public belravelVendorCommunication()
        {
            
        }

        /// <summary>
        /// belravelVendorCommunication
        /// </summary>
        /// <param name="ParentVendorCommunicationData"></param>
        public belravelVendorCommunication(belravelVendorCommunicationData ParentVendorCommunicationData)
        {
            // This only stores the back-link and does not add the object to the parent's list, so
            // Delete on it removes nothing unless it was also added there.
            this.ParentVendorCommunicationData = ParentVendorCommunicationData;
        }

        /// <summary>
        /// belravelVendorCommunication
        /// </summary>
        /// <param name="Vendor"></param>
        /// <param name="AddressType"></param>
        public belravelVendorCommunication(string Vendor, belravelAddressTypes AddressType)
        {
            // Vendor and AddressType are set here. The three-argument constructor chains to this
            // one and then sets VendorName.
            this.Vendor = Vendor;

            this.AddressType = AddressType;
        }

        /// <summary>
        /// belravelVendorCommunication
        /// </summary>
        /// <param name="Vendor"></param>
        /// <param name="VendorName"></param>
        /// <param name="AddressType"></param>
        public belravelVendorCommunication(string Vendor, string VendorName, belravelAddressTypes AddressType):this(Vendor,AddressType)
        {
            this.VendorName = VendorName;
        }



        /// <summary>
        /// Löscht das Objekt im Eltern-Objekt
        /// </summary>
        public void Delete()
        {
            // This needs a parent. An object that was never attached, or was already removed, has
            // a null parent, and the call throws. After removal the parent link is null.
            ParentVendorCommunicationData.RemoveVendorCommunication(this);
        }

        /// <summary>
        /// Clont das aktuelle Objekt und gibt das Ergebnis zurück
        /// </summary>
        /// <returns>Das geclonte Objekt</returns>
        public belravelVendorCommunication Clone()
        {
            // Only Vendor, VendorName and AddressType are copied. Parent stays null, so the copy
            // is detached until it is passed to AddVendorCommunication.
            return new belravelVendorCommunication
            {
                Vendor = this.Vendor,
                VendorName = this.VendorName,
                AddressType = this.AddressType
            };
        }



        public string Vendor { get; set; }

        public string VendorName { get; set; }

        public belravelAddressTypes AddressType { get; set; }
    }
}

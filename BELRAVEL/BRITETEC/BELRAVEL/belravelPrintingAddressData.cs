/*
 * Holds the addresses printed for a printing head and keeps each address's Parent aligned with the
 * list that contains it. Addresses are added one by one or by type, removed, replaced as a whole
 * list or cleared. The list is created on first read, and an ArrayList copy serves COM callers.
 * Clone copies every address through its own Clone, and Delete makes the head replace this object
 * with an empty one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    public class belravelPrintingAddressData
    {
        #region CORE

        public belravelPrintingHead ParentPrintingHead { get; set; }

        public belravelPrintingHead Parent
        {
            get { return this.ParentPrintingHead; }
            set { this.ParentPrintingHead = value; }
        }

        public belravelPrintingAddressData() { }
        public belravelPrintingAddressData(belravelPrintingHead ParentPrintingHead)
        {
            this.ParentPrintingHead = ParentPrintingHead;
        }

        public void Delete()
        {
            // The head's ClearPrintingAddressData swaps in a new empty instance; this object keeps
            // its ParentPrintingHead reference afterwards.
            this.ParentPrintingHead.ClearPrintingAddressData();
        }

        public belravelPrintingAddressData Clone()
        {
            // The copy has no parent head; the head's Clone supplies one through
            // SetPrintingAddressData.
            belravelPrintingAddressData Clone = new belravelPrintingAddressData();
            foreach(belravelPrintingAddress Address in this.PrintingAddresses)
            {
                Clone.AddPrintingAddress(Address.Clone());
            }
            return Clone;
        }

        #endregion

        #region PrintingAddresses
        private List<belravelPrintingAddress> _PrintingAddresses;
        public List<belravelPrintingAddress> PrintingAddresses
        {
            get
            {
                if (this._PrintingAddresses == null)
                {
                    this.ClearPrintingAddresses();
                }
                return this._PrintingAddresses;
            }
        }

        public ArrayList PrintingAddressesCOM
        {
            get
            {
                ArrayList COMArray = new ArrayList();
                // A fresh shallow copy on every read, so changes to it do not reach
                // PrintingAddresses.
                COMArray.AddRange(this.PrintingAddresses);
                return COMArray;
            }
        }
        public belravelPrintingAddress AddPrintingAddress(belravelPrintingAddress PrintingAddress)
        {
            PrintingAddress.Parent = this;
            this.PrintingAddresses.Add(PrintingAddress);
            return PrintingAddress;
        }
        /// <summary>
        /// Anlegen einer Anschriftenkategorie
        /// </summary>
        public belravelPrintingAddress AddPrintingAddress(belravelAddressTypes AddressType)
        {
            // Uses the parameterless constructor and sets the type afterwards. The overload below
            // sets the parent, so the result is attached like any other added address.
            belravelPrintingAddress PrintingAddress = new belravelPrintingAddress();
            PrintingAddress.AddressType = AddressType;
            return this.AddPrintingAddress(PrintingAddress);
        }
        public belravelPrintingAddress RemovePrintingAddress(belravelPrintingAddress PrintingAddress)
        {
            // Clears Parent even if the address is not listed, and List.Remove takes out only the
            // first match.
            PrintingAddress.Parent = null;
            this.PrintingAddresses.Remove(PrintingAddress);
            return PrintingAddress;
        }
        public List<belravelPrintingAddress> SetPrintingAddresses(List<belravelPrintingAddress> PrintingAddresses)
        {
            foreach (belravelPrintingAddress PrintingAddress in PrintingAddresses)
            {
                PrintingAddress.Parent = this;
            }
            this._PrintingAddresses = PrintingAddresses;
            return this._PrintingAddresses;
        }
        public List<belravelPrintingAddress> ClearPrintingAddresses()
        {
            this._PrintingAddresses = new List<belravelPrintingAddress>();
            return this._PrintingAddresses;
        }
        #endregion
    }
}

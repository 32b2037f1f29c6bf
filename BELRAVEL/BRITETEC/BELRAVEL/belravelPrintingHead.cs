/*
 * Sits between a printing object and its address data. It owns one address data object, creates an
 * empty one on first read, and replaces it through Set or Clear, setting the back-reference each
 * time. Delete asks the owning printing to swap in a new head, and Clone copies the address data
 * deeply.
 */
using System.Runtime.InteropServices;


namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    public class belravelPrintingHead
    {
        #region Core

        public belravelPrinting ParentPrinting { get; set; }

        public belravelPrinting Parent
        {
            get { return this.ParentPrinting; }
            set { this.ParentPrinting = value; }
        }

        public belravelPrintingHead() { }
        public belravelPrintingHead(belravelPrinting ParentPrinting)
        {
            this.ParentPrinting = ParentPrinting;
        }

        public void Delete()
        {
            // Needs ParentPrinting. The printing then holds a new head linked to it, while this
            // instance keeps its old parent reference.
            this.ParentPrinting.ClearPrintingHead();
        }

        public belravelPrintingHead Clone()
        {
            belravelPrintingHead Clone = new belravelPrintingHead();
            // Reading PrintingAddressData creates an empty one if it is missing, so the copy
            // always gets address data whose Parent is the copy.
            Clone.SetPrintingAddressData(this.PrintingAddressData.Clone());
            return Clone;
        }

        #endregion

        #region PrintingAddressData
        private belravelPrintingAddressData _PrintingAddressData;
        public belravelPrintingAddressData PrintingAddressData
        {
            get
            {
                if (this._PrintingAddressData == null)
                {
                    this.ClearPrintingAddressData();
                }
                return this._PrintingAddressData;
            }
        }
        public belravelPrintingAddressData SetPrintingAddressData(belravelPrintingAddressData PrintingAddressData)
        {
            PrintingAddressData.Parent = this;
            this._PrintingAddressData = PrintingAddressData;
            return this._PrintingAddressData;
        }
        public belravelPrintingAddressData ClearPrintingAddressData()
        {
            this._PrintingAddressData = new belravelPrintingAddressData(this);
            return this._PrintingAddressData;
        }
        #endregion

    }
}

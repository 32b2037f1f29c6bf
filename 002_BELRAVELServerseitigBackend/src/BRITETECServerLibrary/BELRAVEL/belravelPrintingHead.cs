using System.Runtime.InteropServices;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    public class belravelPrintingHead
    {
        public belravelPrinting ParentPrinting { get; set; }
        public belravelPrinting Parent { get { return ParentPrinting; } set { ParentPrinting = value; } }

        public belravelPrintingHead() { }

        public belravelPrintingHead(belravelPrinting ParentPrinting)
        {
            this.ParentPrinting = ParentPrinting;
        }

        public void Delete()
        {
            ParentPrinting.ClearPrintingHead();
        }
        public belravelPrintingHead Clone()
        {
            belravelPrintingHead r = new belravelPrintingHead();
            return r;
        }
    }
}

using System.Runtime.InteropServices;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    public class belravelPrinting
    {
        public belravelDocument ParentDocument { get; set; }
        public belravelDocument Parent { get { return ParentDocument; } set { ParentDocument = value; } }

        public belravelPrinting() { }
        public belravelPrinting(belravelDocument ParentDocument)
        {
            this.ParentDocument = ParentDocument;
        }

        public void Delete()
        {
            ParentDocument.ClearPrinting();
        }
        public belravelPrinting Clone()
        {
            belravelPrinting r = new belravelPrinting();
            r.SetPrintingHead(this.PrintingHead.Clone());
            return r;
        }

        private belravelPrintingHead _PrintingHead;
        public belravelPrintingHead PrintingHead
        {
            get
            {
                if (_PrintingHead == null)
                    ClearPrintingHead();
                return _PrintingHead;
            }
        }
        public belravelPrintingHead SetPrintingHead(belravelPrintingHead PrintingHead)
        {
            PrintingHead.Parent = this;
            this._PrintingHead = PrintingHead;
            return this._PrintingHead;
        }
        public belravelPrintingHead ClearPrintingHead()
        {
            this._PrintingHead = new belravelPrintingHead(this);
            return this._PrintingHead;
        }
    }
}

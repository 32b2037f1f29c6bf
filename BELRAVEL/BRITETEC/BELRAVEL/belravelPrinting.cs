/*
 * Roots the print data of a document: a printing object owns one printing head, which owns address
 * data, addresses and contacts. Each level points back through Parent, creates its child on first
 * read, replaces it through Set or Clear, and copies it in Clone.
 */
using System.Runtime.InteropServices;


namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Druckdaten des Dokuments
    /// </summary>
    [ComVisible(true)]
    public class belravelPrinting
    {
        #region CORE
        public belravelDocument ParentDocument { get; set; }

        public belravelDocument Parent
        {
            get { return this.ParentDocument; }
            set { this.ParentDocument = value; }
        }

        public belravelPrinting() { }
        public belravelPrinting(belravelDocument ParentDocument)
        {
            this.ParentDocument = ParentDocument;
        }

        public void Delete()
        {
            // Needs ParentDocument; removal is left to the document's ClearPrinting.
            this.ParentDocument.ClearPrinting();
        }

        public belravelPrinting Clone()
        {
            // The copy has no ParentDocument. Reading PrintingHead creates an empty head if none
            // exists, so the copy always gets one.
            belravelPrinting Clone = new belravelPrinting();
            Clone.SetPrintingHead(this.PrintingHead.Clone());
            return Clone;
        }

        #endregion

        #region PrintingHead
        private belravelPrintingHead _PrintingHead;
        public belravelPrintingHead PrintingHead
        {
            get
            {
                if (this._PrintingHead == null)
                {
                    this.ClearPrintingHead();
                }
                return this._PrintingHead;
            }
        }
        public belravelPrintingHead SetPrintingHead(belravelPrintingHead PrintingHead)
        {
            // A null argument throws here before the field changes.
            PrintingHead.Parent = this;
            this._PrintingHead = PrintingHead;
            return this._PrintingHead;
        }
        public belravelPrintingHead ClearPrintingHead()
        {
            this._PrintingHead = new belravelPrintingHead(this);
            return this._PrintingHead;
        }
        #endregion
    }
}

/*
 * Keeps the history entries of a head in a bindable list, with an alias for the parent head, a
 * deep Clone and bulk adding; every addition here goes through AddHistoryEntry.
 */
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using Devart.Data.SQLite;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Liste der HistoryEntries
    /// </summary>
    [ComVisible(true)]
    public partial class belravelHistoryData
    {
        #region CORE

        public belravelHead Parent
        {
            get { return this.ParentHead; }
            set { this.ParentHead = value; }
        }

        public belravelHistoryData()
        {
        }


        /// <summary>
        /// Each entry is cloned and added through AddHistoryEntry; the clone itself gets no parent.
        /// </summary>
        public belravelHistoryData Clone()
        {
            belravelHistoryData Clone = new belravelHistoryData();
            foreach (belravelHistoryEntry HistoryEntry in this.HistoryEntries)
            {
                Clone.AddHistoryEntry(HistoryEntry.Clone());
            }
            return Clone;
        }

        #endregion

        #region HistoryEntries

        public BindingList<belravelHistoryEntry> HistoryEntries
        {
            get
            {
                // The field starts null, so the first read calls ClearHistoryEntries before
                // returning it.
                if (this._HistoryEntries == null)
                {
                    this.ClearHistoryEntries();
                }
                return this._HistoryEntries;
            }
        }


        public BindingList<belravelHistoryEntry> AddHistoryEntries(BindingList<belravelHistoryEntry> HistoryEntries)
        {
            foreach (belravelHistoryEntry CurrentHistoryEntry in HistoryEntries)
            {
                this.AddHistoryEntry(CurrentHistoryEntry);
            }
            // Returns the argument list, not this object's collection.
            return HistoryEntries;
        }

        #endregion
    }
}

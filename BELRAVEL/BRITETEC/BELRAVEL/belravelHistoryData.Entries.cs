/*
 * Holds the ordered list of history entries under a head object and keeps each entry's Identifier
 * and back-reference in step with it. AddHistoryEntry numbers a new entry one above the current
 * highest, while SetHistoryEntries renumbers a whole supplied list from 1, so removals leave gaps
 * until the list is replaced.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    public partial class belravelHistoryData
    {
        private BindingList<belravelHistoryEntry> _HistoryEntries;

        public belravelHead ParentHead { get; set; }


        public void Delete()
        {
            ParentHead.ClearHistoryData();
        }

        /// <summary>
        /// Builds a fresh ArrayList on every read, so adding to or removing from it leaves the
        /// stored list untouched, though the entries themselves are shared.
        /// </summary>
        public System.Collections.ArrayList HistoryEntriesCOM
        {
            get
            {
                System.Collections.ArrayList list = new System.Collections.ArrayList();
                list.AddRange(HistoryEntries);
                return list;
            }
        }
        public belravelHistoryEntry AddHistoryEntry(belravelHistoryEntry HistoryEntry)
        {
            HistoryEntry.Parent = this;
            // An empty list gives 1; with identifiers 1, 2 and 5 the new entry gets 6.
            HistoryEntry.Identifier = HistoryEntries.Count == 0 ? 1 : HistoryEntries.Max(e => e.Identifier) + 1;
            HistoryEntries.Add(HistoryEntry);
            return HistoryEntry;
        }
        public belravelHistoryEntry AddHistoryEntry()
        {
            return AddHistoryEntry(new belravelHistoryEntry());
        }
        public belravelHistoryEntry RemoveHistoryEntry(belravelHistoryEntry HistoryEntry)
        {
            HistoryEntry.Parent = null;
            HistoryEntries.Remove(HistoryEntry);
            return HistoryEntry;
        }
        public BindingList<belravelHistoryEntry> SetHistoryEntries(BindingList<belravelHistoryEntry> HistoryEntries)
        {
            // Numbers follow list order from 1 to n, and the caller's list instance itself becomes
            // the stored one.
            int identifier = 1;
            foreach (belravelHistoryEntry aHistoryEntry in HistoryEntries)
            {
                aHistoryEntry.Identifier = identifier;
                aHistoryEntry.Parent = this;
                identifier++;
            }
            _HistoryEntries = HistoryEntries;
            return this.HistoryEntries;
        }
        public BindingList<belravelHistoryEntry> ClearHistoryEntries()
        {
            _HistoryEntries = new BindingList<belravelHistoryEntry>();
            return _HistoryEntries;
        }
    }
}

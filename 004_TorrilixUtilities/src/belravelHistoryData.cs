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
    public class belravelHistoryData
    {
        #region CORE

        private BindingList<belravelHistoryEntry> _HistoryEntries;

        public belravelHead ParentHead { get; set; }

        public belravelHead Parent
        {
            get { return this.ParentHead; }
            set { this.ParentHead = value; }
        }

        public belravelHistoryData()
        {
        }

        public void Delete()
        {
            this.ParentHead.ClearHistoryData();
        }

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
                if (this._HistoryEntries == null)
                {
                    this.ClearHistoryEntries();
                }
                return this._HistoryEntries;
            }
        }

        public ArrayList HistoryEntriesCOM
        {
            get
            {
                ArrayList COMArray = new ArrayList();
                COMArray.AddRange(this.HistoryEntries);
                return COMArray;
            }
        }

        public BindingList<belravelHistoryEntry> AddHistoryEntries(BindingList<belravelHistoryEntry> HistoryEntries)
        {
            foreach (belravelHistoryEntry CurrentHistoryEntry in HistoryEntries)
            {
                this.AddHistoryEntry(CurrentHistoryEntry);
            }
            return HistoryEntries;
        }

        public belravelHistoryEntry AddHistoryEntry(belravelHistoryEntry HistoryEntry)
        {
            HistoryEntry.Parent = this;
            HistoryEntry.Identifier = this.HistoryEntries.Count + 1;
            this.HistoryEntries.Add(HistoryEntry);
            return HistoryEntry;
        }

        public belravelHistoryEntry AddHistoryEntry()
        {
            return this.AddHistoryEntry(new belravelHistoryEntry());
        }

        public belravelHistoryEntry RemoveHistoryEntry(belravelHistoryEntry HistoryEntry)
        {
            HistoryEntry.Parent = null;
            this.HistoryEntries.Remove(HistoryEntry);
            return HistoryEntry;
        }

        public BindingList<belravelHistoryEntry> SetHistoryEntries(BindingList<belravelHistoryEntry> HistoryEntries)
        {
            int Number = 1;
            foreach (belravelHistoryEntry CurrentHistoryEntry in HistoryEntries)
            {
                CurrentHistoryEntry.Identifier = Number;
                CurrentHistoryEntry.Parent = this;
                Number++;
            }
            this._HistoryEntries = HistoryEntries;
            return this.HistoryEntries;
        }

        public BindingList<belravelHistoryEntry> ClearHistoryEntries()
        {
            this._HistoryEntries = new BindingList<belravelHistoryEntry>();
            return this._HistoryEntries;
        }

        #endregion
    }
}

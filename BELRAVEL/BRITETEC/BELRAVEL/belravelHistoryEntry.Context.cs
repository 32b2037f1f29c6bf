/*
 * Gives a history entry a Parent alias for its owning history data, plus a comment history and a
 * change-tracking context that are both created on first read. DataContract with IsReference makes
 * the serializer write each entry once and refer back to it, so shared or cyclic references are
 * kept as references.
 */
using System;
using System.Runtime.InteropServices;
using Devart.Data.SQLite;
using System.ComponentModel;
using System.Runtime.Serialization;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    [DataContract(IsReference = true)]
    public partial class belravelHistoryEntry
    {
        #region CORE


        public belravelHistoryData Parent
        {
            get { return this.ParentHistoryData; }
            set { this.ParentHistoryData = value; }
        }

        #endregion

        #region Comment

        public BindingList<belravelElementHistory> CommentHistory
        {
            get
            {
                // Created on first read, so callers can add history without a null check.
                if (this._CommentHistory == null)
                {
                    this._CommentHistory = new BindingList<belravelElementHistory>();
                }
                return this._CommentHistory;
            }
        }


        #endregion

        #region Context
        public belravelObjectContext Context
        {
            get
            {
                // Lazy creation means an entry built by the data-contract serializer, which does
                // not run constructors, still gets a context on first use.
                if (this._Context == null)
                {
                    this._Context = new belravelObjectContext();
                }
                return this._Context;
            }

            private set
            {
                this._Context = value;
            }
        }
        #endregion
    }
}

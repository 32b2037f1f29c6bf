/*
 * Gives a host plugin a keyed table of actions, and lets each action report property changes to
 * COM event sinks through the standard connection-point interfaces. A plugin derived from
 * ObkBasePlugin registers ObkPluginAction instances by their Key into an ObkPluginActions table,
 * which the host reads through Actions or GetAction. Each action is itself a
 * ConnectionPointContainer holding one ConnectionPoint for the IActionEvents interface, and sinks
 * subscribe to it with Advise and get back a cookie. When a property setter or UpdateState runs,
 * firePropertyChanged takes a snapshot of the current connections and calls PropertyChanged on
 * each sink in turn. The two nested enumerator classes work on array snapshots, so Advise or
 * Unadvise calls made later do not change an enumeration already in progress.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using OBKServer;

namespace OBKPlugin
{
    /**
     * BasePlugin Class
     * 
     * 
     */
    public abstract class ObkBasePlugin : OBKServer.OBKPlugin, IDisposable
    {
        /// <summary>
        /// Created in the constructor and never reassigned, so Actions and GetAction always see the
        /// same table that registerAction fills.
        /// </summary>
        private ObkPluginActions mActions;

        #region Methods

        public ObkBasePlugin() : base()
        {
            mActions = new ObkPluginActions();
        }

        /// <summary>
        /// Takes the host application; the derived Plugin class stores it here and registers its
        /// actions through registerAction.
        /// </summary>
        public abstract void Initialize(Application pApp);
        #endregion

        #region Interface Accessors

        /// <summary>
        /// Hands out the same table that registerAction fills, typed as IActions rather than as the
        /// internal class.
        /// </summary>
        public IActions Actions
        {
            get {
                return mActions;
            }
        }

        /// <summary>
        /// Looks the action up by its Key string; an unknown key yields null, and a null key throws
        /// ArgumentNullException from Item.
        /// </summary>
        public IAction GetAction(string pKey)
        {
            return mActions.Item(pKey);
        }

        #endregion

        #region Destructors

        void IDisposable.Dispose()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
        /// <summary>
        /// Adds the action under its Key; a second action with the same Key makes Hashtable.Add
        /// throw ArgumentException, and a null Key throws ArgumentNullException.
        /// </summary>
        public void registerAction(ObkPluginAction pAction)
        {
            mActions.AddAction(pAction);
        }

    }

    /// <summary>
    /// Stores actions in a Hashtable keyed by each action's Key string; the table only grows, since
    /// no member here removes entries.
    /// </summary>
    internal class ObkPluginActions : IActions
    {
        //~~~~~~~~~~~~~~~~~~~~~~~~
        // Private data structures
        //~~~~~~~~~~~~~~~~~~~~~~~~

        //The collection of children
        private Hashtable mActionsTable;

        //~~~~~~~~~~~~~
        // Constructors
        //~~~~~~~~~~~~~
        public ObkPluginActions()
        {
            mActionsTable = new Hashtable();
        }

        #region IActions Members

        /// <summary>
        /// Implements IActions.Count
        /// </summary>
        public int Count
        {
            get
            {
                return mActionsTable.Count;
            }
        }

        /// <summary>
        /// Enumerates the stored actions in Hashtable order, which does not follow the order they
        /// were registered in.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            lock (mActionsTable.SyncRoot)
            {
                return mActionsTable.Values.GetEnumerator();
            }
        }

        /// <summary>
        /// Implements IActions.Item
        /// </summary>
        public IAction Item(object pIdx)
        {
            if (pIdx == null)
                throw new ArgumentNullException("pIdx");

            // A key that was never added makes the Hashtable return null, and the cast passes that
            // null through instead of throwing.
            return (IAction)mActionsTable[pIdx];

        }

        /// <summary>
        /// Implements IActions.UpdateState
        /// </summary>
        public void UpdateState()
        {
            // Casts every stored value to ObkPluginAction, which holds because AddAction accepts
            // only that type.
            foreach (ObkPluginAction action in mActionsTable.Values)
            {
                // Old and new value are both the current visibility, so every sink gets a
                // visibility notice for every action without any value changing.
                action.firePropertyChanged(ActionProp.ActionProp_Visible, action.IsVisible, action.IsVisible);
            }
        }


        #endregion



        public void AddAction(ObkPluginAction pAction)
        {
            mActionsTable.Add(pAction.Key, pAction);
        }

    }



    /**
     * Connection point
     * 
     * 
     * 
     */
    public abstract class ConnectionPointContainer : System.Runtime.InteropServices.ComTypes.IConnectionPointContainer
    {
        //~~~~~~~~~~~~~~~~~~~~~~~~
        // Private data structures
        //~~~~~~~~~~~~~~~~~~~~~~~~

        //The collection of children
        private Hashtable mConnectionPoints;


        //~~~~~~~~~~~~~
        // Constructors
        //~~~~~~~~~~~~~
        public ConnectionPointContainer()
        {
            mConnectionPoints = new Hashtable();
        }

        /// <summary>
        /// Keys the table by interface GUID; adding a second point for the same GUID makes
        /// Hashtable.Add throw ArgumentException.
        /// </summary>
        protected void addConnectionPoint(Guid pIID, System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint)
        {
            mConnectionPoints.Add(pIID, pConnectionPoint);
        }

        /// <summary>
        /// Does nothing when no point is registered for the GUID.
        /// </summary>
        protected void removeConnectionPoint(Guid pIId)
        {
            if (mConnectionPoints.ContainsKey(pIId))
            {
                mConnectionPoints.Remove(pIId);
            }
        }

        #region IConnectionPointContainer Members

        /// <summary>
        /// Copies the current points into a fresh array and returns an enumerator at position 0
        /// over that snapshot, so points added or removed afterwards do not affect it.
        /// </summary>
        public void EnumConnectionPoints(out System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints ppEnum)
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint[] connectionPoints = new System.Runtime.InteropServices.ComTypes.IConnectionPoint[mConnectionPoints.Count];
            mConnectionPoints.Values.CopyTo(connectionPoints, 0);
            ppEnum = new EnumConnectionPointsClass(connectionPoints, 0);
        }

        /// <summary>
        /// A GUID with no registered point makes the Hashtable indexer return null, so ppCP comes
        /// back null; the catch also sets null if the lookup or cast throws.
        /// </summary>
        public void FindConnectionPoint(ref System.Guid riid, out System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP)
        {
            try
            {
                // Try to find the ConnectionPoint
                ppCP = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)mConnectionPoints[riid];
            }
            catch
            {
                // No ConnectionPoint found, return NULL
                ppCP = null;
            }
        }

        #endregion

        /**
         * EnumConnectionPointsClass
         * 
         * This class implements the EnumConnectionPoints interface
         * 
         * 
         */

        internal class EnumConnectionPointsClass : System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints
        {
            /// <summary>
            /// Index of the next element Next returns; it stays between 0 and the array length.
            /// </summary>
            private int mPosition;
            private System.Runtime.InteropServices.ComTypes.IConnectionPoint[] mConnectionPointList;

            public EnumConnectionPointsClass(System.Runtime.InteropServices.ComTypes.IConnectionPoint[] pConnectionPointList, int pPosition)
            {
                mConnectionPointList = pConnectionPointList;
                mPosition = pPosition;
            }

            #region IEnumConnectionPoints Members

            /// <summary>
            /// Clones the array of references, not the connection points themselves, and keeps the
            /// current position, so the clone and the original advance independently.
            /// </summary>
            public void Clone(out System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints ppenum)
            {
                ppenum = new EnumConnectionPointsClass((System.Runtime.InteropServices.ComTypes.IConnectionPoint[])this.mConnectionPointList.Clone(), mPosition);
            }

            /// <summary>
            /// Example: with 3 points, position 2 and celt 2, Fetched is min(2, 1) = 1, the
            /// position moves to 3 and the result is 1; a further call fetches 0 and also returns
            /// 1.
            /// </summary>
            public int Next(int celt, System.Runtime.InteropServices.ComTypes.IConnectionPoint[] rgelt, IntPtr pceltFetched)
            {
                // as many as requested, or as many as are left
                int Fetched = Math.Min(celt, mConnectionPointList.Length - mPosition);
                Array.Copy(mConnectionPointList, mPosition, rgelt, 0, Fetched);
                mPosition = mPosition + Fetched;

                // A zero pointer means the caller did not ask for the count, so nothing is
                // written.
                if (pceltFetched != IntPtr.Zero)
                    Marshal.WriteInt32(pceltFetched, Fetched);
                // S_OK if all requested were fetched, else S_FALSE
                return (Fetched == celt) ? 0 : 1;
            }

            /// <summary>
            /// Rewinds within the same snapshot; points registered after the enumerator was made
            /// are still not seen.
            /// </summary>
            public void Reset()
            {
                mPosition = 0;
            }

            /// <summary>
            /// Example: with 3 points, position 1 and celt 5, NewPosition is min(6, 3) = 3, Skipped
            /// is 2 and the result is 1.
            /// </summary>
            public int Skip(int celt)
            {
                // move at most to the end of the list; S_FALSE if that was short of celt
                int NewPosition = Math.Min(mPosition + celt, mConnectionPointList.Length);
                int Skipped = NewPosition - mPosition;
                mPosition = NewPosition;
                return (Skipped == celt) ? 0 : 1;
            }

            #endregion
        }
    }


    /**
     * Connection point
     * 
     * 
     * 
     * 
     */
    public class ConnectionPoint : System.Runtime.InteropServices.ComTypes.IConnectionPoint
    {

        //~~~~~~~~~~~~~~~~~~~~~~~~
        // Private data structures
        //~~~~~~~~~~~~~~~~~~~~~~~~

        // Source Interface-Guid
        private Guid mIID;
        // Collection of Connections
        private Hashtable mConnections;
        // Next cookie to use
        private int mNextCookie;

        /// <summary>
        /// Set by the owning action right after construction; GetConnectionPointContainer returns
        /// whatever is stored here, which is null until then.
        /// </summary>
        private ConnectionPointContainer mConnectionPointContainer;


        public ConnectionPointContainer _ConnectionPointContainer
        {
            get
            {
                return mConnectionPointContainer;
            }
            set
            {
                mConnectionPointContainer = value;
            }
        }
        //~~~~~~~~~~~~~
        // Constructors
        //~~~~~~~~~~~~~

        public ConnectionPoint(Guid pIID)
        {
            mConnections = new Hashtable();
            mIID = pIID;
            // Cookies start at 1 and only increase with each Advise, so one point never hands out
            // the same cookie twice.
            mNextCookie = 1;
        }

        #region IConnectionPoint Members

        /// <summary>
        /// Stores the sink with a new cookie in the connections table and returns that cookie,
        /// which Unadvise later needs to remove the sink.
        /// </summary>
        public void Advise(object pUnkSink, out int pdwCookie)
        {

            // Create a new ConnectionData
            System.Runtime.InteropServices.ComTypes.CONNECTDATA cd;
            cd.dwCookie = mNextCookie;
            cd.pUnk = pUnkSink;

            //Increment to make sure the cookies are unique
            mNextCookie++;

            mConnections.Add(cd.dwCookie, cd);
            pdwCookie = cd.dwCookie;

        }

        /// <summary>
        /// The lock covers only the copy; the returned enumerator works on the snapshot, so sinks
        /// advised or unadvised later are not seen by it.
        /// </summary>
        public void EnumConnections(out System.Runtime.InteropServices.ComTypes.IEnumConnections ppEnum)
        {
            System.Runtime.InteropServices.ComTypes.CONNECTDATA[] connections;

            lock (mConnections)
            {
                // place all connections in the array list property
                connections = (System.Runtime.InteropServices.ComTypes.CONNECTDATA[])Array.CreateInstance(typeof(System.Runtime.InteropServices.ComTypes.CONNECTDATA), mConnections.Values.Count);
                mConnections.Values.CopyTo(connections, 0);
            }
            // create a new enum object with the array of connections
            ppEnum = new EnumConnectionsClass(connections);

        }

        /// <summary>
        /// Returns the source interface GUID given at construction, rebuilt from its bytes.
        /// </summary>
        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = new Guid(mIID.ToByteArray());
        }

        public void GetConnectionPointContainer(out System.Runtime.InteropServices.ComTypes.IConnectionPointContainer ppCPC)
        {
            ppCPC = this._ConnectionPointContainer;
        }

        /// <summary>
        /// An unknown cookie makes the table return null, and unboxing that into CONNECTDATA throws
        /// NullReferenceException, so nothing is removed or released.
        /// </summary>
        public void Unadvise(int dwCookie)
        {

            // Find requested connection
            System.Runtime.InteropServices.ComTypes.CONNECTDATA cd = (System.Runtime.InteropServices.ComTypes.CONNECTDATA)mConnections[dwCookie];

            // Remove if we find it
            mConnections.Remove(dwCookie);

            // Release the connection sink
            System.Runtime.InteropServices.Marshal.ReleaseComObject(cd.pUnk);
        }

        #endregion

        /**
         * EnumConnectionsClass
         * 
         * This class implements the EnumConnections interface
         * 
         * 
         */

        internal class EnumConnectionsClass : System.Runtime.InteropServices.ComTypes.IEnumConnections
        {
            private int mPosition;
            private System.Runtime.InteropServices.ComTypes.CONNECTDATA[] mConnDataList;

            /// <summary>
            /// Leaves mPosition at its default of 0, so enumeration starts at the first connection.
            /// </summary>
            public EnumConnectionsClass(System.Runtime.InteropServices.ComTypes.CONNECTDATA[] pConnDataList)
            {
                mConnDataList = pConnDataList;
            }

            public EnumConnectionsClass(System.Runtime.InteropServices.ComTypes.CONNECTDATA[] pConnDataList, int pPosition)
            {
                mConnDataList = pConnDataList;
                mPosition = pPosition;
            }

            #region IEnumConnections Members

            /// <summary>
            /// Clones the array and keeps the position, so the clone and the original each advance
            /// on their own.
            /// </summary>
            public void Clone(out System.Runtime.InteropServices.ComTypes.IEnumConnections ppenum)
            {
                ppenum = new EnumConnectionsClass((System.Runtime.InteropServices.ComTypes.CONNECTDATA[])this.mConnDataList.Clone(), mPosition);
            }

            public int Next(int celt, System.Runtime.InteropServices.ComTypes.CONNECTDATA[] rgelt, IntPtr pceltFetched)
            {
                // Example with 4 connections at position 1: celt 2 gives NewPosition 3 < 4 and
                // Fetched 2; celt 3 gives NewPosition 4, so Fetched is 4 - 1 = 3, still equal to
                // celt, and 0 is returned; celt 5 also fetches 3 but returns 1.
                int NewPosition = mPosition + celt;
                int Fetched;
                lock (mConnDataList)
                {
                    if (NewPosition < mConnDataList.Length)
                    {
                        //we have enough items, set count to the number requested
                        Fetched = celt;
                    }
                    else
                    {
                        // we don't have enough items, set count to the number available
                        Fetched = mConnDataList.Length - mPosition;
                    }

                    // Writes from index 0 of rgelt, so the caller's array must hold at least
                    // Fetched elements.
                    for (int i = 0; i < Fetched; i++)
                    {
                        rgelt[i] = mConnDataList[mPosition + i];
                    }

                    // Update the position in the enumerator
                    this.mPosition = mPosition + Fetched;

                    // hand the count to the caller, if it gave a place for it
                    if (pceltFetched != IntPtr.Zero)
                        Marshal.WriteInt32(pceltFetched, Fetched);

                    // S_OK if all requested were fetched, else S_FALSE (as Skip)
                    return (Fetched == celt) ? 0 : 1;

                }

            }

            public void Reset()
            {
                mPosition = 0;
            }

            /// <summary>
            /// Example with 4 connections at position 3: celt 2 gives NewPosition 5 &gt; 4, so the
            /// position is clamped to 4 and 1 is returned; celt 1 lands exactly on 4 and returns 0.
            /// </summary>
            public int Skip(int celt)
            {
                // create new position for the enumerator
                int NewPosition = mPosition + celt;

                // make sure that this is a valid position
                if (NewPosition > mConnDataList.Length)
                {
                    // not a valid position, move to the end of the list
                    mPosition = mConnDataList.Length;
                    // return failure
                    return 1;
                }
                else
                {
                    mPosition = NewPosition;
                    // return success
                    return 0;
                }
            }

            #endregion
        }
    }

    /// <summary>
    /// Holds the three state flags and acts as its own connection-point container, with a single
    /// point for IActionEvents through which every property change is broadcast.
    /// </summary>
    public abstract class ObkPluginAction : ConnectionPointContainer, IAction
    {

        //~~~~~~~~~~~~~~~~~~~~~~~~
        // Private data structures
        //~~~~~~~~~~~~~~~~~~~~~~~~
        private ConnectionPoint mConnectionPointIActions;
        private bool mEnabled;
        private bool mVisible;
        private bool mOn;

        public ObkPluginAction(bool pEnabled, bool pVisible, bool pOn)
        {
            mEnabled = pEnabled;
            mVisible = pVisible;
            mOn = pOn;

            // The IActionEvents GUID is both the point's source interface and its key in the
            // container, so FindConnectionPoint with that GUID returns this point.
            Guid actionsGuid = typeof(IActionEvents).GUID;
            this.mConnectionPointIActions = new ConnectionPoint(actionsGuid);
            // Gives the point a back reference so that GetConnectionPointContainer on it returns
            // this action.
            this.mConnectionPointIActions._ConnectionPointContainer = this;


            base.addConnectionPoint(actionsGuid, this.mConnectionPointIActions);

        }

        /// <summary>
        /// Implements [IAction].[IsEnabled] property
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return mEnabled;
            }
        }

        /// <summary>
        /// Implements [IAction].[IsOn] property
        /// </summary>
        public bool IsOn
        {
            get
            {
                return mOn;
            }
        }

        /// <summary>
        /// Implements [IAction].[IsVisible] property
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return mVisible;
            }
        }

        public abstract void Activated();

        /// <summary>
        /// Used as the key in the plugin's actions table and passed to every sink in
        /// PropertyChanged, so it should stay the same for the life of the action.
        /// </summary>
        public abstract string Key
        {
            get;
        }

        /// <summary>
        /// Changes the on state without calling firePropertyChanged, unlike the On setter, so sinks
        /// are not told.
        /// </summary>
        public virtual void Toggled(bool pOn) {
            this.mOn = pOn;
        }

        /// <summary>
        /// The setter notifies sinks before storing, so a sink reading IsVisible during the
        /// callback still sees the old value; it notifies even when the new value equals the old
        /// one.
        /// </summary>
        public bool Visible
        {
            get
            {
                return mVisible;
            }
            set
            {
                this.firePropertyChanged(ActionProp.ActionProp_Visible, mVisible, value);
                mVisible = value;
            }
        }

        /// <summary>
        /// Protected, so only derived actions can change it; like the other setters it notifies
        /// sinks before storing the value.
        /// </summary>
        protected bool Enabled
        {
            get
            {
                return mEnabled;
            }
            set
            {
                this.firePropertyChanged(ActionProp.ActionProp_Hidden, mEnabled, value);
                mEnabled = value;
            }
        }

        /// <summary>
        /// Same notify-then-store order as Visible, with a notice sent even when the value does not
        /// change.
        /// </summary>
        public bool On
        {
            get
            {
                return mOn;
            }
            set
            {
                this.firePropertyChanged(ActionProp.ActionProp_On, mOn, value);
                mOn = value;
            }
        }

        /// <summary>
        /// Takes a snapshot of the connections, then fetches them one at a time; Next returns 0
        /// only while it fetched the one element asked for, so the loop ends after the last sink.
        /// </summary>
        public void firePropertyChanged(ActionProp pProp, object pOldValue, object pNewValue)
        {
            System.Runtime.InteropServices.ComTypes.IEnumConnections ec;

            this.mConnectionPointIActions.EnumConnections(out ec);

            ec.Reset();

            System.Runtime.InteropServices.ComTypes.CONNECTDATA[] cd = new System.Runtime.InteropServices.ComTypes.CONNECTDATA[1];
            while (ec.Next(1, cd, IntPtr.Zero) == 0)
            {

                // Each sink must implement IActionEvents; any other object makes the cast throw
                // InvalidCastException, and the sinks after it are then not notified.
                IActionEvents consumer = (IActionEvents)cd[0].pUnk;

                // Each call carries the action's Key, the property id, and the old and new values
                // exactly as the caller gave them.
                consumer.PropertyChanged(this.Key, pProp, pOldValue, pNewValue);
            }
        }


    }
}

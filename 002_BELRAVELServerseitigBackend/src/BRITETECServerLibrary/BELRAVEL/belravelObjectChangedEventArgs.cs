using System;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    public class ObjectChangedEventArgs : System.EventArgs
    {
        public ObjectChangedEventArgs(Object ChangedObject) 
        {
            this.belravelObject = ChangedObject;
        }

        public object belravelObject { get; private set; }
    }
}

using System;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    public class PropertyChangedEventArgs : EventArgs
    {
        private object _OldValue;
        private object _NewValue;
        private object _belravelObject;

        public PropertyChangedEventArgs(object oldValue, object newValue, object BelravelObject)
        {
            this._OldValue = oldValue;
            this._NewValue = newValue;
            this._belravelObject = BelravelObject;
        }
        public PropertyChangedEventArgs(object oldValue, object newValue)
        {
            this._OldValue = oldValue;
            this._NewValue = newValue;
        }

        public object NewValue
        {
            get
            {
                return this._NewValue;
            }
        }
        public object OldValue
        {
            get
            {
                return this._OldValue;
            }
        }
        public object belravelObject
        {
            get
            {
                return this._belravelObject;
            }
        }
    }
}

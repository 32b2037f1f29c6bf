/*
 * Defines the two event signatures the model classes raise and their argument types. A property
 * setter builds a PropertyChangedEventArgs with the old value, the new value and the owning
 * object, and raises the property-specific event with it. It then wraps that owning object in an
 * ObjectChangedEventArgs for the general ObjectChanged event.
 */
using System;
using System.Runtime.InteropServices;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    #region belravelEvents
    #region Delegates
    [ComVisible(true)]
    public delegate void PropertyChangedEventHandler(
                object sender,
                PropertyChangedEventArgs e);

    [ComVisible(true)]
    public delegate void ObjectChangedEventHandler(
                object sender,
                ObjectChangedEventArgs e);
    #endregion

    #region Classes
    public class PropertyChangedEventArgs : EventArgs
    {
        private object _OldValue;
        private object _NewValue;
        private object _belravelObject;

        public PropertyChangedEventArgs(object oldValue, object newValue, object BelravelObject)
        {
            _OldValue = oldValue;
            _NewValue = newValue;
            this._belravelObject = BelravelObject;
        }
        /// <summary>
        /// Leaves belravelObject null, so an ObjectChanged event built from these arguments would
        /// carry no object.
        /// </summary>
        public PropertyChangedEventArgs(object oldValue, object newValue)
        {
            this._OldValue = oldValue;
            this._NewValue = newValue;
        }

        public object NewValue
        {
            get { return _NewValue; }
        }
        public object OldValue
        {
            get { return _OldValue; }
        }
        public object belravelObject
        {
            get { return _belravelObject; }
        }
    }
    public class ObjectChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Only the constructor assigns it; the setter is private.
        /// </summary>
        public object belravelObject { get; private set; }

        public ObjectChangedEventArgs(object ChangedObject)
        {
            this.belravelObject = ChangedObject;
        }
    }
    #endregion
    #endregion
}

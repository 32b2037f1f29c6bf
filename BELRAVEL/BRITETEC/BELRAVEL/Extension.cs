/*
 * Adds each item of a sequence to a BindingList one at a time, in the sequence's enumeration
 * order.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL {
    public static class Extension {
        public static void AddRange<T>(this BindingList<T> BindingList, IEnumerable<T> ObjectList) {
            foreach (T obj in ObjectList) {
                BindingList.Add(obj);
            }
        }
    }
}

/*
 * Event data carrying any single object, which the receiver must cast back itself.
 */
using System;

namespace Belmeto.SymProCommon.Structures
{
    public class ObjectEventArgs : EventArgs
    {
        public Object Object;

        public ObjectEventArgs(object obj)
        {
            Object = obj;
        }
    }
}

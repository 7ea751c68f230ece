/*
 * Event data holding a list of strings, stored by reference rather than copied.
 */
using System;
using System.Collections.Generic;

namespace Belmeto.SymProCommon.Structures
{
    public class ListEventArgs : EventArgs
    {
        public List<string> List;

        public ListEventArgs(List<string> lst)
        {
            List = lst;
        }
    }
}

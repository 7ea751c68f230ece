/*
 * Event data that carries a single text string for a handler to read.
 */
using System;

namespace Belmeto.SymProCommon.Structures
{
    public class TextEventArgs : EventArgs
    {
        public string Text;

        public TextEventArgs(string text)
        {
            Text = text;
        }
    }
}

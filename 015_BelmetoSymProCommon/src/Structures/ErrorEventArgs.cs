/*
 * Event data pairing an error text with an optional exception, which stays null when the
 * one-argument constructor is used.
 */
using System;

namespace Belmeto.SymProCommon.Structures
{
    public class ErrorEventArgs : EventArgs
    {
        public string Text;
        public Exception Exception;
        
        public ErrorEventArgs(string text)
        {
            Text = text;
        }

        public ErrorEventArgs(string text, Exception exception)
        {
            Text = text;
            Exception = exception;
        }
    }
}

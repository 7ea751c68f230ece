/*
 * A TextWriter that stores nothing and instead hands each piece of written text to WriteEvent
 * subscribers. Every overridden Write turns its argument into a string, by ToString, string.Format
 * or a char-array constructor, and every WriteLine does the same and then appends NewLine. All of
 * them funnel into onWrite, which raises WriteEvent once with that string. Nothing is buffered, so
 * a handler sees text in the same fragments the caller wrote, and WriteLine("x") arrives as one
 * event holding "x" followed by NewLine. Without subscribers the text is simply dropped.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    public class SqlCeLogWatcher : TextWriter
    {
        #region Constructors

        public SqlCeLogWatcher()
        { }

        #endregion
        #region Events

        /// <summary>
        /// Raised synchronously on the writing thread, once per Write or WriteLine call; handlers
        /// must join fragments themselves if they need whole lines.
        /// </summary>
        public event EventHandler<SqlCeLogWatcherEventArgs> WriteEvent;

        #endregion
        #region Members

        /// <summary>
        /// When overridden in a derived class, returns the character encoding in which the output is written.
        /// </summary>
        /// <value></value>
        /// <returns>The character encoding in which the output is written.</returns>
        public override Encoding Encoding
        {
            get
            {
                // UTF-16; no bytes are ever encoded here, since handlers receive strings, so this
                // value only informs callers that query the writer's encoding.
                return Encoding.Unicode;
            }
        }

        public override void Write(bool value)
        { this.onWrite(value.ToString()); }

        public override void Write(char value)
        { this.onWrite(value.ToString()); }

        /// <summary>
        /// A null buffer yields an empty string, so the event still fires with an empty value.
        /// </summary>
        public override void Write(char[] buffer)
        { this.onWrite(new string(buffer)); }

        public override void Write(decimal value)
        { this.onWrite(value.ToString()); }

        /// <summary>
        /// Formats with the current culture, so 1.5 may arrive as "1,5" under a culture that uses a
        /// decimal comma.
        /// </summary>
        public override void Write(double value)
        { this.onWrite(value.ToString()); }

        public override void Write(float value)
        { this.onWrite(value.ToString()); }

        public override void Write(int value)
        { this.onWrite(value.ToString()); }

        public override void Write(long value)
        { this.onWrite(value.ToString()); }

        /// <summary>
        /// The "{0}" format renders null as an empty string instead of throwing.
        /// </summary>
        public override void Write(object value)
        { this.onWrite(string.Format("{0}", value)); }

        /// <summary>
        /// Null is raised as an empty string rather than skipped.
        /// </summary>
        public override void Write(string value)
        { this.onWrite(value ?? string.Empty); }

        public override void Write(uint value)
        { this.onWrite(value.ToString()); }

        public override void Write(ulong value)
        { this.onWrite(value.ToString()); }

        public override void Write(string format, object arg0)
        { this.onWrite(string.Format(format, arg0)); }

        /// <summary>
        /// A malformed format string makes string.Format throw FormatException before any event is
        /// raised.
        /// </summary>
        public override void Write(string format, params object[] arg)
        { this.onWrite(string.Format(format, arg)); }

        /// <summary>
        /// Writes a subarray of characters to the text string or stream.
        /// </summary>
        /// <param name="buffer">The character array to write data from.</param>
        /// <param name="index">The character position in the buffer at which to start retrieving data.</param>
        /// <param name="count">The number of characters to write.</param>
        public override void Write(char[] buffer, int index, int count)
        { this.onWrite(new string(buffer, index, count)); }

        public override void Write(string format, object arg0, object arg1)
        { this.onWrite(string.Format(format, arg0, arg1)); }

        public override void Write(string format, object arg0, object arg1, object arg2)
        { this.onWrite(string.Format(format, arg0, arg1, arg2)); }

        /// <summary>
        /// The event carries only NewLine, for example "\r\n" on Windows.
        /// </summary>
        public override void WriteLine()
        { this.onWrite(this.NewLine); }

        public override void WriteLine(bool value)
        { this.onWrite(value.ToString() + this.NewLine); }

        public override void WriteLine(char value)
        { this.onWrite(value.ToString() + this.NewLine); }

        public override void WriteLine(char[] buffer)
        { this.onWrite(new string(buffer) + this.NewLine); }

        public override void WriteLine(decimal value)
        { this.onWrite(value.ToString() + this.NewLine); }

        public override void WriteLine(double value)
        { this.onWrite(value.ToString() + this.NewLine); }

        public override void WriteLine(float value)
        { this.onWrite(value.ToString() + this.NewLine); }

        public override void WriteLine(int value)
        { this.onWrite(value.ToString() + this.NewLine); }

        public override void WriteLine(long value)
        { this.onWrite(value.ToString() + this.NewLine); }

        public override void WriteLine(object value)
        { this.onWrite(string.Format("{0}", value) + this.NewLine); }

        [System.Security.SecuritySafeCritical]
        public override void WriteLine(string value)
        { this.onWrite(value + this.NewLine); }

        public override void WriteLine(uint value)
        { this.onWrite(value.ToString() + this.NewLine); }

        public override void WriteLine(ulong value)
        { this.onWrite(value.ToString() + this.NewLine); }

        public override void WriteLine(string format, object arg0)
        { this.onWrite(string.Format(format, arg0) + this.NewLine); }

        public override void WriteLine(string format, params object[] arg)
        { this.onWrite(string.Format(format, arg) + this.NewLine); }

        /// <summary>
        /// If index plus count exceeds the buffer length, the string constructor throws and nothing
        /// is raised.
        /// </summary>
        public override void WriteLine(char[] buffer, int index, int count)
        { this.onWrite(new string(buffer, index, count) + this.NewLine); }

        public override void WriteLine(string format, object arg0, object arg1)
        { this.onWrite(string.Format(format, arg0, arg1) + this.NewLine); }

        public override void WriteLine(string format, object arg0, object arg1, object arg2)
        { this.onWrite(string.Format(format, arg0, arg1, arg2) + this.NewLine); }

        /// <summary>
        /// Raises the WriteEvent with the written text
        /// </summary>
        /// <param name="value">The written text</param>
        private void onWrite(string value)
        {
            // With no handler attached the text is discarded; a new event-args object is built for
            // each call.
            if (this.WriteEvent != null)
                this.WriteEvent(this, new SqlCeLogWatcherEventArgs() { Value = value });
        }
        #endregion
    }
}

/*
 * Serializable mail-sending settings: server host and port, login, sender, one main recipient with
 * two copy addresses, and subject. ToString lists them as labelled lines for display while masking
 * the password.
 */
using System;
using Belmeto.Common;

namespace Belmeto.Logger.Communication
{
    [Serializable]
    public class SmtpDescriptor
    {
        /// <summary>
        /// Every string starts empty rather than null; HostPort is left at 0.
        /// </summary>
        public SmtpDescriptor()
        {
            HostName = string.Empty;
            Username = string.Empty;
            Password = string.Empty;
            From = string.Empty;
            FromName = string.Empty;
            To = string.Empty;
            ToName = string.Empty;
            Cc1 = string.Empty;
            Cc2 = string.Empty;
            Subject = string.Empty;
        }

        public string HostName { get; set; }
        public ushort HostPort { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string From { get; set; }
        public string FromName { get; set; }
        public string To { get; set; }
        public string ToName { get; set; }
        public string Cc1 { get; set; }
        public string Cc2 { get; set; }
        public string Subject { get; set; }

        /// <summary>
        /// Builds the text by string concatenation, one line per field, with no newline after
        /// Subject.
        /// </summary>
        public override string ToString()
        {
            string s = $"{nameof(HostName).ToSpacedIntercap()}: {HostName}{Environment.NewLine}";
            s += $"{nameof(HostPort).ToSpacedIntercap()}: {HostPort}{Environment.NewLine}";
            s += $"{nameof(Username).ToSpacedIntercap()}: {Username}{Environment.NewLine}";
            // The password text is never printed: a null or empty one shows as blank, any other as
            // exactly eight asterisks, so its length is hidden too; for example "abc" gives
            // "********".
            s += $"{nameof(Password).ToSpacedIntercap()}: {(string.IsNullOrEmpty(Password) ? string.Empty : "********")}{Environment.NewLine}";
            s += $"{nameof(From).ToSpacedIntercap()}: {From}{Environment.NewLine}";
            s += $"{nameof(FromName).ToSpacedIntercap()}: {FromName}{Environment.NewLine}";
            s += $"{nameof(To).ToSpacedIntercap()}: {To}{Environment.NewLine}";
            s += $"{nameof(ToName).ToSpacedIntercap()}: {ToName}{Environment.NewLine}";
            s += $"{nameof(Cc1).ToSpacedIntercap()}: {Cc1}{Environment.NewLine}";
            s += $"{nameof(Cc2).ToSpacedIntercap()}: {Cc2}{Environment.NewLine}";
            s += $"{nameof(Subject).ToSpacedIntercap()}: {Subject}";

            return s;
        }
    }
}

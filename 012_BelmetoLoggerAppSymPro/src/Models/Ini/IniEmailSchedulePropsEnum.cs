/*
 * Names the keys of the email schedule INI section; each Description holds the exact key text.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniEmailSchedulePropsEnum
    {
        [Description("Frequency")]
        Frequency,
        /// <summary>
        /// The key carries a "(UTC)" suffix that the member name omits.
        /// </summary>
        [Description("Time(UTC)")]
        Time,
        [Description("SmtpServer")]
        SmtpServer,
        [Description("SmtpPort")]
        SmtpPort,
        [Description("SmtpUserName")]
        SmtpUserName,
        [Description("Password")]
        Password,
        [Description("SendersEmail")]
        SendersEmail,
        [Description("SendersName")]
        SendersName,
        [Description("RecipientsEmail")]
        RecipientsEmail,
        [Description("RecipientsName")]
        RecipientsName,
        /// <summary>
        /// Key uses upper-case "CC" while the member is spelled Cc.
        /// </summary>
        [Description("CCEmail1")]
        CcEmail1,
        [Description("CCEmail2")]
        CcEmail2,
        [Description("Subject")]
        Subject
    }
}

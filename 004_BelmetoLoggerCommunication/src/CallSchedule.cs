/*
 * Groups three timeout values, given in minutes, with four call settings and renders them as text.
 * Each CallTime entry adds its own multi-line text after its label, so the output nests one block
 * per call.
 */
namespace Belmeto.Logger.Communication
{
    using System;
    using System.Text;

    [Serializable]
    public class CallSchedule : BaseDomainType
    {
        public ushort SessionTimeoutMin;

        public ushort IdleTimeoutMin;

        public ushort ListenTimeoutMin;

        public CallTime RcpInCall;

        public CallTime RcpOutCall;

        public CallTime SmtpCall;

        public CallTime FtpCall;

        /// <summary>
        /// Gives each schedule its own four call objects, so the nested text output starts from
        /// default call settings rather than null fields.
        /// </summary>
        public CallSchedule()
        {
            this.RcpInCall = new CallTime();
            this.RcpOutCall = new CallTime();
            this.SmtpCall = new CallTime();
            this.FtpCall = new CallTime();
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // The ushort timeouts are joined to their labels by string concatenation, which prints
            // them as plain numbers.
            builder.AppendLine(Constants.CallScheduleSessionTimeoutMin + SessionTimeoutMin);
            builder.AppendLine(Constants.CallScheduleIdleTimeOutMin + IdleTimeoutMin);
            builder.AppendLine(Constants.CallScheduleListenTimeoutMin + ListenTimeoutMin);
            builder.AppendLine(Constants.CallScheduleInCall + RcpInCall);
            builder.AppendLine(Constants.CallScheduleOutCall + RcpOutCall);
            builder.AppendLine(Constants.CallScheduleRCPOutCall + SmtpCall);
            builder.AppendLine(Constants.CallScheduleCall + FtpCall);
            return builder.ToString();
        }
    }
}

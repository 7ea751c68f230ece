/*
 * Turns a byte component-type code back into the identifier of its matching constant. GetName
 * returns each constant's own name through nameof, so renaming a constant changes the text it
 * returns. Zero has no constant and takes its text from the resource lookup, and every other
 * unlisted byte yields "UNKNOWN".
 */
using System.Text;

namespace Belmeto.Logger.Communication.SymphoniePro.Constants
{
    public static class ComponentTypes
    {
        /// <summary>
        /// The codes are not contiguous, and any gap between them, such as 2 to 9, falls to the
        /// default case.
        /// </summary>
        public const byte GSPCA = 1;
        public const byte LOGGER = 10;
        public const byte PLOGGER = 11;
        public const byte SYMPHONIE_PRO = 12;
        public const byte POD = 15;
        public const byte DSIM = 16;
        public const byte BUCKET_SIM = 17;
        public const byte PYRO_SIM = 19;
        public const byte ANEM = 40;
        public const byte WINDSENSOR = 50;
        public const byte TPH = 110;
        public const byte VANE = 200;

        /// <summary>
        /// For example, GetName(12) returns "SYMPHONIE_PRO" and GetName(13) returns "UNKNOWN".
        /// </summary>
        public static string GetName(byte componentType)
        {
            switch (componentType)
            {
                case 0:
                    return global::ResourceStrings.GetString(192431143);
                case GSPCA:
                    return nameof(GSPCA);
                case LOGGER:
                    return nameof(LOGGER);
                case PLOGGER:
                    return nameof(PLOGGER);
                case SYMPHONIE_PRO:
                    return nameof(SYMPHONIE_PRO);
                case POD:
                    return nameof(POD);
                case DSIM:
                    return nameof(DSIM);
                case BUCKET_SIM:
                    return nameof(BUCKET_SIM);
                case PYRO_SIM:
                    return nameof(PYRO_SIM);
                case ANEM:
                    return nameof(ANEM);
                case WINDSENSOR:
                    return nameof(WINDSENSOR);
                case TPH:
                    return nameof(TPH);
                case VANE:
                    return nameof(VANE);
                // Covers every byte without a constant except zero, for example 18, 41 or 255.
                default:
                    return "UNKNOWN";
            }
        }
    }
}

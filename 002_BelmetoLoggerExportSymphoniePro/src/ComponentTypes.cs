/*
 * Maps one-byte component type codes to short display names; EventItemDetail passes SYMPHONIE_PRO
 * as the component type for its text lookups.
 */
namespace Belmeto.Logger.Export.SymphoniePro
{
    public static class ComponentTypes
    {
        public const byte GSPCA = 0x01;
        public const byte LOGGER = 0x0A;
        public const byte PLOGGER = 0x0B;
        public const byte SYMPHONIE_PRO = 0x0C;
        public const byte POD = 0x0F;
        public const byte DSIM = 0x10;
        public const byte BUCKET_SIM = 0x11;
        public const byte PYRO_SIM = 0x13;
        public const byte ANEM = 0x28;
        public const byte WINDSENSOR = 0x32;
        public const byte TPH = 0x6E;
        public const byte VANE = 0xC8;

        /// <summary>
        /// Zero means no component, and any unlisted value gives Unknown. Several names differ from
        /// their constants and are returned as written: DSIM yields ASIM, and ANEM yields Class1.
        /// </summary>
        public static string GetName(byte componentType)
        {
            switch (componentType)
            {
                case 0:
                    return "No component";
                case GSPCA:
                    return "PAD";
                case LOGGER:
                    return "Logger";
                case PLOGGER:
                    return "PodLogger";
                case SYMPHONIE_PRO:
                    return "SymPRO Logger";
                case POD:
                    return "Pod";
                case DSIM:
                    return "ASIM";
                case BUCKET_SIM:
                    return "Rain Gauge";
                case PYRO_SIM:
                    return "Pyro-SIM";
                case ANEM:
                    return "Class1";
                case WINDSENSOR:
                    return "WindSensor";
                case TPH:
                    return "TH";
                case VANE:
                    return "Vane";
                default:
                    return "Unknown";
            }
        }
    }

}

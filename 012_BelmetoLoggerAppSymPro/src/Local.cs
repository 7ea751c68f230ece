namespace Belmeto.LoggerApp.SymPro
{
    /// <summary>
    /// Keys of the texts that ChannelRates asks App.GetUIString for, grouped by the resource file
    /// that holds them; Constants holds the two plain values it writes into fields.
    /// </summary>
    public static class Local
    {
        public static class SymPro
        {
            public static class resx
            {
                public static class Models
                {
                    public static class ChannelRates
                    {
                        public const string AssignedToAnUnknownSensorFor = "AssignedToAnUnknownSensorFor";
                        public const string ChannelDirty = "ChannelDirty";
                        public const string DIF = "DIF";
                        public const string EventPerKilowattHour = "EventPerKilowattHour";
                        public const string GHI = "GHI";
                        public const string RpmUnits = "RpmUnits";
                    }

                    public static class ChannelRatesExtensions
                    {
                        public const string Channel = "Channel";
                        public const string ChannelColon = "ChannelColon";
                        public const string Port = "Port";
                    }

                    public static class Constants
                    {
                        public const string Degrees = "deg";
                        public const string Zero = "0";
                    }
                }

                public static class ViewModels
                {
                    public static class Configuration
                    {
                        public static class Channels
                        {
                            public static class ConfigurationViewModel
                            {
                                public const string NoSensor = "NoSensor";
                            }
                        }
                    }
                }
            }
        }

        public static class UI
        {
            public static class resx
            {
                public static class ViewModels
                {
                    public static class Configuration
                    {
                        public static class ConfigurationViewModel
                        {
                            public const string ChannelRatesCalibrationReport = "ChannelRatesCalibrationReport";
                        }
                    }
                }
            }
        }
    }
}

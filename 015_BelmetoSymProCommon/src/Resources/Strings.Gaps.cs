namespace Belmeto.SymProCommon.Resources {
    /// <summary>
    ///   Strings of Strings.resx that 012's timeline items read and the designer pieces lack.
    /// </summary>
    public partial class Strings {
        public static string Port => ResourceManager.GetString("Port", fa);

        public static string TimelineThermistorA => ResourceManager.GetString("TimelineThermistorA", fa);

        public static string TimelineThermistorB => ResourceManager.GetString("TimelineThermistorB", fa);

        public static string TimelineThermistorC => ResourceManager.GetString("TimelineThermistorC", fa);
    }
}

namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// Link state of the iPack's Ethernet port as text; Empty stands for "not read".
    /// </summary>
    public class IPackEthernetStatus
    {
        public static readonly IPackEthernetStatus Empty = new IPackEthernetStatus();

        public string ModemSpeed { get; set; }
        public string MacAddress { get; set; }
        public string FullDuplex { get; set; }
        public string Crossover { get; set; }
    }
}

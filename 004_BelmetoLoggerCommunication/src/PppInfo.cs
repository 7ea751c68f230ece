namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// Dial-up (PPP) settings of the iPack modem.
    /// </summary>
    public class PppInfo
    {
        public string DialNumber { get; set; }
        public string Apn { get; set; }
        public string Pin { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}

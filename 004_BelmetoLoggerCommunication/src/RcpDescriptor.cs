namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// Primary and secondary host the logger sends its packages to over RCP.
    /// </summary>
    [System.Serializable]
    public class RcpDescriptor
    {
        public string PrimaryHostName { get; set; }
        public ushort PrimaryHostPort { get; set; }
        public string SecondaryHostName { get; set; }
        public ushort SecondaryHostPort { get; set; }
    }
}

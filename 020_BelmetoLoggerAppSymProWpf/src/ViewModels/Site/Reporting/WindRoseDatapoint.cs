namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting
{
    /// <summary>
    /// One bar of a wind rose: a direction sector (its centre in degrees from north), a speed
    /// class, and how often the wind blew from that sector in that class (percent of the
    /// period). WindRoseViewModel.WindRoseData holds one per sector and speed class.
    /// </summary>
    public class WindRoseDatapoint
    {
        public WindRoseDatapoint()
        {
        }

        public WindRoseDatapoint(double direction, string speedClass, double frequency)
        {
            Direction = direction;
            SpeedClass = speedClass;
            Frequency = frequency;
        }

        /// <summary>Centre of the sector in degrees (0 = north, clockwise).</summary>
        public double Direction { get; set; }

        /// <summary>Label of the speed class, e.g. "4-8 m/s".</summary>
        public string SpeedClass { get; set; }

        /// <summary>Share of the period, in percent.</summary>
        public double Frequency { get; set; }
    }
}

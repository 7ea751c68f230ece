/*
 * Groups the plotted measurement points of one channel with the channel's type and name, so a
 * chart series can be bound to a single object.
 */
using static Belmeto.SymProCommon.Enums;
using Telerik.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public class ChannelMeasurement
    {
        public SVChannelType ChannelType { get; set; }
        
        public string ChannelName { get; set; }
        
        public RadObservableCollection<SeriesData> MeasurementCollection { get; set; }

        public ChannelMeasurement(SVChannelType channelType, string channelName)
        {
            ChannelType = channelType;
            ChannelName = channelName;
            // Starts with an empty collection, so callers can add points straight away.
            MeasurementCollection = new RadObservableCollection<SeriesData>();
        }
    }
}

/*
 * Holds one chart point, either a timestamped value for a channel with a brush chosen from that
 * channel, or a category label with a value. The category constructor leaves TimeStamp, Channel
 * and Color at their defaults.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public class SeriesData
    {
        #region private member variables

        private SolidColorBrush _Color;

        #endregion


        #region constructors

        public SeriesData(DateTime timeStamp, int channel, decimal value)
        {
            TimeStamp = timeStamp;
            Value = value;
            Channel = channel;
            // The brush is derived from the channel number through ChannelToBrushConverter.
            _Color = new ChannelToBrushConverter().Convert(channel);
        }

        public SeriesData(string category, decimal value)
        {
            Category = category;
            Value = value;
        }

        #endregion


        #region public properties

        public DateTime TimeStamp { get; set; }

        public string Category { get; set; }

        public int Channel { get; set; }

        public decimal Value { get; set; }

        public SolidColorBrush Color
        {
            get { return _Color; }

            set
            {
                // The setter assigns only when the new brush is not equal to the current one.
                if (!Equals(_Color, value))
                {
                    _Color = value;
                }
            }
        }

        #endregion
    }
}

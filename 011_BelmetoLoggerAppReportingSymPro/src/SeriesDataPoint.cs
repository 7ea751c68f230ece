/*
 * Holds one dated value of a chart series together with an integer data type, a color group and
 * legend settings. The three-argument constructor fills the type, date and value, and the legend
 * and color fields keep their defaults until their properties are set.
 */
using System;

namespace Belmeto.LoggerApp.Reporting.SymPro
{
    public class SeriesDataPoint
    {
        private int channelDataType;
        private int colorGroup;
        private bool showLegend;
        private string legend;
        private DateTime date;
        private double value;

        /// <summary>
        /// Goes through the properties, so ColorGroup stays 0, ShowLegend stays false and Legend
        /// stays null.
        /// </summary>
        public SeriesDataPoint(int type, DateTime date, double value)
        {
            DataType = type;
            Date = date;
            Value = value;
        }

        /// <summary>
        /// Every field keeps its default: 0, false, null and DateTime.MinValue.
        /// </summary>
        public SeriesDataPoint()
        {
        }

        public int DataType
        {
            get { return channelDataType; }
            set { channelDataType = value; }
        }

        public int ColorGroup
        {
            get => colorGroup;
            set => colorGroup = value;
        }

        public bool ShowLegend
        {
            get => showLegend;
            set => showLegend = value;
        }

        public string Legend
        {
            get => legend;
            set => legend = value;
        }

        public DateTime Date
        {
            get => date;
            set => date = value;
        }

        /// <summary>
        /// In the getter `value` means the field, while in the setter it means the incoming value,
        /// so the setter needs `this.value`.
        /// </summary>
        public double Value
        {
            get => value;
            set => this.value = value;
        }
    }
}

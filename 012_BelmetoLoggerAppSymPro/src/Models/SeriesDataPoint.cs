/*
 * Holds one point of a data series: a timestamp and a numeric value, each a plain get and set over
 * a private field.
 */
using System;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class SeriesDataPoint
    {
        private DateTime _dataPointDate;
        private double _dataPointValue;

        public DateTime DataPointDate
        {
            get => _dataPointDate;
            set => _dataPointDate = value;
        }

        public double DataPointValue
        {
            get => _dataPointValue;
            set => _dataPointValue = value;
        }
    }
}

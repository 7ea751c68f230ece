/*
 * Plain data holder for a point tied to a package: PackageID is a plain int, while Channel and
 * TimeStamp are nullable and stay null until set.
 */
namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    #region Using Directives
    using Belmeto.LoggerApp.SymPro.Interfaces;
    using static Belmeto.LoggerApp.SymPro.Properties.Resources;
    using System;
    using System.Windows;
    #endregion
    #nullable enable
    public class DataPoint
    {
        #region Constructor
        public DataPoint()
        {
        }
        #endregion
        #region Properties - Public
        public int PackageID { get; set; }
        public short? Channel { get; set; }
        public DateTime? TimeStamp { get; set; }
        #endregion
    }
}

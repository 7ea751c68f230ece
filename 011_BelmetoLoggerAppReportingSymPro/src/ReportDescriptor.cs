/*
 * Describes a report to build: its name, type, averaging interval and list of data series. The
 * parameterless constructor sets only ReportName, to an empty string, so DataSeries stays null
 * until it is assigned. The constructor that takes a Report copies the name and type and builds
 * one DataSeriesDescriptor for each series definition.
 */
using System;
using System.Collections.Generic;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.Reporting.SymPro.FrequencyDistribution;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.Reporting.SymPro.SummaryReport;
using Belmeto.LoggerApp.Reporting.SymPro.TimeSeriesReport;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Reporting.SymPro
{
  public class ReportDescriptor
  {

    #region Variables

    private string reportName;
    private ReportType type;
    private IEnumerable<DataSeriesDescriptor> dataSeries;
    private AveragingInterval averagingInterval;
    #endregion


    #region Constructors and Destructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportDescriptor"/> class.
    /// </summary>
    public ReportDescriptor()
    {
      this.ReportName = string.Empty;
    }

    public ReportDescriptor(Report report)
    {
      this.ReportName = report.ReportName;
      // The stored number is cast straight to the enum with no range check, so a number that names
      // no member still gives a ReportType, and ReportManager routes that value to no report.
      this.Type = (ReportType)report.ReportType;
      List<DataSeriesDescriptor> lstDataSeriesDescriptors = new List<DataSeriesDescriptor>();
      foreach (var serie in report.SeriesDefinitions)
      {
        // Only Channel, SensorType, DataType and Units are copied. DisplayName, Height and
        // ColorGroup keep their defaults, and this constructor does not set AveragingInterval.
        DataSeriesDescriptor dsd = new DataSeriesDescriptor()
        {
          Channel = serie.Channel,
          SensorType = (SVDataType)serie.SensorType,
          DataType = (ChannelDataType)serie.DataType,
          Units = serie.Units
        };
        lstDataSeriesDescriptors.Add(dsd);
      }

      this.DataSeries = lstDataSeriesDescriptors;
    }



    #endregion // Constructors and Destructors

    #region Public Methods and Operators

    public string ReportName
    {
      get { return this.reportName; }

      set { this.reportName = value; }
    }

    public ReportType Type
    {
      get { return this.type; }

      set { this.type = value; }
    }

    public IEnumerable<DataSeriesDescriptor> DataSeries
    {
      get { return this.dataSeries; }

      set { this.dataSeries = value; }
    }

    public AveragingInterval AveragingInterval
    {
      get { return this.averagingInterval; }

      set { this.averagingInterval = value; }
    }
    #endregion // Public Methods and Operators
  }
}

/*
 * Holds the record of one file imported into a package: its identity, owning package, name, status
 * byte, import date, optional size, the time span of its datapoints, and a datapoint count for
 * each of 26 channels. It is a plain data holder with no logic, so nothing keeps Package and
 * PackageID in step or checks the counts.
 */
using Belmeto.SymProCommon.Enums;
using System;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
  public class File
  {
    public int FileID { get; set; }

    /// <summary>
    /// Both the Package object and PackageID refer to the owner; setting one does not update the
    /// other.
    /// </summary>
    public Package Package { get; set; }

    public int PackageID { get; set; }

    public string FileName { get; set; }

    public byte Status { get; set; }

    public DateTime ImportDate { get; set; }

    public Int32? FileSize { get; set; }

    /// <summary>
    /// FirstDatapoint and LastDatapoint are nullable, unlike ImportDate, so a file may carry no
    /// datapoint time span.
    /// </summary>
    public DateTime? FirstDatapoint { get; set; }

    public DateTime? LastDatapoint { get; set; }

    /// <summary>
    /// Channels run from Ch1 to Ch26 with one Int16 each, so a single count above 32767 cannot be
    /// stored.
    /// </summary>
    public Int16 DatapointCountCh1 { get; set; }

    public Int16 DatapointCountCh2 { get; set; }

    public Int16 DatapointCountCh3 { get; set; }

    public Int16 DatapointCountCh4 { get; set; }

    public Int16 DatapointCountCh5 { get; set; }

    public Int16 DatapointCountCh6 { get; set; }

    public Int16 DatapointCountCh7 { get; set; }

    public Int16 DatapointCountCh8 { get; set; }

    public Int16 DatapointCountCh9 { get; set; }

    public Int16 DatapointCountCh10 { get; set; }

    public Int16 DatapointCountCh11 { get; set; }

    public Int16 DatapointCountCh12 { get; set; }

    public Int16 DatapointCountCh13 { get; set; }

    public Int16 DatapointCountCh14 { get; set; }

    public Int16 DatapointCountCh15 { get; set; }

    public Int16 DatapointCountCh16 { get; set; }

    public Int16 DatapointCountCh17 { get; set; }

    public Int16 DatapointCountCh18 { get; set; }

    public Int16 DatapointCountCh19 { get; set; }

    public Int16 DatapointCountCh20 { get; set; }

    public Int16 DatapointCountCh21 { get; set; }

    public Int16 DatapointCountCh22 { get; set; }

    public Int16 DatapointCountCh23 { get; set; }

    public Int16 DatapointCountCh24 { get; set; }

    public Int16 DatapointCountCh25 { get; set; }

    public Int16 DatapointCountCh26 { get; set; }
  }
}

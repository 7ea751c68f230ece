/*
 * Models one package, a component record with spec, number, address, component type, revision and
 * CRC, and the root from which its child collections hang: daily logger and channel settings, each
 * kind of data point, events, files and sub-packages. Packages form a tree: Parent points up,
 * Packages holds the children, and ParentID with ParentOrder carry the same link as plain values.
 * Every collection starts null and is exposed through a plain get/set pair over a private field.
 * Code must therefore assign a list before adding to it, and must check for null when a collection
 * was never loaded.
 */
using Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
  public class Package
  {
    public int PackageID { get; set; }

    public DateTime TimeStamp { get; set; }

    public int SerialNumber { get; set; }

    /// <summary>
    /// ParentOrder and ParentID are nullable, so a package may have no parent; nothing here keeps
    /// them in step with the Parent object.
    /// </summary>
    public short? ParentOrder { get; set; }

    public int? ParentID { get; set; }

    public short Spec { get; set; }

    public int Number { get; set; }

    public int Address { get; set; }

    public byte ComponentType { get; set; }

    public short Revision { get; set; }

    public short CRC { get; set; }

    private List<Types.DailySVAnalogChannel> m_dailysvanalogchannels = null;
    public List<Types.DailySVAnalogChannel> DailySVAnalogChannels
    {
      get { return m_dailysvanalogchannels; }
      set { m_dailysvanalogchannels = value; }
    }

    private List<Types.DailySVDiagnostic> m_dailysvdiagnostics = null;
    public List<Types.DailySVDiagnostic> DailySVDiagnostics
    {
      get { return m_dailysvdiagnostics; }
      set { m_dailysvdiagnostics = value; }
    }

    private List<Types.DailySVDigitalChannel> m_dailysvdigitalchannels = null;
    public List<Types.DailySVDigitalChannel> DailySVDigitalChannels
    {
      get { return m_dailysvdigitalchannels; }
      set { m_dailysvdigitalchannels = value; }
    }

    private List<Types.DailySVLogger> m_dailysvloggers = null;
    public List<Types.DailySVLogger> DailySVLoggers
    {
      get { return m_dailysvloggers; }
      set { m_dailysvloggers = value; }
    }

    /// <summary>
    /// Totalizer and vane points, events and files each carry a Package property back to their
    /// owner, so a fully linked graph contains cycles.
    /// </summary>
    private List<Types.DataPointsSVAnemometer> m_datapointssvanemometers = null;
    public List<Types.DataPointsSVAnemometer> DataPointsSVAnemometers
    {
      get { return m_datapointssvanemometers; }
      set { m_datapointssvanemometers = value; }
    }

    private List<Types.DataPointsSVDiagnostic> m_datapointssvdiagnostics = null;
    public List<Types.DataPointsSVDiagnostic> DataPointsSVDiagnostics
    {
      get { return m_datapointssvdiagnostics; }
      set { m_datapointssvdiagnostics = value; }
    }

    private List<Types.DataPointsSVGeneric> m_datapointssvgenerics = null;
    public List<Types.DataPointsSVGeneric> DataPointsSVGenerics
    {
      get { return m_datapointssvgenerics; }
      set { m_datapointssvgenerics = value; }
    }

    private List<Types.DataPointsSVSimple> m_datapointssvsimples = null;
    public List<Types.DataPointsSVSimple> DataPointsSVSimples
    {
      get { return m_datapointssvsimples; }
      set { m_datapointssvsimples = value; }
    }

    private List<Types.DataPointsSVTotalizer> m_datapointssvtotalizers = null;
    public List<Types.DataPointsSVTotalizer> DataPointsSVTotalizers
    {
      get { return m_datapointssvtotalizers; }
      set { m_datapointssvtotalizers = value; }
    }

    private List<Types.DataPointsSVVane> m_datapointssvvanes = null;
    public List<Types.DataPointsSVVane> DataPointsSVVanes
    {
      get { return m_datapointssvvanes; }
      set { m_datapointssvvanes = value; }
    }

    private List<Types.EventItem> m_eventitems = null;
    public List<Types.EventItem> EventItems
    {
      get { return m_eventitems; }
      set { m_eventitems = value; }
    }

    private List<Types.File> m_files = null;
    public List<Types.File> Files
    {
      get { return m_files; }
      set { m_files = value; }
    }

    /// <summary>
    /// m_package2 backs Parent and m_package1 backs Packages, so mind the numbering when editing
    /// these two.
    /// </summary>
    private Types.Package m_package2 = null;
    public Types.Package Parent
    {
      get { return m_package2; }
      set { m_package2 = value; }
    }

    private List<Types.Package> m_package1 = null;
    public List<Types.Package> Packages
    {
      get { return m_package1; }
      set { m_package1 = value; }
    }

    /// <summary>
    /// DataPointsSVRemoteComms sits apart from the other data point lists but behaves the same way,
    /// starting null until assigned.
    /// </summary>
    private List<Types.DataPointsSVRemoteComm> m_datapointssvremotecomms = null;
    public List<Types.DataPointsSVRemoteComm> DataPointsSVRemoteComms
    {
      get { return m_datapointssvremotecomms; }
      set { m_datapointssvremotecomms = value; }
    }
  }
}

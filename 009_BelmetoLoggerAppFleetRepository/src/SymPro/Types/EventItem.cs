using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
  /// <summary>
  /// Events order by timestamp alone; two events at the same time compare as equal, so sorting does
  /// not define their relative order.
  /// </summary>
  public class EventItem: IComparable<EventItem>
  {
    #region Types (1) 

    /// <summary>
    /// Byte values match the meanings documented on the Class property, which holds the raw byte
    /// rather than this enum.
    /// </summary>
    public enum EventClasses: byte { FAULT_CLASS = 0, ACTION_CLASS = 1, INFO_CLASS = 2};

    #endregion Types 
    #region Properties (9) 

    /// <summary>
    /// The identifier of the package that this event belongs to.
    /// </summary>
    public int PackageID { get; set; }

    /// <summary>
    /// Short here but nullable short on Package.
    /// </summary>
    public short ParentOrder { get; set; }

    /// <summary>
    /// The timestamp in local time for the event time.  This time is supplied by the logger based on its current time and is not
    /// a measurement of when the file was imported.
    /// </summary>
    public DateTime TimeStamp { get; set; }


    /// <summary>
    ///Per the iPack spec:<br></br>
    ///Some events will have a bit set indicating an error condition or a status change requiring action by the user; these are coded as "Faults" and indicated by setting the byte to FAULT_CLASS.<br></br>
    ///Other events will note operations initiated by the user and are coded as "Actions" by setting class to ACTION_CLASS.<br></br>
    ///Other events are benign notes that indicate normal operation and are coded as "Information" indicated by INFO_CLASS.  An example could be "data file stored"<br></br>
    /// </summary>
    public byte Class { get; set; }


    ///<summary>
    ///The following Event codes are defined (N.B. the event codes must be unique!):<br></br>
    ///<br></br>
    ///0 – Unused<br></br>
    ///<br></br>
    ///FAULT Class:<br></br>
    ///100 - Over-voltage on input (V = overage)<br></br>
    ///101 - Under-voltage on input (V = shortage)<br></br>
    ///102 - Over-current on input (mA = overage)<br></br>
    ///103 - Under-current on input (mA = shortage)<br></br>
    ///105 - Temperature is too high (T = overage)<br></br>
    ///106 - Temperature is too low (T = shortage)<br></br>
    ///107 - Humidity is too high (H = overage)<br></br>
    ///108 - Humidity is too low (H = shortage)<br></br>
    ///109 - Diagnostic threshold exceeded – Inspect diagnostics tables (lookup thresholds, P1 = channel)<br></br>
    ///<br></br>
    ///ACTION Class:<br></br>
    ///300 - Clock was set.<br></br>
    ///301 - Logger rebooted<br></br>
    ///306 - Flash storage format started<br></br>
    ///307 - Flash storage format complete.  (V= Sectors erased)<br></br>
    ///308 - Configuration file loaded successfully  (V = copy number)<br></br>
    ///308 - Configuration file loaded successfully – “Copy 1” (N.B. exact copy number used depends on older or newer APU firmware)<br></br>
    ///309 - Configuration file loaded successfully – “Copy 2” (N.B. exact copy number used depends on older or newer APU firmware)<br></br>
    ///309 - Configuration file loaded successfully – “Copy 3” (N.B. exact copy number used depends on older or newer APU firmware)<br></br>
    ///316 - Configuration file loaded from logger flash memory successfully  (V = copy number)<br></br>
    ///317 - New configuration exchanged with Logger successfully<br></br>
    ///319 - Configuration failed to load because CRC check failed.   (V = copy number)<br></br>
    ///320 - Daily log file started<br></br>
    ///321 - Daily log file downloaded<br></br>
    ///322 - Configuration file downloaded<br></br>
    ///323 - Configuration file uploaded<br></br>
    ///324 - User note added<br></br>
    ///327 - New statistics interval started due to parameter change (last code 340)<br></br>
    ///341 - Input assigned to channel 1-16, 26, or Diagnostic (V = new input, P1 = channel)<br></br>
    ///342 - Serial number assignment successful.<br></br>
    ///343 - Serial number programming failure.<br></br>
    ///344 - Configuration file corrupt and deleted.<br></br>
    ///345 - Input type changed.  (V = input type, P1 = channel)<br></br>
    ///346 - 2-3 wire type changed, (V = 2 or 3, P1 = channel)<br></br>
    ///347 - Supply charging mode changed.  (V = supply type, P1 = channel) (see Apendix)<br></br>
    ///348 - External power dump (on/off) changed.  (V = On (1) or Off (0) )<br></br>
    ///349 - Current scale factor changed.  (V = scale, P1 = channel)<br></br>
    ///350 - Current offset changed.  (V = offset, P1 = channel)<br></br>
    ///351 - Voltage scale factor changed.  (V = scale, P1 = channel)<br></br>
    ///352 - Voltage offset changed.  (V = offset, P1 = channel)<br></br>
    ///353 - External power supply format started<br></br>
    ///355 - External power supply format complete.  (V= Sectors erased)<br></br>
    ///360 - Current for iPWR in use.  (V = on/off)<br></br>
    ///361 - Diagnostic type changed. (V = diagnostic type, P1 = principal response time, P2 = secondary response time (P3 = TI), P4 = Sensor #)<br></br>
    ///362 - Diagnostic threshold exceeded – Inspect diagnostics tables (lookup thresholds, P1 = channel)<br></br>
    ///<br></br>
    ///INFO/Summary Class:<br></br>
    ///402 - External power recovered (Vdd recovery)<br></br>
    ///403 - Brownout detected<br></br>
    ///404 - Commified configuration loaded<br></br>
    ///405 - Battery condition changed on iPack<br></br>
    ///406 - Loaded configuration from IDX<br></br>
    ///407 - RTC corrupted, replaced with compile time<br></br>
    ///408 - Processor begin low-power sleep<br></br>
    ///409 - Processor exiting low-power sleep<br></br>
    ///415 - Burst mode configuration received<br></br>
    ///417 - Burst mode failed CRC check and stored into active configuration<br></br>
    ///461 - New daily log file started(user interface or firmware restart)<br></br>
    ///462 - New diagnostic log file started(user interface or firmware restart)<br></br>
    ///463 - New config file id(x - y name) started(user interface or firmware restart)<br></br>
    ///464 - BOOM firmware update started<br></br>
    ///465 - BOOM firmware update complete<br></br>
    ///466 - BOOM firmware update fault<br></br>
    ///467 - tip wake up occurred.   (V = tip wake up time in seconds)<br></br>
    ///468 - file write fail occurred (V=file type, P1= time file starts recording)<br></br>
    ///480 - Master was not applied to all because current firm ware versions differ (V=APU firmware version, P1=EC firmware version, P2 = EF Firmware version)<br></br>
    ///481 - Load ajusted parameters pushed to File Name (APU file not loaded, CRC error)<br></br>
    ///482 - Load ajusted parameters pushed to File Name (APU file loaded)<br></br>
    ///483 - Load ajusted parameters pushed to File Name (APU file not loaded, CRC error)<br></br>
    ///484 - Load ajusted parameters pushed to File Name (APU file loaded)<br></br>
    ///485 - Configuration requested from the logger.Uploaded values are from flash.<br></br>
    /// </summary>
    public short Code { get; set; }

    /// <summary>
    /// The first optional parameter for this event.  Use of the parameter is as described by the Event Code that this event corresponds to.
    /// </summary>
    public int? Param1 { get; set; }

    /// <summary>
    /// The second optional parameter for this event.  Use of the parameter is as described by the Event Code that this event corresponds to.
    /// </summary>
    public int? Param2 { get; set; }

    /// <summary>
    /// The third optional parameter for this event.  Use of the parameter is as described by the Event Code that this event corresponds to.
    /// </summary>
    public int? Param3 { get; set; }

    /// <summary>
    /// Navigation to the owning package; PackageID holds the same link as a key.
    /// </summary>
    public Package Package { get; set; }
    #endregion Properties 

    #region Methods (2) 

    /// <summary>
    /// Five column names after a leading comma, giving
    /// ",SiteNumber,TimeStamp,EventClass,EventCode,EventText".
    /// </summary>
    public static string GetTabularHeader(ExportMode exportMode)
    {
      List<string> PropList = new List<string>();

      PropList.Add("SiteNumber");
      PropList.Add("TimeStamp");
      PropList.Add("EventClass");
      PropList.Add("EventCode");
      PropList.Add("EventText");

      // The leading comma follows the same convention as the data point headers, which append
      // after earlier columns.
      return ",".ToString() + String.Join(",".ToString(), PropList.ToArray());
    }

    /// <summary>
    /// Throws NullReferenceException if e is null, unlike the usual convention of ordering null
    /// first.
    /// </summary>
    public int CompareTo(EventItem e)
    {
      // DateTime comparison looks only at ticks, ignoring Kind, so local and UTC stamps compare as
      // if in the same zone.
      return this.TimeStamp.CompareTo(e.TimeStamp);
    }

    #endregion Methods 
  }
}

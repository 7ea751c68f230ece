/*
 * Records, for one site number, when it last connected and the last-seen logger and iPack
 * firmware, serial number and model, battery tenths and signal strength; each may be null.
 */
using Belmeto.SymProCommon.Enums;
using System;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
  public class LastConnection
  {
    public int SiteNumber { get; set; }

    public DateTime? LastConnectionTime { get; set; }

    public int? LastLoggerFirmware { get; set; }

    public int? LastLoggerSerialNumber { get; set; }

    public int? LastLoggerModel { get; set; }

    public int? LastiPackFirmware { get; set; }

    public int? LastiPackSerialNumber { get; set; }

    public int? LastiPackModel { get; set; }

    public short? LastBatteryTenths { get; set; }

    public int? LastSignalStrength { get; set; }
  }
}

using System.Collections.Generic;
using System.Linq;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe {
    /// <summary>
    /// ConvertToSqlCeType, the form SqlCeDataStore calls for every repository type, handing on to the
    /// ToSqlCe… converter written for that type.
    /// </summary>
    public static partial class MyExtensions {

        public static LastConnection ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.LastConnection item) {
            return item.ToSqlCeLastConnection();
        }

        public static AutoActionSetting ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.AutoActionSetting item) {
            return item.ToSqlCeAutoActionSetting();
        }

        public static SiteProperty ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.SiteProperty item) {
            return item.ToSqlCeSiteProperty();
        }

        public static Package ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.Package item) {
            return item.ToSqlCePackage();
        }

        public static Note ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.Note item) {
            return item.ToSqlCeNote();
        }

        public static SerialNumberHistory ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory item) {
            return item.ToSqlCeSerialNumberHistory();
        }

        public static DailySVAnalogChannel ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DailySVAnalogChannel item) {
            return item.ToSqlCeDailySVAnalogChannel();
        }

        public static DailySerialChannel ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel item) {
            return item.ToSqlCeDailySerialChannel();
        }

        public static DailySVDigitalChannel ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDigitalChannel item) {
            return item.ToSqlCeDailySVDigitalChannel();
        }

        public static DailySVDiagnostic ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDiagnostic item) {
            return item.ToSqlCeDailySVDiagnostic();
        }

        public static DailySVLogger ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger item) {
            return item.ToSqlCeDailySVLogger();
        }

        public static DataPointsSVSimple ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVSimple item) {
            return item.ToSqlCeDataPointsSVSimple();
        }

        public static DataPointsSVGeneric ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric item) {
            return item.ToSqlCeDataPointsSVGeneric();
        }

        public static DataPointsSVTotalizer ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVTotalizer item) {
            return item.ToSqlCeDataPointsSVTotalizer();
        }

        public static DataPointsSVAnemometer ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVAnemometer item) {
            return item.ToSqlCeDataPointsSVAnemometer();
        }

        public static DataPointsSVVane ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVVane item) {
            return item.ToSqlCeDataPointsSVVane();
        }

        public static DataPointsSVDiagnostic ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVDiagnostic item) {
            return item.ToSqlCeDataPointsSVDiagnostic();
        }

        public static DataPointsSVRemoteComm ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVRemoteComm item) {
            return item.ToSqlCeDataPointsSVRemoteComm();
        }

        public static EventItem ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.EventItem item) {
            return item.ToSqlCeEventItem();
        }

        public static Report ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.Report item) {
            return item.ToSqlCeReport();
        }

        public static SeriesDefinition ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.SeriesDefinition item) {
            return item.ToSqlCeSeriesDefinition();
        }

        public static List<Package> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.Package> items) {
            return items.ToSqlCePackages();
        }

        public static List<File> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.File> items) {
            return items.ToSqlCeFiles();
        }

        public static List<DailySVAnalogChannel> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVAnalogChannel> items) {
            return items.ToSqlCeDailySVAnalogChannels();
        }

        public static List<DailySerialChannel> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel> items) {
            return items.ToSqlCeDailySerialChannels();
        }

        public static List<DailyCalculatedChannel> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel> items) {
            return items.ToSqlCeDailyCalculatedChannels();
        }

        public static List<DailySVDigitalChannel> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDigitalChannel> items) {
            return items.ToSqlCeDailySVDigitalChannels();
        }

        public static List<DailySVDiagnostic> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDiagnostic> items) {
            return items.ToSqlCeDailySVDiagnostics();
        }

        public static List<DailySVLogger> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger> items) {
            return items.ToSqlCeDailySVLoggers();
        }

        public static List<DataPointsSVSimple> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVSimple> items) {
            return items.ToSqlCeDataPointsSVSimples();
        }

        public static List<DataPointsSVTotalizer> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVTotalizer> items) {
            return items.ToSqlCeDataPointsSVTotalizers();
        }

        public static List<DataPointsSVAnemometer> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVAnemometer> items) {
            return items.ToSqlCeDataPointsSVAnemometers();
        }

        public static List<DataPointsSVVane> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVVane> items) {
            return items.ToSqlCeDataPointsSVVanes();
        }

        public static List<DataPointsSVDiagnostic> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVDiagnostic> items) {
            return items.ToSqlCeDataPointsSVDiagnostics();
        }

        public static List<DataPointsSVRemoteComm> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVRemoteComm> items) {
            return items.ToSqlCeDataPointsSVRemoteComms();
        }

        public static List<EventItem> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.EventItem> items) {
            return items.ToSqlCeEventItems();
        }

        public static List<SensorHistory> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory> items) {
            return items.ToSqlCeSensorHistories().ToList();
        }
    }
}

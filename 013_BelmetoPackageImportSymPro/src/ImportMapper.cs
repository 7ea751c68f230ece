using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using ExportMapper = Belmeto.Logger.Export.SymphoniePro.Mapper;
using StoredPackage = Belmeto.Logger.Repository.SymphoniePro.Types.Package;

namespace Belmeto.Package.Import.SymPro
{
    /// <summary>
    /// Turns the records of a read package into the rows the import stores, each tied to the
    /// stored package. The export's Mapper does the field copying.
    /// </summary>
    internal static class ImportMapper
    {
        public static Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger MapToDailySvLogger(this Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySVLogger dataPoint, int packageId)
        {
            return ExportMapper.MapDP(dataPoint, packageId);
        }

        public static DailySVDigitalChannel MapToDailySvDigitalChannel(this DailyDigitalChannel dataPoint, StoredPackage package)
        {
            return (DailySVDigitalChannel)ExportMapper.MapDP((Belmeto.Logger.Parser.SymphoniePro.DataPoint)dataPoint, package);
        }

        /// <summary>
        /// For vanes the record's offset field holds the mounting angle, and a vane with offset
        /// packs its offset behind the units text; the stored row gets them apart, as the export's
        /// CompareDailyAnalogs expects.
        /// </summary>
        public static DailySVAnalogChannel MapToDailySvAnalogChannel(this DailyAnalogChannel dataPoint, Import import, StoredPackage package)
        {
            var toReturn = ExportMapper.MapDP(dataPoint, package);
            var dataType = dataPoint.Rate.DataType;
            toReturn.VaneMountingAngle = import.ResolveNumericValue(false, dataType, dataPoint.VaneMountingAngle, dataPoint.Desc.Sensor.Offset);
            toReturn.Offset = import.ResolveValue(false, dataType, dataPoint.Desc.Sensor.Offset, dataPoint.Desc.Units);
            toReturn.Units = import.TruncateText(dataType, dataPoint.Desc.Units);
            return toReturn;
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel MapToDailySvSerialChannel(this Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySerialChannel dataPoint, Import import, StoredPackage package)
        {
            return ExportMapper.MapDP(dataPoint, package);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel MapToDailySvCalculatedChannel(this Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel dataPoint, StoredPackage package)
        {
            return ExportMapper.MapDP(dataPoint, package);
        }

        public static DataPointsSVAnemometer MapToSvAnemometerDataPoint(this AnemometerDataPoint dataPoint, Import import, StoredPackage package)
        {
            return ExportMapper.MapDP(dataPoint, package);
        }

        public static DataPointsSVGeneric MapToSvGenericDataPoint(this GenericDataPoint dataPoint, Import import, StoredPackage package)
        {
            return ExportMapper.MapDP(dataPoint, package);
        }

        public static DataPointsSVSimple MapToSvSimpleDataPoint(this SimpleDataPoint dataPoint, Import import, StoredPackage package)
        {
            return ExportMapper.MapDP(dataPoint, package);
        }

        public static DataPointsSVTotalizer MapToSvTotalizerDataPoint(this TotalizerDataPoint dataPoint, Import import, StoredPackage package)
        {
            return ExportMapper.MapDP(dataPoint, package);
        }

        public static DataPointsSVVane MapToSvVaneDataPoint(this VaneDataPoint dataPoint, Import import, StoredPackage package)
        {
            return ExportMapper.MapDP(dataPoint, package);
        }

        public static DailySVDiagnostic MapToDailySvDiagnostic(this DailyDiagnostic dataPoint, StoredPackage package)
        {
            var toReturn = ExportMapper.MapDP(dataPoint, package);
            toReturn.PackageID = package.PackageID;
            return toReturn;
        }

        public static DataPointsSVRemoteComm MapToSvRemoteCommunicationDataPoint(this RemoteCommunicationDataPoint dataPoint, Import import, StoredPackage package)
        {
            return ExportMapper.MapDP(dataPoint, package);
        }

        public static DataPointsSVDiagnostic MapToSvDiagnosticDataPoint(this DiagnosticDataPoint dataPoint, Import import, StoredPackage package)
        {
            return ExportMapper.MapDP(dataPoint, package);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.EventItem MapToEventItem(this Belmeto.Logger.Parser.SymphoniePro.EventItem eventItem, StoredPackage package)
        {
            return ExportMapper.MapToSymphonieEventItem(eventItem, package);
        }
    }
}

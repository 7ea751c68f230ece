using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Structures;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    /// <summary>
    ///     All packages are normalized into dependent package types (e.g. DailySVAnalogChannel).  The
    ///     Package type can be used during the deserialization process to organize the packages in to
    ///     a hierarchy.  Once the hierarchy is established (provided the XML serialization preserves the
    ///     package order) then the packages can be moved into their dependent collections.  While not
    ///     absolutely necessary in the deserialization this class provides this capability.
    ///     Packages must be contained inside lists, instead of stored in typed lists directly, because
    ///     it is impossible to predict the order of deserialization using the XMLSerializer, and a list
    ///     of Packages is required for the XMLSerializer to set the Parent reference of the individual
    ///     packages.
    ///     Current client implementations reading a file from the SCM will receive a package list
    ///     which will be a flat list of all packages in the file.  That list will be built a hierarchy
    ///     where each package gets a reference to it's parent (if there is one), and child packages are
    ///     added to the corresponding list contained in the parent (i.e. if a child package is a
    ///     DailySerialChannel package, it becomes part of the DailySerialChannels List in the parent
    ///     package).  In addition one reference to each low level package type will be built.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification = "NOTE TO FUTURE:  we put them in a folder anyway.")]
    public class Package
    {
        #region Variables

        /// <summary>
        /// Database key of this package; set by the store, and other packages refer to it through
        /// ParentID.
        /// </summary>
        int _packageID;

        DateTime _timeStamp;

        int _serialNumber;
        /// <summary>
        /// Position of this package among its parent's children; null together with ParentID for a
        /// top-level package.
        /// </summary>
        short? _parentOrder;
        /// <summary>
        /// Null means the package has no parent and sits at the top of the hierarchy; otherwise it
        /// holds the PackageID of the parent.
        /// </summary>
        int? _parentID;
        short _spec;
        int _number;
        int _address;
        byte _componentType;
        short _revision;
        short _crc;

        /// <summary>
        /// None of the child lists is created by this class, so each stays null until a
        /// deserializer or the caller assigns one; check for null before adding or enumerating.
        /// </summary>
        List<DailySVAnalogChannel> _dailySVAnalogChannels;
        List<DailySerialChannel> _dailySerialChannels;

        List<DailyCalculatedChannel> _dailySVCalculatedChannels;

        List<DailySVDiagnostic> _dailySVDiagnostics;

        List<DailySVDigitalChannel> _dailySVDigitalChannels;

        List<DailySVLogger> _dailySVLoggers;

        List<Types.DataPointsSVAnemometer> _dataPointsSVAnemometers;

        List<Types.DataPointsSVDiagnostic> _dataPointsSVDiagnostics;

        List<DataPointsSVGeneric> _dataPointsSVGenerics;

        List<DataPointsSVSimple> _dataPointsSVSimples;

        List<DataPointsSVTotalizer> _dataPointsSVTotalizers;

        List<DataPointsSVVane> _dataPointsSVVanes;

        List<EventItem> _eventItems;

        List<Types.File> _files;

        /// <summary>
        /// Back-reference filled in while the flat package list is turned into a hierarchy; it is
        /// not serialized separately, so after a plain load it can be null even when ParentID has a
        /// value.
        /// </summary>
        Package _parent;
        /// <summary>
        /// Flat list of packages used during deserialization, before they are moved into the typed
        /// child lists above; its order must follow the file order for parent links to resolve.
        /// </summary>
        List<Package> _packages;

        List<DataPointsSVRemoteComm> _dataPointsSVRemoteComms;

        #endregion

        public int PackageID
        {
            get { return _packageID; }
            set { _packageID = value; }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        public int SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        public short? ParentOrder
        {
            get { return _parentOrder; }
            set { _parentOrder = value; }
        }

        public int? ParentID
        {
            get { return _parentID; }
            set { _parentID = value; }
        }

        public short Spec
        {
            get { return _spec; }
            set { _spec = value; }
        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public int Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public byte ComponentType
        {
            get { return _componentType; }
            set { _componentType = value; }
        }

        public short Revision
        {
            get { return _revision; }
            set { _revision = value; }
        }

        /// <summary>
        /// Stored as a signed 16-bit value, so a checksum above 32767 shows up here as a negative
        /// number.
        /// </summary>
        public short CRC
        {
            get { return _crc; }
            set { _crc = value; }
        }

        /// <summary>
        ///     Collection of DailySVAnalogChannelPackages contained in this
        ///     package
        /// </summary>
        public List<DailySVAnalogChannel> DailySVAnalogChannels
        {
            get { return _dailySVAnalogChannels; }
            set { _dailySVAnalogChannels = value; }
        }

        public List<DailySerialChannel> DailySerialChannels
        {
            get { return _dailySerialChannels; }
            set { _dailySerialChannels = value; }
        }

        public List<DailyCalculatedChannel> DailyCalculatedChannels
        {
            get { return _dailySVCalculatedChannels; }
            set { _dailySVCalculatedChannels = value; }
        }

        public List<DailySVDiagnostic> DailySVDiagnostics
        {
            get { return _dailySVDiagnostics; }
            set { _dailySVDiagnostics = value; }
        }

        public List<DailySVDigitalChannel> DailySVDigitalChannels
        {
            get { return _dailySVDigitalChannels; }
            set { _dailySVDigitalChannels = value; }
        }

        public List<DailySVLogger> DailySVLoggers
        {
            get { return _dailySVLoggers; }
            set { _dailySVLoggers = value; }
        }

        public List<Types.DataPointsSVAnemometer> DataPointsSVAnemometers
        {
            get { return _dataPointsSVAnemometers; }
            set { _dataPointsSVAnemometers = value; }
        }

        public List<Types.DataPointsSVDiagnostic> DataPointsSVDiagnostics
        {
            get { return _dataPointsSVDiagnostics; }
            set { _dataPointsSVDiagnostics = value; }
        }

        public List<DataPointsSVGeneric> DataPointsSVGenerics
        {
            get { return _dataPointsSVGenerics; }
            set { _dataPointsSVGenerics = value; }
        }

        public List<DataPointsSVSimple> DataPointsSVSimples
        {
            get { return _dataPointsSVSimples; }
            set { _dataPointsSVSimples = value; }
        }

        public List<DataPointsSVTotalizer> DataPointsSVTotalizers
        {
            get { return _dataPointsSVTotalizers; }
            set { _dataPointsSVTotalizers = value; }
        }

        public List<DataPointsSVVane> DataPointsSVVanes
        {
            get { return _dataPointsSVVanes; }
            set { _dataPointsSVVanes = value; }
        }

        public List<EventItem> EventItems
        {
            get { return _eventItems; }
            set { _eventItems = value; }
        }

        public List<Types.File> Files
        {
            get { return _files; }
            set { _files = value; }
        }

        public Package Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Untyped holder of packages; the serializer needs a list of the base type to set each
        /// child's Parent, since the order of typed elements cannot be predicted.
        /// </summary>
        public List<Package> Packages
        {
            get { return _packages; }
            set { _packages = value; }
        }

        public List<DataPointsSVRemoteComm> DataPointsSVRemoteComms
        {
            get { return _dataPointsSVRemoteComms; }
            set { _dataPointsSVRemoteComms = value; }
        }
    }
}

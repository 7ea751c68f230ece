/*
 * Maps records between two parallel type families: the local store's entity types in this
 * namespace and the same-named types under Belmeto.Logger.Repository.SymphoniePro.Types. Every
 * single-object mapping starts at the private convert<T>, which creates an empty target and passes
 * the source and the new target to Reflection.CopyPropertiesTo. The public ConvertToRepoType
 * overloads read out of the local store, and the ToSqlCe* and ConvertToSqlCeType methods write
 * into it. Some mappings then set fields by hand after the copy: enum fields kept as byte in the
 * store, a nullable flag, and the child collections of Package, Report and File, which are rebuilt
 * through the per-item converters. The list helpers call the single converters item by item, keep
 * the input order and share no state between calls.
 */
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using static Belmeto.SymProCommon.Enums;
using System.Collections.Generic;
using System.Linq;
using Package = Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.Package;
using SiteProperty = Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.SiteProperty;


namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe {
    public static partial class MyExtensions {

        /// <summary>
        /// This helper is the core of every mapping. It returns object, so each caller casts the
        /// result to its own type. A null source gives default(T), which is null for the
        /// reference-type targets used here, so (Note)convert&lt;Note&gt;(null) is null and no
        /// object is built. A non-null source always yields a fresh, non-null T. As a result, the
        /// later checks on target and on the input are interchangeable: target is null exactly when
        /// the input was null.
        /// </summary>
        private static object convert<T>(object source) where T : new() {
            if (source == null) {
                return default(T);
            }
            // The where T : new() constraint is what makes this line legal, so every target type
            // needs a public parameterless constructor. The object starts out with whatever that
            // constructor sets before CopyPropertiesTo is called with the source first and the new
            // target second.
            T target = new T();
            Reflection.CopyPropertiesTo(source, target);
            return target;
        }

        /// <summary>
        /// Inside this namespace the bare name LastConnection is the store entity, so the receiver
        /// is the local type and the result is the repository type. Only the reflection copy runs,
        /// and a null receiver returns null.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.LastConnection ConvertToRepoType(this LastConnection lastConnection) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.LastConnection)convert<Belmeto.Logger.Repository.SymphoniePro.Types.LastConnection>(lastConnection);
        }

        /// <summary>
        /// This is the reverse of the method above. It is internal, so only code in this assembly
        /// can build store entities from repository objects this way. Null in gives null out
        /// through convert&lt;T&gt;.
        /// </summary>
        internal static LastConnection ToSqlCeLastConnection(this Belmeto.Logger.Repository.SymphoniePro.Types.LastConnection lastConnection) {
            return (LastConnection)convert<LastConnection>(lastConnection);
        }

        /// <summary>
        /// Public conversion towards the local store using the property copy plus the enum fields;
        /// a null input gives null.
        /// </summary>
        public static SensorHistory ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory sensorHistory) {
            // The reflection copy runs first. The two enum fields are then written again by hand
            // below, so after this method they always hold the byte form of the source's enums.
            SensorHistory target = (SensorHistory)convert<SensorHistory>(sensorHistory);
            // This test is true exactly when sensorHistory is non-null, because convert<T> returns
            // null only for null input. Without it, a null input would throw when the properties
            // are set, instead of returning null as the summary promises.
            if (target != null) {
                // The store keeps CalculatedFunction and CalculatedType as byte. C# has no
                // implicit conversion between an enum and byte, so explicit casts are needed: a
                // member whose underlying value is 3 is stored as byte 3.
                target.CalculatedFunction = (byte)sensorHistory.CalculatedFunction;
                target.CalculatedType = (byte)sensorHistory.CalculatedType;
            }
            return target;
        }

        /// <summary>
        /// This is the read direction for sensor history. It uses the same copy, then rebuilds the
        /// two enum fields from their stored bytes.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory ConvertToRepoType(this SensorHistory sensorHistory) {
            Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory target = (Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory)convert<Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory>(sensorHistory);
            if (target != null) {
                // Casting a byte to an enum does not check that a named member exists. Stored byte
                // 3 becomes (CalculatedMathFunction)3 whether or not that value has a name, and
                // every byte value gets through this line.
                target.CalculatedFunction = (CalculatedMathFunction)sensorHistory.CalculatedFunction;
                target.CalculatedType = (CalculatedDataType)sensorHistory.CalculatedType;
            }
            return target;
        }

        /// <summary>
        /// Select followed by ToList runs every conversion right here, once, so enumerating the
        /// result again does not convert again. A null element becomes a null entry, because the
        /// single-item overload is an extension and returns null for a null receiver. The output
        /// keeps the input's order and count. A null sequence makes Select throw
        /// ArgumentNullException.
        /// </summary>
        public static IEnumerable<Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory> ConvertToRepoType(this IEnumerable<SensorHistory> sensorHistories) {
            return sensorHistories.Select(h => h.ConvertToRepoType()).ToList();
        }

        /// <summary>
        /// Each element goes through ConvertToSqlCeType, so the enum bytes are set for every item
        /// and not only the reflection copy. The list is built eagerly, and null elements stay null
        /// at their positions.
        /// </summary>
        internal static IEnumerable<SensorHistory> ToSqlCeSensorHistories(this IEnumerable<Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory> sensorHistories) {
            return sensorHistories.Select(h => h.ConvertToSqlCeType()).ToList();
        }

        /// <summary>
        /// Only the reflection copy runs in this direction. The extra step for AutoActionEnabled
        /// belongs to the read path below.
        /// </summary>
        internal static AutoActionSetting ToSqlCeAutoActionSetting(this Belmeto.Logger.Repository.SymphoniePro.Types.AutoActionSetting auto) {
            return (AutoActionSetting)convert<AutoActionSetting>(auto);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.AutoActionSetting ConvertToRepoType(this AutoActionSetting auto) {
            // The cast back is needed because convert<T> returns object. setting is null only when
            // auto was null.
            var setting = (Belmeto.Logger.Repository.SymphoniePro.Types.AutoActionSetting)convert<Belmeto.Logger.Repository.SymphoniePro.Types.AutoActionSetting>(auto);
            // The copy passes over AutoActionEnabled: a nullable column here, a plain bool there.
            if (setting != null) {
                // GetValueOrDefault maps a null column to false, while true and false pass through
                // unchanged. A setting stored without a value therefore reads back as disabled.
                setting.AutoActionEnabled = auto.AutoActionEnabled.GetValueOrDefault();
            }
            return setting;
        }

        /// <summary>
        /// Thanks to the alias at the top, SiteProperty here is the SqlCe entity. The mapping is a
        /// plain copy, and null gives null.
        /// </summary>
        internal static SiteProperty ToSqlCeSiteProperty(this Belmeto.Logger.Repository.SymphoniePro.Types.SiteProperty siteProperty) {
            return (SiteProperty)convert<SiteProperty>(siteProperty);
        }

        /// <summary>
        /// This is the read direction for site properties and is a plain copy as well. The result
        /// carries the fully qualified repository type.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.SiteProperty ConvertToRepoType(this SiteProperty siteProperty) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.SiteProperty)convert<Belmeto.Logger.Repository.SymphoniePro.Types.SiteProperty>(siteProperty);
        }

        /// <summary>
        /// The store Package is built in two stages. First comes the reflection copy. Then each of
        /// the fourteen child collections is filled by converting the repository children one at a
        /// time and adding them. The Add calls require the collections on a newly constructed
        /// Package to be non-null, since nothing here creates them.
        /// </summary>
        internal static Package ToSqlCePackage(this Belmeto.Logger.Repository.SymphoniePro.Types.Package package) {
            Package target = (Package)convert<Package>(package);
            // A null package gives a null target. Returning at this point keeps the code below
            // from reading collections off a null package.
            if (target == null) {
                return null;
            }
            // A missing source collection is skipped, so the target keeps the collection its
            // constructor gave it. Otherwise the children are appended in source order: three
            // analog channels in give three converted entries in the same order.
            if (package.DailySVAnalogChannels != null) {
                foreach (var analogChannel in package.DailySVAnalogChannels) {
                    target.DailySVAnalogChannels.Add(analogChannel.ToSqlCeDailySVAnalogChannel());
                }
            }
            // Digital channels follow the same rule: a null source list is skipped, and each item
            // is added after its own conversion.
            if (package.DailySVDigitalChannels != null) {
                foreach (var digitalChannel in package.DailySVDigitalChannels) {
                    target.DailySVDigitalChannels.Add(digitalChannel.ToSqlCeDailySVDigitalChannel());
                }
            }
            // Serial channels are converted one by one and appended in source order.
            if (package.DailySerialChannels != null) {
                foreach (var serialChannel in package.DailySerialChannels) {
                    target.DailySerialChannels.Add(serialChannel.ToSqlCeDailySerialChannel());
                }
            }
            // Calculated channels use their own per-item converter, which is a plain reflection
            // copy.
            if (package.DailyCalculatedChannels != null) {
                foreach (var calculatedChannel in package.DailyCalculatedChannels) {
                    target.DailyCalculatedChannels.Add(calculatedChannel.ToSqlCeDailyCalculatedChannel());
                }
            }
            // Daily diagnostics and the diagnostic data points further down are separate
            // collections with different element types, so each one calls its own converter.
            if (package.DailySVDiagnostics != null) {
                foreach (var diagChannel in package.DailySVDiagnostics) {
                    target.DailySVDiagnostics.Add(diagChannel.ToSqlCeDailySVDiagnostic());
                }
            }
            // Daily logger records are added in source order after a plain copy.
            if (package.DailySVLoggers != null) {
                foreach (var dailyLogger in package.DailySVLoggers) {
                    target.DailySVLoggers.Add(dailyLogger.ToSqlCeDailySVLogger());
                }
            }
            // The data-point collections from here on follow the same null-skip-then-append
            // pattern as the daily ones.
            if (package.DataPointsSVAnemometers != null) {
                foreach (var anemometerDataPoint in package.DataPointsSVAnemometers) {
                    target.DataPointsSVAnemometers.Add(anemometerDataPoint.ToSqlCeDataPointsSVAnemometer());
                }
            }
            if (package.DataPointsSVDiagnostics != null) {
                foreach (var diagDataPoint in package.DataPointsSVDiagnostics) {
                    target.DataPointsSVDiagnostics.Add(diagDataPoint.ToSqlCeDataPointsSVDiagnostic());
                }
            }
            if (package.DataPointsSVGenerics != null) {
                foreach (var genericDataPoint in package.DataPointsSVGenerics) {
                    target.DataPointsSVGenerics.Add(genericDataPoint.ToSqlCeDataPointsSVGeneric());
                }
            }
            if (package.DataPointsSVSimples != null) {
                foreach (var simpleDataPoint in package.DataPointsSVSimples) {
                    target.DataPointsSVSimples.Add(simpleDataPoint.ToSqlCeDataPointsSVSimple());
                }
            }
            if (package.DataPointsSVTotalizers != null) {
                foreach (var totalizerDataPoint in package.DataPointsSVTotalizers) {
                    target.DataPointsSVTotalizers.Add(totalizerDataPoint.ToSqlCeDataPointsSVTotalizer());
                }
            }
            if (package.DataPointsSVVanes != null) {
                foreach (var vaneDataPoint in package.DataPointsSVVanes) {
                    target.DataPointsSVVanes.Add(vaneDataPoint.ToSqlCeDataPointsSVVane());
                }
            }
            // Event items go through ToSqlCeEventItem rather than a plain copy, so each event's
            // class enum is turned into the byte the store keeps.
            if (package.EventItems != null) {
                foreach (var eventItem in package.EventItems) {
                    target.EventItems.Add(eventItem.ToSqlCeEventItem());
                }
            }
            // Remote comm data points are the last collection handled. After this, the target
            // holds every child that the source had.
            if (package.DataPointsSVRemoteComms != null) {
                foreach (var dataPointComm in package.DataPointsSVRemoteComms) {
                    target.DataPointsSVRemoteComms.Add(dataPointComm.ToSqlCeDataPointsSVRemoteComm());
                }
            }
            // The returned entity holds new child objects, not the repository instances
            // themselves, because each child was passed through a converter before being added.
            return target;
        }

        /// <summary>
        /// This read direction assigns whole new lists instead of adding to existing ones. Unlike
        /// the write direction, it does not test any collection for null: each ToList call expects
        /// a non-null source and throws ArgumentNullException otherwise.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.Package ConvertToRepoType(this Package package) {
            Belmeto.Logger.Repository.SymphoniePro.Types.Package target = (Belmeto.Logger.Repository.SymphoniePro.Types.Package)convert<Belmeto.Logger.Repository.SymphoniePro.Types.Package>(package);
            if (target == null) {
                return null;
            }
            // ToList turns the entity collection into List<T>. That makes the call bind to the
            // List overload further down, which converts every element, instead of the
            // single-object overload. Assigning the result replaces whatever the reflection copy
            // left in this property.
            target.DailySVAnalogChannels = package.DailySVAnalogChannels.ToList().ConvertToRepoType();
            target.DailySVDigitalChannels = package.DailySVDigitalChannels.ToList().ConvertToRepoType();
            target.DailySerialChannels = package.DailySerialChannels.ToList().ConvertToRepoType();
            target.DailyCalculatedChannels = package.DailyCalculatedChannels.ToList().ConvertToRepoType();
            target.DailySVDiagnostics = package.DailySVDiagnostics.ToList().ConvertToRepoType();
            target.DailySVLoggers = package.DailySVLoggers.ToList().ConvertToRepoType();
            target.DataPointsSVAnemometers = package.DataPointsSVAnemometers.ToList().ConvertToRepoType();
            target.DataPointsSVDiagnostics = package.DataPointsSVDiagnostics.ToList().ConvertToRepoType();
            target.DataPointsSVGenerics = package.DataPointsSVGenerics.ToList().ConvertToRepoType();
            target.DataPointsSVSimples = package.DataPointsSVSimples.ToList().ConvertToRepoType();
            target.DataPointsSVTotalizers = package.DataPointsSVTotalizers.ToList().ConvertToRepoType();
            target.DataPointsSVVanes = package.DataPointsSVVanes.ToList().ConvertToRepoType();
            // The event list goes through the EventItem converter, which turns each stored byte
            // back into an EventClass value.
            target.EventItems = package.EventItems.ToList().ConvertToRepoType();
            target.DataPointsSVRemoteComms = package.DataPointsSVRemoteComms.ToList().ConvertToRepoType();
            // The parent is passed through the matching ConvertToRepoType overload instead of
            // being left as the copy set it, so the result refers to a repository-side object and
            // not a store entity.
            target.Parent = package.Parent.ConvertToRepoType();
            return target;
        }

        /// <summary>
        /// This produces exactly one output per input, in the same order, and a null package gives
        /// a null entry. A null list throws at the foreach, and an empty list returns an empty one.
        /// </summary>
        internal static System.Collections.Generic.List<Package> ToSqlCePackages(this List<Belmeto.Logger.Repository.SymphoniePro.Types.Package> packages) {
            List<Package> rc = new List<Package>();
            foreach (var package in packages) {
                rc.Add(package.ToSqlCePackage());
            }
            return rc;
        }

        /// <summary>
        /// This is the read counterpart of the method above. It has the same one-to-one,
        /// order-keeping behavior and the same empty and null handling.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.Package> ConvertToRepoType(this List<Package> packages) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.Package> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.Package>();
            foreach (var package in packages) {
                rc.Add(package.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// Notes need nothing beyond the reflection copy in either direction, and a null note maps
        /// to null.
        /// </summary>
        internal static Note ToSqlCeNote(this Belmeto.Logger.Repository.SymphoniePro.Types.Note note) {
            return (Note)convert<Note>(note);
        }

        /// <summary>
        /// This is the read direction for a single note.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.Note ConvertToRepoType(this Note note) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.Note)convert<Belmeto.Logger.Repository.SymphoniePro.Types.Note>(note);
        }

        /// <summary>
        /// This overload takes any IEnumerable, not only a List, and walks it once. The Report,
        /// Package and File mappings do not reach it: it is meant for callers that already hold a
        /// note sequence.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.Note> ConvertToRepoType(this IEnumerable<Note> notes) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.Note> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.Note>();
            foreach (var note in notes) {
                rc.Add(note.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// Serial number history entries map with a plain copy both ways.
        /// </summary>
        internal static SerialNumberHistory ToSqlCeSerialNumberHistory(this Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory serialNumber) {
            return (SerialNumberHistory)convert<SerialNumberHistory>(serialNumber);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory ConvertToRepoType(this SerialNumberHistory serialNumber) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory)convert<Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory>(serialNumber);
        }

        /// <summary>
        /// The sequence is read once, and results keep the input order, with a null entry for each
        /// null item.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory> ConvertToRepoType(this IEnumerable<SerialNumberHistory> serialNumberHistories) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory>();
            foreach (var serialNumberHistory in serialNumberHistories) {
                rc.Add(serialNumberHistory.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// This is the write counterpart. It takes a List and returns a new List of store entities
        /// of the same length.
        /// </summary>
        internal static List<SerialNumberHistory> ToSqlCeSerialNumberHistories(this List<Belmeto.Logger.Repository.SymphoniePro.Types.SerialNumberHistory> serialNumberHistories) {
            List<SerialNumberHistory> rc = new List<SerialNumberHistory>();
            foreach (var serialNumberHistory in serialNumberHistories) {
                rc.Add(serialNumberHistory.ToSqlCeSerialNumberHistory());
            }
            return rc;
        }

        /// <summary>
        /// This method is public even though the other store-bound converters are internal. It runs
        /// only the reflection copy.
        /// </summary>
        public static File ConvertToSqlCeType(this Belmeto.Logger.Repository.SymphoniePro.Types.File file) {
            return (File)convert<File>(file);
        }

        /// <summary>
        /// Reading a file copies its properties and then makes sure Package is set from the store
        /// entity's package.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.File ConvertToRepoType(this File file) {
            Belmeto.Logger.Repository.SymphoniePro.Types.File target = (Belmeto.Logger.Repository.SymphoniePro.Types.File)convert<Belmeto.Logger.Repository.SymphoniePro.Types.File>(file);
            if (target == null) {
                return null;
            }
            // The package is converted only when the copy left target.Package null, so a value
            // already set by the copy is kept. If file.Package is null as well, the Package
            // overload returns null through convert<T> and target.Package stays null.
            if (target.Package == null) {
                target.Package = file.Package.ConvertToRepoType();
            }
            return target;
        }

        /// <summary>
        /// Each file runs through the single-file converter, package included. Output order and
        /// count match the input.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.File> ConvertToRepoType(this List<File> files) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.File> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.File>();
            foreach (var file in files) {
                rc.Add(file.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// This calls the public ConvertToSqlCeType for each file, so only the reflection copy is
        /// applied to every entry.
        /// </summary>
        internal static List<File> ToSqlCeFiles(this System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.File> files) {
            List<File> rc = new List<File>();
            foreach (var file in files) {
                rc.Add(file.ConvertToSqlCeType());
            }
            return rc;
        }

        /// <summary>
        /// Daily analog channel records copy across directly. Null maps to null.
        /// </summary>
        internal static DailySVAnalogChannel ToSqlCeDailySVAnalogChannel(this Belmeto.Logger.Repository.SymphoniePro.Types.DailySVAnalogChannel analogChannel) {
            return (DailySVAnalogChannel)convert<DailySVAnalogChannel>(analogChannel);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DailySVAnalogChannel ConvertToRepoType(this DailySVAnalogChannel analogChannel) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DailySVAnalogChannel)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVAnalogChannel>(analogChannel);
        }

        /// <summary>
        /// This is used per item by nothing in this class, since ToSqlCePackage calls the
        /// single-item converter directly. It returns a new list in the same order as the input.
        /// </summary>
        internal static List<DailySVAnalogChannel> ToSqlCeDailySVAnalogChannels(this System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVAnalogChannel> analogChannels) {
            List<DailySVAnalogChannel> rc = new List<DailySVAnalogChannel>();
            foreach (var analogChannel in analogChannels) {
                rc.Add(analogChannel.ToSqlCeDailySVAnalogChannel());
            }
            return rc;
        }

        /// <summary>
        /// ConvertToRepoType(Package) binds to this overload after calling ToList on its analog
        /// channel collection.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVAnalogChannel> ConvertToRepoType(this List<DailySVAnalogChannel> analogChannels) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVAnalogChannel> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVAnalogChannel>();
            foreach (var analogChannel in analogChannels) {
                rc.Add(analogChannel.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// Daily serial channels are a plain reflection copy in both directions.
        /// </summary>
        internal static DailySerialChannel ToSqlCeDailySerialChannel(this Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel serialChannel) {
            return (DailySerialChannel)convert<DailySerialChannel>(serialChannel);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel ConvertToRepoType(this DailySerialChannel serialChannel) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel>(serialChannel);
        }

        internal static List<DailySerialChannel> ToSqlCeDailySerialChannels(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel> serialChannels) {
            List<DailySerialChannel> rc = new List<DailySerialChannel>();
            foreach (var serialChannel in serialChannels) {
                rc.Add(serialChannel.ToSqlCeDailySerialChannel());
            }
            return rc;
        }

        /// <summary>
        /// This is the list overload that Package's read path reaches for DailySerialChannels. It
        /// builds a new list one item at a time.
        /// </summary>
        public static List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel> ConvertToRepoType(this List<DailySerialChannel> serialChannels) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel>();
            foreach (var serialChannel in serialChannels) {
                rc.Add(serialChannel.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// Daily calculated channels are copied as they are. Unlike SensorHistory, no enum fields
        /// are set by hand here.
        /// </summary>
        internal static DailyCalculatedChannel ToSqlCeDailyCalculatedChannel(this Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel calculatedChannel) {
            return (DailyCalculatedChannel)convert<DailyCalculatedChannel>(calculatedChannel);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel ConvertToRepoType(this DailyCalculatedChannel calculatedChannel) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel>(calculatedChannel);
        }

        internal static List<DailyCalculatedChannel> ToSqlCeDailyCalculatedChannels(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel> calculatedChannels) {
            List<DailyCalculatedChannel> rc = new List<DailyCalculatedChannel>();
            foreach (var calculatedChannel in calculatedChannels) {
                rc.Add(calculatedChannel.ToSqlCeDailyCalculatedChannel());
            }
            return rc;
        }

        /// <summary>
        /// Each calculated channel is converted in order. An empty store collection gives an empty
        /// list, never null.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel> ConvertToRepoType(this List<DailyCalculatedChannel> calculatedChannels) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel>();
            foreach (var calculatedChannel in calculatedChannels) {
                rc.Add(calculatedChannel.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// Digital channels map with a plain copy.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDigitalChannel ConvertToRepoType(this DailySVDigitalChannel digitalChannel) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDigitalChannel)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDigitalChannel>(digitalChannel);
        }

        internal static DailySVDigitalChannel ToSqlCeDailySVDigitalChannel(this Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDigitalChannel digitalChannel) {
            return (DailySVDigitalChannel)convert<DailySVDigitalChannel>(digitalChannel);
        }

        /// <summary>
        /// The loop variable is named serialChannel, but the items are digital channels, each
        /// converted by the single-object overload above.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDigitalChannel> ConvertToRepoType(this List<DailySVDigitalChannel> serialChannels) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDigitalChannel> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDigitalChannel>();
            foreach (var serialChannel in serialChannels) {
                rc.Add(serialChannel.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// This is the write counterpart for digital channel lists. It keeps order and length.
        /// </summary>
        internal static List<DailySVDigitalChannel> ToSqlCeDailySVDigitalChannels(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDigitalChannel> serialChannels) {
            List<DailySVDigitalChannel> rc = new List<DailySVDigitalChannel>();
            foreach (var serialChannel in serialChannels) {
                rc.Add(serialChannel.ToSqlCeDailySVDigitalChannel());
            }
            return rc;
        }

        /// <summary>
        /// The parameter name digitalChannel is kept as written, while the type is
        /// DailySVDiagnostic. Only the copy runs.
        /// </summary>
        internal static DailySVDiagnostic ToSqlCeDailySVDiagnostic(this Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDiagnostic digitalChannel) {
            return (DailySVDiagnostic)convert<DailySVDiagnostic>(digitalChannel);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDiagnostic ConvertToRepoType(this DailySVDiagnostic digitalChannel) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDiagnostic)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDiagnostic>(digitalChannel);
        }

        /// <summary>
        /// Diagnostics are converted one by one into a new store-side list.
        /// </summary>
        internal static List<DailySVDiagnostic> ToSqlCeDailySVDiagnostics(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDiagnostic> diags) {
            List<DailySVDiagnostic> rc = new List<DailySVDiagnostic>();
            foreach (var diag in diags) {
                rc.Add(diag.ToSqlCeDailySVDiagnostic());
            }
            return rc;
        }

        /// <summary>
        /// This is the read list for daily diagnostics, reached from Package's read path via
        /// ToList.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDiagnostic> ConvertToRepoType(this List<DailySVDiagnostic> diags) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDiagnostic> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVDiagnostic>();
            foreach (var diag in diags) {
                rc.Add(diag.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// Daily logger records copy straight across.
        /// </summary>
        internal static DailySVLogger ToSqlCeDailySVLogger(this Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger dailyLogger) {
            return (DailySVLogger)convert<DailySVLogger>(dailyLogger);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger ConvertToRepoType(this DailySVLogger dailyLogger) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger>(dailyLogger);
        }

        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger> ConvertToRepoType(this List<DailySVLogger> dailyLoggers) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger>();
            // The loop variable shares its name with the DailySVLogger type. The member call still
            // binds to the variable, so each element is converted.
            foreach (var DailySVLogger in dailyLoggers) {
                rc.Add(DailySVLogger.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// This is the write counterpart for logger lists, with the same one-to-one mapping.
        /// </summary>
        internal static List<DailySVLogger> ToSqlCeDailySVLoggers(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger> dailyLoggers) {
            List<DailySVLogger> rc = new List<DailySVLogger>();
            foreach (var DailySVLogger in dailyLoggers) {
                rc.Add(DailySVLogger.ToSqlCeDailySVLogger());
            }
            return rc;
        }

        /// <summary>
        /// Simple data points map with a plain copy.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVSimple ConvertToRepoType(this DataPointsSVSimple simpleDataPoint) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVSimple)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVSimple>(simpleDataPoint);
        }

        internal static DataPointsSVSimple ToSqlCeDataPointsSVSimple(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVSimple simpleDataPoint) {
            return (DataPointsSVSimple)convert<DataPointsSVSimple>(simpleDataPoint);
        }

        /// <summary>
        /// This is the read list for simple data points, in input order.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVSimple> ConvertToRepoType(this List<DataPointsSVSimple> simpleDataPoints) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVSimple> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVSimple>();
            foreach (var simpleDataPoint in simpleDataPoints) {
                rc.Add(simpleDataPoint.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// The write list for simple data points produces one entity per input item.
        /// </summary>
        internal static List<DataPointsSVSimple> ToSqlCeDataPointsSVSimples(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVSimple> simpleDataPoints) {
            List<DataPointsSVSimple> rc = new List<DataPointsSVSimple>();
            foreach (var simpleDataPoint in simpleDataPoints) {
                rc.Add(simpleDataPoint.ToSqlCeDataPointsSVSimple());
            }
            return rc;
        }

        /// <summary>
        /// Generic data points map with a plain copy.
        /// </summary>
        internal static DataPointsSVGeneric ToSqlCeDataPointsSVGeneric(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric genericDataPoint) {
            return (DataPointsSVGeneric)convert<DataPointsSVGeneric>(genericDataPoint);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric ConvertToRepoType(this DataPointsSVGeneric genericDataPoint) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric>(genericDataPoint);
        }

        /// <summary>
        /// This write-direction list helper is public and named ConvertToSqlCeType, unlike the
        /// internal ToSqlCe* list helpers. It still converts each item with the internal
        /// single-item method.
        /// </summary>
        public static System.Collections.Generic.List<DataPointsSVGeneric> ConvertToSqlCeType(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric> genericDataPoints) {
            List<DataPointsSVGeneric> rc = new List<DataPointsSVGeneric>();
            foreach (var genericDataPoint in genericDataPoints) {
                rc.Add(genericDataPoint.ToSqlCeDataPointsSVGeneric());
            }
            return rc;
        }

        /// <summary>
        /// This is the read list for generic data points, reached from Package's read path.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric> ConvertToRepoType(this List<DataPointsSVGeneric> genericDataPoints) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric>();
            foreach (var genericDataPoint in genericDataPoints) {
                rc.Add(genericDataPoint.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// Totalizer data points map with a plain copy.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVTotalizer ConvertToRepoType(this DataPointsSVTotalizer totalizerDataPoint) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVTotalizer)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVTotalizer>(totalizerDataPoint);
        }

        internal static DataPointsSVTotalizer ToSqlCeDataPointsSVTotalizer(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVTotalizer totalizerDataPoint) {
            return (DataPointsSVTotalizer)convert<DataPointsSVTotalizer>(totalizerDataPoint);
        }

        /// <summary>
        /// Totalizers are converted item by item into a new repository list.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVTotalizer> ConvertToRepoType(this List<DataPointsSVTotalizer> totalizerDataPoints) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVTotalizer> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVTotalizer>();
            foreach (var totalizerDataPoint in totalizerDataPoints) {
                rc.Add(totalizerDataPoint.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// This is the write list for totalizers, which keeps order and count.
        /// </summary>
        internal static List<DataPointsSVTotalizer> ToSqlCeDataPointsSVTotalizers(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVTotalizer> totalizerDataPoints) {
            List<DataPointsSVTotalizer> rc = new List<DataPointsSVTotalizer>();
            foreach (var totalizerDataPoint in totalizerDataPoints) {
                rc.Add(totalizerDataPoint.ToSqlCeDataPointsSVTotalizer());
            }
            return rc;
        }

        /// <summary>
        /// Anemometer data points map with a plain copy.
        /// </summary>
        internal static DataPointsSVAnemometer ToSqlCeDataPointsSVAnemometer(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVAnemometer anemometerDataPoint) {
            return (DataPointsSVAnemometer)convert<DataPointsSVAnemometer>(anemometerDataPoint);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVAnemometer ConvertToRepoType(this DataPointsSVAnemometer anemometerDataPoint) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVAnemometer)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVAnemometer>(anemometerDataPoint);
        }

        /// <summary>
        /// The write list for anemometer points produces one entity per input.
        /// </summary>
        internal static List<DataPointsSVAnemometer> ToSqlCeDataPointsSVAnemometers(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVAnemometer> anemometerDataPoints) {
            List<DataPointsSVAnemometer> rc = new List<DataPointsSVAnemometer>();
            foreach (var anemometerDataPoint in anemometerDataPoints) {
                rc.Add(anemometerDataPoint.ToSqlCeDataPointsSVAnemometer());
            }
            return rc;
        }

        /// <summary>
        /// This is the read list for anemometer points, reached from Package's read path.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVAnemometer> ConvertToRepoType(this List<DataPointsSVAnemometer> anemometerDataPoints) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVAnemometer> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVAnemometer>();
            foreach (var anemometerDataPoint in anemometerDataPoints) {
                rc.Add(anemometerDataPoint.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// Vane data points map with a plain copy.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVVane ConvertToRepoType(this DataPointsSVVane vaneDataPoint) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVVane)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVVane>(vaneDataPoint);
        }

        internal static DataPointsSVVane ToSqlCeDataPointsSVVane(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVVane vaneDataPoint) {
            return (DataPointsSVVane)convert<DataPointsSVVane>(vaneDataPoint);
        }

        /// <summary>
        /// The read list for vane data points keeps the input order.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVVane> ConvertToRepoType(this List<DataPointsSVVane> vaneDataPoints) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVVane> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVVane>();
            foreach (var vaneDataPoint in vaneDataPoints) {
                rc.Add(vaneDataPoint.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// The write list for vane data points produces a new list of the same length.
        /// </summary>
        internal static List<DataPointsSVVane> ToSqlCeDataPointsSVVanes(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVVane> vaneDataPoints) {
            List<DataPointsSVVane> rc = new List<DataPointsSVVane>();
            foreach (var vaneDataPoint in vaneDataPoints) {
                rc.Add(vaneDataPoint.ToSqlCeDataPointsSVVane());
            }
            return rc;
        }

        /// <summary>
        /// Diagnostic data points are distinct from the daily diagnostic records above and have
        /// their own pair of converters.
        /// </summary>
        internal static DataPointsSVDiagnostic ToSqlCeDataPointsSVDiagnostic(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVDiagnostic diagDataPoint) {
            return (DataPointsSVDiagnostic)convert<DataPointsSVDiagnostic>(diagDataPoint);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVDiagnostic ConvertToRepoType(this DataPointsSVDiagnostic diagDataPoint) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVDiagnostic)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVDiagnostic>(diagDataPoint);
        }

        internal static List<DataPointsSVDiagnostic> ToSqlCeDataPointsSVDiagnostics(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVDiagnostic> diagDataPoints) {
            List<DataPointsSVDiagnostic> rc = new List<DataPointsSVDiagnostic>();
            foreach (var diagDataPoint in diagDataPoints) {
                rc.Add(diagDataPoint.ToSqlCeDataPointsSVDiagnostic());
            }
            return rc;
        }

        /// <summary>
        /// This is the read list for diagnostic data points, reached from Package's read path.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVDiagnostic> ConvertToRepoType(this List<DataPointsSVDiagnostic> diagDataPoints) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVDiagnostic> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVDiagnostic>();
            foreach (var diagDataPoint in diagDataPoints) {
                rc.Add(diagDataPoint.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// Remote comm data points map with a plain copy.
        /// </summary>
        internal static DataPointsSVRemoteComm ToSqlCeDataPointsSVRemoteComm(this Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVRemoteComm dataPointComm) {
            return (DataPointsSVRemoteComm)convert<DataPointsSVRemoteComm>(dataPointComm);
        }

        public static Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVRemoteComm ConvertToRepoType(this DataPointsSVRemoteComm dataPointComm) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVRemoteComm)convert<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVRemoteComm>(dataPointComm);
        }

        internal static List<DataPointsSVRemoteComm> ToSqlCeDataPointsSVRemoteComms(this List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVRemoteComm> dataPointComms) {
            List<DataPointsSVRemoteComm> rc = new List<DataPointsSVRemoteComm>();
            foreach (var dataPointComm in dataPointComms) {
                rc.Add(dataPointComm.ToSqlCeDataPointsSVRemoteComm());
            }
            return rc;
        }

        /// <summary>
        /// This is the read list for remote comm data points, the last collection that Package's
        /// read path converts.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVRemoteComm> ConvertToRepoType(this List<DataPointsSVRemoteComm> dataPointComms) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVRemoteComm> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVRemoteComm>();
            foreach (var dataPointComm in dataPointComms) {
                rc.Add(dataPointComm.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// After the copy, the event class is set by hand, turning the stored byte into an
        /// EventClass value. As with the SensorHistory enums, the cast does not check that the
        /// value names a member.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.EventItem ConvertToRepoType(this EventItem eventItem) {
            Belmeto.Logger.Repository.SymphoniePro.Types.EventItem target = (Belmeto.Logger.Repository.SymphoniePro.Types.EventItem)convert<Belmeto.Logger.Repository.SymphoniePro.Types.EventItem>(eventItem);
            // Testing the input here works like testing target, because convert<T> yields null
            // exactly when eventItem is null. A null event therefore returns null without touching
            // Class.
            if (eventItem != null) {
                target.Class = (EventClass)eventItem.Class;
            }
            return target;
        }

        /// <summary>
        /// The write direction stores the event class as byte. For example, a member whose
        /// underlying value is 2 is stored as 2.
        /// </summary>
        internal static EventItem ToSqlCeEventItem(this Belmeto.Logger.Repository.SymphoniePro.Types.EventItem eventItem) {
            EventItem target = (EventItem)convert<EventItem>(eventItem);
            if (eventItem != null) {
                target.Class = (byte)eventItem.Class;
            }
            return target;
        }

        /// <summary>
        /// Each stored event passes through the enum-restoring converter. The list keeps the input
        /// order.
        /// </summary>
        public static System.Collections.Generic.List<Belmeto.Logger.Repository.SymphoniePro.Types.EventItem> ConvertToRepoType(this List<EventItem> eventItems) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.EventItem> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.EventItem>();
            foreach (var eventItem in eventItems) {
                rc.Add(eventItem.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// This is the write list for events, where every entry gets its class byte set.
        /// </summary>
        internal static List<EventItem> ToSqlCeEventItems(this List<Belmeto.Logger.Repository.SymphoniePro.Types.EventItem> eventItems) {
            List<EventItem> rc = new List<EventItem>();
            foreach (var eventItem in eventItems) {
                rc.Add(eventItem.ToSqlCeEventItem());
            }
            return rc;
        }

        /// <summary>
        /// The return type is IEnumerable, but the value is a fully built List, so nothing is
        /// converted later when it is enumerated.
        /// </summary>
        public static IEnumerable<Belmeto.Logger.Repository.SymphoniePro.Types.Report> ConvertToRepoType(this List<Report> reports) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.Report> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.Report>();
            foreach (var report in reports) {
                rc.Add(report.ConvertToRepoType());
            }
            return rc;
        }

        /// <summary>
        /// This follows the same two-stage pattern as ToSqlCePackage: first the copy, then the
        /// series definitions are converted and appended to the entity's own collection, which must
        /// be non-null after construction.
        /// </summary>
        internal static Report ToSqlCeReport(this Belmeto.Logger.Repository.SymphoniePro.Types.Report report) {
            Report target = (Report)convert<Report>(report);
            if (target == null) {
                return null;
            }
            // A null SeriesDefinitions collection is skipped and leaves the target's collection as
            // constructed. Otherwise the definitions are added in source order.
            if (report.SeriesDefinitions != null) {
                foreach (var series in report.SeriesDefinitions) {
                    target.SeriesDefinitions.Add(series.ToSqlCeSeriesDefinition());
                }
            }
            return target;
        }

        /// <summary>
        /// The read direction for a report replaces SeriesDefinitions with a newly converted list.
        /// Null in gives null out.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.Report ConvertToRepoType(this Report report) {
            Belmeto.Logger.Repository.SymphoniePro.Types.Report target = (Belmeto.Logger.Repository.SymphoniePro.Types.Report)convert<Belmeto.Logger.Repository.SymphoniePro.Types.Report>(report);
            if (target == null) {
                return null;
            }
            // ToList makes the call bind to the List overload below, which converts every
            // definition. The source collection must be non-null, since ToList throws on null.
            target.SeriesDefinitions = report.SeriesDefinitions.ToList().ConvertToRepoType();
            return target;
        }

        /// <summary>
        /// Series definitions map with a plain copy in both directions.
        /// </summary>
        public static Belmeto.Logger.Repository.SymphoniePro.Types.SeriesDefinition ConvertToRepoType(this SeriesDefinition series) {
            return (Belmeto.Logger.Repository.SymphoniePro.Types.SeriesDefinition)convert<Belmeto.Logger.Repository.SymphoniePro.Types.SeriesDefinition>(series);
        }

        internal static SeriesDefinition ToSqlCeSeriesDefinition(this Belmeto.Logger.Repository.SymphoniePro.Types.SeriesDefinition series) {
            return (SeriesDefinition)convert<SeriesDefinition>(series);
        }

        /// <summary>
        /// Each definition is converted in order. An empty input gives an empty list, and a null
        /// entry gives a null entry.
        /// </summary>
        public static List<Belmeto.Logger.Repository.SymphoniePro.Types.SeriesDefinition> ConvertToRepoType(this List<SeriesDefinition> series) {
            List<Belmeto.Logger.Repository.SymphoniePro.Types.SeriesDefinition> rc = new List<Belmeto.Logger.Repository.SymphoniePro.Types.SeriesDefinition>();
            foreach (var seriesDefinition in series) {
                rc.Add(seriesDefinition.ConvertToRepoType());
            }
            return rc;
        }
    }
}

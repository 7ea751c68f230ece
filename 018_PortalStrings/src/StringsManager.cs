/*
 * Loads lookup tables of display strings from an embedded XML resource and error-event definitions
 * from JSON, then answers lookups against them. The private constructor fills every table once:
 * CID datatypes with a reverse printable-to-value map, then firmware and hardware component
 * versions, then error definitions from an external file with the embedded JSON as fallback.
 * Callers normally reach the tables through the lazily created shared instance, so
 * ExternalErrorEventDefinitionFile must be set before the first GetInstance call. Lookups that
 * miss return empty objects, null, or a formatted fallback string rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PortalStrings
{
    public class StringsManager
    {
        /// <summary>
        /// Path read only inside the constructor; changing it after the shared instance exists has
        /// no effect on that instance.
        /// </summary>
        public static string ExternalErrorEventDefinitionFile;
        private static StringsManager instance;

        /// <summary>
        /// Keyed by DatatypeName, then by the entry's numeric Value.
        /// </summary>
        private Dictionary<string, Dictionary<int, CIDString>> CIDDatatypes = new Dictionary<string, Dictionary<int, CIDString>>();
        /// <summary>
        /// Reverse of CIDDatatypes: per datatype, Printable text to Value; filled in the same loop
        /// so both share the same datatype keys.
        /// </summary>
        private Dictionary<string, Dictionary<string, int>> CIDPrintables = new Dictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// Keyed by component Code, then by version Value.
        /// </summary>
        private Dictionary<int, Dictionary<int, FirmwareString>> FirmwareComponents = new Dictionary<int, Dictionary<int, FirmwareString>>();
        private Dictionary<int, Dictionary<int, string>> HardwareComponents = new Dictionary<int, Dictionary<int, string>>();
        /// <summary>
        /// Replaced wholesale by each LoadEventErrorDefinitionsFile call, never appended to.
        /// </summary>
        private List<EventErrorDefinition> ErrorDefinitions = new List<EventErrorDefinition>();

        public class CIDString
        {
            public int Value;
            public string Code;
            public string Function;
            public string Printable;
            public string Summary;

            /// <summary>
            /// Empty instance returned by CID when a lookup misses, so callers can read fields
            /// without a null check.
            /// </summary>
            internal CIDString()
            {
                Value = 0;
                Code = string.Empty;
                Function = string.Empty;
                Printable = string.Empty;
                Summary = string.Empty;
            }

            internal CIDString(int val, string code, string func, string print, string summary)
            {
                Value = val;
                Code = code;
                Function = func;
                Printable = print;
                Summary = summary;
            }
        }

        public class FirmwareString
        {
            public string Printable;
            public string Summary;
            public string Release;

            internal FirmwareString()
            {
                Printable = string.Empty;
                Summary = string.Empty;
                Release = string.Empty;
            }

            internal FirmwareString(string print, string summary, string release)
            {
                Printable = print;
                Summary = summary;
                Release = release;
            }
        }

        private StringsManager()
        {
            XmlDocument StringsData = new XmlDocument();
            // With no resolver, the XML loader does not fetch external DTDs or entities referenced
            // by the resource.
            StringsData.XmlResolver = null;
            string cidDatatypeName;
            
            Stream textStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PortalStrings.StringsResources.xml");
            StreamReader textStreamReader = new StreamReader(textStream);
            StringsData.LoadXml(textStreamReader.ReadToEnd());

            // CIDs
            XmlNodeList CIDs = StringsData.GetElementsByTagName("CIDDatatypes");
            // Each CIDDatatypes element becomes one datatype; a repeated DatatypeName replaces the
            // earlier tables.
            foreach (XmlNode CIDNode in CIDs)
            {
                cidDatatypeName = CIDNode.Attributes["DatatypeName"].Value;
                CIDDatatypes[cidDatatypeName] = new Dictionary<int, CIDString>();
                CIDPrintables[cidDatatypeName] = new Dictionary<string, int>();
                foreach (XmlNode CIDEntry in CIDNode.ChildNodes)
                {
                    // A later entry with the same Value overwrites an earlier one; an entry
                    // lacking any of the five attributes throws and aborts construction.
                    CIDDatatypes[cidDatatypeName][(Convert.ToInt32(CIDEntry.Attributes["Value"].Value))] = new CIDString(Convert.ToInt32(CIDEntry.Attributes["Value"].Value), CIDEntry.Attributes["Code"].Value, CIDEntry.Attributes["Function"].Value, CIDEntry.Attributes["Printable"].Value, CIDEntry.Attributes["Summary"].Value);
                    // If two entries share a Printable, the reverse map keeps the value of the
                    // last one read.
                    CIDPrintables[cidDatatypeName][CIDEntry.Attributes["Printable"].Value] = (Convert.ToInt32(CIDEntry.Attributes["Value"].Value));
                }
            }

            // Firmware
            XmlNode firmwareNode = StringsData.GetElementsByTagName("FirmwareComponents")[0];
            // Only the first FirmwareComponents element is read.
            XmlNodeList firmwareChildren = firmwareNode.ChildNodes;
            int fwComponent;
            foreach (XmlNode component in firmwareChildren)
            {
                fwComponent = Convert.ToInt32(component.Attributes["Code"].Value);
                FirmwareComponents[fwComponent] = new Dictionary<int, FirmwareString>();
                foreach (XmlNode fwVersion in component.ChildNodes)
                {
                    FirmwareComponents[fwComponent][Convert.ToInt32(fwVersion.Attributes["Value"].Value)] = new FirmwareString(fwVersion.Attributes["Printable"].Value, fwVersion.Attributes["Summary"].Value, fwVersion.Attributes["Release"].Value);
                }
            }

            // Hardware
            XmlNode hardwareNode = StringsData.GetElementsByTagName("HardwareComponents")[0];
            XmlNodeList hardwareChildren = hardwareNode.ChildNodes;
            int hwComponent;
            foreach (XmlNode component in hardwareChildren)
            {
                hwComponent = Convert.ToInt32(component.Attributes["Code"].Value);
                HardwareComponents[hwComponent] = new Dictionary<int, string>();
                foreach (XmlNode hwVersion in component.ChildNodes)
                {
                    HardwareComponents[hwComponent][Convert.ToInt32(hwVersion.Attributes["Value"].Value)] = hwVersion.Attributes["Printable"].Value;
                }
            }

            // File.Exists is false for a null or missing path, so the external file is tried only
            // when present; if it fails to parse, the embedded JSON is loaded instead.
            if (!File.Exists(ExternalErrorEventDefinitionFile) || !LoadEventErrorDefinitionsFile(new FileStream(ExternalErrorEventDefinitionFile, FileMode.Open, FileAccess.Read)))
            {
                LoadEventErrorDefinitionsFile(Assembly.GetExecutingAssembly().GetManifestResourceStream("PortalStrings.ErrorEventDefinitions.json"));
            }
        }

        /// <summary>
        /// Returns false only when reading or parsing throws; a null stream leaves an empty list
        /// and still returns true.
        /// </summary>
        private bool LoadEventErrorDefinitionsFile(Stream json)
        {
            bool result = true;
            try
            {
                // Cleared first, so a failed parse leaves no partial or stale definitions behind.
                ErrorDefinitions = new List<EventErrorDefinition>();
                if (json != null)
                {
                    using (var reader = new StreamReader(json))
                    {
                        // Each object in the top-level JSON array is turned back into text and
                        // deserialized on its own with the data-contract serializer.
                        ErrorDefinitions =
                            JArray.Parse(reader.ReadToEnd()).Children<JObject>().Select(
                                obj => Deserialize<EventErrorDefinition>(obj.ToString())).ToList();
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }
            
            return result;
        }

        public static string Serialize<T>(T obj)
        {
            // Uses the runtime type of obj, so obj must be non-null.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, obj);
            string retVal = Encoding.UTF8.GetString(ms.ToArray());
            return retVal;
        }

        public static T Deserialize<T>(string json)
        {
            T obj = Activator.CreateInstance<T>();
            // The JSON text is encoded as UTF-16 bytes before being handed to the serializer.
            MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(json));
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            obj = (T)serializer.ReadObject(ms);
            ms.Close();
            return obj;
        }


        /// <summary>
        /// Lazily builds one shared instance on first call; later calls reuse it and never reload
        /// the resources.
        /// </summary>
        public static StringsManager GetInstance()
        {
            if (instance == null)
            {
                instance = new StringsManager();
            }
            return instance;
        }

        /// <summary>
        /// Returns an empty CIDString, with Value 0 and empty strings, when the datatype or value
        /// is unknown.
        /// </summary>
        public CIDString CID(string datatype, int value)
        {
            if (CIDDatatypes.ContainsKey(datatype) && CIDDatatypes[datatype].ContainsKey(value))
            {
                return (CIDDatatypes[datatype])[value];
            }
            return new CIDString();
        }

        /// <summary>
        /// Returns the live inner dictionary, not a copy, or null for an unknown datatype.
        /// </summary>
        public Dictionary<int, CIDString> GetCIDsByDatatype(string datatype)
        {
            if (CIDDatatypes.ContainsKey(datatype))
            {
                return (CIDDatatypes[datatype]);
            }
            return null;
        }

        /// <summary>
        /// Returns null when the datatype or Printable text is not found.
        /// </summary>
        public int? CIDValueFromPrintable(string datatype, string Printable)
        {
            if (CIDDatatypes.ContainsKey(datatype) && CIDPrintables[datatype].ContainsKey(Printable))
                return CIDPrintables[datatype][Printable];

            return null;
        }

        public static Dictionary<int, CIDString> GetCIDsByType(EventParser.DataTypeEnum type)
        {
            string datatype;
            switch (type)
            {
                case EventParser.DataTypeEnum.ActionEvent:
                    datatype = "EventsAction";
                    break;
                case EventParser.DataTypeEnum.FaultEvent:
                    datatype = "EventsFault";
                    break;
                case EventParser.DataTypeEnum.InfoEvent:
                    datatype = "EventsInformational";
                    break;
                case EventParser.DataTypeEnum.ErrorCode:
                    datatype = "ErrorCodes";
                    break;
                // An unlisted type maps to the empty name, which GetCIDsByDatatype answers with
                // null unless the XML defines that name.
                default:
                    datatype = string.Empty;
                    break;
            }

            // Builds a new instance rather than using the shared one, so each call rereads the XML
            // and JSON resources.
            StringsManager sm = new StringsManager();            
            return sm.GetCIDsByDatatype(datatype);
        }

        public FirmwareString Firmware(int component, int value)
        {
            if (FirmwareComponents.ContainsKey(component) && FirmwareComponents[component].ContainsKey(value))
            {
                return (FirmwareComponents[component])[value];
            }
            return new FirmwareString();
        }

        /// <summary>
        /// Falls back to decoding the numeric value when no Printable is stored; a stored empty
        /// Printable also triggers the fallback.
        /// </summary>
        public string LookupFirmwareString(int component, int value)
        {
            string fwDef = Firmware(component, value).Printable;
            if (fwDef == string.Empty)
            {
                // A negative value cast to uint wraps to a large positive number before
                // formatting.
                return GetFirmwareName((uint)value);
            }
            return fwDef;
        }

        /// <summary>
        /// Splits the zero-padded decimal digits as two major, two minor, and the rest as build
        /// number; for example 10203 pads to "010203" and gives "1.2.3", while 1234567 gives
        /// "12.34.567".
        /// </summary>
        public static string GetFirmwareName(uint fwVersion)
        {
            string paddedVersion = fwVersion.ToString().PadLeft(6, '0');
            int majorVersion = 0;
            int minorVersion = 0;
            int bldNo = 0;

            int.TryParse(paddedVersion.Substring(0, 2), out majorVersion);
            int.TryParse(paddedVersion.Substring(2, 2), out minorVersion);
            // Substring(4) takes all remaining digits, so versions longer than six digits put the
            // extra digits into the build number.
            int.TryParse(paddedVersion.Substring(4), out bldNo);

            return majorVersion + "." + minorVersion + "." + bldNo;
        }

        /// <summary>
        /// On a miss, returns the raw value as text rather than an empty string.
        /// </summary>
        public string Hardware(int component, int value)
        {
            if (HardwareComponents.ContainsKey(component) && HardwareComponents[component].ContainsKey(value))
            {
                return (HardwareComponents[component])[value];
            }
            return value.ToString();
        }

        public string GetEventErrorDefinition(EventParser.EventClass eventClass, int eventCode, int? errorCode)
        {
            string desc = string.Empty;
            EventErrorDefinition definition = null;

            // The error code is matched only for Fault events that carry one; for example Fault
            // with code 5 and error 2 needs all three to match, while Fault with code 5 and no
            // error code takes the first class-and-code match whatever its ErrorCode.
            if (eventClass == EventParser.EventClass.Fault && errorCode.HasValue)
                definition = ErrorDefinitions.FirstOrDefault(def =>
                    def.EventClass == eventClass && def.EventCode == eventCode &&
                    def.ErrorCode == errorCode);
            else
                definition = ErrorDefinitions.FirstOrDefault(
                    def => def.EventClass == eventClass && def.EventCode == eventCode);

            // No match yields the empty string.
            if (definition != null)
                desc = definition.Definition;

            return desc;
        }
    }
}

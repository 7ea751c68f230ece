/*
 * Builds lookup tables once, from the assembly's embedded XML resource: numbered entries per named
 * collection, a reverse map from printable text to number, and firmware and hardware names keyed
 * by component and then value. After the XML, the constructor loads event error definitions from
 * the JSON file at ExternalErrorEventDefinitionFile, and falls back to the embedded JSON resource
 * when that file is absent or fails to parse. All callers share one instance through GetInstance,
 * so the path must be set before the first call. On a miss, CID and Firmware return empty objects,
 * Hardware returns the number as text, and GetCidTable returns null.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.PortalStrings
{
  public class StringsManager
  {
    #region StringSubClasses

    /// <summary>
    /// One numbered entry of a collection, filled from the value, code, function, printable and
    /// summary attributes of an XML node.
    /// </summary>
    public class CIDString
    {
      public int Value;

      public string Code;

      public string Function;

      public string Printable;

      public string Summary;

      /// <summary>
      /// Every field is empty here, and CID hands back this form on a miss, so an empty Code is how
      /// callers detect an unknown value.
      /// </summary>
      internal CIDString()
      {
        this.Value = 0;
        this.Code = string.Empty;
        this.Function = string.Empty;
        this.Printable = string.Empty;
        this.Summary = string.Empty;
      }

      internal CIDString(int value,
        string code,
        string function,
        string printable,
        string summary)
      {
        this.Value = value;
        this.Code = code;
        this.Function = function;
        this.Printable = printable;
        this.Summary = summary;
      }
    }

    public class FirmwareString
    {
      public string Printable;
      
      public string Summary;

      public string Release;
      
      /// <summary>
      /// Firmware returns this empty form on a miss; LookupFirmwareString treats the empty
      /// Printable as "not found".
      /// </summary>
      internal FirmwareString()
      {
        this.Printable = string.Empty;
        this.Summary = string.Empty;
        this.Release = string.Empty;
      }

      internal FirmwareString(
      string Printable,
      string Summary,
      string Release)
      {
        this.Printable = Printable;
        this.Summary = Summary;
        this.Release = Release;
      }
    }

    #endregion
    #region Members
    /// <summary>
    /// Read only inside the constructor, so changing it after the first GetInstance call has no
    /// effect; a null or missing path selects the embedded JSON.
    /// </summary>
    public static string ExternalErrorEventDefinitionFile;
    private static StringsManager sm = null;

    /// <summary>
    /// Collection name, then numeric value, then entry.
    /// </summary>
    private Dictionary<string, Dictionary<int, CIDString>> CIDStrings = new Dictionary<string, Dictionary<int, CIDString>>();

    /// <summary>
    /// Reverse of CIDStrings per collection; when two entries share printable text, the later
    /// node's value overwrites the earlier one.
    /// </summary>
    private Dictionary<string, Dictionary<string, int>> PrintableTable = new Dictionary<string, Dictionary<string, int>>();

    private Dictionary<int, Dictionary<int, FirmwareString>> FirmwareStrings = new Dictionary<int, Dictionary<int, FirmwareString>>();

    private Dictionary<int, Dictionary<int, string>> HardwareStrings = new Dictionary<int, Dictionary<int, string>>();

    private List<EventErrorDefinition> ExternalErrorEventDefinitions = new List<EventErrorDefinition>();

    #endregion

    private StringsManager()
    {
      XmlDocument doc = new XmlDocument();

      StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Belmeto.PortalStrings.SymPro.xml"));
      doc.LoadXml(sr.ReadToEnd());

      // Indexer assignment means a repeated collection name replaces its earlier tables, and a
      // repeated value inside a collection keeps the last node. Each child node must carry all
      // five attributes.
      XmlNodeList collist = doc.GetElementsByTagName("collection");
      string collName;
      for(int xx=0; xx < collist.Count; xx++)
      {
        collName = collist[xx].Attributes["name"].Value;
        CIDStrings[collName] = new Dictionary<int, CIDString>();
        PrintableTable[collName] = new Dictionary<string, int>();
        foreach(XmlNode node in collist[xx].ChildNodes)
        {
          CIDStrings[collName][Convert.ToInt32(node.Attributes["value"].Value)] = new CIDString(Convert.ToInt32(node.Attributes["value"].Value), node.Attributes["code"].Value, node.Attributes["function"].Value, node.Attributes["printable"].Value, node.Attributes["summary"].Value);
          PrintableTable[collName][node.Attributes["printable"].Value] = Convert.ToInt32(node.Attributes["value"].Value);
        }
      }

      collist = doc.GetElementsByTagName("fwcollection");
      XmlNodeList subnodes = doc.GetElementsByTagName("hardwarecollection");
      int coll;      
      // Only the first fwcollection and the first hardwarecollection element are read; each child
      // of those supplies a component number, and its children supply value-keyed names.
      for (int xx = 0; xx < collist[0].ChildNodes.Count; xx++)
      {
        coll = Convert.ToInt32(collist[0].ChildNodes[xx].Attributes["component"].Value);
        FirmwareStrings[coll] = new Dictionary<int, FirmwareString>();
        foreach (XmlNode node in collist[0].ChildNodes[xx].ChildNodes)
        {
          FirmwareStrings[coll][Convert.ToInt32(node.Attributes["value"].Value)] = new FirmwareString(node.Attributes["printable"].Value, node.Attributes["summary"].Value, node.Attributes["release"].Value);
        }
      }

      for (int xx = 0; xx < subnodes[0].ChildNodes.Count; xx++)
      {
        coll = Convert.ToInt32(subnodes[0].ChildNodes[xx].Attributes["component"].Value);
        HardwareStrings[coll] = new Dictionary<int, string>();
        foreach (XmlNode node in subnodes[0].ChildNodes[xx].ChildNodes)
        {
          HardwareStrings[coll][Convert.ToInt32(node.Attributes["value"].Value)] = node.Attributes["printable"].Value;
        }
      }
      // The || short-circuits, so the file is opened only if it exists, and the embedded resource
      // is parsed only when the file is absent or its parse returned false. The FileStream is
      // closed by the StreamReader inside ParseErrorsStreamReader.
      if (!File.Exists(ExternalErrorEventDefinitionFile) || !ParseErrorsStreamReader(new System.IO.FileStream(ExternalErrorEventDefinitionFile, FileMode.Open, FileAccess.Read)))
      {
          ParseErrorsStreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Belmeto.PortalStrings.EventErrorDefinitions.json"));
      }
    }

    /// <summary>
    /// Replaces the list before parsing, so a failed parse leaves it empty instead of holding older
    /// data. A null stream yields an empty list and still returns true. Array elements that are not
    /// JSON objects are skipped by Children&lt;JObject&gt;.
    /// </summary>
    private bool ParseErrorsStreamReader(Stream uriStream)
    {
        bool ret = true;
        try
        {
            ExternalErrorEventDefinitions = new List<EventErrorDefinition>();
            if (uriStream != null)
            {
                using (StreamReader sr = new StreamReader(uriStream))
                {
                    ExternalErrorEventDefinitions = JArray.Parse(sr.ReadToEnd()).Children<JObject>().Select(s=>Deserialize<EventErrorDefinition>(s.ToString())).ToList();
                }
            }
        }
        catch (Exception)
        {
            ret = false;
        }
        return ret;
    }

      /// <summary>
      /// This method converts any object to a JSON string.
      /// </summary>
      /// <param name="obj">Object to be converted</param>
      /// <returns>JSON string</returns>
      public static string Serialize<T>(T obj)
      {
          DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
          MemoryStream msObj = new MemoryStream();
          //Serialize the object and write it to the memory stream
          serializer.WriteObject(msObj, obj);
          // The serializer writes UTF-8, so the bytes are decoded with the same encoding.
          return Encoding.UTF8.GetString(msObj.ToArray());
      }
      
      /// <summary>
      /// This method de-serializes a JSON string to an object. It must have the 
      ///correct type information.        
      /// </summary>
      /// <param name="json">THe JSON string to be converted</param>
      /// <returns>The object of type T</returns>
      public static T Deserialize<T>(string json)
      {
          // The created instance serves only to supply its runtime type to the serializer and is
          // then replaced, so T needs a public parameterless constructor.
          T obj = Activator.CreateInstance<T>();
          MemoryStream msObj = new MemoryStream(Encoding.Unicode.GetBytes(json));
          DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());

          obj = (T)serializer.ReadObject(msObj);
          msObj.Close();
          return (T)obj;
      }

    /// <summary>
    /// The first call runs the constructor, with all of its XML and JSON reading; later calls
    /// return that same object.
    /// </summary>
    public static StringsManager GetInstance()
    {
      if (sm == null)
      {
        sm = new StringsManager();
      }
      return sm;
    }

    /// <summary>
    /// Never returns null: a missing collection or value both yield a new empty entry.
    /// </summary>
    public CIDString CID(string datatype, int value)
    {
      // Check that collection and value exists
      if (CIDStrings.ContainsKey(datatype) && CIDStrings[datatype].ContainsKey(value))
      {
        return CIDStrings[datatype][value];
      }

      return new CIDString();
    }

    /// <summary>
    /// Retrieves CID strings
    /// </summary>
    /// <param name="datatype">key indicating string collection</param>
    /// <returns>strings collection indicated by key</returns>
    public Dictionary<int, CIDString> GetCidTable(string datatype)
    {
      if (CIDStrings.ContainsKey(datatype))
        return CIDStrings[datatype];

      // Unlike CID, a missing collection gives null here, so callers must check.
      return null;
    }

    public int? CIDValueFromPrintable(string datatype, string Printable)
    {
      // Testing CIDStrings is enough to index PrintableTable, because the constructor creates both
      // tables for each collection together.
      if (CIDStrings.ContainsKey(datatype) && PrintableTable[datatype].ContainsKey(Printable))
      {
        return PrintableTable[datatype][Printable];
      }

      return null;
    }

    public static Dictionary<int, CIDString> GetCidTableForType(EventParser.DataTypeEnum type)
    {
        string datatype;
        switch (type)
        {
            case EventParser.DataTypeEnum.ActionEvent:
                datatype = "ActionEventIdT";
                break;
            case EventParser.DataTypeEnum.FaultEvent:             
                datatype = "FaultEventIdT";
                break;
            case EventParser.DataTypeEnum.InfoEvent:
                datatype = "InfoEventIdT";
                break;
            case EventParser.DataTypeEnum.ErrorCode:
                datatype = "ErrorCodeT";
                break;
            default:
                datatype = string.Empty;
                break;
        }

        // Builds a separate instance instead of using the shared one, so each call rereads the XML
        // and JSON; an unmatched type leaves an empty name, for which GetCidTable returns null.
        StringsManager sm = new StringsManager();
                
        return sm.GetCidTable(datatype);
    }

    public FirmwareString Firmware(int component, int value)
    {
      // Check that collection and value exists
      if (FirmwareStrings.ContainsKey(component) && FirmwareStrings[component].ContainsKey(value))
      {
          return FirmwareStrings[component][value];
      }

      return new FirmwareString();
    }

    /// <summary>
    /// First looks up firmware string from Xml file using the passed in parameters.
    /// If no custom firmware string is available, it calls GetFirmwareName with the uint to format the name as {m}.{r}.{bb}    
    /// </summary>
    /// <param name="component">Firmware component type such as a Register AMI or Modem</param>
    /// <param name="value">The firmware version</param>
    /// <returns>The firmware string from SymPro.xml or the formatted firmware name.</returns>
    public string LookupFirmwareString(int component, int value)
    {
      // Falls back to the numeric format when the component or value is absent or its printable
      // text is empty.
      string retVal = Firmware(component, value).Printable;
      if (retVal == string.Empty)
        return GetFirmwareName((uint)value);

      return retVal;
    }

    /// <summary>
    /// Returns the firmware version formatted with PadLeft
    /// </summary>
    /// <param name="fwVersion">Firmware version returned from the meter</param>
    /// <returns>The formatted firmware name ({m}.{r}.{bb})</returns>
    public static string GetFirmwareName(uint fwVersion)
    {
      // Pads to six digits and splits two, two and the rest: 10203 becomes "010203" and gives
      // "1.2.3"; 1234567 is not padded and gives "12.34.567"; a negative int cast to uint, such as
      // -1, gives "42.94.967295".
      string fw = fwVersion.ToString().PadLeft(6, '0');
      int major = 0, release = 0, build = 0;
      int.TryParse(fw.Substring(0, 2), out major);
      int.TryParse(fw.Substring(2, 2), out release);
      int.TryParse(fw.Substring(4), out build);
      return (major.ToString() + "." + release.ToString() + "." + build.ToString());
    }

    public string Hardware(int component, int value)
    {
      // Check that collection and value exists
        if (HardwareStrings.ContainsKey(component) && HardwareStrings[component].ContainsKey(value))
      {          
        return HardwareStrings[component][value];
      }            

      // On a miss the number itself is returned as text, so this never gives an empty string.
      return value.ToString();
    }
    /// <summary>
    /// Returns definition from event error definition list
    /// </summary>
    /// <param name="eventClass"></param>
    /// <param name="eventCode"></param>
    /// <param name="errorCode"></param>
    /// <returns></returns>
    public string GetEventErrorDefinition(EventClass eventClass, int eventCode, int? errorCode)
    {
        string val = string.Empty;
        EventErrorDefinition def = null;
        // Only a Fault with an error code matches on error code as well. Every other call matches
        // class and event code alone, so the first definition for that pair wins whatever its
        // error code. Without a match the result stays empty.
        if (eventClass == EventClass.Fault && errorCode.HasValue)
        {
            def = ExternalErrorEventDefinitions.FirstOrDefault(b => b.EventClass == (int)eventClass && b.EventCode == eventCode && b.ErrorCode == errorCode);
        }
        else
        {
            def = ExternalErrorEventDefinitions.FirstOrDefault(b => b.EventClass == (int)eventClass && b.EventCode == eventCode);
        }
        if(def != null)
        {
            val = def.Definition;
        }
        return val;
    }
  }
}

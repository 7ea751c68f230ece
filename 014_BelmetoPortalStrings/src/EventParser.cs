using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.PortalStrings
{
  /// <summary>
  /// Maps numeric event codes to text from the bundled string table and the external definitions.
  /// Every lookup goes through the one shared StringsManager instance held in the static field
  /// below.
  /// </summary>
  public static class EventParser
  {
    #region Constants
    public enum DataTypeEnum
    {
      FaultEvent = 1,
      ActionEvent = 2,
      InfoEvent = 3,
      ErrorCode = 4
    }

    public enum SummaryInterpret
    {
      LITERAL = 0,
      PARSE = 1,
      CUSTOMCODE = 99
    }

    public const string FAULT_DATATYPE = "FaultEventIdT";

    public const string ACTION_DATATYPE = "ActionEventIdT";

    public const string INFO_DATATYPE = "InfoEventIdT";

    public const string ERRORCODE_DATATYPE = "ErrorCodeT";

    public const string RESETCODE_DATATYPE = "ResetCode";

    /// <summary>
    /// Matches a token such as {param1@hex}, with an optional bracketed suffix after it. The name
    /// inside the braces is the lookup key; the suffix is replaced along with the token.
    /// </summary>
    private static readonly Regex _replaceSummaryRegex = new Regex(@"{([a-zA-Z0-9@]+)}(?:\[((?:[^\[\]]+)|(?:\[?[^\[\]]+\]?))\]){0,1}", RegexOptions.Compiled);

    /// <summary>
    /// Initialised when the class is first used, so that first use loads the XML and definitions
    /// files.
    /// </summary>
    private static StringsManager strings = StringsManager.GetInstance();

    #endregion

    /// <summary>
    /// Get code for event or fault
    /// </summary>
    /// <param name="eventItemClass">Event Class returned from EventClasses type</param>
    /// <param name="eventItemCode">Code returned from event</param>
    /// <returns>Code Text for event</returns>
    public static string LookupCodeText(EventClass eventItemClass, ushort eventItemCode)
    {
      switch (eventItemClass)
      {
        case EventClass.Fault: return strings.CID(FAULT_DATATYPE, eventItemCode).Code;
        case EventClass.Action: return strings.CID(ACTION_DATATYPE, eventItemCode).Code;
        case EventClass.Info: return strings.CID(INFO_DATATYPE, eventItemCode).Code;
        default: return "Unknown";
      }
    }

    /// <summary>
    ///   Get printable code for event or fault
    /// </summary>
    /// <param name="eventItemClass">Event Class returned from EventClasses type</param>
    /// <param name="eventItemCode">Code returned from event</param>
    /// <returns>Code Text for event</returns>
    public static string LookupCodePrintable(EventClass eventItemClass, ushort eventItemCode)
    {
      switch (eventItemClass)
      {
        case EventClass.Fault: return strings.CID(FAULT_DATATYPE, eventItemCode).Printable;
        case EventClass.Action: return strings.CID(ACTION_DATATYPE, eventItemCode).Printable;
        case EventClass.Info: return strings.CID(INFO_DATATYPE, eventItemCode).Printable;
        default: return "Unknown";
      }
    }

    /// <summary>
    /// Get Interpretation method for event or fault
    /// </summary>
    /// <param name="eventItemClass">Event Class returned from EventClasses type</param>
    /// <param name="eventItemCode">Code returned from event</param>
    /// <returns>summary interpretation result for event</returns>
    public static SummaryInterpret LookupInterpretationMethod(EventClass eventItemClass, ushort eventItemCode)
    {
      switch (eventItemClass)
      {
        case EventClass.Fault: return LookupInterpretMethod(FAULT_DATATYPE, eventItemCode);
        case EventClass.Action: return LookupInterpretMethod(ACTION_DATATYPE, eventItemCode);
        case EventClass.Info: return LookupInterpretMethod(INFO_DATATYPE, eventItemCode);
        default: return SummaryInterpret.LITERAL; // unknown class
      }
    }

    /// <summary>
    /// An entry that is not in the table, or a Function that does not convert to an integer, falls
    /// back to LITERAL. An integer that is not a defined enum value is cast through unchanged, and
    /// InterpretSummary then returns an empty string for it.
    /// </summary>
    private static SummaryInterpret LookupInterpretMethod(string DataType, ushort value)
    {
      try
      {
        StringsManager.CIDString cid = strings.CID(DataType, value);
        // CID returns an empty CIDString on a miss, so an empty Code means not found.
        if (cid.Code == string.Empty)
          return SummaryInterpret.LITERAL; // Not found

        // Convert.ToInt32 of an empty Function gives 0, which is LITERAL.
        return (SummaryInterpret)Convert.ToInt32(cid.Function);
      }
      catch
      {
        return SummaryInterpret.LITERAL;
      }
    }

    /// <summary>
    /// Get Event Description based on CID for event or fault
    /// </summary>
    /// <param name="eventItemClass">Event Class returned from EventClasses type</param>
    /// <param name="eventItemCode">Code returned from event</param>
    /// <param name="eventItemParam1">Event Parameter, if null no param rendered</param>
    /// <param name="eventItemParam2">Event Parameter, if null no param rendered</param>
    /// <param name="eventItemParam3">Event Parameter, if null no param rendered</param>
    /// <param name="componentType">Component type from EventItem</param>
    /// <param name="paragraph">Paragraph delimiter</param>
    /// <returns>Expanded Description Text for event</returns>
    public static string LookupDescriptionText(EventClass eventItemClass,
      ushort eventItemCode,
      uint? eventItemParam1,
      uint? eventItemParam2,
      uint? eventItemParam3,
      int componentType,
      string paragraph = "<br/><br/>")
    {
      // The result is not used below. Descriptions always come from the Code column.
      SummaryInterpret method = LookupInterpretationMethod(eventItemClass, eventItemCode);

      string result = string.Empty;
      // Get interpretation, will result in literal or custom
      string datatype = string.Empty;
      switch (eventItemClass)
      {
        case EventClass.Fault: datatype = FAULT_DATATYPE; break;
        case EventClass.Action: datatype = ACTION_DATATYPE; break;
        case EventClass.Info: datatype = INFO_DATATYPE; break;
        default:
          datatype = string.Empty;
          result = "Unknown";
          break;
      }

      if (!string.IsNullOrEmpty(datatype))
      {
        // Does the lookup twice. An unknown code for a known class returns a message that includes
        // the numeric code.
        result = string.IsNullOrEmpty(strings.CID(datatype, eventItemCode).Code) ?
          string.Format("Unknown Datatype ({0}), or new Datatype", eventItemCode) :
          strings.CID(datatype, eventItemCode).Code;
      }
      return result;
    }

    public static string LookupAlertDescriptionText(EventClass eventClass,
      ushort eventItemCode,
      int componentType)
    {
      // Alerts have no parameters, and they join paragraphs with two spaces instead of HTML
      // breaks.
      return LookupDescriptionText(eventClass, eventItemCode, null, null, null, componentType, "  ");
    }

    /// <summary>
    /// Get Event Summary based on CID and may include Event Parameters for event or fault
    /// </summary>
    /// <param name="eventItemClass">Event Class returned from EventClasses type</param>
    /// <param name="eventItemCode">Code returned from event</param>
    /// <param name="eventItemParam1">Event Parameter, if null no param rendered</param>
    /// <param name="eventItemParam2">Event Parameter, if null no param rendered</param>
    /// <param name="eventItemParam3">Event Parameter, if null no param rendered</param>
    /// <param name="componentType">Component type from EventItem</param>
    /// <param name="paragraph">Paragraph delimiter</param>
    /// <param name="convertLiteral">If the event are literal, pass as summary</param>
    /// <returns>Summary Text for event</returns>
    public static string LookupSummaryText(EventClass eventItemClass,
      ushort eventItemCode,
      uint? eventItemParam1,
      uint? eventItemParam2,
      uint? eventItemParam3,
      int componentType,
      string paragraph = "<br/><br/>"
      , bool convertLiteral = true)
    {
      string summary;
      SummaryInterpret method = LookupInterpretationMethod(eventItemClass, eventItemCode);

      // Get interpretation, will result in literal or parsable summary                
      switch (eventItemClass)
      {
        case EventClass.Fault:
          summary = InterpretSummary(method, eventItemClass, FAULT_DATATYPE, eventItemCode, eventItemParam1, eventItemParam2, eventItemParam3, componentType, paragraph, convertLiteral);
          break;

        case EventClass.Action:
          summary = InterpretSummary(method, eventItemClass, ACTION_DATATYPE, eventItemCode, eventItemParam1, eventItemParam2, eventItemParam3, componentType, paragraph, convertLiteral);
          break;

        case EventClass.Info:
          summary = InterpretSummary(method, eventItemClass, INFO_DATATYPE, eventItemCode, eventItemParam1, eventItemParam2, eventItemParam3, componentType, paragraph, convertLiteral);
          break;

        default:
          summary = "Unknown";
          break;
      }
      return summary;
    }

    /// <summary>
    /// Both the LITERAL and the PARSE paths prefer the external definition over the bundled
    /// Summary. Only param1, truncated to 16 bits, is passed as the error code, and only Fault
    /// lookups match on it.
    /// </summary>
    public static string InterpretSummary(SummaryInterpret interpreter,
      EventClass eventClass,
      string DATATYPE,
      ushort eventItemCode,
      uint? eventItemParam1,
      uint? eventItemParam2,
      uint? eventItemParam3,
      int componentType,
      string paragraph,
      bool convertLiteral = true)
    {
      string summary = string.Empty;

      switch (interpreter)
      {
        case SummaryInterpret.LITERAL:
          var dbValue = StringsManager.GetInstance().GetEventErrorDefinition(eventClass, eventItemCode, eventItemParam1.HasValue ? (int?)(ushort)eventItemParam1.Value : null);
          StringsManager.CIDString value = strings.CID(DATATYPE, eventItemCode);
          // GetEventErrorDefinition returns string.Empty when nothing matches, never null, so
          // comparing against Empty is enough here.
          summary = dbValue != string.Empty ? dbValue : value.Summary;
          break;

        case SummaryInterpret.PARSE:

          var tempSummary = StringsManager.GetInstance().GetEventErrorDefinition(eventClass, eventItemCode, eventItemParam1.HasValue ? (int?)(ushort)eventItemParam1.Value : null);
          if (string.IsNullOrEmpty(tempSummary))
          {
            tempSummary = strings.CID(DATATYPE, eventItemCode).Summary;
          }
          // The text may come from the external file, so its tokens are expanded the same way as
          // bundled summaries.
          summary = ParseEventSummary(tempSummary, eventItemParam1, eventItemParam2, eventItemParam3, componentType, paragraph);
          break;

        case SummaryInterpret.CUSTOMCODE:
          summary = GetCustomInterpretation(eventItemCode, eventClass, DATATYPE, eventItemParam1, eventItemParam2, eventItemParam3);
          break;
      }

      return summary;
    }

    /// <summary>
    /// Hand-written formats for codes marked CUSTOMCODE. A class or code with no case here returns
    /// an empty string. Several cases read .Value, so they expect the parameters they use to be
    /// present.
    /// </summary>
    public static string GetCustomInterpretation(ushort eventItemCode,
      EventClass eventItemClass,
      string DATATYPE,
      uint? eventItemParam1,
      uint? eventItemParam2,
      uint? eventItemParam3)
    {
      string summary = string.Empty;
      string DBValue;
      switch (eventItemClass)
      {
        case EventClass.Fault:
          summary = string.Empty;
          break;

        case EventClass.Action:
          switch (eventItemCode)
          {
            case 51: // extendedDeviceDiagInfo
              // The cast of a null parameter throws InvalidOperationException.
              summary = string.Format("Self Test Type: {0}", strings.CID("DiagTypeT", (int)eventItemParam1).Printable);
              break;

            case 57: // lastResetInfo
            case 58: // currentResetInfo
              DBValue = "Reset Time: {0},<br/>Rearm Time: {1} {2}<br/>Rearm Delta: {3} seconds";
              // Parameters are Unix seconds, counted in UTC. For example 86400 gives 2 Jan 1970
              // 12:00:00 AM.
              DateTime resetTime = new DateTime(1970, 1, 1);
              resetTime = resetTime.AddSeconds(eventItemParam1.Value);
              DateTime rearmTime = new DateTime(1970, 1, 1);
              rearmTime = rearmTime.AddSeconds(eventItemParam2.Value);
              string time = string.Empty;
              // Adds a note when param2 is greater than param1.
              if (eventItemParam2.GetValueOrDefault() > eventItemParam1.GetValueOrDefault()) time = "(this is before reset time)";

              // The uint difference is cast to int, so a rearm time earlier than the reset time
              // wraps round to a negative delta. For example 100 - 160 gives -60.
              summary = string.Format(DBValue, resetTime.ToString("d MMM, yyyy h:mm:ss tt"), rearmTime.ToString("d MMM, yyyy h:mm:ss tt"), time, ((int)(eventItemParam2.GetValueOrDefault() - eventItemParam1.GetValueOrDefault())).ToString());
              break;

            case 101: // deviceReset
              DBValue = "Fault Number: {0},<br/>Error Code: {1} - {2}, <br/>Reset Code: {3}";
              // param1 is packed as fault number (bits 16-31), error code (bits 8-15) and reset
              // code (bits 0-7). For example 0x00030A05 gives 3, 10 and 5.
              uint firstPart = (eventItemParam1.Value & 0xffff0000) >> 16;
              uint secondPart = (eventItemParam1.Value & 0x0000FF00) >> 08;
              uint resetCode = eventItemParam1.Value & 0x00FF;
              summary = string.Format(DBValue, firstPart, secondPart, strings.CID("ResetCode", (int)resetCode).Printable, eventItemParam2);
              break;

            case 102: // invalidRearm
              DBValue = "TIII Modem/Control Panel. Reason Code {0}";
              summary = string.Format(DBValue, eventItemParam2);
              break;

            case 241: // rearmFail
              // The "command failed" form is used only when param2 is present and equal to 0.
              summary = (eventItemParam2.GetValueOrDefault() == 0 && eventItemParam2 != null) ?
                string.Format("Rearm method Command Failed<br/>Event to Rearm: {0}", eventItemParam1) :
                string.Format("Invalid Param<br/>Event to Rearm: {0}<br/>Number of Event to Rearm Params: {1}", eventItemParam2, eventItemParam1);
              break;
          }
          break;

        case EventClass.Info:
          if (eventItemCode == 126)
          {
            summary = "Default DP Force Demand";
            summary += string.Format("<br/> Default Metering Diagnostic Code: {0}", eventItemParam1);
            // The low 24 bits hold the value in hundredths, and the top byte is printed separately
            // as a sign. For example 0x01002710 gives 100 % and sign 0x1.
            summary += string.Format("<br/> Default Power Factor: {0} %", EventToFixedPoint(eventItemParam2.Value & 0x00FFFFFF, 100));
            // Formatted in decimal after the "0x" prefix, so the text reads as hex only for values
            // 0 to 9.
            summary += string.Format("<br/> AExEr Sign: 0x{0}", (eventItemParam2.Value & 0xFF000000) >> 24);
            summary += string.Format("<br/> Default Power Factor Excess Reactive: {0} %", EventToFixedPoint(eventItemParam3.Value & 0x00FFFFFF, 100));
            summary += string.Format("<br/> AExIr Sign: 0x{0}", (eventItemParam3.Value & 0xFF000000) >> 24);
          }
          else if ((eventItemCode >= 152) && (eventItemCode <= 156))
          {
            summary = ParseErrorCode(eventItemParam1, eventItemCode);
          }
          break;
      }

      return summary;
    }

    private static string ParseErrorCode(uint? eventItemParam1, ushort eventItemCode)
    {
      if (!eventItemParam1.HasValue) return string.Empty;

      // For example 0x0005001E gives sequence number 5 and error code 30.
      uint errorCode_SequenceNumber = (eventItemParam1.Value & 0xffff0000) >> 16; // Sequence number, upper 16 bits
      uint errorCode = eventItemParam1.Value & 0x0000FFFF;                        // Error code data, lower 16 bits
      // Error codes are always looked up in the fault context, because the lookup helpers return
      // empty text for every other class.
      string errorCodeText = LookupErrorCodeSummaryText(EventClass.Fault, errorCode);
      string errorCodePrintable = LookupErrorCodeText(EventClass.Fault, errorCode, true);
      string errorCodeFormatted = string.Format("{0}<br/>{1}", errorCodePrintable, errorCodeText);
      string preMessage = string.Empty;
      switch (eventItemCode)
      {
        case 152: // RadioProgrammedErrorCode
          preMessage = "Real-time Radio Programmed ";
          break;
        case 153: // RadioProgrammedPreliminaryErrorCode
          preMessage = "Preliminary Radio Programmed ";
          break;
        case 154: // RadioProgrammedFinalErrorCode
          preMessage = "Final Radio Programmed ";
          break;
        case 156: // RadioProgrammedPeriodicErrorCode
          preMessage = "Periodic Radio Programmed ";
          break;
        case 155: // RoutineFunctionalTestErrorCode
          preMessage = "Routine Functional Test ";
          break;
      }
      return String.Format("{0}Error Code<br/>Error code data: {1}<br/>{2}", preMessage, errorCode_SequenceNumber,
        errorCodeFormatted);

    }

    /// <summary>
    /// Replaces tokens in the form {paramN@kind}, case-insensitive, plus {paragraph}, using the
    /// supplied parameters. If any token has no entry, such as one for a null parameter, the whole
    /// summary comes back unexpanded. No partial replacement is done.
    /// </summary>
    public static string ParseEventSummary(string summary,
      uint? eventItemParam1,
      uint? eventItemParam2,
      uint? eventItemParam3,
      int componentType,
      string paragraph)
    {
      var lookup = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      lookup.Add("paragraph", paragraph);

      if (eventItemParam1 != null)
      {
        AppendParams("param1@", eventItemParam1, componentType, lookup);
      }

      if (eventItemParam2 != null)
      {
        AppendParams("param2@", eventItemParam2, componentType, lookup);
      }

      if (eventItemParam3 != null)
      {
        AppendParams("param3@", eventItemParam3, componentType, lookup);
      }

      try
      {
        // The delegate throws KeyNotFoundException on the first unknown token, and that abandons
        // the whole replacement.
        return _replaceSummaryRegex.Replace(summary, delegate (Match m) { return lookup[m.Groups[1].Value]; });
      }
      catch (KeyNotFoundException)
      {
        return summary;
      }
      catch
      {
        return summary;
      }
    }

    /// <summary>
    /// Adds every format of one parameter as a key in the form prefix + kind. Each key can be added
    /// only once, so calling this twice with the same prefix throws.
    /// </summary>
    private static void AppendParams(string prefix, uint? eventItemParam, int componentType, Dictionary<string, string> lookup)
    {
      lookup.Add(prefix + "replace", eventItemParam.ToString());
      lookup.Add(prefix + "hex", EventToHex(eventItemParam));
      lookup.Add(prefix + "datetime", EventToDateTime(eventItemParam));
      lookup.Add(prefix + "fixedpoint1", EventToFixedPoint(eventItemParam, 10));
      lookup.Add(prefix + "fixedpoint2", EventToFixedPoint(eventItemParam, 100));
      lookup.Add(prefix + "fixedpoint3", EventToFixedPoint(eventItemParam, 1000));
      lookup.Add(prefix + "fixedpoint7", EventToFixedPoint(eventItemParam, 10000000));
      // Reinterprets the raw bits as signed. For example 0xFFFFFFF6 with a precision of 10 gives
      // -1.
      lookup.Add(prefix + "fixedpointsigned1", EventToSignedFixedPoint((int)eventItemParam.Value, 10));
      lookup.Add(prefix + "fixedpointsigned2", EventToSignedFixedPoint((int)eventItemParam.Value, 100));
      lookup.Add(prefix + "fixedpointsigned3", EventToSignedFixedPoint((int)eventItemParam.Value, 1000));
      lookup.Add(prefix + "fixedpointsigned7", EventToSignedFixedPoint((int)eventItemParam.Value, 10000000));
      lookup.Add(prefix + "datatypet_enum", strings.CID("DataTypeT", (int)eventItemParam.Value).Printable);
      lookup.Add(prefix + "diagtypet", strings.CID("DiagTypeT", (int)eventItemParam.Value).Printable);
      lookup.Add(prefix + "errorcodet", strings.CID("ErrorCodeT", (int)eventItemParam.Value).Printable);
      lookup.Add(prefix + "firmware", strings.LookupFirmwareString(componentType, (int)eventItemParam.Value));
    }

    /// <summary>
    /// Unix seconds, counted in UTC. A null parameter is caught and gives an empty string.
    /// </summary>
    public static string EventToDateTime(uint? eventItemParam)
    {
      try
      {
        DateTime time = new DateTime(1970, 1, 1);
        time = time.AddSeconds(eventItemParam.Value);
        return time.ToString("d MMM, yyyy h:mm:ss tt");
      }
      catch { return String.Empty; }
    }

    public static string EventToSignedFixedPoint(int param, int precision)
    {
      try
      {
        decimal result = (decimal)param / precision;
        return result.ToString();
      }
      catch { return String.Empty; }
    }

    public static string EventToFixedPoint(uint? eventItemParam, int precision)
    {
      try
      {
        // For example 12345 with a precision of 100 gives "123.45". The current culture decides
        // the decimal separator.
        decimal result = (decimal)eventItemParam.Value / precision;
        return result.ToString();
      }
      catch { return String.Empty; }
    }

    public static string EventToHex(uint? eventItemParam)
    {
      if (eventItemParam != null)
        return ((int)eventItemParam).ToString("X");

      return String.Empty;
    }

    /// <summary>
    /// Returns text only for Fault. The value is truncated to 16 bits, so 0x0001001E looks up
    /// code 30. The number is appended even when there is no printable name, which gives "(30)".
    /// </summary>
    public static string LookupErrorCodeText(EventClass eventClass, uint? eventItemParam1, bool includeErrorNum = true)
    {
      if (eventClass == EventClass.Fault)
      {
        string result = string.Empty;
        if (eventItemParam1.HasValue)
        {
          result = strings.CID("ErrorCodeT", (ushort)eventItemParam1.Value).Printable;
          if (includeErrorNum)
          {
            if (result != string.Empty) result += ": ";
            result += "(" + ((ushort)eventItemParam1.Value).ToString() + ")";
          }
        }
        return result;
      }
      return string.Empty;
    }

    public static string LookupErrorCodeSummaryText(EventClass eventClass, uint? eventItemParam1)
    {
      if (eventClass == EventClass.Fault && eventItemParam1.HasValue)
      {
        return strings.CID("ErrorCodeT", (ushort)eventItemParam1.Value).Summary;
      }
      return string.Empty;
    }

    public static string GetClassText(EventClass eventClass)
    {
      switch (eventClass)
      {
        case EventClass.Fault: return "Fault Class";
        case EventClass.Action: return "Action Class";
        case EventClass.Info: return "Info Class";
        default: return string.Empty;
      }
    }

  }

}

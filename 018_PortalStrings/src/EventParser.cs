/*
 * Turns event records (a class byte, a 16-bit code and up to three 32-bit parameters) into display
 * text by looking up entries in the shared StringsManager. Class 0, 1 and 2 map to the fault,
 * action and info datatype names, and other class values give "???" from the text and summary
 * lookups. LookupSummaryText first asks LookupInterpretationMethod which SummaryInterpret mode the
 * entry's Function field selects. InterpretSummary then returns stored summary text, fills
 * placeholders in a template through ParseEventSummary and AppendParams, or builds text in code
 * for specific codes through GetCustomInterpretation. The EventTo helpers turn one raw parameter
 * into decimal, hex or date text and return an empty string when conversion fails.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PortalStrings
{
    /// <summary>
    /// Parse Faults, Actions, Alarms, Info attributes
    /// </summary>
    public static partial class EventParser
    
    {
        /// <summary>
        /// Class numbers as carried in an event's class byte; they equal the EventClass enum
        /// values, which lets InterpretSummary cast the byte straight to EventClass.
        /// </summary>
        public const int FAULT_CLASS = 0;
        public const int ACTION_CLASS = 1;
        public const int INFO_CLASS = 2;

        /// <summary>
        /// Datatype names passed to StringsManager.CID as the table to search; the class constants
        /// above choose among the first three.
        /// </summary>
        public const string FAULT_DATATYPE   = "FaultEventIdT";
        public const string ACTION_DATATYPE  = "ActionEventIdT";
        public const string INFO_DATATYPE    = "InfoEventIdT";
        public const string ERRORCODE_DATATYPE = "ErrorCodeT";
        public const string RESETCODE_DATATYPE = "ResetCode";
        
        /// <summary>
        /// Matches placeholders of the form ":{Name.Kind}" or ":{Name.Kind:fallback}". Group 1 is
        /// the dictionary key and may contain any number of dots, so keys such as "_N",
        /// "Param1.s2dot1.sgnd" or "Param1.O.UINT" match as a whole.
        /// </summary>
        private static readonly Regex paramRegex = new Regex(@":\{(\w*(?:\.\w*)*):?(\w*)?\}", RegexOptions.Compiled);
        /// <summary>
        /// String store taken once, when the type is initialised, and shared by every lookup in
        /// this class.
        /// </summary>
        private static StringsManager strings = StringsManager.GetInstance();

        /// <summary>
        /// Lookup the text for the particular class and code
        /// </summary>
        /// <param name="eventItemClass">class of code 0..15</param>
        /// <param name="eventItemCode">16-bit code for fault, action, or alarm</param>
        /// <returns></returns>
        public static string LookupCodeText(byte eventItemClass, UInt16 eventItemCode)
        {
            // Returns the Code field of the CID entry for the class's datatype; for class 3 and
            // above the store is not consulted.
            switch (eventItemClass)
            {
                case FAULT_CLASS:
                    return strings.CID(FAULT_DATATYPE,eventItemCode).Code;

                case ACTION_CLASS:
                    return strings.CID(ACTION_DATATYPE, eventItemCode).Code;

                case INFO_CLASS:
                    return strings.CID(INFO_DATATYPE, eventItemCode).Code;

                default:
                    return "???";
            }
        }

        /// <summary>
        /// Lookup the printable code for the particular class and code
        /// </summary>
        /// <param name="eventItemClass">class of code 0..15</param>
        /// <param name="eventItemCode">16-bit code for fault, action, or alarm</param>
        /// <returns></returns>
        public static string LookupCodePrintable(byte eventItemClass, UInt16 eventItemCode)
        {
            // Same class-to-datatype mapping as LookupCodeText, but returns the Printable field.
            switch (eventItemClass)
            {
                case FAULT_CLASS:
                    return strings.CID(FAULT_DATATYPE, eventItemCode).Printable;

                case ACTION_CLASS:
                    return strings.CID(ACTION_DATATYPE, eventItemCode).Printable;

                case INFO_CLASS:
                    return strings.CID(INFO_DATATYPE, eventItemCode).Printable;

                default:
                    return "???";
            }
        }

        /// <summary>
        /// Unknown classes fall back to LITERAL, so callers always get a mode to dispatch on.
        /// </summary>
        public static SummaryInterpret LookupInterpretationMethod(byte eventItemClass, UInt16 eventItemCode)
        {
            switch (eventItemClass)
            {
                case FAULT_CLASS:
                    return LookupInterpretMethod(FAULT_DATATYPE, eventItemCode);
                
                case ACTION_CLASS:
                    return LookupInterpretMethod(ACTION_DATATYPE, eventItemCode);
                
                case INFO_CLASS:
                    return LookupInterpretMethod(INFO_DATATYPE, eventItemCode);
                
                default:
                    return SummaryInterpret.LITERAL;
            }
        }

        private static SummaryInterpret LookupInterpretMethod(string DATATYPE, UInt16 eventItemCode)
        {
            try
            {
                var val = strings.CID(DATATYPE, eventItemCode);
                // An entry with an empty Code is treated as absent and read literally. Otherwise
                // Function is converted to an int and cast; a number not named in
                // SummaryInterpret, e.g. 5, still passes through and makes InterpretSummary return
                // an empty string.
                if (val.Code == String.Empty)
                {
                    return SummaryInterpret.LITERAL;
                }
                else
                {
                    return (SummaryInterpret)Convert.ToInt32(val.Function);
                }
            }
            catch
            {
                // Any failure in the lookup or in converting Function, such as non-numeric text,
                // also falls back to LITERAL.
                return SummaryInterpret.LITERAL;
            }
        }

        /// <summary>
        /// Builds the short description from the CID Code text for the class's datatype, or
        /// "CID=&lt;code&gt;" when that text is empty, e.g. "CID=42" for code 42 with no entry.
        /// </summary>
        public static string LookupDescriptionText(byte eventItemClass, UInt16 eventItemCode, UInt32? eventItemParam1, UInt32? eventItemParam2, UInt32? eventItemParam3, int componentType, string paragraph = "<br/><br/>")
        {
            var summaryText = string.Empty;
            SummaryInterpret summaryInterpret = LookupInterpretationMethod(eventItemClass, eventItemCode);

            string DATATYPE = string.Empty;
            switch (eventItemClass)
            {
                case FAULT_CLASS:
                    DATATYPE = FAULT_DATATYPE;
                    break;

                case ACTION_CLASS:
                    DATATYPE = ACTION_DATATYPE;
                    break;

                case INFO_CLASS:
                    DATATYPE = INFO_DATATYPE;
                    break;

                // An unknown class keeps "???" because the lookup below is skipped when no
                // datatype was chosen.
                default:
                    DATATYPE = string.Empty;
                    summaryText = "???";
                    break;
            }
            if (!string.IsNullOrEmpty(DATATYPE))
            {
                if (string.IsNullOrEmpty(strings.CID(DATATYPE, eventItemCode).Code))
                {
                    summaryText = string.Format("CID={0}", eventItemCode);   // default
                }
                else
                {
                    summaryText = strings.CID(DATATYPE, eventItemCode).Code;
                }

            }
            return summaryText;
        }
   
        public static string LookupAlertDescriptionText(byte eventItemClass, UInt16 eventItemCode, int componentType)
        {
            // Alert variant: no parameters and a newline as the paragraph separator, forwarded to
            // LookupDescriptionText.
            return LookupDescriptionText(eventItemClass, eventItemCode, null, null, null, componentType, "\n");
        }

        /// <summary>
        /// Entry point for summary text: the interpretation mode is resolved first, then the class
        /// picks the datatype name handed to InterpretSummary together with all three parameters.
        /// </summary>
        public static string LookupSummaryText(byte eventItemClass, UInt16 eventItemCode, UInt32? eventItemParam1, UInt32? eventItemParam2, UInt32? eventItemParam3, int componentType, string paragraph = "<br/><br/>", bool convertLiteral = true)
        {
            string summaryText;

            SummaryInterpret summaryInterpret = LookupInterpretationMethod(eventItemClass, eventItemCode);

            switch (eventItemClass)
            {
                case FAULT_CLASS:
                    summaryText = InterpretSummary(summaryInterpret, eventItemClass,
                        FAULT_DATATYPE, eventItemCode, eventItemParam1, eventItemParam2, eventItemParam3, componentType, paragraph, convertLiteral);
                    break;

                case ACTION_CLASS:
                    summaryText = InterpretSummary(summaryInterpret, eventItemClass,
                        ACTION_DATATYPE, eventItemCode, eventItemParam1, eventItemParam2, eventItemParam3, componentType, paragraph, convertLiteral);
                    break;

                case INFO_CLASS:
                    summaryText = InterpretSummary(summaryInterpret, eventItemClass,
                        INFO_DATATYPE, eventItemCode, eventItemParam1, eventItemParam2, eventItemParam3, componentType, paragraph, convertLiteral);
                    break;

                default:
                    summaryText = "???";
                    break;
            }
            return summaryText;
        }

        /// <summary>
        /// Dispatches on the mode; a mode value other than the three named ones leaves the result
        /// empty.
        /// </summary>
        public static string InterpretSummary(SummaryInterpret interpreter, byte eventItemClass,
            string DATATYPE, UInt16 eventItemCode, UInt32? eventItemParam1, UInt32? eventItemParam2, UInt32? eventItemParam3, int componentType,
            string paragraph, bool convertLiteral = true)
        {
            string summaryText = string.Empty;
            switch (interpreter)
            {
                case SummaryInterpret.LITERAL:
                    // Only the low 16 bits of Param1 are passed as the definition index, e.g.
                    // 0x00010005 becomes 5; a null Param1 passes null.
                    string param1Str = strings.GetEventErrorDefinition((EventClass)eventItemClass, eventItemCode, (eventItemParam1 != null) ? (int?)((ushort)eventItemParam1) : (int?)null);
                    var dataNow = strings.CID(DATATYPE, eventItemCode);
                    // A non-empty definition replaces the stored Summary; otherwise the CID
                    // entry's own Summary is returned.
                    if (param1Str != string.Empty)
                    {
                        // This writes Summary on the object CID returned. Whether that change
                        // carries over to later lookups depends on whether CID hands out a
                        // shared instance.
                        dataNow.Summary = param1Str;
                    }

                    summaryText = dataNow.Summary;
                    break;

                    
                case SummaryInterpret.PARSE:
                    // The template comes from the event error definition when there is one,
                    // otherwise from the CID Summary.
                    string summaryTemplate = strings.GetEventErrorDefinition((EventClass)eventItemClass, eventItemCode, (eventItemParam1 != null) ? (int?)((ushort)eventItemParam1) : (int?)null);
                    if (string.IsNullOrEmpty(summaryTemplate))
                    {
                        summaryTemplate = strings.CID(DATATYPE, eventItemCode).Summary;
                    }

                    // paragraph becomes the value of the _N placeholder inside the template.
                    summaryText = EventParser.ParseEventSummary(summaryTemplate, eventItemParam1, eventItemParam2, eventItemParam3, componentType, paragraph);
                    break;

                case SummaryInterpret.CUSTOMCODE:
                    // Mode 99 hands off to hand-written formatting keyed on class and code.
                    summaryText = GetCustomInterpretation(eventItemCode, eventItemClass, DATATYPE, eventItemParam1, eventItemParam2, eventItemParam3);
                    break;
            }
            return summaryText;
        }

        /// <summary>
        /// Fault codes, and any action or info code not listed below, return an empty string.
        /// </summary>
        public static string GetCustomInterpretation(UInt16 eventItemCode, byte eventItemClass, string DATATYPE,
            UInt32? eventItemParam1, UInt32? eventItemParam2, UInt32? eventItemParam3)
        {
            string summaryText = string.Empty;
            switch (eventItemClass)
            {
                case FAULT_CLASS:
                    summaryText = string.Empty;
                    break;
                    
                case ACTION_CLASS:
                    {
                        switch(eventItemCode)
                        {
                            case 51: //ship logs request
                                // Param1 selects an entry in a CID table whose name comes from
                                // StringLoader; its Printable text is followed by " Data".
                                uint id = ((uint)eventItemParam1);
                                summaryText = string.Format("{0} Data", strings.CID(StringLoader.LoadString(-1548161822), (int)id).Printable);
                                break;

                            case 57: //sffc STARTSTOP
                            case 58: //sffc MEASURE
                                // Param1 and Param2 are seconds after 1970-01-01 marking the cycle
                                // start and end.
                                DateTime measureBegin = new System.DateTime(1970, 1, 1).AddSeconds(eventItemParam1.Value);
                                DateTime measureEnd = new System.DateTime(1970, 1, 1).AddSeconds(eventItemParam2.Value);
                                // The "Data Analyzed: " label appears only when end is after
                                // start; the number printed after it is end minus start, e.g. 1000
                                // and 1060 give 60.
                                string PrintMeasCycleTime = (eventItemParam2 > eventItemParam1) ? "Data Analyzed: " : string.Empty;
                                uint? measQty = eventItemParam2 - eventItemParam1;

                                summaryText = string.Format("Measure Cycle Time: {0:d} to {1:d} - {2}{3}",
                                    measureBegin.ToString(StringLoader.LoadString(-1548161883)),
                                    measureEnd.ToString(StringLoader.LoadString(-1548161883)),
                                    PrintMeasCycleTime, ((int)measQty.Value).ToString());
                                break;

                            case 101:
                                // Param1 packs three fields in bits 31-16, 15-8 and 7-0; for
                                // 0x00120304 that gives 18, 3 and 4. The low byte is shown as the
                                // Printable text of a CID entry, and Param2 is appended as is.
                                uint highWord = (eventItemParam1.Value & 0xffff0000) >> 16;
                                uint midByte = (eventItemParam1.Value & 0x0000ff00) >> 8;
                                uint lowByte = eventItemParam1.Value & 0x000000ff;
                                summaryText = string.Concat(
                                    StringLoader.LoadString(-1548161725), highWord,
                                    StringLoader.LoadString(-1548161676), midByte,
                                    StringLoader.LoadString(-1548161690), strings.CID(StringLoader.LoadString(-1548161778), (int)lowByte).Printable,
                                    StringLoader.LoadString(-1548161739), eventItemParam2);
                                break;

                            case 102:
                                summaryText = string.Format(StringLoader.LoadString(-1548161573), eventItemParam2);
                                break;

                            case 241:
                                // A Param2 of zero selects the first format, which shows Param1;
                                // any other Param2, including null, selects the second format
                                // showing Param2.
                                summaryText = (eventItemParam2 == 0)
                                    ? string.Format(StringLoader.LoadString(-1548161567), eventItemParam1)
                                    : string.Format(StringLoader.LoadString(-1548161600), eventItemParam2);
                                break;

                            default:
                                break;

                        }
                    }
                    break;

                case INFO_CLASS:
                    {
                        switch (eventItemCode)
                        {
                            case 126: //bangBang INFO
                                // Param2 and Param3 each pack a 24-bit setpoint in hundredths in
                                // the low bits and an 8-bit target in the top byte; for 0x05002710
                                // the setpoint reads 100 and the target 5.
                                summaryText = "Done";
                                summaryText += string.Format(":{0:d}", eventItemParam1);
                                summaryText += string.Format(" Start Setpoint {0}", EventToFixedPoint(eventItemParam2.Value & 0x00ffffff, 100));
                                summaryText += string.Format(" Target {0:d}", ((eventItemParam2.Value & 0xff000000) >> 24));
                                summaryText += string.Format(" Stop Setpoint {0}", EventToFixedPoint(eventItemParam3.Value & 0x00ffffff, 100));
                                summaryText += string.Format(" Target {0:d}", ((eventItemParam3.Value & 0xff000000) >> 24));
                                break;

                            // All five codes share one parameter layout; the code is cast to
                            // ParamKind so AcfInfo can pick the label.
                            case 152:   //acfInputErrLatch
                            case 153:   //ACF_OUTTMP_FAULT
                            case 154:   //ACF_PRESS_FAULT
                            case 155:   //ACF_HEADER_MISSING
                            case 156:   //ACF_OUTTMP_MISSING - probe might be bad
                                //16 bits error, 16 but state - if we have it
                                summaryText = AcfInfo(eventItemParam1, (ParamKind)eventItemCode);
                                break;
                         }
                        break;
                    }
            }
            return summaryText;
        }

        private static string AcfInfo(UInt32? eventItemParam1, ParamKind infoCode)
        {
            if (!eventItemParam1.HasValue)
            {
                return string.Empty;
            }
            // Returns an empty string when Param1 is null. The high 16 bits are the state number
            // and the low 16 the error code, e.g. 0x00030007 gives state 3 and error 7.
            uint acfState =  (eventItemParam1.Value & 4294901760) >> 16;
            uint acfError = eventItemParam1.Value & 65535;

            // Class 0 is passed because the error-code lookups only answer for the fault class;
            // the text form includes the error number.
            string acfStateDesc = EventParser.LookupErrorCodeSummaryText(0, acfError);
            string acfStateTxt = EventParser.LookupErrorCodeText(0 , acfError, true);
            String errInfo =  string.Format("<br /><strong>State: {0}</strong>{1}", acfStateTxt, acfStateDesc);
                

            string typeDesc = string.Empty;
            // The label depends on the code; a kind not listed leaves it empty.
            switch(infoCode)
            {
                case ParamKind.ACF_INPUT_ERR_LATCH:
                    typeDesc = "State@Fault";
                    break;
                
                case ParamKind.ACF_OUTTMP_FAULT:
                    typeDesc = StringLoader.LoadString(-1548161086);
                    break;

                case ParamKind.ACF_PRESS_FAULT:    
                    typeDesc = StringLoader.LoadString(-1548161125);
                    break;

                case ParamKind.ACF_OUTTMP_MISSING:
                    typeDesc = "State@Failure"; 
                    break;

                case ParamKind.ACF_HEADER_MISSING:
                    typeDesc = StringLoader.LoadString(-1548162989);
                    break;
            }

            // Result is label, state number, then the HTML error block, e.g. "State@Fault: 3 <br
            // /><strong>State: ...".
            return String.Format("{0}: {1} {2}", typeDesc, acfState, errInfo);
        }

        /// <summary>
        ///     Replace the parameter placeholders of an event summary with the values decoded from the event parameters.
        ///     
        ///     "Duration Time = :{Param1.UINT} seconds."                                   --> "Duration Time = 1212568 seconds."
        ///                                                                                     EventParam1 = 1212568
        /// </summary>
        public static string ParseEventSummary (string summary, UInt32? eventItemParam1, UInt32? eventItemParam2, UInt32? eventItemParam3, int componentType, string paragraph)
        {
            // Keys compare case-insensitively, so ":{param1.uint}" resolves like ":{Param1.UINT}".
            Dictionary<string, string> paramValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // new line character(s) for every line after the first in an alert message.  _N
            paramValues.Add("_N", paragraph);

            // Keys for a parameter exist only when it is non-null; a template naming a missing key
            // makes the indexer throw and is handled below.
            if (eventItemParam1 != null)
                AppendParams("Param1", eventItemParam1, componentType, paramValues);

            if (eventItemParam2 != null)
                AppendParams("Param2", eventItemParam2, componentType, paramValues);

            if (eventItemParam3 != null)
                AppendParams("Param3", eventItemParam3, componentType, paramValues);

            try
            {
                // Each match is replaced on its own; text outside placeholders is copied
                // unchanged.
                var result = paramRegex.Replace(summary, delegate (Match m)
                {
                    string p = m.Groups[1].Value;
                    // Group 2 is the text after a second colon inside the braces; it is used only
                    // when the stored value is null, as the LookupFirmwareString or CID result
                    // may be.
                    return paramValues[p] == null ? m.Groups[2].Value : paramValues[p];
                });

                return result;
            }
            catch(KeyNotFoundException)
            {
                // One unknown placeholder aborts the whole replacement, so the template comes back
                // unfilled rather than partly filled.
                return summary;
            }
            catch
            {
                // Other failures, such as a null summary, also return the input as given.
                return summary;
            }
        }

        /// <summary>
        /// Adds one entry per supported format for the given parameter name, each computed up front
        /// whether or not the template uses it. Add throws on a repeated key, so each parameter
        /// name can be added once per dictionary.
        /// </summary>
        private static void AppendParams(string paramName, UInt32? eventItemParam, int componentType, Dictionary<string, string> paramValues)
        {
            paramValues.Add(paramName + ".UINT", eventItemParam.ToString());
            paramValues.Add(paramName + ".HEX", EventToHex(eventItemParam));
            paramValues.Add(paramName + ".TIMDAT24", EventToDateTime(eventItemParam));
            // Unsigned fixed-point views divide by the precision, e.g. 1234 with precision 100
            // gives "12.34".
            paramValues.Add(paramName + ".s2dot1", EventToFixedPoint(eventItemParam, 10));
            paramValues.Add(paramName + ".s2dot2", EventToFixedPoint(eventItemParam, 100));
            paramValues.Add(paramName + ".s2dot3", EventToFixedPoint(eventItemParam, 1000));
            paramValues.Add(paramName + ".s2dot7", EventToFixedPoint(eventItemParam, 10000000));
            // Signed views reinterpret the 32 bits as an int first, so 0xFFFFFFF6 becomes -10 and
            // with precision 10 reads "-1".
            paramValues.Add(paramName + ".s2dot1.sgnd", EventToSignedFixedPoint((int)eventItemParam.Value, 10));
            paramValues.Add(paramName + ".s2dot2.sgnd", EventToSignedFixedPoint((int)eventItemParam.Value, 100));
            paramValues.Add(paramName + ".s2dot3.sgnd", EventToSignedFixedPoint((int)eventItemParam.Value, 1000));
            paramValues.Add(paramName + ".s2dot7.sgnd", EventToSignedFixedPoint((int)eventItemParam.Value, 10000000));
            
            // get string literals from cidT entries
            paramValues.Add(paramName + ".O.UINT", strings.CID(StringLoader.LoadString(-1548161778), (int)eventItemParam).Printable);
            // The same parameter is also used as an index into CID tables, giving their Printable
            // text; the cast to int wraps values above int.MaxValue.
            paramValues.Add(paramName + ".O.CompPowerModeT", strings.CID(StringLoader.LoadString(-1548161822), (int)eventItemParam).Printable);
            paramValues.Add(paramName + ".O.CompModeT", strings.CID("O.CompModeT", (int)eventItemParam).Printable);

            // get string literals from firmware string files
            paramValues.Add(paramName + ".O.FwStr", strings.LookupFirmwareString(componentType, (int)eventItemParam));
        }
        
        /// <summary>
        /// Reads the value as seconds after 1970-01-01 and formats it with a pattern from
        /// StringLoader; a null value throws inside the try and yields an empty string.
        /// </summary>
        public static string EventToDateTime(UInt32? eventItemParam)
        {
            string dateText;
            try
            {
                dateText = (new System.DateTime(1970, 1, 1).AddSeconds(eventItemParam.Value).ToString(StringLoader.LoadString(-1548161883)));
            }
            catch
            {
                dateText = string.Empty;
            }

            return dateText;
        }

        /// <summary>
        /// Decimal division keeps exact decimal digits, e.g. -25 with precision 10 gives "-2.5"; a
        /// zero precision throws and gives an empty string.
        /// </summary>
        public static string EventToSignedFixedPoint(int param, int precision)
        {
            string fixedPointText;
            try
            {
                fixedPointText = (param/((decimal)precision)).ToString();
            }
            catch
            {
                fixedPointText = string.Empty;
            }

            return fixedPointText;
        }

        /// <summary>
        /// Unsigned counterpart of EventToSignedFixedPoint; a null value throws on Value and gives
        /// an empty string.
        /// </summary>
        public static string EventToFixedPoint(UInt32? eventItemParam, int precision)
        {
            string fixedPointText;
            try
            {
                fixedPointText = ((decimal)eventItemParam.Value / precision).ToString();
            }
            catch
            {
                fixedPointText = string.Empty;
            }

            return fixedPointText;
        }

        /// <summary>
        /// Eight uppercase hex digits of the 32-bit pattern, e.g. 255 gives "000000FF"; null gives
        /// an empty string.
        /// </summary>
        public static string EventToHex(UInt32? eventItemParam)
        {
            if (eventItemParam != null)
                return ((int)eventItemParam).ToString("X08");
            else
                return string.Empty;
        }

        /// <summary>
        /// Only the fault class produces text. The low 16 bits of Param1 select the ErrorCodeT
        /// entry; when includeErrorNum is set the error number is appended, preceded by ", " only
        /// if the Printable text was non-empty.
        /// </summary>
        public static string LookupErrorCodeText(byte eventItemClass, UInt32? eventItemParam1, bool includeErrorNum = true)
        {
            string text;

            switch (eventItemClass)
            {
                case FAULT_CLASS:
                    text = string.Empty;
                    if (eventItemParam1 != null)
                    {
                        text = strings.CID(EventParser.ERRORCODE_DATATYPE, (UInt16)eventItemParam1).Printable;
                        if(includeErrorNum)
                        {
                            if(text != string.Empty) 
                            {
                                text += ", ";
                            }
                            text += "Error Code: " + ((UInt16)eventItemParam1).ToString() + ")";
                        }
                    }
                    break;

                default:
                    text = string.Empty;
                    break;
            }

            return text;
        }

        /// <summary>
        /// Fault-class counterpart that returns the entry's Summary field instead of Printable;
        /// other classes and a null parameter give an empty string.
        /// </summary>
        public static string LookupErrorCodeSummaryText(byte eventItemClass, UInt32? eventItemParam1)
        {
            string text;

            switch (eventItemClass)
            {
                case FAULT_CLASS:
                    text = string.Empty;
                    if (eventItemParam1 != null)
                    {
                        text = strings.CID(EventParser.ERRORCODE_DATATYPE, (UInt16)eventItemParam1).Summary;
                    }
                    break;

                default:
                    text = string.Empty;
                    break;
            }

            return text;
        }

        /// <summary>
        /// Class names for display; unknown classes give an empty string rather than "???".
        /// </summary>
        public static string GetClassText(byte eventItemClass)
        {
            switch (eventItemClass)
            {
                case FAULT_CLASS:
                    return "Fault";

                case ACTION_CLASS:
                    return "Action";

                case INFO_CLASS:
                    return "Info";

                default:
                    return string.Empty;
            }
        }

        #region "definitions"

        /// <summary>
        /// Actual datatype that EventItemClass definition refers to; 
        /// </summary>
        public enum DataTypeEnum
        {
            FaultEvent = 1,
            ActionEvent = 2,
            InfoEvent = 3,
            ErrorCode = 4
        }

        /// <summary>
        /// Within DataTypeEnum.FaultEvent
        /// </summary>
        public enum EventClass
        {
        /// <summary>
        /// Values match FAULT_CLASS, ACTION_CLASS and INFO_CLASS, so a class byte can be cast to
        /// this enum directly.
        /// </summary>
        Fault = 0,      // FaultEvenIdT
        Action = 1,     // ActionEvenIdT
        Info = 2        // InfoEvenIdT
        }

        public enum  SummaryInterpret
        {
          /// <summary>
          /// Values are what an entry's Function field converts to in LookupInterpretMethod: 0
          /// returns stored text, 1 fills placeholders, 99 runs GetCustomInterpretation.
          /// </summary>
          LITERAL = 0,
          PARSE = 1,
          CUSTOMCODE = 99
        }
        #endregion
    }
}

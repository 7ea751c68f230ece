/*
 * Builds a display record for a logger event from one of three event sources. It copies the time,
 * class, code and up to three parameters, then derives an error code and looks up the code,
 * summary and description texts. Each constructor must set the raw fields before calling
 * SetProperties, because that method reads Class, Code, ErrorCode and Param1 to fill the text
 * fields.
 */
using System;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class EventItemDetail
    {
        public ushort ParentOrder { get; set; }
        public DateTime TimeStamp { get; set; }
        public byte Class { get; set; }
        public ushort Code { get; set; }
        public string EventName { get; set; }
        public uint? ErrorCode { get; set; }
        public uint? Param1 { get; set; }
        public uint? Param2 { get; set; }
        public uint? Param3 { get; set; }
        public string SummaryText { get; set; }
        public string ErrorCodeSummaryText { get; set; }
        public string CodeText { get; set; }
        public string Error { get; set; }

        public string HelpText { get; set; }

        public EventItemDetail(Belmeto.Logger.Parser.SymphoniePro.EventItem eventItem, double timezone = 0)
        {
            // timezone is in hours and may be fractional or negative; the default 0 leaves the
            // timestamp unchanged.
            TimeStamp = eventItem.TimeStamp.AddHours(timezone);
            Class = (byte)eventItem.EventClass;
            Code = eventItem.EventCode;
            // Parameters must hold at least three entries, since indexes 0 to 2 are read.
            Param1 = eventItem.Parameters[0];
            // When the item has no error code but a non-zero first parameter, the code is taken
            // from the upper 16 bits of that parameter: Param1 0x00050003 gives ErrorCode 5. A
            // non-zero result here is kept by SetProperties.
            if ((eventItem.ErrorCode == 0) && (Param1 > 0))
            {
                ErrorCode = Param1 >> 16;
            }
            else
            {
                ErrorCode = (uint)eventItem.ErrorCode;
            }
            Param2 = eventItem.Parameters[1];
            Param3 = eventItem.Parameters[2];
            SetProperties();
        }

        public EventItemDetail(Belmeto.Logger.Repository.SymphoniePro.Types.EventItem eventItem, double timezone = 0)
        {
            TimeStamp = eventItem.TimeStamp.AddHours(timezone);
            Class = (byte)eventItem.Class;
            Code = (ushort)eventItem.Code;
            // These sources set no error code, so ErrorCode stays null here and SetProperties
            // derives it from Param1 for class 0 events.
            Param1 = (uint?)eventItem.Param1;
            Param2 = (uint?)eventItem.Param2;
            Param3 = (uint?)eventItem.Param3;
            SetProperties();
        }

        public EventItemDetail(Belmeto.LoggerApp.SymPro.Models.Timeline.Event eventItem, double timezone = 0)
        {
            TimeStamp = eventItem.TimeStamp.AddHours(timezone);
            Class = (byte)eventItem.Class;
            Code = (ushort)eventItem.Code;
            Param1 = (uint?)eventItem.Param1;
            Param2 = (uint?)eventItem.Param2;
            Param3 = (uint?)eventItem.Param3;
            SetProperties();
        }

        private void SetProperties()
        {
            //ErrorCode needs to be correctly set for those events with an error code property
            if (Param1 != null && (ErrorCode == null || ErrorCode == 0))
            {
                if (Class == 0)
                {
                    //to ascertain when an Event has a signed error code, can be as small as a value of 1
                    if (Param1 < 65535)
                    {
                        ErrorCode = Param1;
                    }

                    // On a little-endian host this keeps the low 16 bits as a signed value. For
                    // example, low bits 0xFFFE read as -2, which converts to uint in an unchecked
                    // context as 0xFFFFFFFE.
                    var param1 = BitConverter.GetBytes((uint)Param1);
                    ErrorCode = (uint)BitConverter.ToInt16(param1, 0);
                }
            }
            if (ErrorCode != null && ErrorCode > 0 && Class == 0)
            {
                // Formatted through int as upper-case hex with no padding, so an ErrorCode of 5
                // gives 0x5.
                Error = "0x" + ((int)ErrorCode).ToString("X");
            }
            CodeText = PortalStrings.EventParser.LookupCodeText((Belmeto.SymProCommon.Enums.EventClass)Class, Code);
            SummaryText = PortalStrings.EventParser.LookupSummaryText((Belmeto.SymProCommon.Enums.EventClass)Class, Code, Param1, Param2, Param3, 12, " ", true);
            EventName = PortalStrings.EventParser.LookupDescriptionText((Belmeto.SymProCommon.Enums.EventClass)Class, Code, Param1, Param2, Param3, 12, "<br/><br/>");
            HelpText = SummaryText;
        }
    }   
}

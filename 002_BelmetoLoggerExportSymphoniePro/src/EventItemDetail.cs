/*
 * Turns a logger event, given as raw fields, a parser event item or a repository event item, into
 * display details. These are the timestamp shifted by a time-zone offset in hours, a derived error
 * code and its hex text, and texts looked up through EventParser. Each constructor sets the raw
 * fields first and calls SetProperties last, since SetProperties reads them.
 */
using System;
using static Belmeto.SymProCommon.Enums;
using Belmeto.PortalStrings;
using Belmeto.Logger.Parser.SymphoniePro;

namespace Belmeto.Logger.Export.SymphoniePro
{
    public class EventItemDetail
    {
        public EventItemDetail(DateTime timeStamp, EventClass eventClass, ushort code, uint? param1, uint? param2, uint? param3)
        {
            TimeStamp = timeStamp;
            Class = eventClass;
            Code = code;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
            SetProperties();
        }

        public EventItemDetail(EventItem eventItem, double timezone = 0)
        {
            TimeStamp = eventItem.TimeStamp.AddHours(timezone);
            Class = eventItem.EventClass;
            Code = eventItem.EventCode;
            // Parameters must hold at least three entries. When the item has no error code and
            // Param1 is positive, the upper 16 bits of Param1 are used: Param1 = 0x00020003 gives
            // 2.
            Param1 = eventItem.Parameters[0];
            if (eventItem.ErrorCode == 0 && Param1 > 0)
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

        public EventItemDetail(Repository.SymphoniePro.Types.EventItem eventItem, double timezone = 0)
        {
            TimeStamp = eventItem.TimeStamp.AddHours(timezone);
            Class = eventItem.Class;
            Code = (ushort)eventItem.Code;
            Param1 = (uint?)eventItem.Param1;
            Param2 = (uint?)eventItem.Param2;
            Param3 = (uint?)eventItem.Param3;
            SetProperties();
        }

        private void SetProperties()
        {
            // For persistent events still without an error code, the code is taken from the first
            // two bytes of Param1 read as an Int16, which are its low 16 bits on little-endian
            // hosts: 0x00020003 gives 3. A nonzero code set by the parser constructor is kept.
            if (Param1 != null && (ErrorCode == null || ErrorCode == 0) && Class == EventClass.Persistent)
            {
                if (Param1 < 65535)
                {
                    ErrorCode = Param1;
                }

                var bytes = BitConverter.GetBytes(Param1.Value);
                ErrorCode = (uint)BitConverter.ToInt16(bytes, 0);
            }

            if (ErrorCode != null && ErrorCode > 0 && Class == EventClass.Persistent)
            {
                // Only positive codes on persistent events get hex text, uppercase and unpadded:
                // 26 becomes 0x1A.
                Error = "0x" + ((int)ErrorCode).ToString("X");
            }

            CodeText = EventParser.LookupCodeText(Class, Code);
            // The summary lookup is given " " where the description lookup is given "<br/><br/>";
            // HelpText repeats the summary.
            SummaryText = EventParser.LookupSummaryText(Class, Code, Param1, Param2, Param3, ComponentTypes.SYMPHONIE_PRO, " ", true);
            EventName = EventParser.LookupDescriptionText(Class, Code, Param1, Param2, Param3, ComponentTypes.SYMPHONIE_PRO, "<br/><br/>");
            HelpText = SummaryText;
        }

        public ushort ParentOrder { get; set; }
        public DateTime TimeStamp { get; set; }
        public EventClass Class { get; set; }
        public ushort Code { get; set; }
        public string EventName { get; set; }
        public uint? ErrorCode { get; set; }
        public uint? Param1 { get; set; }
        public uint? Param2 { get; set; }
        public uint? Param3 { get; set; }
        public string SummaryText { get; set; }
        public string ErrorCodeSummaryText { get; set;  }
        public string CodeText { get; set; }
        public string Error { get; set; }
        public string HelpText { get; set; }
    }
}

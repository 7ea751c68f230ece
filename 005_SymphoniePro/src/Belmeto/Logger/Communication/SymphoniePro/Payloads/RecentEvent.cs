/*
 * Parses one event record: a 4-byte timestamp, a class byte at 4, a 2-byte event id at 5, then
 * text to the end of the array. It then names the class and the id for display. The class byte
 * decides which enum the id is cast to.
 */
using System;
using System.Text;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;


namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    public class RecentEvent
    {
        public DateTime TimeStamp;
        public byte Class;
        public UInt16 EventID;
        public string ClassText;
        public string EventIDText;
        public string Text;

        public RecentEvent(byte[] Bytes)
        {
            TimeStamp = Conversion.FourByteToDate(Bytes);

            Class = Bytes[4];
            EventID = Conversion.TwoByteToUShort(Bytes, 5);

            // A class above 2 leaves ClassText and EventIDText null, and ToString prints them as
            // empty. An id with no matching enum member prints as its number.
            if (Class == 0)
            {
                ClassText = "Script Log";
                EventIDText = ((ScriptLogEventId)EventID).ToString();
            }
            else if (Class == 1)
            {
                ClassText = "Observation Log";
                EventIDText = ((ObservationLogEventId)EventID).ToString();
            }
            else if (Class == 2)
            {
                ClassText = "Default Events";
                EventIDText = ((DefaultEvent)EventID).ToString();
            }
            
            // Text starts at byte 7, directly after the two id bytes.
            Text = Conversion.BytesNullToStr(Bytes, 7);
        }

        public override string ToString()
        {
            System.Text.StringBuilder StrBuild = new System.Text.StringBuilder();

            StrBuild.AppendLine("UtcTime:   " + TimeStamp.ToString("dd-MMM-yy HH:mm:ss.ff") + String.Format(" ({0})", TimeStamp.ToLocalTime().ToString("dd-MMM-yy HH:mm:ss.ff")) );
            StrBuild.AppendLine("LogType:   " + ClassText);
            StrBuild.AppendLine("EventId:   " + EventIDText);
            StrBuild.AppendLine("Text:      " + Text);

            return StrBuild.ToString();
        }
    }
}

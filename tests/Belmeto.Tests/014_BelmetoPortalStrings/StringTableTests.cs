using Belmeto.PortalStrings;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.PortalStrings
{
    public class StringTableTests
    {
        [Fact]
        public void EventTextsComeFromTheStringTableAndTheDefinitions()
        {
            Assert.Equal("clockSet", EventParser.LookupCodeText(EventClass.Action, 10));
            Assert.Equal("clockSet", EventParser.LookupDescriptionText(EventClass.Action, 10, null, null, null, 12));
            // The definitions file wins over the table's own summary.
            Assert.Equal("The logger clock was set from the connected computer.", EventParser.LookupSummaryText(EventClass.Action, 10, null, null, null, 12));
            Assert.Equal("A data package was written.", EventParser.LookupSummaryText(EventClass.Info, 1, null, null, null, 12));
            Assert.Equal("Unknown Datatype (999), or new Datatype", EventParser.LookupDescriptionText(EventClass.Action, 999, null, null, null, 12));
        }

        [Fact]
        public void FaultSummariesMatchTheErrorCodeAndFillTheirTokens()
        {
            Assert.Equal("The sensor did not answer in time.", EventParser.LookupSummaryText(EventClass.Fault, 1, 5, null, null, 12));
            Assert.Equal("A sensor reported a fault.", EventParser.LookupSummaryText(EventClass.Fault, 1, 7, null, null, 12));
            Assert.Equal("Timeout: (5)", EventParser.LookupErrorCodeText(EventClass.Fault, 0x00010005));
            // PARSE summaries fill {param1@fixedpoint2} and {paragraph}.
            Assert.Equal("Battery at " + 12.34m + " V. Check the supply.", EventParser.LookupSummaryText(EventClass.Fault, 2, 1234, null, null, 12, " "));
        }

        [Fact]
        public void CidLookupsAnswerKnownAndUnknownEntries()
        {
            var strings = StringsManager.GetInstance();

            Assert.Equal("SymPro Logger", strings.CID("ComponentTypeT", 12).Printable);
            Assert.Equal("GET_EQUIP_INFO", strings.CID("GPPISendCommandID", 465).Code);
            var unknown = strings.CID("ComponentTypeT", 99);
            Assert.Equal(string.Empty, unknown.Printable);
            Assert.Equal(0, unknown.Value);
            Assert.Equal(string.Empty, strings.CID("NoSuchTable", 1).Code);
            Assert.Equal(2, strings.CIDValueFromPrintable("iPackTypeT", "Ethernet iPack"));
            Assert.Equal("2.6.0 (extended analog)", strings.LookupFirmwareString(12, 20600));
            Assert.Equal("3.4.4", strings.LookupFirmwareString(12, 30404));
            Assert.Equal("Rev A", strings.Hardware(12, 1));
        }
    }
}

using Xunit;
using Events018 = global::PortalStrings.EventParser;
using Strings018 = global::PortalStrings.StringsManager;

namespace Belmeto.Tests.PortalStrings2
{
    public class PortalStringsTests
    {
        [Fact]
        public void EventTextsAndCidsComeFromTheEmbeddedTables()
        {
            Assert.Equal("clockSet", Events018.LookupCodeText(Events018.ACTION_CLASS, 10));
            Assert.Equal("The logger clock was set from the connected computer.", Events018.LookupSummaryText(Events018.ACTION_CLASS, 10, null, null, null, 12));
            // PARSE summaries fill :{Param1.s2dot2} from the first parameter.
            Assert.Equal("Battery at " + 12.34m + " V.", Events018.LookupSummaryText(Events018.FAULT_CLASS, 2, 1234, null, null, 12));
            Assert.Equal("LTE", Strings018.GetInstance().CID("CellModemNetwork", 1).Printable);
            Assert.Equal(string.Empty, Strings018.GetInstance().CID("CellModemNetwork", 9).Printable);
        }

        [Fact]
        public void SummaryPlaceholdersWithTwoDotsOrNoDotAreFilled()
        {
            // 0xFFFFFFF6 is -10 as a signed value, so s2dot1.sgnd gives -1; _N is the paragraph text.
            var text = Events018.ParseEventSummary("Offset :{Param1.s2dot1.sgnd} V.:{_N}Raw :{Param1.UINT}", 0xFFFFFFF6, null, null, 12, " / ");

            Assert.Equal("Offset " + (-1m) + " V. / Raw 4294967286", text);
        }
    }
}

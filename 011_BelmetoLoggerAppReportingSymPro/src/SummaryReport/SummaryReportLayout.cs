/*
 * Builds a landscape Letter-size Telerik report whose detail section holds one table of per-sensor
 * summary values. The constructor runs InitializeComponent first, then replaces the header texts
 * with localized strings. InitializeComponent creates every text box, arranges them into the
 * table's header groups and body cells, and attaches the style sheet. SetupHeaderCell and
 * SetupBodyCell give each header or body text box the shared look. The page footer and both of its
 * text boxes are created hidden.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Belmeto.SymProCommon.Resources;
using Telerik.Reporting;
using Telerik.Reporting.Drawing;
using System.Drawing;

namespace Belmeto.LoggerApp.Reporting.SymPro.SummaryReport
{
    /// <summary>
    /// Summary of variables
    /// </summary>
    public class SummaryReportLayout : Report
    {
        /// <summary>
        /// Header fill, table border, and body text and border color share this one gray.
        /// </summary>
        private static readonly Color ThemeGray = Color.FromArgb(90, 92, 102);

        private DetailSection detail;
        private TextBox sumRptChanNumValue;
        private TextBox sumRptHeightValue;
        private TextBox sumRptUnitsValue;
        private TextBox sumRptAvgValue;
        private TextBox sumRptMinIntAvgValue;
        private TextBox sumRptMinIntAvgTime;
        private TextBox sumRptMaxIntAvgValue;
        private TextBox sumRptMaxIntAvgTime;
        private TextBox sumRptAvgIntSDValue;
        private TextBox sumRptMaxSampleValue;
        private TextBox sumRptMaxSampleTime;
        private TextBox sumRptTotalValue;
        private TextBox sumRptChanNum;
        private TextBox sumRptHeight;
        private TextBox sumRptUnits;
        private TextBox sumRptAvg;
        private TextBox sumRptMinIntAvg;
        private TextBox sumRptMaxIntAvg;
        private TextBox sumRptAvgIntSD;
        private TextBox sumRptMaxSample;
        private TextBox sumRptTotal;
        private TextBox sumRptSensor;
        private TextBox sumRptSensorValue;
        /// <summary>
        /// This cell is visible to derived types and the assembly, unlike the others; its single
        /// body row repeats once per record through the detail row group.
        /// </summary>
        protected internal Table SensorTable;
        private PageFooterSection pageFooter;
        private TextBox pageNumberTextBox;
        private TextBox sumRptPage;
        private TextBox sumRptAvgIntTIValue;
        private TextBox sumRptAvgIntTI;
        private TextBox sumRptWindValue;
        private TextBox sumRptWind;

        public SummaryReportLayout()
        {
            //
            // Required for telerik Reporting designer support
            //
            InitializeComponent();
            // Assign resource translations
            sumRptSensor.Value = Strings.SumRptSensorHeader;
            // These assignments run after InitializeComponent, so they replace anything
            // ApplyResources set on these header boxes.
            sumRptChanNum.Value = Strings.SumRptChannelNumHeader;
            sumRptHeight.Value = Strings.SumRptHeightHeader;
            sumRptUnits.Value = Strings.SumRptUnitsHeader;
            sumRptAvg.Value = Strings.SumRptAvgHeader;
            sumRptMinIntAvg.Value = Strings.SumRptMinIntAvgHeader;
            sumRptMaxIntAvg.Value = Strings.SumRptMaxIntAvgHeader;
            sumRptAvgIntSD.Value = Strings.SumRptAvgIntSDHeader;
            sumRptMaxSample.Value = Strings.SumRptMaxSampleHeader;
            sumRptAvgIntTI.Value = Strings.SumRptAvgIntTIHeader;
            sumRptTotal.Value = Strings.SumRptTotalHeader;
            sumRptPage.Value = Strings.SumRptPageNumLbl;
            sumRptWind .Value = Strings.SumRptWindDirectionHeader;

        }

        /// <summary>
        /// Twelve header groups span fifteen body columns because three groups (min and max
        /// interval average, max sample) each have a value child and a time child. So 9 + 3×2 = 15,
        /// and the SetCellContent indices must follow group order: min interval average covers 5–6,
        /// max interval average 7–8 and max sample 11–12. Adding or reordering a group shifts every
        /// later index and the matching width in columnWidths.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SummaryReportLayout));

            TableGroup sensorColumnGroup = new TableGroup();
            TableGroup channelColumnGroup = new TableGroup();
            TableGroup heightColumnGroup = new TableGroup();
            TableGroup unitsColumnGroup = new TableGroup();
            TableGroup avgColumnGroup = new TableGroup();
            TableGroup minIntAvgColumnGroup = new TableGroup();
            TableGroup minIntAvgValueGroup = new TableGroup();
            TableGroup minIntAvgTimeGroup = new TableGroup();
            TableGroup maxIntAvgColumnGroup = new TableGroup();
            TableGroup maxIntAvgValueGroup = new TableGroup();
            TableGroup maxIntAvgTimeGroup = new TableGroup();
            TableGroup avgIntSDColumnGroup = new TableGroup();
            TableGroup avgIntTIColumnGroup = new TableGroup();
            TableGroup maxSampleColumnGroup = new TableGroup();
            TableGroup maxSampleValueGroup = new TableGroup();
            TableGroup maxSampleTimeGroup = new TableGroup();
            TableGroup windDirectionColumnGroup = new TableGroup();
            TableGroup totalColumnGroup = new TableGroup();
            TableGroup detailRowGroup = new TableGroup();

            StyleRule textItemStyleRule = new StyleRule();
            StyleRule tableNormalStyleRule = new StyleRule();
            StyleRule tableBodyStyleRule = new StyleRule();
            DescendantSelector tableBodySelector = new DescendantSelector();
            StyleRule tableHeaderStyleRule = new StyleRule();
            DescendantSelector tableHeaderSelector = new DescendantSelector();

            sumRptSensor = new TextBox();
            sumRptChanNum = new TextBox();
            sumRptHeight = new TextBox();
            sumRptUnits = new TextBox();
            sumRptAvg = new TextBox();
            sumRptMinIntAvg = new TextBox();
            sumRptMaxIntAvg = new TextBox();
            sumRptAvgIntSD = new TextBox();
            sumRptAvgIntTI = new TextBox();
            sumRptMaxSample = new TextBox();
            sumRptWind = new TextBox();
            sumRptTotal = new TextBox();
            detail = new DetailSection();
            SensorTable = new Table();
            sumRptChanNumValue = new TextBox();
            sumRptHeightValue = new TextBox();
            sumRptUnitsValue = new TextBox();
            sumRptAvgValue = new TextBox();
            sumRptMinIntAvgValue = new TextBox();
            sumRptMinIntAvgTime = new TextBox();
            sumRptMaxIntAvgValue = new TextBox();
            sumRptMaxIntAvgTime = new TextBox();
            sumRptAvgIntSDValue = new TextBox();
            sumRptMaxSampleValue = new TextBox();
            sumRptMaxSampleTime = new TextBox();
            sumRptTotalValue = new TextBox();
            sumRptSensorValue = new TextBox();
            sumRptAvgIntTIValue = new TextBox();
            sumRptWindValue = new TextBox();
            pageFooter = new PageFooterSection();
            pageNumberTextBox = new TextBox();
            sumRptPage = new TextBox();
            ((ISupportInitialize)(this)).BeginInit();

            string headerStyleName = StringResources.bn(-1619444773);
            string bodyStyleName = StringResources.bn(-1619445275);
            string tableStyleName = StringResources.bn(-1619445348);
            string fontName = StringResources.bn(-1619444224);

            //
            // column headers
            //
            SetupHeaderCell(sumRptSensor, StringResources.bn(-1619444767), 1.2236701250076294, HorizontalAlign.Left, headerStyleName, resources);
            sumRptSensor.Style.Padding.Left = Unit.Inch(0.10000000149011612);
            SetupHeaderCell(sumRptChanNum, StringResources.bn(-1619444932), 0.40000003576278687, HorizontalAlign.Center, headerStyleName, resources);
            SetupHeaderCell(sumRptHeight, StringResources.bn(-1619444974), 0.5241589546203613, HorizontalAlign.Center, headerStyleName, resources);
            SetupHeaderCell(sumRptUnits, StringResources.bn(-1619444876), 0.7662233114242554, HorizontalAlign.Center, headerStyleName, resources);
            SetupHeaderCell(sumRptAvg, StringResources.bn(-1619444883), 0.648918867111206, HorizontalAlign.Center, headerStyleName, resources);
            SetupHeaderCell(sumRptMinIntAvg, StringResources.bn(-1619444924), 1.4494503736495972, HorizontalAlign.Center, headerStyleName, resources);
            SetupHeaderCell(sumRptMaxIntAvg, StringResources.bn(-1619445575), 1.4494507312774658, HorizontalAlign.Center, headerStyleName, resources);
            SetupHeaderCell(sumRptAvgIntSD, StringResources.bn(-1619445602), 0.648918867111206, HorizontalAlign.Center, headerStyleName, resources);
            SetupHeaderCell(sumRptAvgIntTI, StringResources.bn(-1619445518), 0.648918867111206, HorizontalAlign.Center, headerStyleName, resources);
            SetupHeaderCell(sumRptMaxSample, StringResources.bn(-1619445546), 1.4494507312774658, HorizontalAlign.Center, headerStyleName, resources);
            SetupHeaderCell(sumRptWind, StringResources.bn(-1619445557), 0.6988357305526733, null, headerStyleName, resources);
            SetupHeaderCell(sumRptTotal, StringResources.bn(-1619445740), 0.648918867111206, HorizontalAlign.Center, headerStyleName, resources);

            //
            // detail
            //
            detail.Height = Unit.Inch(0.9000788331031799);
            detail.Items.AddRange(new ReportItemBase[] { SensorTable });
            detail.KeepTogether = false;
            detail.Name = StringResources.bn(-1619445747);
            detail.Style.BackgroundColor = Color.White;

            //
            // SensorTable
            //
            double[] columnWidths =
            {
                1.2236698865890503, 0.4000000059604645, 0.5241590142250061, 0.7662233114242554,
                0.6489186882972717, 0.6489186882972717, 0.8005315661430359, 0.6489186882972717,
                0.8005318641662598, 0.6489186882972717, 0.6489186882972717, 0.6489186882972717,
                0.8005318641662598, 0.6988357305526733, 0.6489186882972717
            };
            foreach (double columnWidth in columnWidths)
            {
                SensorTable.Body.Columns.Add(new TableBodyColumn(Unit.Inch(columnWidth)));
            }
            SensorTable.Body.Rows.Add(new TableBodyRow(Unit.Inch(0.20918381214141846)));
            SensorTable.Body.SetCellContent(0, 1, sumRptChanNumValue);
            SensorTable.Body.SetCellContent(0, 2, sumRptHeightValue);
            SensorTable.Body.SetCellContent(0, 3, sumRptUnitsValue);
            SensorTable.Body.SetCellContent(0, 4, sumRptAvgValue);
            SensorTable.Body.SetCellContent(0, 5, sumRptMinIntAvgValue);
            SensorTable.Body.SetCellContent(0, 6, sumRptMinIntAvgTime);
            SensorTable.Body.SetCellContent(0, 7, sumRptMaxIntAvgValue);
            SensorTable.Body.SetCellContent(0, 8, sumRptMaxIntAvgTime);
            SensorTable.Body.SetCellContent(0, 9, sumRptAvgIntSDValue);
            SensorTable.Body.SetCellContent(0, 11, sumRptMaxSampleValue);
            SensorTable.Body.SetCellContent(0, 12, sumRptMaxSampleTime);
            SensorTable.Body.SetCellContent(0, 14, sumRptTotalValue);
            SensorTable.Body.SetCellContent(0, 0, sumRptSensorValue);
            SensorTable.Body.SetCellContent(0, 10, sumRptAvgIntTIValue);
            SensorTable.Body.SetCellContent(0, 13, sumRptWindValue);

            sensorColumnGroup.Name = StringResources.bn(-1619445638);
            sensorColumnGroup.ReportItem = sumRptSensor;
            channelColumnGroup.ReportItem = sumRptChanNum;
            heightColumnGroup.ReportItem = sumRptHeight;
            unitsColumnGroup.ReportItem = sumRptUnits;
            avgColumnGroup.ReportItem = sumRptAvg;
            minIntAvgValueGroup.Name = StringResources.bn(-1619445650);
            minIntAvgColumnGroup.ChildGroups.Add(minIntAvgValueGroup);
            minIntAvgColumnGroup.ChildGroups.Add(minIntAvgTimeGroup);
            minIntAvgColumnGroup.ReportItem = sumRptMinIntAvg;
            maxIntAvgValueGroup.Name = StringResources.bn(-1619445677);
            maxIntAvgColumnGroup.ChildGroups.Add(maxIntAvgValueGroup);
            maxIntAvgColumnGroup.ChildGroups.Add(maxIntAvgTimeGroup);
            maxIntAvgColumnGroup.ReportItem = sumRptMaxIntAvg;
            avgIntSDColumnGroup.ReportItem = sumRptAvgIntSD;
            avgIntTIColumnGroup.Name = StringResources.bn(-1619445696);
            avgIntTIColumnGroup.ReportItem = sumRptAvgIntTI;
            maxSampleValueGroup.Name = StringResources.bn(-1619445323);
            maxSampleColumnGroup.ChildGroups.Add(maxSampleValueGroup);
            maxSampleColumnGroup.ChildGroups.Add(maxSampleTimeGroup);
            maxSampleColumnGroup.ReportItem = sumRptMaxSample;
            windDirectionColumnGroup.Name = StringResources.bn(-1619445318);
            windDirectionColumnGroup.ReportItem = sumRptWind;
            totalColumnGroup.ReportItem = sumRptTotal;

            SensorTable.ColumnGroups.Add(sensorColumnGroup);
            SensorTable.ColumnGroups.Add(channelColumnGroup);
            SensorTable.ColumnGroups.Add(heightColumnGroup);
            SensorTable.ColumnGroups.Add(unitsColumnGroup);
            SensorTable.ColumnGroups.Add(avgColumnGroup);
            SensorTable.ColumnGroups.Add(minIntAvgColumnGroup);
            SensorTable.ColumnGroups.Add(maxIntAvgColumnGroup);
            SensorTable.ColumnGroups.Add(avgIntSDColumnGroup);
            SensorTable.ColumnGroups.Add(avgIntTIColumnGroup);
            SensorTable.ColumnGroups.Add(maxSampleColumnGroup);
            SensorTable.ColumnGroups.Add(windDirectionColumnGroup);
            SensorTable.ColumnGroups.Add(totalColumnGroup);
            SensorTable.ColumnHeadersPrintOnEveryPage = true;
            SensorTable.Items.AddRange(new ReportItemBase[]
            {
                sumRptSensorValue, sumRptChanNumValue, sumRptHeightValue, sumRptUnitsValue, sumRptAvgValue,
                sumRptMinIntAvgValue, sumRptMinIntAvgTime, sumRptMaxIntAvgValue, sumRptMaxIntAvgTime,
                sumRptAvgIntSDValue, sumRptAvgIntTIValue, sumRptMaxSampleValue, sumRptMaxSampleTime,
                sumRptWindValue, sumRptTotalValue,
                sumRptSensor, sumRptChanNum, sumRptHeight, sumRptUnits, sumRptAvg, sumRptMinIntAvg,
                sumRptMaxIntAvg, sumRptAvgIntSD, sumRptAvgIntTI, sumRptMaxSample, sumRptWind, sumRptTotal
            });
            SensorTable.Location = new PointU(Unit.Inch(0D), Unit.Inch(0D));
            SensorTable.Name = StringResources.bn(-1619445219);
            detailRowGroup.Groupings.Add(new Grouping(null));
            detailRowGroup.Name = StringResources.bn(-1619445329);
            SensorTable.RowGroups.Add(detailRowGroup);
            SensorTable.Size = new SizeU(Unit.Inch(10.556914329528809), Unit.Inch(0.8199999928474426));
            SensorTable.Style.BackgroundColor = Color.White;
            SensorTable.Style.BorderColor.Default = ThemeGray;
            SensorTable.Style.BorderWidth.Default = Unit.Pixel(2D);
            SensorTable.Style.Color = ThemeGray;
            SensorTable.Style.TextAlign = HorizontalAlign.Center;
            SensorTable.Style.VerticalAlign = VerticalAlign.Middle;
            SensorTable.StyleName = tableStyleName;

            //
            // body cells
            //
            SetupBodyCell(sumRptChanNumValue, StringResources.bn(-1619445259), 0.40000003576278687, null, bodyStyleName, resources);
            SetupBodyCell(sumRptHeightValue, StringResources.bn(-1619445284), 0.5241589546203613, null, bodyStyleName, resources);
            SetupBodyCell(sumRptUnitsValue, StringResources.bn(-1619445300), 0.7662233114242554, null, bodyStyleName, resources);
            SetupBodyCell(sumRptAvgValue, StringResources.bn(-1619445471), 0.648918867111206, StringResources.bn(-1619445444), bodyStyleName, resources);
            SetupBodyCell(sumRptMinIntAvgValue, StringResources.bn(-1619445504), 0.648918867111206, StringResources.bn(-1619445487), bodyStyleName, resources);
            SetupBodyCell(sumRptMinIntAvgTime, StringResources.bn(-1619445397), 0.8005315065383911, StringResources.bn(-1619445392), bodyStyleName, resources);
            SetupBodyCell(sumRptMaxIntAvgValue, StringResources.bn(-1619445413), 0.648918867111206, StringResources.bn(-1619445487), bodyStyleName, resources);
            SetupBodyCell(sumRptMaxIntAvgTime, StringResources.bn(-1619445429), 0.8005319237709045, StringResources.bn(-1619445392), bodyStyleName, resources);
            SetupBodyCell(sumRptAvgIntSDValue, StringResources.bn(-1619444037), 0.648918867111206, StringResources.bn(-1619445487), bodyStyleName, resources);
            SetupBodyCell(sumRptMaxSampleValue, StringResources.bn(-1619444053), 0.648918867111206, StringResources.bn(-1619445487), bodyStyleName, resources);
            SetupBodyCell(sumRptMaxSampleTime, StringResources.bn(-1619444069), 0.8005319237709045, StringResources.bn(-1619445392), bodyStyleName, resources);
            SetupBodyCell(sumRptTotalValue, StringResources.bn(-1619444085), 0.648918867111206, StringResources.bn(-1619445487), bodyStyleName, resources);
            SetupBodyCell(sumRptSensorValue, StringResources.bn(-1619443973), 1.2236701250076294, string.Empty, bodyStyleName, resources);
            sumRptSensorValue.Style.Padding.Left = Unit.Inch(0.10000000149011612);
            sumRptSensorValue.Style.TextAlign = HorizontalAlign.Left;
            SetupBodyCell(sumRptAvgIntTIValue, StringResources.bn(-1619443989), 0.648918867111206, StringResources.bn(-1619445487), bodyStyleName, resources);
            SetupBodyCell(sumRptWindValue, StringResources.bn(-1619444006), 0.6988357305526733, null, bodyStyleName, resources);

            //
            // pageFooter
            //
            pageFooter.Height = Unit.Inch(0.2001185417175293);
            pageFooter.Items.AddRange(new ReportItemBase[] { pageNumberTextBox, sumRptPage });
            pageFooter.Name = StringResources.bn(-1619444023);
            pageFooter.Style.BackgroundColor = Color.White;
            pageFooter.Style.Visible = false;

            pageNumberTextBox.Location = new PointU(Unit.Inch(9.309160232543945), Unit.Inch(0.00011841455852845684));
            pageNumberTextBox.Name = StringResources.bn(-1619444190);
            pageNumberTextBox.Size = new SizeU(Unit.Inch(0.3908398151397705), Unit.Inch(0.2000001221895218));
            pageNumberTextBox.Style.Font.Name = fontName;
            pageNumberTextBox.Style.Visible = false;
            resources.ApplyResources(pageNumberTextBox, StringResources.bn(-1619444097));

            sumRptPage.Location = new PointU(Unit.Inch(8.834199905395508), Unit.Inch(0.00011841455852845684));
            sumRptPage.Name = StringResources.bn(-1619444113);
            sumRptPage.Size = new SizeU(Unit.Inch(0.47488144040107727), Unit.Inch(0.2000001221895218));
            sumRptPage.Style.Font.Name = fontName;
            sumRptPage.Style.Visible = false;
            resources.ApplyResources(sumRptPage, StringResources.bn(-1619444113));

            //
            // SummaryReportLayout
            //
            this.Items.AddRange(new ReportItemBase[] { detail, pageFooter });
            this.Name = StringResources.bn(-1619444153);
            this.PageSettings.BackgroundColor = Color.White;
            this.PageSettings.Landscape = true;
            this.PageSettings.Margins = new MarginsU(Unit.Inch(0.15000000596046448), Unit.Inch(0.15000000596046448), Unit.Inch(0.25D), Unit.Inch(0.25D));
            this.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Letter;
            this.Style.BorderColor.Default = ThemeGray;
            this.Style.Padding.Left = Unit.Inch(0.10000000149011612);
            this.Style.Padding.Right = Unit.Inch(0.10000000149011612);

            textItemStyleRule.Selectors.AddRange(new ISelector[]
            {
                new TypeSelector(typeof(TextItemBase)),
                new TypeSelector(typeof(HtmlTextBox))
            });
            textItemStyleRule.Style.Padding.Left = Unit.Point(2D);
            textItemStyleRule.Style.Padding.Right = Unit.Point(2D);

            tableNormalStyleRule.Selectors.AddRange(new ISelector[] { new StyleSelector(typeof(Table), tableStyleName) });
            tableNormalStyleRule.Style.BorderColor.Default = Color.Black;
            tableNormalStyleRule.Style.BorderStyle.Default = BorderType.Solid;
            tableNormalStyleRule.Style.BorderWidth.Default = Unit.Pixel(1D);
            tableNormalStyleRule.Style.Color = Color.Black;
            tableNormalStyleRule.Style.Font.Name = fontName;
            tableNormalStyleRule.Style.Font.Size = Unit.Point(9D);

            tableBodySelector.Selectors.AddRange(new ISelector[]
            {
                new TypeSelector(typeof(Table)),
                new StyleSelector(typeof(ReportItem), bodyStyleName)
            });
            tableBodyStyleRule.Selectors.AddRange(new ISelector[] { tableBodySelector });
            tableBodyStyleRule.Style.BorderColor.Default = Color.Black;
            tableBodyStyleRule.Style.BorderStyle.Default = BorderType.Solid;
            tableBodyStyleRule.Style.BorderWidth.Default = Unit.Pixel(1D);
            tableBodyStyleRule.Style.Font.Name = fontName;
            tableBodyStyleRule.Style.Font.Size = Unit.Point(9D);

            tableHeaderSelector.Selectors.AddRange(new ISelector[]
            {
                new TypeSelector(typeof(Table)),
                new StyleSelector(typeof(ReportItem), headerStyleName)
            });
            tableHeaderStyleRule.Selectors.AddRange(new ISelector[] { tableHeaderSelector });
            tableHeaderStyleRule.Style.BorderColor.Default = Color.Black;
            tableHeaderStyleRule.Style.BorderStyle.Default = BorderType.Solid;
            tableHeaderStyleRule.Style.BorderWidth.Default = Unit.Pixel(1D);
            tableHeaderStyleRule.Style.Font.Name = fontName;
            tableHeaderStyleRule.Style.Font.Size = Unit.Point(10D);
            tableHeaderStyleRule.Style.VerticalAlign = VerticalAlign.Middle;

            this.StyleSheet.AddRange(new StyleRule[] { textItemStyleRule, tableNormalStyleRule, tableBodyStyleRule, tableHeaderStyleRule });
            this.Width = Unit.Inch(10.600000381469727);
            ((ISupportInitialize)(this)).EndInit();
        }

        /// <summary>
        /// A null textAlign leaves alignment unset, so the box inherits the table's centered text,
        /// as the wind header does. Only the left and right borders get a width, in white, which
        /// separates columns on the gray fill.
        /// </summary>
        private static void SetupHeaderCell(TextBox textBox, string name, double width, HorizontalAlign? textAlign, string styleName, ComponentResourceManager resources)
        {
            textBox.Name = name;
            textBox.Size = new SizeU(Unit.Inch(width), Unit.Inch(0.6108161807060242));
            textBox.Style.BackgroundColor = ThemeGray;
            textBox.Style.BorderColor.Default = Color.White;
            textBox.Style.BorderWidth.Default = Unit.Pixel(0D);
            textBox.Style.BorderWidth.Left = Unit.Pixel(1D);
            textBox.Style.BorderWidth.Right = Unit.Pixel(1D);
            textBox.Style.Color = Color.White;
            textBox.Style.Font.Bold = true;
            textBox.Style.Font.Size = Unit.Point(9D);
            textBox.Style.Padding.Bottom = Unit.Inch(0.10000000149011612);
            textBox.Style.Padding.Top = Unit.Inch(0.10000000149011612);
            if (textAlign.HasValue)
            {
                textBox.Style.TextAlign = textAlign.Value;
            }
            textBox.StyleName = styleName;
            // ApplyResources runs last, so resource entries stored under this name can override
            // the styling set above.
            resources.ApplyResources(textBox, name);
        }

        /// <summary>
        /// A null format leaves Format untouched, while string.Empty, as passed for the sensor
        /// cell, assigns an empty format. Alignment is not set here, so body cells inherit
        /// centering unless the caller overrides it afterwards.
        /// </summary>
        private static void SetupBodyCell(TextBox textBox, string name, double width, string format, string styleName, ComponentResourceManager resources)
        {
            if (format != null)
            {
                textBox.Format = format;
            }
            textBox.Name = name;
            // This height matches the body row height added in InitializeComponent.
            textBox.Size = new SizeU(Unit.Inch(width), Unit.Inch(0.20918381214141846));
            textBox.Style.BorderColor.Default = ThemeGray;
            textBox.Style.BorderStyle.Bottom = BorderType.Solid;
            textBox.Style.BorderStyle.Top = BorderType.Solid;
            textBox.Style.BorderWidth.Left = Unit.Pixel(1D);
            textBox.Style.BorderWidth.Top = Unit.Pixel(1D);
            textBox.Style.Color = ThemeGray;
            textBox.Style.LineColor = ThemeGray;
            textBox.Style.LineStyle = LineStyle.Solid;
            textBox.Style.Padding.Bottom = Unit.Inch(0.10000000149011612);
            textBox.Style.Padding.Top = Unit.Inch(0.10000000149011612);
            textBox.Style.VerticalAlign = VerticalAlign.Middle;
            textBox.StyleName = styleName;
            resources.ApplyResources(textBox, name);
        }
    }
}

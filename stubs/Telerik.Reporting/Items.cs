// Stands in for Telerik Reporting's report items (Telerik.Reporting: ReportItemBase, ReportItem,
// sections, TextBox, HtmlTextBox, Table with its body and groups): each keeps its name, place,
// style, children and data source as the code sets them; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Reporting.Drawing;

namespace Telerik.Reporting
{
    public class ReportItemBase
    {
        public string Name { get; set; }

        public Style Style { get; } = new Style();

        public ItemCollection Items { get; } = new ItemCollection();
    }

    public class ItemCollection : List<ReportItemBase>
    {
        /// <summary>The items with that name, among these (and their children's, if recursive).</summary>
        public ReportItemBase[] Find(string name, bool recursive)
        {
            var found = new List<ReportItemBase>();
            foreach (var item in this)
            {
                if (item.Name == name)
                    found.Add(item);
                if (recursive)
                    found.AddRange(item.Items.Find(name, true));
            }
            return found.ToArray();
        }
    }

    public class ReportItem : ReportItemBase
    {
        public PointU Location { get; set; }

        public SizeU Size { get; set; }

        public string StyleName { get; set; }
    }

    public class DataItem : ReportItem
    {
        public object DataSource { get; set; }
    }

    public class TextItemBase : ReportItem
    {
    }

    public class TextBox : TextItemBase
    {
        public string Value { get; set; }

        public string Format { get; set; }
    }

    public class HtmlTextBox : TextItemBase
    {
    }

    public class ReportSectionBase : ReportItemBase
    {
        public Unit Height { get; set; }
    }

    public class DetailSection : ReportSectionBase
    {
        public bool KeepTogether { get; set; }
    }

    public class PageFooterSection : ReportSectionBase
    {
    }

    public class Table : DataItem
    {
        public TableBody Body { get; } = new TableBody();

        public List<TableGroup> ColumnGroups { get; } = new List<TableGroup>();

        public List<TableGroup> RowGroups { get; } = new List<TableGroup>();

        public bool ColumnHeadersPrintOnEveryPage { get; set; }
    }

    public class TableBody
    {
        private readonly Dictionary<Tuple<int, int>, ReportItem> cells = new Dictionary<Tuple<int, int>, ReportItem>();

        public List<TableBodyColumn> Columns { get; } = new List<TableBodyColumn>();

        public List<TableBodyRow> Rows { get; } = new List<TableBodyRow>();

        public ReportItem this[int row, int column] => cells.TryGetValue(Tuple.Create(row, column), out var item) ? item : null;

        public void SetCellContent(int row, int column, ReportItem item)
        {
            cells[Tuple.Create(row, column)] = item;
        }
    }

    public class TableBodyColumn
    {
        public TableBodyColumn(Unit width)
        {
            Width = width;
        }

        public Unit Width { get; }
    }

    public class TableBodyRow
    {
        public TableBodyRow(Unit height)
        {
            Height = height;
        }

        public Unit Height { get; }
    }

    public class TableGroup
    {
        public string Name { get; set; }

        public ReportItemBase ReportItem { get; set; }

        public List<TableGroup> ChildGroups { get; } = new List<TableGroup>();

        public List<Grouping> Groupings { get; } = new List<Grouping>();
    }

    public class Grouping
    {
        /// <summary>A null expression is the detail group: one row for each data item.</summary>
        public Grouping(string expression)
        {
            Expression = expression;
        }

        public string Expression { get; }
    }
}

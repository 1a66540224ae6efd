// Stand-in for Novacode DocX, which no registry serves: tables, rows and cells over Open XML. Every new cell
// holds one empty paragraph.
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
    public class Table
    {
        private readonly int columnCount;
        private readonly List<Row> rows = new List<Row>();
        private readonly W.TableProperties properties = new W.TableProperties(new W.TableBorders());

        internal readonly W.Table Element;

        internal Table(int rowCount, int columnCount)
        {
            this.columnCount = columnCount;
            W.TableGrid grid = new W.TableGrid();
            for (int c = 0; c < columnCount; c++)
            {
                grid.Append(new W.GridColumn());
            }
            Element = new W.Table(properties, grid);
            for (int r = 0; r < rowCount; r++)
            {
                InsertRow();
            }
        }

        public List<Row> Rows
        {
            get { return rows; }
        }

        public int RowCount
        {
            get { return rows.Count; }
        }

        /// <summary>TableGrid: single borders everywhere; TableNormal: no borders.</summary>
        public TableDesign Design
        {
            set
            {
                // DocX applies a named table style for Design; this stub instead writes the six
                // borders straight into the table properties, so no style reaches the document.
                Border border = new Border { Tcbs = value == TableDesign.TableGrid ? BorderStyle.Tcbs_single : BorderStyle.Tcbs_none };
                foreach (TableBorderType type in new[] { TableBorderType.Top, TableBorderType.Bottom, TableBorderType.Left, TableBorderType.Right, TableBorderType.InsideH, TableBorderType.InsideV })
                {
                    SetBorder(type, border);
                }
            }
        }

        public AutoFit AutoFit
        {
            set
            {
                properties.TableWidth = value == AutoFit.Window
                    ? new W.TableWidth { Type = W.TableWidthUnitValues.Pct, Width = "5000" }
                    : new W.TableWidth { Type = W.TableWidthUnitValues.Auto, Width = "0" };
                properties.TableLayout = new W.TableLayout { Type = W.TableLayoutValues.Autofit };
            }
        }

        public Alignment Alignment
        {
            set
            {
                properties.TableJustification = new W.TableJustification
                {
                    Val = value == Alignment.left ? W.TableRowAlignmentValues.Left
                        : value == Alignment.right ? W.TableRowAlignmentValues.Right
                        : W.TableRowAlignmentValues.Center
                };
            }
        }

        public void SetBorder(TableBorderType type, Border border)
        {
            W.TableBorders borders = properties.TableBorders;
            switch (type)
            {
                case TableBorderType.Top: borders.TopBorder = border.Create<W.TopBorder>(); break;
                case TableBorderType.Bottom: borders.BottomBorder = border.Create<W.BottomBorder>(); break;
                case TableBorderType.Left: borders.LeftBorder = border.Create<W.LeftBorder>(); break;
                case TableBorderType.Right: borders.RightBorder = border.Create<W.RightBorder>(); break;
                case TableBorderType.InsideH: borders.InsideHorizontalBorder = border.Create<W.InsideHorizontalBorder>(); break;
                case TableBorderType.InsideV: borders.InsideVerticalBorder = border.Create<W.InsideVerticalBorder>(); break;
            }
        }

        public Row InsertRow()
        {
            Row row = new Row(columnCount);
            Element.Append(row.Element);
            rows.Add(row);
            return row;
        }

        /// <summary>Widths in pixels, one a column, given to the grid and to every cell.</summary>
        public void SetWidths(float[] widths)
        {
            W.GridColumn[] columns = Element.GetFirstChild<W.TableGrid>().Elements<W.GridColumn>().ToArray();
            for (int c = 0; c < widths.Length && c < columns.Length; c++)
            {
                columns[c].Width = ((int)(widths[c] * 15)).ToString();
                foreach (Row row in rows)
                {
                    row.Cells[c].Width = widths[c];
                }
            }
        }
    }

    public class Row
    {
        private readonly List<Cell> cells = new List<Cell>();

        internal readonly W.TableRow Element = new W.TableRow();

        internal Row(int columnCount)
        {
            for (int c = 0; c < columnCount; c++)
            {
                Cell cell = new Cell();
                Element.Append(cell.Element);
                cells.Add(cell);
            }
        }

        public List<Cell> Cells
        {
            get { return cells; }
        }

        /// <summary>The least height of the row, in pixels.</summary>
        public double Height
        {
            set
            {
                Element.TableRowProperties = new W.TableRowProperties(new W.TableRowHeight { Val = (uint)(value * 15), HeightType = W.HeightRuleValues.AtLeast });
            }
        }
    }

    public class Cell
    {
        private readonly W.TableCellProperties properties = new W.TableCellProperties();
        private readonly List<Paragraph> paragraphs = new List<Paragraph>();

        internal readonly W.TableCell Element;

        internal Cell()
        {
            W.Paragraph paragraph = new W.Paragraph();
            Element = new W.TableCell(properties, paragraph);
            paragraphs.Add(new Paragraph(paragraph));
        }

        public List<Paragraph> Paragraphs
        {
            get { return paragraphs; }
        }

        /// <summary>The width of the cell, in pixels.</summary>
        public double Width
        {
            set
            {
                properties.TableCellWidth = new W.TableCellWidth { Type = W.TableWidthUnitValues.Dxa, Width = ((int)(value * 15)).ToString() };
            }
        }

        public System.Drawing.Color FillColor
        {
            set
            {
                properties.Shading = new W.Shading { Val = W.ShadingPatternValues.Clear, Color = "auto", Fill = string.Format("{0:X2}{1:X2}{2:X2}", value.R, value.G, value.B) };
            }
        }

        public void SetBorder(TableCellBorderType type, Border border)
        {
            if (properties.TableCellBorders == null)
            {
                properties.TableCellBorders = new W.TableCellBorders();
            }
            if (type == TableCellBorderType.Bottom)
            {
                properties.TableCellBorders.BottomBorder = border.Create<W.BottomBorder>();
            }
        }
    }

    public class Border
    {
        /// <summary>
        /// A new Border has Tcbs_none, so no line, in this stub; DocX's Border constructor defaults
        /// to a single line.
        /// </summary>
        public BorderStyle Tcbs { get; set; }

        /// <summary>
        /// Size 4 and black are fixed here; DocX's Border carries its own Size and Color, which it
        /// writes out.
        /// </summary>
        internal T Create<T>() where T : W.BorderType, new()
        {
            T element = new T { Val = Tcbs == BorderStyle.Tcbs_single ? W.BorderValues.Single : W.BorderValues.Nil };
            if (Tcbs == BorderStyle.Tcbs_single)
            {
                element.Size = 4U;
                element.Color = "000000";
            }
            return element;
        }
    }
}

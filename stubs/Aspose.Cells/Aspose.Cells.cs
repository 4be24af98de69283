// Stand-in for Aspose.Cells (paid licence, not used), handing on to EPPlus 4.5.3.3.
// Only what ExcelHelper calls. Indices here are 0-based as the caller uses them; EPPlus's are 1-based.
// Pixels: column width = pixels / 7 characters (Calibri 11's digit width), row height = pixels * 0.75 points.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Aspose.Cells.Drawing;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace Aspose.Cells
{
    public class Workbook
    {
        readonly ExcelPackage package = new ExcelPackage();

        public Workbook()
        {
            Worksheets = new WorksheetCollection(package.Workbook);
            Worksheets.Add("Sheet1");
        }

        public WorksheetCollection Worksheets { get; }
        public Style CreateStyle() => new Style();
        public void Save(string file) => package.SaveAs(new FileInfo(file));
    }

    public class WorksheetCollection
    {
        readonly ExcelWorkbook workbook;
        readonly List<Worksheet> sheets = new List<Worksheet>();
        internal WorksheetCollection(ExcelWorkbook workbook) { this.workbook = workbook; }

        // EPPlus's TabSelected = true clears its own tab too, so the others are cleared here and
        // TabSelectedMulti marks this one and sets the workbook's active tab.
        public int ActiveSheetIndex
        {
            get => workbook.View.ActiveTab;
            set
            {
                foreach (var sheet in sheets) sheet.Sheet.View.TabSelected = false;
                sheets[value].Sheet.View.TabSelectedMulti = true;
            }
        }
        public Worksheet this[int index] => sheets[index];
        public int Count => sheets.Count;

        public Worksheet Add(string name)
        {
            var sheet = new Worksheet(workbook.Worksheets.Add(name), sheets.Count);
            sheets.Add(sheet);
            return sheet;
        }
    }

    public class Worksheet
    {
        internal readonly ExcelWorksheet Sheet;

        internal Worksheet(ExcelWorksheet sheet, int index)
        {
            Sheet = sheet;
            Index = index;
            Cells = new Cells(sheet);
            Pictures = new Pictures(sheet);
        }

        public int Index { get; }
        public Cells Cells { get; }
        public Pictures Pictures { get; }

        // EPPlus's AutoFitColumns skips wrapped cells, and the caller wraps all of them, so the width
        // comes from the longest line of text: one digit width a character, two for CJK and full-width ones.
        public void AutoFitColumn(int column, int firstRow, int lastRow)
        {
            double chars = 0;
            for (int row = firstRow; row <= lastRow; row++)
                foreach (var line in Sheet.Cells[row + 1, column + 1].Text.Split('\n'))
                    chars = Math.Max(chars, line.Sum(c => c >= '\u2E80' ? 2.0 : 1.0));
            Sheet.Column(column + 1).Width = Math.Min(chars + 5 / 7.0, 250);
        }
    }

    public class Cells
    {
        readonly ExcelWorksheet sheet;
        internal Cells(ExcelWorksheet sheet) { this.sheet = sheet; }

        public Cell this[int row, int column] => new Cell(sheet.Cells[row + 1, column + 1]);
        public int MaxRow => (sheet.Dimension?.End.Row ?? 0) - 1;
        public int MaxColumn => (sheet.Dimension?.End.Column ?? 0) - 1;
        public void SetColumnWidthPixel(int column, int pixels) => sheet.Column(column + 1).Width = pixels / 7.0;
        public int GetColumnWidthPixel(int column) => (int)Math.Round(sheet.Column(column + 1).Width * 7);
        public void SetRowHeightPixel(int row, int pixels) => sheet.Row(row + 1).Height = pixels * 0.75;
    }

    public class Cell
    {
        readonly ExcelRange range;
        internal Cell(ExcelRange range) { this.range = range; }

        public void PutValue(object value) => range.Value = value;

        public void SetStyle(Style style)
        {
            var s = range.Style;
            s.Border.Top.Style = Line(style.Borders[BorderType.TopBorder]);
            s.Border.Bottom.Style = Line(style.Borders[BorderType.BottomBorder]);
            s.Border.Left.Style = Line(style.Borders[BorderType.LeftBorder]);
            s.Border.Right.Style = Line(style.Borders[BorderType.RightBorder]);
            s.VerticalAlignment = style.VerticalAlignment == TextAlignmentType.Center ? ExcelVerticalAlignment.Center : ExcelVerticalAlignment.Bottom;
            s.WrapText = style.IsTextWrapped;
        }

        static ExcelBorderStyle Line(Border border) => border.LineStyle == CellBorderType.Thin ? ExcelBorderStyle.Thin : ExcelBorderStyle.None;
    }

    // A plain set of settings; Cell.SetStyle copies it onto the cell.
    public class Style
    {
        public BorderCollection Borders { get; } = new BorderCollection();
        public TextAlignmentType VerticalAlignment { get; set; }
        public bool IsTextWrapped { get; set; }
    }

    public class BorderCollection
    {
        readonly Dictionary<BorderType, Border> borders = new Dictionary<BorderType, Border>();
        public Border this[BorderType type] => borders.TryGetValue(type, out var b) ? b : borders[type] = new Border();
    }

    public class Border
    {
        public CellBorderType LineStyle { get; set; }
    }

    public class StyleFlag { }

    public enum BorderType { TopBorder, BottomBorder, LeftBorder, RightBorder }
    public enum CellBorderType { None, Thin }
    public enum TextAlignmentType { Bottom, Center }
}

namespace Aspose.Cells.Drawing
{
    using OfficeOpenXml.Drawing;

    public class Pictures
    {
        readonly ExcelWorksheet sheet;
        readonly List<Picture> pictures = new List<Picture>();
        internal Pictures(ExcelWorksheet sheet) { this.sheet = sheet; }

        public Picture this[int index] => pictures[index];

        // The caller hands in a stream that Image.FromStream has already read, so it is read from the start.
        public int Add(int row, int column, Stream stream)
        {
            stream.Position = 0;
            using (var image = Image.FromStream(stream))
            {
                // EPPlus sizes a picture by its resolution; one without (0 dpi, as Mono reads some JPEGs) counts as 96 dpi.
                if (image.HorizontalResolution <= 0 || image.VerticalResolution <= 0) ((Bitmap)image).SetResolution(96, 96);
                pictures.Add(new Picture(sheet.Drawings.AddPicture("Picture" + (sheet.Drawings.Count + 1), image), row, column, image.Width, image.Height));
            }
            return pictures.Count - 1;
        }
    }

    // Top/Left are the pixel offsets within the anchor cell; each setter moves or sizes the EPPlus picture.
    public class Picture
    {
        readonly ExcelPicture picture;
        readonly int row, column;
        int top, left, width, height;

        internal Picture(ExcelPicture picture, int row, int column, int width, int height)
        {
            this.picture = picture;
            this.row = row;
            this.column = column;
            this.width = width;
            this.height = height;
            Apply();
        }

        public int Top { set { top = value; Apply(); } }
        public int Left { set { left = value; Apply(); } }
        public int Width { set { width = value; Apply(); } }
        public int Height { set { height = value; Apply(); } }

        void Apply()
        {
            picture.SetPosition(row, top, column, left);
            picture.SetSize(width, height);
        }
    }
}

/*
 * Builds an Aspose.Cells workbook in memory and fills it with text, styles and pictures before it
 * is saved. Every write targets the active sheet, and the row a caller passes is logical:
 * ValidRowsIndex maps it onto a sheet of at most 65536 rows and switches the active sheet as
 * needed. ExportToExcelFile writes grid captions into row 0, then hands each data cell to a
 * caller-supplied delegate together with the helper, so the delegate can call WriteString or
 * InsertPicture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using DevExpress.XtraGrid.Columns;
using Dratelor.AutoSearch.Winform.Core.Log;

namespace Dratelor.AutoSearch.Winform.Main.Helper
{
    public class ExcelHelper
    {
        private Workbook wb;

        #region 属性

        /// <summary>
        /// Gets or sets the sheet that all cell writes target; the setter only changes the
        /// workbook's active index, so the sheet must already belong to wb.
        /// </summary>
        public Worksheet ActiveSheet
        {
            get
            {
                return wb.Worksheets[wb.Worksheets.ActiveSheetIndex];
            }
            set
            {
                wb.Worksheets.ActiveSheetIndex = value.Index;
            }
        }

        /// <summary>一个sheet页导出的最大行数 仅支持03</summary>
        private const int PageMaxRow = ushort.MaxValue + 1;

        #endregion

        #region 构造方法

        public ExcelHelper()
        {
            wb = new Workbook();
        }
        #endregion
        #region 保存文件
        public void SaveAs(string file)
        {
            wb.Save(file);
        }
        #endregion

        #region 追加sheet页
        /// <summary>
        /// 追加sheet页
        /// </summary>
        public Worksheet AddSheet(string SheetName)
        {
            return AddSheet(SheetName, true);
        }
        #endregion

        #region 追加sheet页
        /// <summary>
        /// 追加sheet页
        /// </summary>
        public Worksheet AddSheet(string SheetName, bool Active)
        {
            // The new sheet becomes the target of later writes only when Active is true.
            var sheet = wb.Worksheets.Add(SheetName);
            if (Active)
            {
                wb.Worksheets.ActiveSheetIndex = sheet.Index;
            }
            return sheet;
        }

        #endregion

        #region 写入字符串、数值类型
        /// <summary>
        /// 写入数据
        /// </summary>
        public void WriteString(int row, int column, string data, int width, int? height, Style style = null)
        {
            // Map the logical row first, because this call may switch the active sheet that the
            // lookup below reads.
            row = ValidRowsIndex(row);
            var cell = ActiveSheet.Cells[row, column];
            cell.PutValue(data);

            if (style != null)
            {
                cell.SetStyle(style);
            }
            Cells cells = ActiveSheet.Cells;
            // Column width is reapplied on every write, so the last cell written in a column
            // decides its width; row height is left unchanged when height is null.
            cells.SetColumnWidthPixel(column, width);
            if (height.HasValue)
                cells.SetRowHeightPixel(row, height.Value);
        }
        #endregion

        #region 模板初始化实体
        /// <summary>
        /// 模板初始化实体
        /// </summary>
        public static ExcelHelper ExportToExcelFile<T>(List<T> list, List<GridColumn> columns, int rowHeight, Action<int, int, Style, GridColumn, PropertyInfo, T, ExcelHelper> setValue)
        {
            var excel = new ExcelHelper();

            // One shared style is used for the caption row and for every data cell: thin borders
            // on all four sides, vertically centred, wrapped text.
            Style style = excel.CreateDefaultStyle();
            style.Borders[BorderType.BottomBorder].LineStyle = CellBorderType.Thin;
            style.Borders[BorderType.LeftBorder].LineStyle = CellBorderType.Thin;
            style.Borders[BorderType.RightBorder].LineStyle = CellBorderType.Thin;
            style.Borders[BorderType.TopBorder].LineStyle = CellBorderType.Thin;
            style.VerticalAlignment = TextAlignmentType.Center;
            style.IsTextWrapped = true;
            rowHeight = rowHeight == 0 ? 23 : rowHeight;

            for (int i = 0; i < columns.Count; i++)
            {
                var column = columns[i];
                excel.WriteString(0, i, column.Caption, column.Width, null, style);

            }
            var properties = typeof(T).GetProperties();
            // Data starts at logical row 1, under the captions, and j advances once per item even
            // when some of its cells are skipped.
            int j = 1;
            foreach (var item in list)
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    var column = columns[i];
                    // Grid columns are matched to public properties of T by FieldName; a column
                    // with no such property leaves its cell empty.
                    var property = properties.FirstOrDefault(a => a.Name == column.FieldName);
                    if (property == null) continue;
                    // A failing cell is logged with its row and column, and the export goes on
                    // with the next cell.
                    try
                    {
                        setValue(j, i, style, column, property, item, excel);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error($"行={j} 列={i} 错误信息={ex.ToString()}");
                    }
                }
                j++;
            }
            return excel;
        }
        #endregion

        #region 插入图片
        public void InsertPicture(int row, int column, int width, int height, Stream stream, int picWidth, int picHeight, Style style = null)
        {
            row = ValidRowsIndex(row);
            var cell = ActiveSheet.Cells[row, column];
            if (style != null)
            {
                cell.SetStyle(style);
            }

            #region 设置单元格大小

            // The cell is made 2 pixels taller and wider than the requested size, and the picture
            // sits 1 pixel from its top-left corner.
            ActiveSheet.Cells.SetRowHeightPixel(row, height + 2);
            ActiveSheet.Cells.SetColumnWidthPixel(column, width + 2);
            #endregion

            var picIndex = ActiveSheet.Pictures.Add(row, column, stream);
            ActiveSheet.Pictures[picIndex].Top = 1;
            ActiveSheet.Pictures[picIndex].Left = 1;
            ActiveSheet.Pictures[picIndex].Width = picWidth;
            ActiveSheet.Pictures[picIndex].Height = picHeight - 2;

        }

        #endregion


        public Tuple<int, int> InsertPicture(int row, int column, int width, int height, byte[] byteImg, Style style = null)
        {
            // Null or empty image data writes nothing and returns null, so callers must check the
            // result.
            if (byteImg == null || byteImg.Length == 0)
            {
                return null;
            }
            using (MemoryStream ms = new MemoryStream(byteImg))
            {
                System.Drawing.Image img = System.Drawing.Image.FromStream(ms);
                // Width follows from the fixed height and the image's aspect ratio, using integer
                // division: a 300x200 image at height 50 gives 300*50/200 = 75.
                width = img.Width * height / img.Height;
                img.Dispose();
                int picWidth = width;
                int picHeight = height;
                InsertPicture(row, column, width, height, ms, picWidth, picHeight, style);
                ms.Close();
                ms.Dispose();
                return new Tuple<int, int>(picWidth, picHeight);
            }
        }

        #region 创建样式
        public Style CreateDefaultStyle()
        {
            var style = wb.CreateStyle();
            return style;
        }
        #endregion

        /// <summary>
        /// 验证数据行 超过65535写入下一个sheet
        /// </summary>
        /// <param name="row_index"></param>
        /// <returns></returns>
        public int ValidRowsIndex(int row_index)
        {
            // Each sheet holds PageMaxRow (65536) rows: row 70000 gives sheet_index 1 and is
            // returned as 70000 % 65536 = 4464 on the second sheet.
            var sheet_index = row_index / PageMaxRow;
            if (wb.Worksheets.ActiveSheetIndex != sheet_index)
            {
                Worksheet sheet = null;
                // Index 0 is always read from the collection. A later index is read only if that
                // many sheets already exist; otherwise AddSheet appends a sheet named from the
                // position, such as sheet2, and makes it active.
                if (sheet_index == 0 || wb.Worksheets.Count > sheet_index)
                {
                    sheet = wb.Worksheets[sheet_index];
                }

                //为空则需要初始化一个新的sheet
                if (sheet == null)
                {
                    var sheetName = "sheet" + (sheet_index + 1);
                    AddSheet(sheetName);
                }
                else
                {
                    wb.Worksheets.ActiveSheetIndex = sheet.Index;
                }
            }

            if (sheet_index > 0)
            {
                return row_index % PageMaxRow;
            }
            return row_index;
        }
        public void SetColumnWithAuto(int[] excludeColumn)
        {
            var sheet = ActiveSheet;
            var cellRange = sheet.Cells;
            var maxColumn = cellRange.MaxColumn;
            var maxRow = cellRange.MaxRow;
            for (int col = 0; col <= maxColumn; col++)
            {
                // Columns listed in excludeColumn are not auto-fitted. Auto-fit measures rows 0
                // through MaxRow. Afterwards every column, excluded ones included, gets 30 extra
                // pixels.
                if (excludeColumn == null || excludeColumn.Length == 0 || !excludeColumn.Any(a => a == col))
                {
                    sheet.AutoFitColumn(col, 0, maxRow);
                }
            }
            for (int col = 0; col <= maxColumn; col++)
            {
                cellRange.SetColumnWidthPixel(col, cellRange.GetColumnWidthPixel(col) + 30);
            }
        }
    }
}

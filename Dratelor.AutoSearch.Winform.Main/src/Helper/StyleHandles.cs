/*
 * Delegate types for callbacks that set or apply an Aspose.Cells style.
 */
using Aspose.Cells;

namespace Dratelor.AutoSearch.Winform.Main.Helper
{
    public delegate void SetStyleHandle(Aspose.Cells.Style style);
    public delegate void ApplyStyleHandle(Aspose.Cells.Style style, Aspose.Cells.StyleFlag flag);

}

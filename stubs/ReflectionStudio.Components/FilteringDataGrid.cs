// Stand-in for the desktop shell's filtering grid; the document sets only DataGrid's own members.
using System.Windows.Controls;

namespace Labs.Filtering
{
    public class FilteringDataGrid : DataGrid
    {
    }
}

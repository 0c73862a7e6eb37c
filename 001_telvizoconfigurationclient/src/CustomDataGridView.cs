/*
 * A DataGridView subclass that adds no members or behavior of its own.
 */
using System.Windows.Forms;

namespace ConfigurationBaseForm
{
    public class CustomDataGridView : DataGridView
    {
    }
}

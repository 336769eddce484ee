/*
 * A DataGridView that sets its protected DoubleBuffered flag on construction.
 */
using System.Windows.Forms;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    public class DataGridViewDoubleBuffered : DataGridView
    {
        public DataGridViewDoubleBuffered()
        {
            this.DoubleBuffered = true;
        }
    }
}

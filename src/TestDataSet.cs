using System.Data;
using System.Windows.Forms;

namespace dbprocessUI
{
    public class TestDataSet
    {
        /// <summary>shows the DataSet in a grid window</summary>
        public static void ShowGrid(DataSet ds)
        {
            Form form = new Form();
            form.Text = ds.DataSetName;
            DataGrid grid = new DataGrid();
            grid.Dock = DockStyle.Fill;
            grid.DataSource = ds;
            form.Controls.Add(grid);
            form.Show();
        }
    }
}

/*
 * A small form with a path box and a Write button. A click fetches the script data set from
 * DbProcessHelper and hands it with the box's path to DbProcessUIHelper.dsToXml.
 */
using System;
using System.Windows.Forms;

namespace dbprocessUI
{
    /// <summary>writes the sqlscript rows to PreScript.xml, the file DbUpdate's pre-process runs</summary>
    public class SqlScript : Form
    {
        private TextBox txtPreScriptXmlFile;
        private Button cmdWrite;

        public SqlScript()
        {
            this.Text = "Sql Script to PreScript.xml";
            this.txtPreScriptXmlFile = new TextBox();
            this.txtPreScriptXmlFile.SetBounds(8, 8, 360, 23);
            this.txtPreScriptXmlFile.Text = "D:\\SMARTOGLE\\FILE\\PreScript.xml";
            this.cmdWrite = new Button();
            this.cmdWrite.SetBounds(8, 40, 100, 26);
            this.cmdWrite.Text = "Write";
            this.cmdWrite.Click += new EventHandler(this.cmdWrite_Click);
            this.ClientSize = new System.Drawing.Size(376, 74);
            this.Controls.Add(this.txtPreScriptXmlFile);
            this.Controls.Add(this.cmdWrite);
        }

        private void cmdWrite_Click(object sender, EventArgs e)
        {
            // The path is read from the box at click time, so an edited path is used. The
            // confirmation follows the write, so an exception from the write means no message.
            DbProcessUIHelper.dsToXml(new DbProcessHelper().getSqlScriptDs(), this.txtPreScriptXmlFile.Text);
            MessageBox.Show("Sql scripts written to " + this.txtPreScriptXmlFile.Text);
        }
    }
}

/*
 * Tests XMLConvertor end to end: the form opens on the wrong database and switches through the
 * DbConne dialog, and file dialogs are answered with a temp path. cmdGet writes only the tables
 * that exist, reporting the unknown one, and cmdAddToXML and cmdRemove then edit that same file.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using dbprocessUI;
using Xunit;

public class XMLConvertorTests
{
    [Fact]
    public void GetAddAndRemoveTables()
    {
        Db.Fresh("t2_xmlconv");
        Db.Mariadb("t2_xmlconv", "INSERT INTO AcMast (AcMastId, Name) VALUES ('A1','Bank'); INSERT INTO LocSec (LocSecId, BrPfix) VALUES ('L1','BR');");
        // Pointing the connection elsewhere means showing the form must go through DbConne to
        // reach t2_xmlconv.
        Db.Use("jag");
        string file = Path.Combine(Path.GetTempPath(), "t2_xmlconv.xml");
        File.Delete(file);
        var form = (XMLConvertor)Program.screenFor(new[] { "XMLConvertor" })();
        using (var boxes = new Boxes(f =>
        {
            if (Ui.FileDialog(f, file)) return true;
            if (!(f is DbConne)) return false;
            Ui.Set(f, "txtDatabase", "t2_xmlconv");
            Ui.Click(f, "cmdOk");
            return true;
        }, DialogResult.OK, DialogResult.OK, DialogResult.OK, DialogResult.Yes))
        {
            form.Show();
            Assert.Equal("t2_xmlconv", Common.DBConnectionInfo.Instance.dataBaseName);
            Assert.Contains("t2_xmlconv", Ui.Get<Label>(form, "lblConnection").Text);

            Ui.Set(form, "txtTables", "AcMast, NoSuchTable");
            Ui.Click(form, "cmdGet");
            Assert.Contains("nosuchtable", boxes.All.ToLower());
            var written = new DataSet();
            written.ReadXml(file);
            Assert.Equal("Bank", written.Tables["AcMast"].Rows[0]["Name"]);
            // The unknown table is skipped, so the file holds AcMast alone.
            Assert.Equal(1, written.Tables.Count);

            form.xmlFileName = file;
            Ui.Set(form, "txtTables", "LocSec");
            Ui.Click(form, "cmdAddToXML");
            Ui.Set(form, "txtTables", "AcMast");
            Ui.Click(form, "cmdRemove");
        }
        var changed = new DataSet();
        changed.ReadXml(file);
        Assert.Equal("BR", changed.Tables["LocSec"].Rows[0]["BrPfix"]);
        Assert.Null(changed.Tables["AcMast"]);
        form.Close();
    }
}

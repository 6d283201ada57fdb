/*
 * Tests the DbClean screen on MariaDB databases. The default mode writes inbuilt records to an XML
 * file without deleting any. Truncate mode deletes all but the inbuilt records, resets TranNo and
 * writes the file, but only on a database named CleanAc. rows() seeds each table with one '#'
 * inbuilt row and one ordinary row, plus Form and a changed TranNo, so the tests can tell which
 * rows survive or are written.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using dbprocessUI;
using Xunit;

public class DbCleanTests
{
    private static readonly string xml = Path.Combine(Path.GetTempPath(), "t5_CleanAc.xml");

    private static void rows(string db)
    {
        // After a truncate, MenuItem is expected to hold MenuDesignerItem's #MD1 rather than its
        // own #OLD. TranNo is set to 7 and 5, so a reset to 0 shows.
        Db.Mariadb(db, "INSERT INTO AcMast (AcMastId, Name) VALUES ('#CASH','Cash'),('A1','Bank');"
            + "INSERT INTO AllMast (AllMastId, Name) VALUES ('#ALL','All'),('B1','Branch');"
            + "INSERT INTO MenuDesignerItem (MenuDesignerItemId, Name) VALUES ('#MD1','File'),('MD2','Mine');"
            + "INSERT INTO MenuItem (MenuItemId, Name) VALUES ('#OLD','Old'),('M2','Mine');"
            + "INSERT INTO Form (FormId, Name) VALUES ('F1','Ledger');"
            + "UPDATE TranNo SET Pfix = '7', LastNo = 5;");
    }

    private static DbClean open()
    {
        // The file is deleted, so written() reads only this run's output and the refusal test can
        // check that nothing was written.
        File.Delete(xml);
        var form = (DbClean)Program.screenFor(new[] { "DbClean" })();
        form.Show();
        Ui.Set(form, "txtXmlFile", xml);
        return form;
    }

    private static string ids(DataTable t, string key)
    {
        var list = new System.Collections.Generic.List<string>();
        // Selecting with an empty filter and the key as sort gives the ids in a stable order, for
        // example #ALL then B1.
        foreach (DataRow r in t.Select("", key)) list.Add(r[key].ToString());
        return string.Join(",", list);
    }

    private static DataSet written()
    {
        var ds = new DataSet();
        ds.ReadXml(xml);
        return ds;
    }

    [Fact]
    public void InbuiltModeExportsInbuiltRecords()
    {
        rows(Db.Fresh("t5_inbuilt"));
        DbClean form = open();
        // the stored password is masked
        Assert.Equal("sa", Ui.Get<TextBox>(form, "txtSourcePwd").Text);
        // The box holds sa but shows it masked with '*'.
        Assert.Equal('*', Ui.Get<TextBox>(form, "txtSourcePwd").PasswordChar);
        using (var boxes = new Boxes())
        {
            Ui.Click(form, "cmdDbClean");
            Assert.Contains("Clean Db Process is over", boxes.All);
        }
        DataSet ds = written();
        Assert.Equal("#CASH", ids(ds.Tables["AcMast"], "AcMastId"));
        Assert.Equal("#ALL", ids(ds.Tables["AllMast"], "AllMastId"));
        Assert.Equal("#OLD", ids(ds.Tables["MenuItem"], "MenuItemId"));
        Assert.Equal("F1", ids(ds.Tables["Form"], "FormId"));
        Assert.Equal("#TRANOCOMMAN", ids(ds.Tables["TranNo"], "TranNoId"));
        // Both AcMast rows are still there, so this mode deletes nothing.
        Assert.Equal(2L, System.Convert.ToInt64(Db.Scalar("t5_inbuilt", "SELECT COUNT(*) FROM AcMast")));
        form.Close();
    }

    [Fact]
    public void TruncateModeOnCleanAcKeepsOnlyInbuiltRecords()
    {
        rows(Db.Fresh("CleanAc"));
        Db.Fresh("t5_other");
        DbClean form = open();
        Ui.Check(form, "rbTruncate", true);
        // The handler answers the DbConne dialog with CleanAc and returns true to mark that box as
        // handled; other boxes fall through.
        using (new Boxes(f =>
        {
            if (f is DbConne) { Ui.Set(f, "txtDatabase", "CleanAc"); Ui.Click(f, "cmdOk"); return true; }
            return false;
        }))
        {
            Ui.Click(form, "cmdSourceDb");
        }
        Assert.Equal("CleanAc", Ui.Get<TextBox>(form, "txtSourceDb").Text);

        // Yes answers the confirmation before the truncate.
        using (var boxes = new Boxes(DialogResult.Yes))
        {
            Ui.Click(form, "cmdDbClean");
            Assert.Contains("Clean Db Process is over", boxes.All);
        }
        Assert.Equal("#CASH", ids(Db.Query("CleanAc", "SELECT AcMastId FROM AcMast"), "AcMastId"));
        Assert.Equal("#ALL", ids(Db.Query("CleanAc", "SELECT AllMastId FROM AllMast"), "AllMastId"));
        // MenuItem is expected to hold #MD1 from MenuDesignerItem, with #OLD and M2 gone.
        Assert.Equal("#MD1", ids(Db.Query("CleanAc", "SELECT MenuItemId FROM MenuItem"), "MenuItemId"));
        Assert.Equal("F1", ids(Db.Query("CleanAc", "SELECT FormId FROM Form"), "FormId"));
        DataTable tranNo = Db.Query("CleanAc", "SELECT Pfix, LastNo FROM TranNo WHERE TranNoId = '#TRANOCOMMAN'");
        // The truncate resets Pfix and LastNo to 0.
        Assert.Equal("0", tranNo.Rows[0]["Pfix"].ToString());
        Assert.Equal("0", tranNo.Rows[0]["LastNo"].ToString());
        DataSet ds = written();
        Assert.Equal("#CASH", ids(ds.Tables["AcMast"], "AcMastId"));
        Assert.Equal("#MD1", ids(ds.Tables["MenuItem"], "MenuItemId"));

        // Inbuilt Tables: only the tables of the in-list condition are exported; the views are kept.
        Db.Mariadb("CleanAc", "INSERT INTO AcMast (AcMastId, Name) VALUES ('A2','Bank');");
        Ui.Check(form, "rbDefault", true);
        // After this run, A2 is expected gone again and AcMast is expected to be absent from the
        // written file.
        using (var boxes = new Boxes(DialogResult.No))
        {
            Ui.Click(form, "cmdDbClean");
            Assert.Contains("Clean Db Process is over", boxes.All);
        }
        Assert.Equal("#CASH", ids(Db.Query("CleanAc", "SELECT AcMastId FROM AcMast"), "AcMastId"));
        ds = written();
        Assert.Equal("#MD1", ids(ds.Tables["MenuItem"], "MenuItemId"));
        Assert.Equal("F1", ids(ds.Tables["Form"], "FormId"));
        Assert.Null(ds.Tables["AcMast"]);
        form.Close();
    }

    [Fact]
    public void TruncateModeIsRefusedOtherThanCleanAc()
    {
        rows(Db.Fresh("t5_refuse"));
        DbClean form = open();
        Ui.Check(form, "rbTruncate", true);
        using (var boxes = new Boxes())
        {
            Ui.Click(form, "cmdDbClean");
            Assert.Contains("Other than CleanAc database is not allowed", boxes.All);
        }
        // The refusal leaves both AcMast rows in place and writes no file.
        Assert.Equal(2L, System.Convert.ToInt64(Db.Scalar("t5_refuse", "SELECT COUNT(*) FROM AcMast")));
        Assert.False(File.Exists(xml));
        form.Close();
    }
}

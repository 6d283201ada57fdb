/*
 * Integration tests drive the XmlToDb and DbUpdate screens against real MariaDB databases and then
 * check which rows the tables hold. Load seeds a database with OLD and A1 rows, writes DataTables
 * to XML files in temp folders, and reads ids back as a comma-joined string. Each test opens a
 * screen through Program.screenFor, sets controls and clicks buttons through Ui, and does so
 * inside a Boxes scope. That scope either answers dialogs or collects message text in All for the
 * asserts.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using Common;
using dbprocessUI;
using Xunit;

/// <summary>Databases and files for XmlToDb and DbUpdate.</summary>
public static class Load
{
    /// <summary>a fresh database with old menu, query and account rows</summary>
    public static string Fresh(string name)
    {
        Db.Fresh(name);
        // The OLD rows and A1 'Bank' are the baseline that lets each test tell replaced rows from
        // kept ones. GqField still reads OLD after a stopped DbUpdate, but reads #F1 after
        // CleanAc.xml loads.
        Db.Mariadb(name, "INSERT INTO MenuItem (MenuItemId, Name) VALUES ('OLD','Old'); INSERT INTO GqField (GqFieldId, Name) VALUES ('OLD','Old');"
            + "INSERT INTO AcMast (AcMastId, Name) VALUES ('A1','Bank');");
        return name;
    }

    /// <summary>table "c1,c2" rows "v1|v2"</summary>
    public static DataTable T(string name, string cols, params string[] rows)
    {
        var t = new DataTable(name);
        foreach (string c in cols.Split(',')) t.Columns.Add(c);
        // Each row string is split on '|' into one value per column, in order. More parts than
        // columns makes DataRowCollection.Add throw ArgumentException.
        foreach (string r in rows) t.Rows.Add(r.Split('|'));
        return t;
    }

    /// <summary>the tables written as the program writes its XML files (with schema)</summary>
    public static string Xml(string file, params DataTable[] tables)
    {
        var ds = new DataSet();
        // A DataTable can belong to only one DataSet, so each table built by T can be passed to
        // Xml only once.
        ds.Tables.AddRange(tables);
        // WriteSchema puts the XSD in the file ahead of the data, so a reader gets the table and
        // column names from the file itself.
        ds.WriteXml(file, XmlWriteMode.WriteSchema);
        return file;
    }

    public static string Dir(string name)
    {
        // Several tests share the name t6_dbupdate, so the recursive delete keeps a PreScript.xml
        // from one test from turning up in the next.
        string dir = Path.Combine(Path.GetTempPath(), name);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string CleanAc(string dir)
    {
        // Writes one '#'-prefixed row for GqField, MenuItem and AcMast. DbUpdate reads this file
        // through txtXmlFile.
        return Xml(Path.Combine(dir, "CleanAc.xml"), T("GqField", "GqFieldId,Name", "#F1|Field"),
            T("MenuItem", "MenuItemId,Name", "#M1|Menu"), T("AcMast", "AcMastId,Name", "#CASH|Cash"));
    }

    public static string Ids(string db, string table)
    {
        var ids = new System.Collections.Generic.List<string>();
        // ORDER BY 1 sorts on the first column, and the expected strings such as "#CASH,A1,A2"
        // rely on that order. An empty table yields "".
        foreach (DataRow r in Db.Query(db, "SELECT * FROM " + table + " ORDER BY 1").Rows) ids.Add(r[0].ToString());
        return string.Join(",", ids);
    }
}

public class XmlToDbTests
{
    private static Form open(string path)
    {
        // screenFor returns a factory for the screen, and the trailing () builds it. The second
        // argument becomes the screen's path.
        var form = (Form)Program.screenFor(new[] { "XmlToDb", path })();
        form.Show();
        return form;
    }

    [Fact]
    public void FolderLoadsCleanAcFirstThenEachFile()
    {
        string db = Load.Fresh("t6_xmltodb");
        string dir = Load.Dir("t6_folder");
        Load.CleanAc(dir);
        Load.Xml(Path.Combine(dir, "Accounts.xml"), Load.T("AcMast", "AcMastId,Name", "A1|Changed", "A2|New"));
        Form form = open(dir);
        using (var boxes = new Boxes())
        {
            // With a folder path, one click loads CleanAc.xml and then each other file in the
            // folder.
            Ui.Click(form, "cmdUdateXml");
            Assert.Contains("Update XML file process is over", boxes.All); Assert.DoesNotContain("rror", boxes.All);
        }
        Assert.Equal("#F1", Load.Ids(db, "GqField"));
        Assert.Equal("#M1", Load.Ids(db, "MenuItem"));
        Assert.Equal("#CASH,A1,A2", Load.Ids(db, "AcMast"));
        // A1 keeps 'Bank' although Accounts.xml carries 'A1|Changed', so existing ids are not
        // overwritten while the new A2 is inserted.
        Assert.Equal("Bank", Db.Scalar(db, "SELECT Name FROM AcMast WHERE AcMastId = 'A1'"));
        // the trees were generated after CleanAc.xml, before Accounts.xml
        Assert.Equal("#CASH,A1", Load.Ids(db, "AcList"));
        form.Close();
    }

    [Fact]
    public void ChangeDbThenLoadAFileThere()
    {
        Load.Fresh("t6_xmltodb");
        string other = Load.Fresh("t6_xmltodb2");
        Db.Use("t6_xmltodb");
        string file = Load.Xml(Path.Combine(Load.Dir("t6_file"), "Accounts.xml"), Load.T("AcMast", "AcMastId,Name", "A2|New"));
        Form form = open(file);
        using (new Boxes(f =>
        {
            // The handler is given each opened form and fills in only the DbConne dialog. It
            // returns false for any other form.
            if (!(f is DbConne)) return false;
            Ui.Set(f, "txtDatabase", other);
            Ui.Click(f, "cmdOk");
            return true;
        }))
        {
            Ui.Click(form, "buttonDbChange");
            // The chosen database now shows as the destination, and the next click loads into it.
            Assert.Equal(other, Ui.Get<TextBox>(form, "txtDestiDb").Text);
            Ui.Click(form, "cmdUdateXml");
        }
        Assert.Equal("A1,A2", Load.Ids(other, "AcMast"));
        // The database that was in use beforehand still holds only its seeded row.
        Assert.Equal("A1", Load.Ids("t6_xmltodb", "AcMast"));
        form.Close();
    }

    [Fact]
    public void UnknownColumnOrTableAndMissingPathAreRefused()
    {
        string db = Load.Fresh("t6_xmltodb");
        string file = Load.Xml(Path.Combine(Load.Dir("t6_bad"), "Bad.xml"),
            Load.T("AcMast", "AcMastId,Name,Colour", "A2|New|Red"), Load.T("NoSuchTable", "NoSuchTableId", "X"));
        // Each problem line starts with a space and ends in CRLF. The unknown column comes first,
        // then the missing table.
        Assert.Equal(" Column not found in database : AcMast.Colour\r\n Table not found in database : NoSuchTable\r\n",
            new DbProcessDataHelper().checkDBTableFields(file));

        Form form = open(file);
        using (var boxes = new Boxes())
        {
            Ui.Click(form, "cmdUdateXml");
            Assert.Contains("AcMast.Colour", boxes.All);
            // A path that does not exist must give the invalid-name message rather than a load.
            Ui.Set(form, "txtXmlFile", file + ".missing");
            Ui.Click(form, "cmdUdateXml");
            Assert.Contains("Invalid File or Folder Name", boxes.All);
        }
        // Neither refused click changed AcMast.
        Assert.Equal("A1", Load.Ids(db, "AcMast"));
        form.Close();
    }
}

public class DbUpdateTests
{
    private static Form open(string db, string dir)
    {
        // Source and destination point at the same database. The script and XML paths all point
        // into the test folder.
        var form = (Form)Program.screenFor(new[] { "DbUpdate" })();
        form.Show();
        Ui.Set(form, "txtDestiDb", db);
        Ui.Set(form, "txtSourceDb", db);
        Ui.Check(form, "chkAssignFileRefManual", true);
        Ui.Set(form, "txtPreScriptXmlFile", Path.Combine(dir, "PreScript.xml"));
        Ui.Set(form, "txtSyncScriptSqlFile", Path.Combine(dir, "SyncScript.sql"));
        Ui.Set(form, "txtPostScriptSqlFile", Path.Combine(dir, "PostScript.sql"));
        Ui.Set(form, "txtXmlFile", Path.Combine(dir, "CleanAc.xml"));
        return form;
    }

    [Fact]
    public void PreProcessSyncScriptAndInbuiltRecords()
    {
        string db = Load.Fresh("t6_dbupdate");
        string dir = Load.Dir("t6_dbupdate");
        Load.Xml(Path.Combine(dir, "PreScript.xml"), Load.T("sqlScript", "sqlScriptId,Dt,sqlScript",
            "S1|2024-01-01|INSERT INTO AcMast (AcMastId, Name) VALUES ('P1', 'Pre')"));
        File.WriteAllText(Path.Combine(dir, "SyncScript.sql"), "INSERT INTO AllMast (AllMastId, Name) VALUES ('S1', 'Synced')\nGO\n");
        Load.CleanAc(dir);
        Form form = open(db, dir);
        Ui.Check(form, "chkPreProcess", true);
        Ui.Check(form, "ChkSyncScript", true);
        Ui.Check(form, "optSyncScript", true);
        // Yes answers the backup question so that processing goes on.
        using (var boxes = new Boxes(DialogResult.Yes))
        {
            Ui.Click(form, "cmdProcess");
            Assert.Contains("Process over", boxes.All); Assert.DoesNotContain("rror", boxes.All);
        }
        // P1 comes from the pre-script row, A1 is the kept seed, and #CASH comes from CleanAc.xml.
        Assert.Equal("#CASH,A1,P1", Load.Ids(db, "AcMast"));
        // The S1 row inserted by the sync script into AllMast must appear in AllList.
        Assert.Equal("S1", Load.Ids(db, "AllList"));
        Assert.Equal("#F1", Load.Ids(db, "GqField"));
        Assert.Equal("#M1", Load.Ids(db, "MenuItem"));
        Assert.Equal("#CASH,A1,P1", Load.Ids(db, "AcList"));
        form.Close();
    }

    [Fact]
    public void InbuiltRecordsFromPostScript()
    {
        string db = Load.Fresh("t6_dbupdate");
        string dir = Load.Dir("t6_dbupdate");
        File.WriteAllText(Path.Combine(dir, "PostScript.sql"), "INSERT INTO GqField (GqFieldId, Name) VALUES ('#F2', 'Posted')\nGO\n");
        Form form = open(db, dir);
        Ui.Check(form, "optPostScript", true);
        using (new Boxes(DialogResult.Yes))
        {
            Ui.Click(form, "cmdProcess");
        }
        Assert.Equal("#F2", Load.Ids(db, "GqField"));
        // No CleanAc.xml was written, so MenuItem ends empty and the seeded OLD row is gone.
        Assert.Equal("", Load.Ids(db, "MenuItem"));
        Assert.Equal("A1", Load.Ids(db, "AcList"));
        form.Close();
    }

    [Fact]
    public void NoBackupOrMissingFileStops()
    {
        string db = Load.Fresh("t6_dbupdate");
        string dir = Load.Dir("t6_dbupdate");
        Form form = open(db, dir);
        using (var boxes = new Boxes(DialogResult.No))
        {
            // Answering No to the backup prompt stops the run with the backup message.
            Ui.Click(form, "cmdProcess");
            Assert.Contains("Please Take Backup", boxes.All);
        }
        using (var boxes = new Boxes(DialogResult.Yes))
        {
            Ui.Click(form, "cmdProcess");
            // Dir left the folder empty, so the run stops when CleanAc.xml is missing.
            Assert.Contains("Xml File  not found : " + Path.Combine(dir, "CleanAc.xml"), boxes.All);
        }
        // GqField still holds OLD, so neither stopped run changed the database.
        Assert.Equal("OLD", Load.Ids(db, "GqField"));
        form.Close();
    }
}

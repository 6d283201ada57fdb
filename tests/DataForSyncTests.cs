/*
 * Tests the DataForSync screen in both modes on two MariaDB databases. DB2DS on a branch exports
 * the rows changed since the last sync into a zipped XML file and records a new SyncMast row.
 * DS2DB on the head office applies such a file. export() drives the branch side and returns the
 * zip, while file() builds small sync files by hand to test which rows and dates the head office
 * accepts. Message boxes are captured through Boxes, so the tests assert on their texts.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using dbprocessUI;
using Xunit;

public class DataForSyncTests
{
    /// <summary>
    /// Created once, when the class is first used; exported and hand-built files are written here.
    /// </summary>
    private static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "t3_sync")).FullName;

    /// <summary>the screen as the start opens it, its boxes naming db</summary>
    private static DataForSync open(string mode, string db)
    {
        var form = (DataForSync)Program.screenFor(new[] { "DataForSync", mode })();
        // The database box is set before Show, so it is in place when Load runs.
        Ui.Set(form, "txtDestiDb", db);
        form.Show();
        return form;
    }

    /// <summary>branch BR1 (LocSec prefix BR), last synced a day ago, with rows changed since and one old row</summary>
    private static void branch()
    {
        // The last sync, S0, was a day ago with TNo 07. A1 and T1 are edited now, while A0 dates
        // from 2001 and should not be exported. BrPfix has spaces around it, yet the file name is
        // expected to start with the trimmed BR.
        Db.Fresh("t3_branch");
        Db.Mariadb("t3_branch", "INSERT INTO Company (CompanyId, HoLocId, ActivePhId) VALUES ('C', 'HO', 'BR1');"
            + "INSERT INTO LocSec (LocSecId, BrPfix) VALUES ('BR1', ' BR ');"
            + "INSERT INTO SyncMast (SyncMastId, Tdt, LocId, TNo) VALUES ('S0', NOW() - INTERVAL 1 DAY, 'BR1', '07');"
            + "INSERT INTO AcMast (AcMastId, Name, LocId, PhId, Edt) VALUES ('A1', 'Cash', 'BR1', 'P', NOW()), ('A0', 'Old', 'BR1', 'P', '2001-01-01');"
            + "INSERT INTO AcTran (AcTranId, AcMastId, Amount, LocId, PhId, Edt) VALUES ('T1', 'A1', 12.5, 'BR1', 'P', NOW());");
    }

    /// <summary>Create XML on the branch, in Dir: the zip it leaves</summary>
    private static string export()
    {
        branch();
        DataForSync form = open("DB2DS", "t3_branch");
        string xml = Ui.Get<TextBox>(form, "txtXmlFile").Text;
        // The name is the trimmed prefix, today as yyyyMMdd, then .XML.
        Assert.Equal("BR" + DateTime.Now.ToString("yyyyMMdd") + ".XML", xml);
        string zip = Path.Combine(Dir, xml.Replace(".XML", ".XMZ"));
        File.Delete(zip);
        // composeData runs <StartupPath>\pkzip.exe; under dotnet test StartupPath is the test host's folder
        string pkzip = Path.Combine(Application.StartupPath, "pkzip.exe");
        // placed records whether this test copied pkzip.exe in, so only a copy it made is deleted
        // afterwards.
        bool placed = !File.Exists(pkzip);
        if (placed) File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pkzip.exe"), pkzip);
        string cwd = Environment.CurrentDirectory;
        // The zip is expected in the current directory, so it is pointed at Dir and restored in
        // finally even if the click fails.
        Environment.CurrentDirectory = Dir;
        try
        {
            using (var boxes = new Boxes())
            {
                Ui.Click(form, "cmdCreateXml");
                Assert.Equal(" User  Data Fetch Process Over ", boxes.All);
            }
        }
        finally
        {
            Environment.CurrentDirectory = cwd;
            if (placed) File.Delete(pkzip);
        }
        form.Close();
        // Only the zip is expected to remain; the plain XML is gone.
        Assert.False(File.Exists(Path.Combine(Dir, xml)));
        return zip;
    }

    /// <summary>head office HO, its own LocSec row as Load needs</summary>
    private static void ho(string sql)
    {
        Db.Fresh("t3_ho");
        Db.Mariadb("t3_ho", "INSERT INTO Company (CompanyId, HoLocId, ActivePhId) VALUES ('C', 'HO', 'HO');"
            + "INSERT INTO LocSec (LocSecId, BrPfix) VALUES ('HO', 'HO');" + sql);
        // Settings.companyInfo is static, so reloading it replaces the values left by earlier
        // tests with the head office's HoLocId and ActivePhId.
        Program.loadCompanyInfo();
    }

    /// <summary>Update XML with the file on t3_ho: the boxes' texts</summary>
    private static string apply(string xml)
    {
        DataForSync form = open("DS2DB", "t3_ho");
        Ui.Set(form, "txtXmlFile", xml);
        using (var boxes = new Boxes())
        {
            Ui.Click(form, "cmdUdateXml");
            form.Close();
            return boxes.All;
        }
    }

    /// <summary>a sync file of location BR1 up to tdt, holding AcMast rows given as id, LocId, Name</summary>
    private static string file(DateTime tdt, params string[] rows)
    {
        var ds = new DataSet();
        DataTable sync = ds.Tables.Add("SyncMast");
        sync.Columns.Add("SyncMastId");
        sync.Columns.Add("LocId");
        sync.Columns.Add("Tdt", typeof(DateTime));
        sync.Rows.Add("S9", "BR1", tdt);
        DataTable ac = ds.Tables.Add("AcMast");
        ac.Columns.Add("AcMastId");
        ac.Columns.Add("LocId");
        ac.Columns.Add("Name");
        // Rows arrive as triples, for example "X1","BR1","new" gives AcMastId X1, LocId BR1 and
        // Name new.
        for (int i = 0; i < rows.Length; i += 3) ac.Rows.Add(rows[i], rows[i + 1], rows[i + 2]);
        string path = Path.Combine(Dir, "BR1.XML");
        // The schema is written too, so Tdt reads back as a DateTime, not a string.
        ds.WriteXml(path, XmlWriteMode.WriteSchema);
        return path;
    }

    private static object ho1(string sql)
    {
        return Db.Scalar("t3_ho", sql);
    }

    [Fact]
    public void CreateXmlZipsChangedRowsAndStoresSyncMast()
    {
        var ds = new DataSet();
        // unzip -p writes the archived XML to stdout, which is read straight into the DataSet.
        var p = Process.Start(new ProcessStartInfo("unzip", "-p " + export()) { UseShellExecute = false, RedirectStandardOutput = true });
        ds.ReadXml(p.StandardOutput);
        p.WaitForExit();
        Assert.Equal("Cash", ds.Tables["AcMast"].Rows[0]["Name"]);
        // A single AcMast row shows that A0, older than the last sync, was left out.
        Assert.Equal(1, ds.Tables["AcMast"].Rows.Count);
        Assert.Equal(12.5m, ds.Tables["AcTran"].Rows[0]["Amount"]);
        Assert.Equal("BR1", ds.Tables["SyncMast"].Rows[0]["LocId"]);
        Assert.False(ds.Tables.Contains("LocSec"));
        DataTable sync = Db.Query("t3_branch", "SELECT TNo, LastTno FROM SyncMast WHERE SyncMastId <> 'S0'");
        // The new SyncMast row starts at TNo 01 and carries the previous sync's TNo 07 as LastTno.
        Assert.Equal("01", sync.Rows[0]["TNo"]);
        Assert.Equal("07", sync.Rows[0]["LastTno"]);
    }

    [Fact]
    public void CreateXmlRefusesToBeforeFromAndFromAfterLastSync()
    {
        branch();
        DataForSync form = open("DB2DS", "t3_branch");
        var fdt = Ui.Get<DateTimePicker>(form, "dtpFdt");
        using (var boxes = new Boxes())
        {
            // A from date of tomorrow lies after the to date and gives " Invalid ToDate "; an hour
            // ago lies after the last sync a day ago and gives the From Date message.
            fdt.Value = DateTime.Now.AddDays(1);
            Ui.Click(form, "cmdCreateXml");
            fdt.Value = DateTime.Now.AddHours(-1);
            Ui.Click(form, "cmdCreateXml");
            Assert.Equal(" Invalid ToDate ", boxes.Texts[0]);
            Assert.StartsWith("  From Date should not be greater than  ", boxes.Texts[1]);
        }
        form.Close();
        // Neither refused click adds a SyncMast row, so only S0 remains.
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("t3_branch", "SELECT COUNT(*) FROM SyncMast")));
    }

    [Fact]
    public void UpdateXmlAppliesTheBranchFileOnHeadOffice()
    {
        string zip = export();
        Process.Start("unzip", "-o -q " + zip + " -d " + Dir).WaitForExit();
        ho("");
        Assert.Equal(" Update XML file process is over ", apply(zip.Replace(".XMZ", ".XML")));
        // The export carried PhId P, but on the head office A1 is expected with the file's
        // location BR1, and AcList gets its name.
        Assert.Equal("BR1", ho1("SELECT PhId FROM AcMast WHERE AcMastId = 'A1'"));
        Assert.Equal(12.5m, ho1("SELECT Amount FROM AcTran WHERE AcTranId = 'T1'"));
        Assert.Equal("BR1", ho1("SELECT LocId FROM SyncMast"));
        Assert.Equal("Cash", ho1("SELECT Name FROM AcList WHERE AcMastId = 'A1'"));
    }

    [Fact]
    public void UpdateXmlAppliesOnlyRowsOfTheFileLocation()
    {
        ho("INSERT INTO AcMast (AcMastId, LocId, Name) VALUES ('X3', 'BR1', 'old'), ('X4', 'HO', 'ho');");
        // X1 is new for BR1 and is inserted; X2 belongs to BR2 and is skipped; X3 is an existing
        // BR1 row and is updated. X4 claims BR1 but is stored under HO, so it is kept.
        apply(file(DateTime.Now, "X1", "BR1", "new", "X2", "BR2", "other", "X3", "BR1", "changed", "X4", "BR1", "taken"));
        Assert.Equal("new", ho1("SELECT Name FROM AcMast WHERE AcMastId = 'X1'"));
        Assert.Null(ho1("SELECT Name FROM AcMast WHERE AcMastId = 'X2'"));
        Assert.Equal("changed", ho1("SELECT Name FROM AcMast WHERE AcMastId = 'X3'"));
        Assert.Equal("ho", ho1("SELECT Name FROM AcMast WHERE AcMastId = 'X4'"));
    }

    [Fact]
    public void UpdateXmlRefusesMissingFileAndAFileOlderThanTheLocationsLastSync()
    {
        // another location (BR2) synced later than BR1: that doesn't hold BR1's file back
        ho("INSERT INTO SyncMast (SyncMastId, Tdt, LocId) VALUES ('S1', '2020-01-01', 'BR1'), ('S2', '2024-01-01', 'BR2');");
        Assert.Contains("Found Invalid xml file name", apply(Path.Combine(Dir, "none.XML")));
        // The file's Tdt is a day before BR1's last sync, so it is refused and nothing is applied.
        Assert.StartsWith(" Last sucessfull updation for the location is ", apply(file(new DateTime(2019, 12, 31), "X1", "BR1", "old")));
        Assert.Null(ho1("SELECT Name FROM AcMast"));
        // A current Tdt passes and the row is written.
        Assert.Equal(" Update XML file process is over ", apply(file(DateTime.Now, "X1", "BR1", "new")));
        Assert.Equal("new", ho1("SELECT Name FROM AcMast"));
    }
}

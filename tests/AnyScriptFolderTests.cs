/*
 * Tests the AnyScriptFolder screen end to end on MariaDB. Each test writes .sql scripts that each
 * append a tag to the Ran table, then opens the screen through Program.screenFor as the command
 * line would. It reads back which tags ran and in what order. The second test covers
 * OneTimeScripts, which runs only scripts dated after the Company row's DBInitialVerDt and records
 * each run in OneTimeScript.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using dbprocessUI;
using Xunit;

public class AnyScriptFolderTests
{
    /// <summary>
    /// The folder is deleted and recreated, so scripts from an earlier run can't be picked up.
    /// </summary>
    private static string folder(string name)
    {
        string dir = Path.Combine(Path.GetTempPath(), "t4_" + name);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(dir);
        return dir;
    }

    private static void script(string dir, string file, string tag)
    {
        Directory.CreateDirectory(dir);
        // COUNT(*) of Ran is stored as N, which records run position: the first script gets 0, the
        // second 1, and ran() orders by it.
        File.WriteAllText(Path.Combine(dir, file), "INSERT INTO Ran SELECT '" + tag + "', COUNT(*) FROM Ran;\nGO\n");
    }

    /// <summary>opens the screen on the path as the start does; Load runs the scripts</summary>
    private static string run(string path)
    {
        var form = (AnyScriptFolder)Program.screenFor(new[] { "AnyScriptFolder", path })();
        form.Show();
        string status = Ui.Get<TextBox>(form, "txtStatus").Text;
        // Closing after reading the status means each call leaves no window open.
        form.Close();
        return status;
    }

    private static string ran(string db)
    {
        // Returns the tags comma-joined in run order, for example root1,root2,a.
        return string.Join(",", Db.Query(db, "SELECT Tag FROM Ran ORDER BY N").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
    }

    [Fact]
    public void FolderRunsFilesThenDirectSubfoldersInNameOrder()
    {
        string db = Db.Fresh("t4_folder");
        Db.Mariadb(db, "CREATE TABLE Ran (Tag varchar(20), N int);");
        string dir = folder("folder");
        script(dir, "2.sql", "root2");
        // 1.sql is written after 2.sql, so the expected root1,root2 shows that order comes from
        // names, not creation; x.scc is not .sql and is expected not to run.
        script(dir, "1.sql", "root1");
        script(dir, "x.scc", "scc");
        script(Path.Combine(dir, "b"), "b.sql", "b");
        script(Path.Combine(dir, "a"), "a.sql", "a");
        // deep sits two levels down and is expected not to run from the root, only when its own
        // file is named.
        script(Path.Combine(dir, "a", "deep"), "d.sql", "deep");

        var form = (AnyScriptFolder)Program.screenFor(new[] { "AnyScriptFolder", dir })();
        form.Show();
        Assert.Equal("root1,root2,a,b", ran(db));
        Assert.EndsWith("Processing is over.", Ui.Get<TextBox>(form, "txtStatus").Text);
        // The form stays open after processing ends.
        Assert.True(form.Visible);
        form.Close();

        // A path to one file runs just that file.
        run(Path.Combine(dir, "a", "deep", "d.sql"));
        Assert.Equal("root1,root2,a,b,deep", ran(db));
        Assert.Contains("Invalid Path Name", run(Path.Combine(dir, "none")));
    }

    [Fact]
    public void OneTimeScriptsRunOnceWhenDatedAfterInitialVersion()
    {
        string db = Db.Fresh("t4_onetime");
        // DBInitialVerDt 2025-01-01 splits the scripts: 20240101_a is older and skipped,
        // 20260101_b is newer and runs.
        Db.Mariadb(db, "CREATE TABLE Ran (Tag varchar(20), N int);"
            + "INSERT INTO Company (CompanyId, ActivePhId, DBInitialVerDt) VALUES ('C1', 'PH1', '2025-01-01');");
        string dir = Path.Combine(folder("onetime"), "OneTimeScripts");
        script(dir, "20240101_a.sql", "a");
        script(dir, "20260101_b.sql", "b");
        // This script uses CRLF line ends, unlike those from script().
        File.WriteAllText(Path.Combine(dir, "20260102_arithabort.sql"), "INSERT INTO Ran\r\nSELECT 'ab', COUNT(*) FROM Ran;\r\nGO\r\n");
        // the arithabort copy and its .tmp are removed after the run
        System.Func<string[]> temp = () => Directory.GetFiles(Path.GetTempPath(), "*.sql").Concat(Directory.GetFiles(Path.GetTempPath(), "*.tmp")).OrderBy(f => f).ToArray();
        string[] before = temp();

        run(dir);
        Assert.Equal("b,ab", ran(db));
        Assert.Equal(before, temp());
        var rec = Db.Query(db, "SELECT ScriptName, PhID, LocId, TNo FROM OneTimeScript ORDER BY ScriptName").Rows;
        Assert.Equal(2, rec.Count);
        Assert.Equal("20260101_b.sql", rec[0]["ScriptName"]);
        Assert.Equal("20260102_arithabort.sql", rec[1]["ScriptName"]);
        Assert.Equal("PH1", rec[0]["PhID"]);
        // PhID comes from the Company row's ActivePhId, and TNo is expected as 01.
        Assert.Equal("01", rec[0]["TNo"]);

        // A second run repeats nothing, since both scripts are already recorded.
        run(dir);
        Assert.Equal("b,ab", ran(db));

        // 2026x101 is not a date, so the whole run is refused and the valid d script does not run
        // either.
        script(dir, "2026x101_c.sql", "c");
        script(dir, "20270101_d.sql", "d");
        Assert.Contains("fileName is Invalid", run(dir));
        Assert.Equal("b,ab", ran(db));

        // Without a Company row, the one-time scripts are refused outright.
        Db.Mariadb(db, "DELETE FROM Company;");
        Assert.Contains("Cannot run the OneTimeScripts", run(dir));
        Assert.Equal("b,ab", ran(db));
    }
}

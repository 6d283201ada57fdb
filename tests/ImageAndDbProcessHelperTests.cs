/*
 * Tests the photo-sync and database-maintenance helpers of dbprocessUI against throwaway MariaDB
 * databases that Db.Fresh builds. The internal image helper is created by reflection and driven
 * through call. composeImage packs one location's photos into a .P file, and receiveImageData
 * loads that file into another database. Each Db.Fresh also makes its database the current
 * connection and resets Settings.companyInfo, so the order of Fresh, Use and ActivePHID
 * assignments decides which database a helper reads or writes. Dispose removes the folders the
 * helpers create, so every test starts without them.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Common;
using dbprocessUI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test and calls Dispose after it, so cleanup runs even when
/// an assertion fails.
/// </summary>
public class ImageAndDbProcessHelperTests : IDisposable
{
    // The program's folder: under dotnet test, the test host's.
    private static readonly string appPath = DbProcessUIHelper.getAppStartupPath();
    /// <summary>
    /// Folder composeImage writes into and receiveImageData resolves bare file names against, as
    /// the tests that pass only a file name show.
    /// </summary>
    private static readonly string imageDir = appPath + "/ImageData";

    public void Dispose()
    {
        // Deleting recursively, and only when present, keeps a failed test's leftovers out of the
        // next test and avoids DirectoryNotFoundException.
        foreach (string dir in new[] { "ImageData", "ImageRejected", "Script" })
        {
            if (Directory.Exists(appPath + "/" + dir)) Directory.Delete(appPath + "/" + dir, true);
        }
    }

    /// <summary>DbProcessImageHelper is internal: reached by reflection</summary>
    private static object call(object target, string method, params object[] args)
    {
        try
        {
            // The overload is chosen by the runtime types of the arguments, so each argument must
            // match its parameter type exactly; a null argument, or a name with no such overload,
            // ends in a NullReferenceException rather than a reflection error.
            return target.GetType().GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(target, args);
        }
        catch (TargetInvocationException ex)
        {
            // Unwraps the reflection wrapper so assertions see the helper's own exception and
            // message, such as the "Time Zone" text checked below; the rethrow resets that
            // exception's stack trace.
            throw ex.InnerException;
        }
    }

    /// <summary>a photo of PH1 and one of PH2 in db (or db_P when personal data is in the same DB); composes PH1's as name.P</summary>
    private static object compose(string db, bool inSameDb, string name)
    {
        // db_P is created first and db last, because each Fresh switches the current connection
        // and the helpers must run against db.
        Db.Fresh(db + "_P");
        Db.Fresh(db);
        string photoDb = inSameDb ? db + "_P" : db;
        // The ConfigMast flag tells the helper where the photos live: with inSameDb true, photoDb
        // is db_P, e.g. "t8_a_P"; with false, the photos go into db itself.
        Db.Mariadb(db, "INSERT INTO ConfigMast (ConfigMastID, IsPDataInSameDB) VALUES ('C1', " + (inSameDb ? 1 : 0) + ");");
        // Two photos from different locations plus one BackLog row for PH1, so the tests can show
        // that only the active location's data travels.
        Db.Mariadb(photoDb, "INSERT INTO PhotoMast (PhotoMastID, LocID, EDt, PhID, PartyMastId, ImageCode, ImageData, Name) VALUES"
            + " ('P1','PH1',NOW(),'PH1','PM1','I1',x'0102FF','One'), ('P2','PH2',NOW(),'PH2','PM2','I1',x'01','Two');"
            + " INSERT INTO BackLog VALUES ('B1','PH1',NOW());");
        // Set after the Fresh calls, because Db.Use replaces Settings.companyInfo and would
        // otherwise wipe ActivePHID.
        Settings.companyInfo.ActivePHID = "PH1";
        object img = Activator.CreateInstance(Type.GetType("dbprocessUI.DbProcessImageHelper, dbprocessUI"));
        Directory.CreateDirectory(imageDir);
        DateTime fdt = (DateTime)call(img, "getLastPSyncDate");
        // With PHSyncMast still empty, getLastPSyncDate falls back to a fixed start date, which
        // the test pins exactly.
        Assert.Equal(new DateTime(2000, 1, 1), fdt);
        // The end of the window is a minute ahead so that rows stamped with NOW() fall inside it;
        // the target is named .X, yet afterwards no .X file remains and the receiver is handed
        // name.P.
        Assert.True((bool)call(img, "composeImage", fdt, DateTime.Now.AddMinutes(1), imageDir + "\\" + name + ".X"));
        Assert.False(File.Exists(imageDir + "/" + name + ".X"));
        // A successful compose records exactly one PHSyncMast row for the active location in the
        // database that holds the photos.
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar(photoDb, "SELECT COUNT(*) FROM PHSyncMast WHERE PhId = 'PH1'")));
        return img;
    }

    [Fact]
    public void ComposeImageAndReceiveImageDataCarryPhotosAndPHSyncMast()
    {
        object img = compose("t8_a", true, "t8img");
        // Read from t8_a_P because compose put the photos in the sibling database, where
        // PHSyncMast is written.
        string syncId = (string)Db.Scalar("t8_a_P", "SELECT PHSyncMastID FROM PHSyncMast");

        // Fresh leaves t8_b as the current connection, so receiveImageData imports into it.
        Db.Fresh("t8_b");
        using (var boxes = new Boxes())
        {
            // Succeeds without raising any message box, since Boxes records every box it answers.
            Assert.True((bool)call(img, "receiveImageData", "t8img.P"));
            Assert.Empty(boxes.Texts);
        }
        DataTable photos = Db.Query("t8_b", "SELECT PhotoMastID, ImageData, Name FROM PhotoMast");
        // Only PH1's photo arrives; PH2's row stayed behind, and the image bytes come through
        // unchanged.
        Assert.Single(photos.Rows);
        Assert.Equal(new byte[] { 1, 2, 255 }, (byte[])photos.Rows[0]["ImageData"]);
        Assert.Equal("One", photos.Rows[0]["Name"]);
        Assert.Equal("B1", Db.Scalar("t8_b", "SELECT BackLogID FROM BackLog"));
        DataTable sync = Db.Query("t8_b", "SELECT PHSyncMastID, BranchTimeZone FROM PHSyncMast");
        Assert.Equal(syncId, sync.Rows[0]["PHSyncMastID"]);
        // BranchTimeZone stores the sender's UTC offset as TimeSpan text, e.g. "05:30:00" for a
        // +5:30 zone, so the receiver in the same zone accepts it.
        Assert.Equal(TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).ToString(), sync.Rows[0]["BranchTimeZone"]);
        // On success both the compressed file and its expanded form are gone.
        Assert.False(File.Exists(imageDir + "/t8img.P"));
        Assert.False(File.Exists(imageDir + "/t8img.X"));
    }

    [Fact]
    public void ReceiveImageDataRefusesAnotherTimeZone()
    {
        object img = compose("t8_z", false, "t8tz");
        // Expands .P to .X, changes the recorded zone to an offset unlike the local one, and
        // writes .X back with its schema so the receiver reads the altered data.
        DbProcessUIHelper.deCompressFile(imageDir, imageDir + "\\t8tz.P");
        var ds = new DataSet();
        ds.ReadXml(imageDir + "/t8tz.X");
        ds.Tables["PHSyncMast"].Rows[0]["BranchTimeZone"] = "13:45:00";
        ds.WriteXml(imageDir + "/t8tz.X", XmlWriteMode.WriteSchema);

        Db.Fresh("t8_y");
        using (var boxes = new Boxes())
        {
            // Boxes answers any message box the refusal raises, so the call cannot hang on a modal
            // dialog.
            Exception ex = Assert.ThrowsAny<Exception>(() => call(img, "receiveImageData", "t8tz.X"));
            Assert.Contains("Time Zone", ex.Message);
        }
        // The refusal leaves nothing behind: no photos, no sync row, and the .X file is kept.
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("t8_y", "SELECT COUNT(*) FROM PhotoMast")));
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("t8_y", "SELECT COUNT(*) FROM PHSyncMast")));
        Assert.True(File.Exists(imageDir + "/t8tz.X"));
        File.Delete(imageDir + "/t8tz.X");
        File.Delete(imageDir + "/t8tz.P");
    }

    [Fact]
    public void SyncSnapWithDatabaseGivesTheVersionWhoseScriptsExecuteDBVersionScriptRecords()
    {
        Db.Fresh("t8_v");
        // Set after Fresh for the same reason as in compose: Db.Use resets companyInfo.
        Settings.companyInfo.ActivePHID = "PH1";
        string scripts = appPath + "/Script/DbVerScript";
        Directory.CreateDirectory(scripts);
        // Empty script files: one with an earlier name prefix, two sharing a later prefix, and one
        // with an extra .scc suffix.
        foreach (string name in new[] { "20240101a.sql", "20240102a.sql", "20240102b.sql", "20240102b.sql.scc" })
        {
            File.WriteAllText(scripts + "/" + name, "");
        }
        var helper = new DbProcessHelper();
        using (var boxes = new Boxes())
        {
            // The success message must appear among the boxes raised by the snap update.
            Assert.True(helper.syncSnapWithDatabase());
            Assert.Contains("successfully", boxes.All);
        }
        helper.executeDBVersionScript();
        DataTable recorded = Db.Query("t8_v", "SELECT ScriptName, PhID FROM OneTimeScript ORDER BY ScriptName");
        // executeDBVersionScript records exactly the two later-prefixed .sql names, in name order,
        // under the active PhID; neither the earlier script nor the .scc file is recorded.
        Assert.Equal(new[] { "20240102a.sql", "20240102b.sql" }, recorded.Rows.Cast<DataRow>().Select(r => (string)r["ScriptName"]));
        Assert.Equal("PH1", recorded.Rows[0]["PhID"]);
    }

    [Fact]
    public void SyncSnapWithPhotoDatabaseNeedsTheSiblingDatabase()
    {
        // With the sibling database missing, the first photo snap update must fail.
        Db.Mariadb(null, "DROP DATABASE IF EXISTS t8_w_P;");
        Db.Fresh("t8_w");
        using (var boxes = new Boxes())
        {
            Assert.False(new DbProcessHelper().syncSnapWithPhotoDatabase());
            Db.Fresh("t8_w_P");
            // Fresh switched the connection to t8_w_P, so t8_w is made current again before the
            // second attempt.
            Db.Use("t8_w");
            Assert.True(new DbProcessHelper().syncSnapWithPhotoDatabase());
            // Both outcomes are shown to the user in call order, first the failure and then the
            // success.
            Assert.Equal(new[] { "Image DataBase Snap Updation Failed", "Image DataBase Snap updation successfully completed" }, boxes.Texts);
        }
    }

    [Fact]
    public void UpdateMasterXmlToDBImportsTheMasterFileButCompanyAndSetsNoConfig()
    {
        Db.Fresh("t8_src");
        Db.Mariadb("t8_src", "INSERT INTO AcMast (AcMastId, Name, Type) VALUES ('#CASH','Cash',1),('A1','Bank',2);"
            + " INSERT INTO Company (CompanyId, Name) VALUES ('C1','Source');");
        var master = new DataSet();
        master.Tables.Add(Db.Query("t8_src", "SELECT * FROM AcMast"));
        master.Tables[0].TableName = "AcMast";
        master.Tables.Add(Db.Query("t8_src", "SELECT * FROM Company"));
        master.Tables[1].TableName = "Company";
        // Written with a relative name into the working directory, which is where
        // updateMasterXmlToDB picks the file up in this test.
        master.WriteXml("NewXMLMasterFile", XmlWriteMode.WriteSchema);

        Db.Fresh("t8_m");
        // A NoConfig row with real location and section values, so the import can be seen
        // rewriting them.
        Db.Mariadb("t8_m", "INSERT INTO NoConfig (NoConfigID, LocId, SecId) VALUES ('N1','L1','S1');");
        new DbProcessHelper().updateMasterXmlToDB();
        File.Delete("NewXMLMasterFile");
        Assert.Equal("Bank", Db.Scalar("t8_m", "SELECT Name FROM AcMast WHERE AcMastId = 'A1'"));
        // Both AcMast rows, #CASH included, are imported, while the Company table from the same
        // file is skipped.
        Assert.Equal(2L, Convert.ToInt64(Db.Scalar("t8_m", "SELECT COUNT(*) FROM AcMast")));
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("t8_m", "SELECT COUNT(*) FROM Company")));
        // After the import, NoConfig's LocId and SecId read "#H" and "#ALL".
        Assert.Equal("#H/#ALL", Db.Scalar("t8_m", "SELECT CONCAT(LocId, '/', SecId) FROM NoConfig"));
    }

    [Fact]
    public void ComposeImageStopsWhenAnImageTableCannotBeFetched()
    {
        Db.Fresh("t8_f");
        // FingerMast is dropped so that fetching it fails, and a PH1 photo gives compose something
        // to pack.
        Db.Mariadb("t8_f", "DROP TABLE FingerMast; INSERT INTO PhotoMast (PhotoMastID, LocID, EDt, PhID) VALUES ('P1','PH1',NOW(),'PH1');");
        Settings.companyInfo.ActivePHID = "PH1";
        object img = Activator.CreateInstance(Type.GetType("dbprocessUI.DbProcessImageHelper, dbprocessUI"));
        Directory.CreateDirectory(imageDir);
        using (var boxes = new Boxes())
        {
            // composeImage reports failure instead of throwing, and the message box names the
            // table that could not be fetched.
            Assert.False((bool)call(img, "composeImage", new DateTime(2000, 1, 1), DateTime.Now.AddMinutes(1), imageDir + "\\t8f.X"));
            Assert.Contains("FingerMast", boxes.All);
        }
        // A failed compose records no sync row, so the next run still starts from the same date.
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("t8_f", "SELECT COUNT(*) FROM PHSyncMast")));
    }

    [Fact]
    public void ReceiveImageDataFailsAndKeepsTheFileWhenTheBackLogIsNotStored()
    {
        object img = compose("t8_g", false, "t8bl");
        // the receiver keeps its personal data in t8_h_P, where backlog B1 already stands
        Db.Fresh("t8_h_P");
        // On the receiving side, personal data lives in t8_h_P because t8_h's ConfigMast says same
        // DB, and backlog B1 is already there before the import.
        Db.Mariadb("t8_h_P", "INSERT INTO BackLog VALUES ('B1','PH1',NOW());");
        Db.Fresh("t8_h");
        Db.Mariadb("t8_h", "INSERT INTO ConfigMast (ConfigMastID, IsPDataInSameDB) VALUES ('C1', 1);");
        // Storing the backlog fails, so receiveImageData returns false and keeps the .P file for a
        // later attempt.
        Assert.False((bool)call(img, "receiveImageData", "t8bl.P"));
        Assert.True(File.Exists(imageDir + "/t8bl.P"));
        File.Delete(imageDir + "/t8bl.P");
        File.Delete(imageDir + "/t8bl.X");
    }

    [Fact]
    public void UpdateFrmSyncDetBySyncMastIdCommitsTheProcedure()
    {
        Db.Fresh("t8_d");
        // The stored procedure only flips R, so R = 1 afterwards shows the helper invoked it for
        // S1.
        Db.Mariadb("t8_d", "INSERT INTO SyncMast (SyncMastId, R) VALUES ('S1', 0);"
            + "CREATE PROCEDURE SyncDetUpdationProcess(syncMastId varchar(40)) UPDATE SyncMast SET R = 1 WHERE SyncMast.SyncMastId = syncMastId;");
        new DbProcessHelperNewSyncDet().updateFrmSyncDetBySyncMastId("", "S1");
        // Db.Scalar opens its own connection, so seeing R = 1 there shows the helper's change was
        // committed.
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("t8_d", "SELECT R FROM SyncMast")));
    }

    [Fact]
    public void BulkUpdateSqlHandsApostrophesToTheXmlDocument()
    {
        DataTable table = Load.T("AcMast", "AcMastId,Name", "A1|O'Brien");
        // Attribute mapping puts each value in an XML attribute, so the apostrophe ends up inside
        // an attribute value in the document.
        foreach (DataColumn c in table.Columns) c.ColumnMapping = MappingType.Attribute;
        var xml = new StringWriter();
        table.WriteXml(xml, XmlWriteMode.WriteSchema);
        var fields = new DataSet();
        fields.Tables.Add(Load.T("FieldList", "tblname,name,type,length", "AcMast|Name|varchar|40"));
        // FieldList describes the target table's columns; buildBulkUpdateSql embeds the XML as a
        // SQL string literal for sp_xml_preparedocument.
        string sql = new DbProcessHelper().buildBulkUpdateSql(xml.ToString(), table, fields);
        // the document sp_xml_preparedocument gets: the SQL literal with its quotes undoubled
        string literal = Regex.Match(sql, "sp_xml_preparedocument @hDoc OUTPUT, '((?:[^']|'')*)'").Groups[1].Value.Replace("''", "'");
        var doc = new XmlDocument();
        doc.LoadXml(literal);
        Assert.Equal("O'Brien", doc.SelectSingleNode("//AcMast/@Name").Value);
    }

    [Fact]
    public void ConvertTxtToDSReadsFullFieldsAndAShortLineWhenTheUserGoesOn()
    {
        string txt = Path.Combine(Path.GetTempPath(), "t8_fixed.txt");
        // The first line is three characters, shorter than the 12-character record the layout
        // describes; the second is exactly 12 characters.
        File.WriteAllLines(txt, new[] { "Bob", "AlbertParis " });
        // The only box is answered Yes, so conversion continues past the short line.
        using (var boxes = new Boxes(DialogResult.Yes))
        {
            DataTable t = new DbProcessHelper().convertTxtToDS(txt, "Name(S)[6],City(S)[6]").Tables[0];
            Assert.Contains("Anyway Do You want to Continue", boxes.All);
            // "Name(S)[6],City(S)[6]" declares two 6-character fields: a 12-character line splits
            // at character 6, with the second field's trailing space trimmed, while the short line
            // fills Name and leaves City empty.
            Assert.Equal(new[] { "Bob", "", "Albert", "Paris" }, t.Rows.Cast<DataRow>().SelectMany(r => new[] { r["Name"], r["City"] }));
        }
        File.Delete(txt);
    }
}

/*
 * Tests the UserMasterData screen in GET mode, which exports master data of one location to an XML
 * file for another, and in PUT mode, which loads such a file into a database. seed fills each
 * exported table with rows at location BR plus rows the export must leave out. createXml runs the
 * default GET export from BR to HO2 into File1 and returns the texts of the boxes raised. PUT
 * tests export from t7_src first and then open the PUT screen, with t7_dst current because Fresh
 * made it so.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using dbprocessUI;
using Xunit;

public class UserMasterDataTests
{
    /// <summary>
    /// One temp file shared by every test; each export deletes it first, so a stale file cannot
    /// satisfy the assertions.
    /// </summary>
    private static readonly string File1 = Path.Combine(Path.GetTempPath(), "t7_umd.xml");

    private static void seed(string db)
    {
        // Rows the export must leave out sit beside those it keeps: an account at location OT, a
        // user without a role, a LocView pointing at an unknown section, and ItMast and
        // PipeProduct rows with R = 1.
        Db.Mariadb(db, @"
INSERT INTO AcMast (AcMastId, Name, Type, LocId) VALUES ('#CASH','Cash',1,'BR'),('A1','Bank',1,'BR'),('A2','Party',3,'BR'),('A3','Other',1,'OT');
INSERT INTO AllMast (AllMastId, Name, LocId) VALUES ('M1','Group','BR'),('VB1','Bill type','BR');
INSERT INTO VoucherBillType (VoucherBillTypeId, NoMastId) VALUES ('VB1','N2'),('VB2',NULL);
INSERT INTO UserM (UserMId, RoleMastId, LocId) VALUES ('U1','ROLE','BR'),('U2',NULL,'BR');
INSERT INTO NoMast (NoMastId, LocId) VALUES ('N1','BR'),('N2','BR');
INSERT INTO NoConfig (NoConfigId, NoMastId, LocId) VALUES ('C1','N1','BR'),('C2','N2','BR');
INSERT INTO NoTran (NoTranId, NoMastId, LocId) VALUES ('T1','N1','BR'),('T2','N2','BR');
INSERT INTO Address (AddressId, LocId) VALUES ('AD1','BR');
INSERT INTO AcMem (AcMemId, LocId) VALUES ('AM1','BR');
INSERT INTO LocSec (LocSecId, Name, LocId) VALUES ('HO2','Head office 2','BR');
INSERT INTO LocView (LocViewId, LocSecId, LocId) VALUES ('LV1','HO2','BR'),('LV2','S9','BR');
INSERT INTO LocRight (LocRightId, LocSecId, LocId) VALUES ('LR1','HO2','BR');
INSERT INTO ItMast (ItMastId, LocId, PhId, R, Edt) VALUES ('I1','BR','BR',0,'2020-06-09 12:00'),('I2','BR','BR',0,'2020-06-01'),('I3','BR','BR',1,'2020-06-20');
INSERT INTO PipeProduct (PipeProductId, LocId, PhId, R) VALUES ('P1','BR','BR',0),('P2','BR','BR',1);
INSERT INTO MakeMast (MakeMastId, LocId, R) VALUES ('MK1','BR',0);");
    }

    private static Form open(string mode)
    {
        var form = (Form)Program.screenFor(new[] { "UserMasterData", mode })();
        form.Show();
        return form;
    }

    /// <summary>Master data from location BR for HO2, written to File1; the message boxes raised</summary>
    private static string createXml(bool excludeParty, bool excludeBillType)
    {
        File.Delete(File1);
        Form form = open("GET");
        // Unchecking all-source-locations makes the export use the BR location typed next.
        Ui.Check(form, "chkIsAllSourceLoc", false);
        Ui.Set(form, "txtSourceLocId", "BR");
        Ui.Set(form, "txtDestiLocId", "HO2");
        Ui.Set(form, "txtXmlFile", File1);
        Ui.Check(form, "chkExcludeParty", excludeParty);
        Ui.Check(form, "chkExcludeVoBilltypeREc", excludeBillType);
        using (var boxes = new Boxes())
        {
            Ui.Click(form, "cmdCreateXml");
            form.Close();
            return boxes.All;
        }
    }

    private static DataSet read()
    {
        var ds = new DataSet();
        ds.ReadXml(File1);
        return ds;
    }

    private static string ids(DataSet ds, string table)
    {
        // Id values from the column named after the table plus "Id", sorted and comma-joined; an
        // empty table gives "".
        return string.Join(",", ds.Tables[table].Rows.Cast<DataRow>().Select(r => r[table + "Id"].ToString()).OrderBy(s => s));
    }

    [Fact]
    public void GetExportsMasterDataOfTheSourceLocationForTheNewOne()
    {
        seed(Db.Fresh("t7_get"));
        Assert.Equal(" Process is Over ", createXml(false, false));

        DataSet ds = read();
        // #CASH and the OT account A3 are left out.
        Assert.Equal("A1,A2", ids(ds, "AcMast"));
        Assert.Equal("M1,VB1", ids(ds, "AllMast"));
        // U2 has no role and is not exported.
        Assert.Equal("U1", ids(ds, "UserM"));
        Assert.Equal("N1,N2", ids(ds, "NoMast"));
        Assert.Equal("C1,C2", ids(ds, "NoConfig"));
        Assert.Equal("T1,T2", ids(ds, "NoTran"));
        Assert.Equal("AD1", ids(ds, "Address"));
        Assert.Equal("AM1", ids(ds, "AcMem"));
        Assert.Equal("HO2", ids(ds, "LocSec"));
        // LV2 points at section S9, not HO2, so only LV1 goes.
        Assert.Equal("LV1", ids(ds, "LocView"));
        Assert.Equal("LR1", ids(ds, "LocRight"));
        // This default export takes every BR ItMast row, the R = 1 one included.
        Assert.Equal("I1,I2,I3", ids(ds, "ItMast"));
        Assert.Equal(0, ds.Tables["TranNo"].Rows.Count);
        foreach (DataTable t in ds.Tables)
        {
            // Every exported row carries the destination HO2 as PhId.
            Assert.All(t.Rows.Cast<DataRow>(), r => Assert.Equal("HO2", r["PhId"]));
        }
        DataRow bank = ds.Tables["AcMast"].Select("AcMastId = 'A1'")[0];
        // Exported rows are stamped with #ADMIN as UID, and UCID is cleared.
        Assert.Equal("#ADMIN", bank["UID"]);
        Assert.Equal(DBNull.Value, bank["UCID"]);
        Assert.Equal("Bank", bank["Name"]);
    }

    [Fact]
    public void ExcludePartyAndVoucherBillTypeLeaveOutTheirRowsAndNumberingFollowsNoMast()
    {
        seed(Db.Fresh("t7_excl"));
        Assert.Equal(" Process is Over ", createXml(true, true));

        DataSet ds = read();
        // Excluding parties drops the type 3 account A2 and leaves Address and AcMem empty;
        // excluding bill types drops VB1 and the number series N2 it uses, with N2's NoConfig and
        // NoTran rows.
        Assert.Equal("A1", ids(ds, "AcMast"));
        Assert.Equal("", ids(ds, "Address"));
        Assert.Equal("", ids(ds, "AcMem"));
        Assert.Equal("M1", ids(ds, "AllMast"));
        Assert.Equal("N1", ids(ds, "NoMast"));
        Assert.Equal("C1", ids(ds, "NoConfig"));
        Assert.Equal("T1", ids(ds, "NoTran"));
    }

    [Fact]
    public void ItemClassMasterExportsUnremovedRowsAndItMastFromTheDate()
    {
        seed(Db.Fresh("t7_pmsd"));
        File.Delete(File1);
        Form form = open("GET");
        // The second process type exports item-class masters instead of location master data.
        Ui.Get<ListBox>(form, "lstProcesstype").SelectedIndex = 1;
        // The chosen date-time falls between I1's and I3's timestamps; only I1 is exported, not
        // the R = 1 I3 or the older I2.
        Ui.Get<DateTimePicker>(form, "dtpFdt").Value = new DateTime(2020, 6, 10, 10, 32, 0);
        Ui.Set(form, "txtXmlFile", File1);
        using (var boxes = new Boxes())
        {
            Ui.Click(form, "cmdCreateXml");
            Assert.Equal(" Process is Over ", boxes.All);
        }
        form.Close();

        DataSet ds = read();
        Assert.Equal("P1", ids(ds, "PipeProduct"));
        Assert.Equal("MK1", ids(ds, "MakeMast"));
        Assert.Equal("I1", ids(ds, "ItMast"));
        // In this mode PhId keeps the source location, UID is still stamped #ADMIN, and no AcMast
        // table is written.
        Assert.Equal("BR", ds.Tables["PipeProduct"].Rows[0]["PhId"]);
        Assert.Equal("#ADMIN", ds.Tables["PipeProduct"].Rows[0]["UID"]);
        Assert.Null(ds.Tables["AcMast"]);
    }

    [Fact]
    public void PutInsertsTheFileRowsAndGeneratesTheTrees()
    {
        seed(Db.Fresh("t7_src"));
        // A TranNo row in the source, so the import can be seen rewriting its PhId.
        Db.Mariadb("t7_src", "INSERT INTO TranNo (TranNoId, Pfix, LastNo, LocId) VALUES ('SALE','S',7,'BR');");
        createXml(false, false);
        Db.Fresh("t7_dst");
        // An A1 row already in the destination, used to show that the import leaves an existing
        // row's data alone.
        Db.Mariadb("t7_dst", "INSERT INTO AcMast (AcMastId, Name, Type) VALUES ('A1','Kept',1);");
        Form form = open("PUT");
        Ui.Set(form, "txtXmlFile", File1);
        using (var boxes = new Boxes())
        {
            Ui.Click(form, "cmdUdateXml");
            // Both completion messages appear, in this order, and no error box.
            Assert.Equal(" sql gen over for all the table\n Update XML file process is over ", boxes.All);
        }
        form.Close();

        Assert.Equal("Kept", Db.Scalar("t7_dst", "SELECT Name FROM AcMast WHERE AcMastId = 'A1'"));
        Assert.Equal("HO2", Db.Scalar("t7_dst", "SELECT PhId FROM AcMast WHERE AcMastId = 'A2'"));
        // Importing also builds the account and group lists: two AcList rows and the AllList
        // entries M1 and VB1.
        Assert.Equal(2L, Convert.ToInt64(Db.Scalar("t7_dst", "SELECT COUNT(*) FROM AcList")));
        Assert.Equal("M1,VB1", string.Join(",", Db.Query("t7_dst", "SELECT AllMastId FROM AllList ORDER BY 1").Rows.Cast<DataRow>().Select(r => r[0])));
        Assert.Equal("#ADMIN", Db.Scalar("t7_dst", "SELECT UID FROM NoMast WHERE NoMastId = 'N1'"));
        Assert.Equal("HO2", Db.Scalar("t7_dst", "SELECT PhId FROM LocRight WHERE LocRightId = 'LR1'"));
        Assert.Equal("HO2", Db.Scalar("t7_dst", "SELECT PhId FROM TranNo WHERE TranNoId = 'SALE'"));
    }

    [Fact]
    public void PutStopsOnAMissingFileOrABadConnection()
    {
        seed(Db.Fresh("t7_src"));
        createXml(false, false);
        Db.Fresh("t7_dst");
        Form form = open("PUT");
        using (var boxes = new Boxes())
        {
            // A missing file is refused before any database work.
            Ui.Set(form, "txtXmlFile", File1 + ".missing");
            Ui.Click(form, "cmdUdateXml");
            Assert.Contains("Found Invalid xml file name", boxes.All);

            Ui.Set(form, "txtXmlFile", File1);
            // A wrong destination password then stops the import with a connection error.
            Ui.Set(form, "txtDestiPwd", "wrong");
            Ui.Click(form, "cmdUdateXml");
            Assert.Contains("Database Connection failure", boxes.All);
            // Only these two boxes appear, and the destination AcMast stays empty.
            Assert.Equal(2, boxes.Texts.Count);
        }
        form.Close();
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("t7_dst", "SELECT COUNT(*) FROM AcMast")));
    }
}

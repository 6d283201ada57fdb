/*
 * Drives the RecScript screen through Ui and Boxes as a user would, against a fresh t_recscript
 * database holding two AcMast rows. open builds the screen through Program.screenFor, shows it,
 * and leaves t_recscript as the current connection; each test closes its form itself. The tests
 * cover fetching records with a filter, generating scripts and an XML file, refusing actions
 * before any records exist, switching databases through the DbConne dialog, and errors from a bad
 * query or a wrong password.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using dbprocessUI;
using Xunit;

public class RecScriptTests
{
    private static RecScript open()
    {
        Db.Fresh("t_recscript");
        Db.Mariadb("t_recscript", "INSERT INTO AcMast (AcMastId, Name, Type) VALUES ('#CASH','Cash',1),('A1','Bank',2);");
        // screenFor returns a factory; invoking it builds the form.
        var form = (RecScript)Program.screenFor(new[] { "RecScript" })();
        form.Show();
        return form;
    }

    [Fact]
    public void GetRecordGenScriptAndWriteXml()
    {
        RecScript form = open();
        Ui.Set(form, "txtTableName", "AcMast");
        // Entering a table name pre-fills a filter keyed on that table's Id column with an empty
        // value, so the filter is cleared to fetch every row.
        Assert.Equal("AcMastId=''", Ui.Get<TextBox>(form, "txtfilterCondi").Text);
        Ui.Set(form, "txtfilterCondi", "");
        Ui.Click(form, "cmdGetRec");
        Assert.Equal(2, form.recDs.Tables[0].Rows.Count);

        Ui.Set(form, "txtfilterCondi", "Type = 2");
        Ui.Click(form, "cmdGetRec");
        Assert.Equal("A1", form.recDs.Tables[0].Rows[0]["AcMastId"]);

        using (var boxes = new Boxes())
        {
            // button1 writes the fetched records to the XML file named by
            // Common.Utility.getTempFileName, which is read back below.
            Ui.Click(form, "cmdGenScript");
            Ui.Click(form, "button1");
            Assert.Contains("Save Process is Over", boxes.All);
        }
        Assert.Contains("INSERT INTO AcMast", Ui.Get<TextBox>(form, "txtInsertScript").Text);
        Assert.Contains("UPDATE", Ui.Get<TextBox>(form, "txtInsertUpdate").Text.ToUpper());
        Assert.Contains("'Bank'", Ui.Get<TextBox>(form, "txtSelectStatement").Text);

        var written = new DataSet();
        written.ReadXml(Common.Utility.getTempFileName("AcMast", "xml"));
        Assert.Equal("Bank", written.Tables["AcMast"].Rows[0]["Name"]);
        form.Close();
    }

    [Fact]
    public void EmptyTableNameAndScriptOrXmlBeforeGetRecordAreRefused()
    {
        RecScript form = open();
        using (var boxes = new Boxes())
        {
            Ui.Click(form, "cmdGetRec");
            Assert.Contains("Please enter tablename", boxes.All);
            Ui.Click(form, "cmdGenScript");
            Ui.Click(form, "button1");
            // The first text is the table-name prompt; both later clicks raise the same message,
            // spaces included, since no records were fetched.
            Assert.Equal(new[] { " Please get the records first ", " Please get the records first " }, boxes.Texts.GetRange(1, 2));
        }
        form.Close();
    }

    [Fact]
    public void ConnectionSwitchesOnlyWhenTheConnectionOpens()
    {
        RecScript form = open();
        Db.Fresh("t2_other");
        int tries = 0;
        // Answers each DbConne dialog: the first attempt names a database that does not exist and
        // the second an existing one, so tries counts how often the dialog was shown.
        using (var boxes = new Boxes(f =>
        {
            if (!(f is DbConne)) return false;
            Ui.Set(f, "txtUsr", "sa");
            Ui.Set(f, "txtPwd", "sa");
            Ui.Set(f, "txtDatabase", tries++ == 0 ? "t2_missing" : "t2_other");
            Ui.Click(f, "cmdOk");
            return true;
        }))
        {
            Db.Use("t_recscript");
            Ui.Click(form, "button2");
            Assert.Contains("Connection failed", boxes.All);
        }
        // After the failed attempt the dialog appears again, and only the successful connection
        // changes both the form's field and the global connection.
        Assert.Equal(2, tries);
        Assert.Equal("t2_other", Ui.Get<TextBox>(form, "txtDatabase").Text);
        Assert.Equal("t2_other", new DataAccess.DataBase().getDataBaseName());
        form.Close();
    }

    [Fact]
    public void FailedQueryAndBadConnectionRaise()
    {
        RecScript form = open();
        Ui.Set(form, "txtTableName", "AcMast");
        Ui.Set(form, "txtfilterCondi", "");
        Ui.Click(form, "cmdGetRec");
        using (var boxes = new Boxes())
        {
            Ui.Set(form, "txtTableName", "NoSuchTable");
            Ui.Click(form, "cmdGetRec");
            Assert.Contains("nosuchtable", boxes.All.ToLower());
        }
        // A failed fetch reports the database error and leaves the previously fetched records in
        // place.
        Assert.Equal(2, form.recDs.Tables[0].Rows.Count);
        form.Close();

        var bad = new DataAccess.DataBase(DataAccess.DataBase.getDefaultProviderName(), "Server=(local);UID=sa;PWD=wrong;database=t_recscript;Timeout=5");
        // A connection string with a wrong password must make GetConnection throw rather than
        // return an unusable connection.
        Assert.ThrowsAny<System.Exception>(() => bad.GetConnection());
    }
}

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
        var form = (RecScript)Program.screenFor(new[] { "RecScript" })();
        form.Show();
        return form;
    }

    [Fact]
    public void GetRecordGenScriptAndWriteXml()
    {
        RecScript form = open();
        Ui.Set(form, "txtTableName", "AcMast");
        Assert.Equal("AcMastId=''", Ui.Get<TextBox>(form, "txtfilterCondi").Text);
        Ui.Set(form, "txtfilterCondi", "");
        Ui.Click(form, "cmdGetRec");
        Assert.Equal(2, form.recDs.Tables[0].Rows.Count);

        Ui.Set(form, "txtfilterCondi", "Type = 2");
        Ui.Click(form, "cmdGetRec");
        Assert.Equal("A1", form.recDs.Tables[0].Rows[0]["AcMastId"]);

        using (var boxes = new Boxes())
        {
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
    public void EmptyTableNameIsRefused()
    {
        RecScript form = open();
        using (var boxes = new Boxes())
        {
            Ui.Click(form, "cmdGetRec");
            Assert.Contains("Please enter tablename", boxes.All);
        }
        form.Close();
    }
}

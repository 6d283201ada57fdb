using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common;
using DataAccess;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Fresh databases from db/schema.sql on the MariaDB that stubs/start-db.sh runs.</summary>
public static class Db
{
    public static readonly string Root = findRoot();

    private static string findRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "db", "schema.sql")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        return dir;
    }

    /// <summary>drops and recreates the database from the schema and makes it the current connection</summary>
    public static string Fresh(string name)
    {
        Mariadb(null, "DROP DATABASE IF EXISTS `" + name + "`; CREATE DATABASE `" + name + "`;");
        Mariadb(name, File.ReadAllText(Path.Combine(Root, "db", "schema.sql")) + File.ReadAllText(Path.Combine(Root, "stubs", "catalog.sql")));
        Use(name);
        return name;
    }

    public static void Use(string name)
    {
        DBConnectionInfo.Instance = new DBConnectionInfo("(local)", name, "sa", "sa");
        Settings.companyInfo = new Settings.CompanyInfo();
    }

    /// <summary>runs SQL with the mariadb client (DELIMITER works), failing on error</summary>
    public static void Mariadb(string database, string sql)
    {
        var info = new ProcessStartInfo("mariadb", "-h 127.0.0.1 -P 3306 -u sa -psa" + (database == null ? "" : " " + database))
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardError = true,
        };
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write(sql);
            p.StandardInput.Close();
            string err = p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new Exception("mariadb: " + err);
        }
    }

    public static DataTable Query(string database, string sql)
    {
        var db = new DataBase(DataBase.getDefaultProviderName(), "Server=(local);UID=sa;PWD=sa;database=" + database);
        using (IDbConnection conn = db.GetConnection())
        {
            return db.ExecuteDatatable(conn, CommandType.Text, sql);
        }
    }

    public static object Scalar(string database, string sql)
    {
        DataTable t = Query(database, sql);
        return t.Rows.Count == 0 ? null : t.Rows[0][0];
    }
}

/// <summary>
/// Answers the message boxes (and other dialogs) raised while it lives, from a UI timer, and
/// keeps their texts.
/// </summary>
public sealed class Boxes : IDisposable
{
    public readonly List<string> Texts = new List<string>();
    private readonly Queue<DialogResult> answers;
    private readonly Func<Form, bool> otherDialog;
    private readonly Timer timer = new Timer { Interval = 100 };
    private bool handling;

    public Boxes(params DialogResult[] answers) : this(null, answers) { }

    /// <summary>otherDialog handles a form that is not a message box; true when it did</summary>
    public Boxes(Func<Form, bool> otherDialog, params DialogResult[] answers)
    {
        this.answers = new Queue<DialogResult>(answers);
        this.otherDialog = otherDialog;
        timer.Tick += (s, e) => answer();
        timer.Start();
    }

    private void answer()
    {
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
        {
            if (f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm" && f.DialogResult == DialogResult.None)
            {
                Texts.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                DialogResult r = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                f.DialogResult = r;
            }
            else if (f.Modal && otherDialog != null && f.DialogResult == DialogResult.None && !handling)
            {
                // after this tick, so that boxes the dialog raises are answered too
                handling = true;
                f.BeginInvoke((Action)(() => { try { otherDialog(f); } finally { handling = false; } }));
            }
        }
    }

    public string All { get { return string.Join("\n", Texts); } }

    public void Dispose()
    {
        timer.Stop();
        timer.Dispose();
    }
}

/// <summary>Reaches a screen's controls and handlers as a user would.</summary>
public static class Ui
{
    private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

    public static T Get<T>(object form, string field)
    {
        return (T)form.GetType().GetField(field, Any).GetValue(form);
    }

    public static void Set(object form, string field, string text)
    {
        Get<Control>(form, field).Text = text;
    }

    public static void Check(object form, string field, bool value)
    {
        object c = Get<object>(form, field);
        c.GetType().GetProperty("Checked").SetValue(c, value);
    }

    /// <summary>answers an open or save file dialog with the path; true when f is one</summary>
    public static bool FileDialog(Form f, string path)
    {
        if (f.GetType().Name != "DialogForm") return false;
        f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
        Button ok = f.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open");
        typeof(Control).GetMethod("OnClick", Any).Invoke(ok, new object[] { EventArgs.Empty });
        return true;
    }

    /// <summary>clicks the button: its Click handlers as InitializeComponent wired them</summary>
    public static void Click(object form, string button)
    {
        Control c = Get<Control>(form, button);
        typeof(Control).GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
    }
}

/*
 * Picks a screen from the command-line arguments and runs it as the Windows Forms application.
 * screenFor maps the first argument to a factory for that form and checks the second argument
 * where a screen needs one. Main prints the usage and exits with 2 when no factory comes back.
 * Otherwise it sets up visual styles, loads the Company row into Settings.companyInfo, and only
 * then invokes the factory, so the form is built after both steps.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Common;
using DataAccess;

namespace dbprocessUI
{
    public static class Program
    {
        private const string Usage = "usage: dbprocessUI.exe AnyScriptFolder <path> | DataForSync DB2DS|DS2DB | DbClean | DbUpdate"
            + " | RecScript | UserMasterData GET|PUT | XMLConvertor | XmlToDb [file]";

        [STAThread]
        public static int Main(string[] args)
        {
            // No form exists yet, so an unknown command or a missing or wrong second argument
            // leaves before any window setup.
            Func<Form> screen = screenFor(args);
            if (screen == null)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            // Both rendering calls must come before the first window is created, which the
            // deferred factory makes possible.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            loadCompanyInfo();
            Application.Run(screen());
            return 0;
        }

        /// <summary>Settings.companyInfo from the Company row; empty when there is none</summary>
        public static void loadCompanyInfo()
        {
            // A failed read is only reported on stderr, and startup goes on with whatever
            // Settings.companyInfo already held.
            try
            {
                DataTable company = new CompanyDB().getCompanyInfo().Tables["Company"];
                if (company.Rows.Count > 0)
                {
                    // Only the first Company row is read; any further rows are ignored.
                    Settings.companyInfo.hoLocID = company.Rows[0]["HoLocId"].ToString();
                    Settings.companyInfo.ActivePHID = company.Rows[0]["ActivePhId"].ToString();
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Company information not loaded: " + ex.Message);
            }
        }

        /// <summary>what opens the screen the arguments name, or null when they name none</summary>
        public static Func<Form> screenFor(string[] args)
        {
            // The second argument is optional. For example, {"DataForSync","DB2DS"} yields a
            // factory for DataForSync("DB2DS"), while {"DataForSync"} alone yields null.
            string arg = args.Length > 1 ? args[1] : null;
            // An empty argument list becomes the empty string and falls to default, giving null;
            // command names must match exactly, case included.
            switch (args.Length == 0 ? string.Empty : args[0])
            {
                case "AnyScriptFolder":
                    if (arg == null) return null;
                    // The lambda captures arg, so the path is set on the form only when the
                    // factory runs.
                    return () => new AnyScriptFolder { defaultPathName = arg };
                case "DataForSync":
                    if (arg != "DB2DS" && arg != "DS2DB") return null;
                    return () => new DataForSync(arg);
                case "DbClean":
                    return () => new DbClean();
                case "DbUpdate":
                    return () => new DbUpdate();
                case "RecScript":
                    return () => new RecScript();
                case "UserMasterData":
                    if (arg != "GET" && arg != "PUT") return null;
                    return () => new UserMasterData(arg);
                case "XMLConvertor":
                    return () => new XMLConvertor();
                case "XmlToDb":
                    return () => arg == null ? new XmlToDb() : new XmlToDb(arg);
                default:
                    return null;
            }
        }
    }
}

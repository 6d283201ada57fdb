/*
 * Reads every row of the Company table on the current connection into a DataSet table named
 * "Company". The connection is closed before the DataSet is returned.
 */
using System.Data;

namespace DataAccess
{
    public class CompanyDB
    {
        public CompanyDB()
        {
        }

        public DataSet getCompanyInfo()
        {
            DataBase dataBase = new DataBase();
            DataSet companyDs = new DataSet();
            using (IDbConnection conn = dataBase.GetConnection())
            {
                dataBase.FillDataset(conn, CommandType.Text, "SELECT * FROM Company", companyDs, "Company");
            }
            return companyDs;
        }
    }
}

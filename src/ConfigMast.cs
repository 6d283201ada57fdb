/*
 * Reads the IsPDataInSameDB setting from the ConfigMast table on the current connection.
 */
using System;
using System.Data;
using DataAccess;

namespace BusinessRules
{
    public class ConfigMast
    {
        public ConfigMast()
        {
        }

        /// <summary>the ConfigMast setting IsPDataInSameDB (DataInSameDB); NO when it is not set</summary>
        public int getIsPDataInSameDB()
        {
            DataBase dataBase = new DataBase();
            using (IDbConnection conn = dataBase.GetConnection())
            {
                object value = dataBase.ExecuteScalar(conn, CommandType.Text, "SELECT IsPDataInSameDB FROM ConfigMast");
                // ExecuteScalar gives the first row's first column. Both no row (null) and a NULL
                // column yield DataInSameDB.NO, which is 0.
                return value == null || value == DBNull.Value ? (int)DataInSameDB.NO : Convert.ToInt32(value);
            }
        }
    }
}

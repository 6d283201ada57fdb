/*
 * Hands out transaction numbers from the TranNo row '#TRANOCOMMAN' by incrementing and then
 * reading it in one serializable transaction.
 */
using System.Data;
using System.Data.Common;

namespace DataAccess
{
    public class TranDB
    {
        /// <summary>the next transaction number of TranNo '#TRANOCOMMAN': its Pfix and new LastNo</summary>
        public static string getTranNo()
        {
            DataBase dataBase = new DataBase();
            using (IDbConnection conn = dataBase.GetConnection())
            using (IDbTransaction tran = conn.BeginTransaction(IsolationLevel.Serializable))
            {
                // The increment comes before the read, so the number returned is already stored
                // when the transaction commits. For example, Pfix 'TR ' and LastNo 41 become
                // LastNo 42 and the result 'TR42'.
                DbCommand update = dataBase.getSqlStringCommand("UPDATE TranNo SET LastNo = LastNo + 1 WHERE TranNoId = @id");
                dataBase.addInParameter(update, "@id", DbType.String, "#TRANOCOMMAN");
                dataBase.ExecuteNonQuery(tran, update);
                DbCommand select = dataBase.getSqlStringCommand("SELECT Pfix, LastNo FROM TranNo WHERE TranNoId = @id");
                dataBase.addInParameter(select, "@id", DbType.String, "#TRANOCOMMAN");
                DataSet tranNoDs = new DataSet();
                // The select is enlisted in the transaction by hand, since the command is not
                // created with it.
                select.Transaction = (DbTransaction)tran;
                dataBase.FillDataset(conn, select, tranNoDs, "TranNo");
                tran.Commit();
                // When no row has that id, the update changes nothing and this index throws after
                // the commit.
                DataRow row = tranNoDs.Tables["TranNo"].Rows[0];
                return row["Pfix"].ToString().Trim() + row["LastNo"].ToString();
            }
        }
    }
}

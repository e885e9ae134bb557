/*
 * Runs SQL against the SQLite file whose path DataBasePath.DbPath holds. The connection string is
 * rebuilt from that path on each call, so a later UpDataPath takes effect on the next call. The
 * one-argument methods hand that string to SQLiteOperate's overloads. The parameterized ones open
 * their own connection, which the using blocks close when the call returns.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace SQLiteUtility
{
    /// <summary>
    /// SQLiteOperate's calls on the database file that DataBasePath keeps.
    /// </summary>
    public abstract class DbHelperSQLite : SQLiteOperate
    {
        public static string ConnectionString
        {
            // Read afresh on every access, so DbPath must be set before the first query.
            get { return CreateSQLiteConnectionString(DataBasePath.DbPath, null); }
        }

        public static int ExecuteSql(string SQLString)
        {
            // Two string arguments match none of this class's own overloads, so this call resolves
            // to SQLiteOperate's.
            return ExecuteSql(ConnectionString, SQLString);
        }

        public static int ExecuteSqlTran(List<string> SQLStringList)
        {
            return ExecuteSqlTran(ConnectionString, SQLStringList);
        }

        public static object GetSingle(string SQLString)
        {
            return GetSingle(ConnectionString, SQLString);
        }

        public static DataSet Query(string SQLString)
        {
            return Query(ConnectionString, SQLString);
        }

        /// <summary>
        /// 执行带参数的SQL语句，返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, conn))
                {
                    cmd.Parameters.AddRange(cmdParms);
                    // ExecuteNonQuery needs an open connection, unlike the adapter's Fill below.
                    conn.Open();
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 执行带参数的查询语句，返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, conn))
                {
                    cmd.Parameters.AddRange(cmdParms);
                    DataSet ds = new DataSet();
                    // Fill opens and closes the closed connection itself, which is why no Open
                    // precedes it. The rows land in a table named "ds".
                    new SQLiteDataAdapter(cmd).Fill(ds, "ds");
                    return ds;
                }
            }
        }
    }
}

/*
 * Static helpers around System.Data.SQLite for creating a database file, checking for and dropping
 * tables, building connection strings and running SQL text. Most methods take a connection string,
 * open a new connection in a using block, run one command and dispose everything before returning,
 * so no connection is shared between calls. ExecuteReader and the reader overload of RunProcedure
 * instead leave the connection open and tie its lifetime to the returned reader. The file-path
 * helpers build their connection strings through CreateSQLiteConnectionString, so those
 * connections get its page size and UTF-16 settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;
using System.Text.RegularExpressions;


namespace SQLiteUtility
{
    /// <summary>
    /// SQlite抽象类
    /// </summary>
    public  abstract class SQLiteOperate
    {
            public SQLiteOperate()
            { }

            /// <summary>
            /// 创建SQLite文件
            /// </summary>
            /// <returns>true：数据库文件创建成功；false：数据库文件创建失败</returns>
            public static bool CreateSQLiteFile(string sqlitePath)
            {
                // A null or empty path returns false without touching the disk. CreateFile sits
                // outside the try block, so its exceptions reach the caller; only a failure to
                // open the new file turns into false. Opening and closing confirms that the file
                // opens with the settings from CreateSQLiteConnectionString.
                if (string.IsNullOrEmpty(sqlitePath))
                {
                    return false;
                }
                else
                {
                    SQLiteConnection.CreateFile(sqlitePath);
                    string connString = CreateSQLiteConnectionString(sqlitePath, null);//创建数据库连接字符串
                    SQLiteConnection conn = new SQLiteConnection(connString);//创建数据库连接对象
                    try
                    {
                        conn.Open();//打开数据库
                        conn.Close();
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// 删除SQLite数据表
            /// </summary>
            /// <param name="tableName">数据表名</param>
            public static void DeleteSQLiteTable(string sqlitePath, string tableName)
            {
                try
                {
                    // The name is wrapped in double quotes and any double quote inside it is
                    // doubled, so a name like a"b becomes "a""b" and is read as one identifier.
                    string dropTableString = "DROP TABLE \"" + tableName.Replace("\"", "\"\"") + "\"";//删除数据表
                    string connString = CreateSQLiteConnectionString(sqlitePath, null);//创建连接字符串
                    // The table is dropped only when IsExistTable finds the exact name, so a
                    // missing table is a no-op. Exceptions from either step are rethrown to the
                    // caller.
                    if (IsExistTable(sqlitePath, tableName))
                        ExecuteSql(connString, dropTableString);//删除数据表

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// 判断数据表是否存在
            /// </summary>
            /// <param name="tableName">数据表名</param>
            /// <returns>true：存在；false：不存在</returns>
            public static bool IsExistTable(string sqlitePath, string tableName)
            {
                try
                {
                    // The name is passed through the @content parameter of ExecuteSqlGet, so it is
                    // compared as a value rather than spliced into the SQL. count(*) yields 0 when
                    // no table of that name is listed in sqlite_master, and any other count means
                    // the table exists.
                    string checkTableExistString = "select count(*) from sqlite_master where type = 'table' and name = @content";
                    string connString = CreateSQLiteConnectionString(sqlitePath, null);//创建连接字符串
                    int result = Convert.ToInt32(ExecuteSqlGet(connString, checkTableExistString, tableName));//返回结果
                    if (result == 0)//返回结果为0
                    {
                        return false;
                    }
                    return true;//返回结果不为0
                }
                catch (Exception ex)
                {
                    throw ex;//返回异常信息
                }
            }

            /// <summary>
            /// 创建SQLiteConnection连接字符串
            /// </summary>
            /// <param name="sqlitePath">SQLite文件路径</param>
            /// <returns></returns>
            public static string CreateSQLiteConnectionString(string sqlitePath, string password)
            {
                // A password is added only when one is passed; the path-only helpers in this class
                // pass null.
                SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();//创建一个连接生成器对象
                sb.DataSource = sqlitePath;//在连接生成器对象中添加数据源
                if (password != null)
                    sb.Password = password;//添加密码
                // Every connection built here gets a fixed page size and UTF-16 text encoding.
                // SQLite applies both when a database is first written, so an existing file keeps
                // its own encoding.
                sb.PageSize = 4096;
                sb.UseUTF16Encoding = true;
                string connectionString = sb.ConnectionString;//生成连接字符串
                return connectionString;//返回连接字符串
            }

            /// <summary>
            /// 获取SQLiteConnection对象
            /// </summary>
            /// <param name="sqlitePath">SQLite文件路径</param>
            /// <returns>SQLiteConnection连接对象</returns>
            public static SQLiteConnection CreateSQLiteConnection(string sqlitePath, string password)
            {
                // Returns the connection unopened; the caller must open, close and dispose it.
                string connectionString = CreateSQLiteConnectionString(sqlitePath, password);//创建连接字符串
                SQLiteConnection conn = new SQLiteConnection(connectionString);//创建数据库连接对象
                return conn;//返回数据库连接对象
            }

            #region 辅助方法
            /// <summary>
            /// 剥去括号数据格式(COLUMN_HASDEFAULT,COLUMN_FLAGS)
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            private static string StripParens(string value)
            {
                // Takes the text inside the first parenthesised group and repeats on that text
                // until no '(' ... ')' pair is left. For example, "(0)" gives "0" and "f(1)" gives
                // "1". Text without such a pair is returned unchanged.
                Regex reg = new Regex(@"\(([^\)]*)\)");
                Match match = reg.Match(value);
                if (!match.Success)
                    return value;
                return StripParens(match.Groups[1].Value);
            }

            /// <summary>
            /// Returns only the text between the quotes of the first N'...' literal, so N'abc'
            /// gives abc. Text without such a literal is returned unchanged.
            /// </summary>
            private static string DiscardNational(string value)
            {
                //(N'abc')
                Regex reg = new Regex(@"N\'([^\']*)\'");
                Match match = reg.Match(value);
                if (match.Success)
                    return match.Groups[1].Value;
                return value;
            }

            #endregion

            /// <summary>
            /// 得到列名的对象_不重复
            /// </summary>
            /// <param name="str"></param>
            /// <param name="names"></param>
            /// <returns></returns>
            public static string GetNormalizedName(string str, List<string> names)
            {
                // Each character that is not a letter, digit or underscore becomes '_'.
                // char.IsLetterOrDigit accepts Unicode letters, so non-ASCII letters are kept.
                StringBuilder normalizedName = new StringBuilder();

                for (int i = 0; i < str.Length; i++)
                {
                    if (char.IsLetterOrDigit(str[i]) || str[i] == '_')
                        normalizedName.Append(str[i]);
                    else
                        normalizedName.Append("_");
                }
                // While the result is already in names, another '_' is appended and the check
                // repeats. For example, "my col" with names my_col and my_col_ gives my_col__. The
                // comparison is case-sensitive, and the list is not updated here, so the caller
                // must add the result itself to keep later names distinct.
                if (names.Contains(normalizedName.ToString()))
                    return GetNormalizedName(normalizedName.ToString() + "_", names);
                else
                    return normalizedName.ToString();
            }

            /// <summary>
            /// 判断列名的默认值   28-08-2013
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            private static bool IsValidDefaultValue(string value)
            {
                // A value is accepted when it is single-quoted text or parses as a double in the
                // current culture. For example, 'abc' and 1.5 pass, while abc and an unquoted NULL
                // fail.
                if (IsSingleQuoted(value))
                    return true;
                double test;
                if (!double.TryParse(value, out test))
                    return false;
                //if value can be parsed as double - it can be inserted as is
                return true;
            }

            /// <summary>
            /// 判断列名的默认值是否是单引号 28-08-2013
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            private static bool IsSingleQuoted(string value)
            {
                // Surrounding whitespace is ignored, so " 'x' " counts as quoted.
                value = value.Trim();
                if (value.StartsWith("'") && value.EndsWith("'"))
                    return true;
                return false;
            }
        #region Access
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql( string connectionString, string SQLString)
        {
            // Opens a new connection, runs one non-query and returns the number of affected rows.
            // The using blocks dispose the command and connection whether the call succeeds or
            // fails, and a SQLiteException is rethrown after the connection is closed.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, conn))
                {
                    try
                    {
                        conn.Open();
                        int rows = cmd.ExecuteNonQuery();
                        return rows;
                    }
                    catch (System.Data.SQLite.SQLiteException e)
                    {
                        conn.Close();
                        throw e;
                    }
                }
            }
        }

        /// <summary>
        /// 执行带时间长度的SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSqlByTime( string connectionString, string SQLString, int Times)
        {
            // Times becomes CommandTimeout, which ADO.NET measures in seconds, and is set before
            // the statement runs; otherwise this matches ExecuteSql.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, conn))
                {
                    try
                    {
                        conn.Open();
                        cmd.CommandTimeout = Times;
                        int rows = cmd.ExecuteNonQuery();
                        return rows;
                    }
                    catch (System.Data.SQLite.SQLiteException e)
                    {
                        conn.Close();
                        throw e;
                    }
                }
            }
        }

        /// <summary>
        /// 在事务中执行多条SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLStringList">SQL语句列表</param>
        /// <returns>影响的记录数，失败时为0</returns>
        public static int ExecuteSqlTran(string connectionString, List<string> SQLStringList)
        {
            // All statements run on one connection inside one transaction, and the result is the
            // sum of their affected-row counts. For example, an insert of 1 row, an empty string
            // and an update of 3 rows give 4. A failure in Open comes before the try block and
            // propagates to the caller.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand();
                cmd.Connection = conn;
                SQLiteTransaction tx = conn.BeginTransaction();
                cmd.Transaction = tx;
                try
                {
                    int count = 0;
                    for (int n = 0; n < SQLStringList.Count; n++)
                    {
                        string strsql = SQLStringList[n];
                        // Entries that are empty, blank or a single character after trimming, such
                        // as ";", are skipped and not run.
                        if (strsql.Trim().Length > 1)
                        {
                            cmd.CommandText = strsql;
                            count += cmd.ExecuteNonQuery();
                        }
                    }
                    tx.Commit();
                    return count;
                }
                catch
                {
                    // Any exception rolls back the whole batch and is not rethrown, so the caller
                    // sees only 0. A committed batch whose statements changed no rows returns the
                    // same 0.
                    tx.Rollback();
                    return 0;
                }
            }
        }
 
        /// <summary>
        /// 执行带文本参数(@content)的SQL语句
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <param name="content">参数@content的值</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql( string connectionString, string SQLString, string content)
        {
            // The SQL must refer to @content. The string is bound as a text parameter, so quotes
            // and semicolons in it need no escaping. The finally block disposes the command and
            // closes the connection whether or not execution succeeded.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteCommand cmd = new SQLiteCommand(SQLString,conn);
                SQLiteParameter myParameter = new SQLiteParameter("@content", DbType.String);
                myParameter.Value = content;
                cmd.Parameters.Add(myParameter);
                try
                {
                    conn.Open();
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (SQLiteException e)
                {
                    throw e;
                }
                finally
                {
                    cmd.Dispose();
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object）。
        /// </summary>
        /// <param name="SQLString">计算查询结果语句</param>
        /// <returns>查询结果（object）</returns>
        public static object ExecuteSqlGet( string connectionString, string SQLString, string content)
        {
            // Returns the first column of the first row, or null when there is no row or the value
            // is SQL NULL. IsExistTable reads its count through this method.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteCommand cmd = new SQLiteCommand(SQLString,conn);
                SQLiteParameter myParameter = new SQLiteParameter("@content", DbType.String);
                myParameter.Value = content;
                cmd.Parameters.Add(myParameter);
                try
                {
                    conn.Open();
                    object obj = cmd.ExecuteScalar();
                    if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
                    {
                        return null;
                    }
                    else
                    {
                        return obj;
                    }
                }
                catch (SQLiteException e)
                {
                    throw e;
                }
                finally
                {
                    cmd.Dispose();
                    conn.Close();
                }

            }
        }

        /// <summary>
        /// 向数据库里插入图像格式的字段
        /// </summary>
        /// <param name="strSQL">SQL语句</param>
        /// <param name="fs">图像字节</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSqlInsertImg(string connectionString, string strSQL, byte[] fs)
        {
            // The SQL must refer to @fs, which is bound as a binary value holding the given bytes.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSQL,conn);
                System.Data.SQLite.SQLiteParameter myParameter = new SQLiteParameter("@fs", DbType.Binary);
                myParameter.Value = fs;
                cmd.Parameters.Add(myParameter);
                try
                {
                    conn.Open();
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (System.Data.SQLite.SQLiteException e)
                {
                    throw e;
                }
                finally
                {
                    cmd.Dispose();
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object）。
        /// </summary>
        /// <param name="SQLString">计算查询结果语句</param>
        /// <returns>查询结果（object）</returns>
        public static object GetSingle(string connectionString, string SQLString)
        {
            // Follows the same result rules as ExecuteSqlGet but takes no parameter, so any values
            // must already be written into the SQL text.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, conn))
                {
                    try
                    {
                        conn.Open();
                        object obj = cmd.ExecuteScalar();
                        if (object.Equals(obj, null) || object.Equals(obj, System.DBNull.Value))
                        {
                            return null;
                        }
                        else
                        {
                            return obj;
                        }
                    }
                    catch (System.Data.SQLite.SQLiteException e)
                    {
                        conn.Close();
                        throw e;
                    }
                }
            }
        }
        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object）。
        /// </summary>
        /// <param name="SQLString">计算查询结果语句</param>
        /// <returns>查询结果（object）</returns>
        public static object GetSingle(string connectionString,string SQLString, int Times)
        {
            // Same as the other GetSingle, with Times set as the command timeout in seconds.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, conn))
                {
                    try
                    {
                        conn.Open();
                        cmd.CommandTimeout = Times;
                        object obj = cmd.ExecuteScalar();
                        if (object.Equals(obj, null) || object.Equals(obj, System.DBNull.Value))
                        {
                            return null;
                        }
                        else
                        {
                            return obj;
                        }
                    }
                    catch (SQLiteException e)
                    {
                        conn.Close();
                        throw e;
                    }
                }
            }
        }
        /// <summary>
        /// 执行查询语句，返回SQLiteDataReader(使用该方法后一定要对SQLiteDataReader进行Close)
        /// </summary>
        /// <param name="strSQL">查询语句</param>
        /// <returns>SQLiteDataReader</returns>
        public static SQLiteDataReader ExecuteReader( string connectionString, string strSQL)
        {
            // The connection is not in a using block because CloseConnection makes closing the
            // returned reader also close the connection. The caller must therefore close or
            // dispose the reader. The connection is closed here only when the query throws a
            // SQLiteException.
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            SQLiteCommand cmd = new SQLiteCommand(strSQL, conn);
            try
            {
                conn.Open();
                SQLiteDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                return myReader;
            }
            catch (System.Data.SQLite.SQLiteException e)
            {
                conn.Close();
                throw e;
            }

        }

        /// <summary>
        /// 查询数据集(已修改)
        /// </summary>
        /// <param name="SQLString">SQLite的查询语句</param>
        /// <returns>填充数据的DataSet结果集(已修改)</returns>
        public static System.Data.DataSet Query( string connectionString, string SQLString)
        {
            // Fills a table named "ds" in a new DataSet, so results are read from Tables["ds"] or
            // Tables[0]. A SQLiteException is replaced by a plain Exception that carries only its
            // message; the original is not attached as the inner exception.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                DataSet ds = new DataSet();
                try
                {
                    conn.Open();
                    SQLiteDataAdapter da = new SQLiteDataAdapter(SQLString, conn);
                    da.Fill(ds, "ds");
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception(ex.Message);
                }
                return ds;
            }
        }
        /// <summary>
        /// 查询数据集(已修改)
        /// </summary>
        /// <param name="SQLString">SQLite的查询语句</param>
        /// <returns>填充数据的DataSet结果集(已修改)</returns>
        public static System.Data.DataSet Query(string connectionString, string SQLString, int Times)
        {

            // As Query, with Times applied to the adapter's select command as a timeout in
            // seconds.
            using (System.Data.SQLite.SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                DataSet ds = new DataSet();
                try
                {
                    conn.Open();
                    System.Data.SQLite.SQLiteDataAdapter da = new SQLiteDataAdapter(SQLString, conn);
                    da.SelectCommand.CommandTimeout = Times;
                    da.Fill(ds, "ds");
                }
                catch (System.Data.SQLite.SQLiteException ex)
                {
                    throw new Exception(ex.Message);
                }
                return ds;
            }
        }
        /// <summary>
        /// 执行存储过程，返回SQLiteDataReader（使用该方法一定要对SQLiteDataReader进行Close）
        /// </summary>
        /// <param name="storedProcName">存储过程名</param>
        /// <param name="parameters">存储过程参数</param>
        /// <returns>SQLiteDataReader</returns>
        public static SQLiteDataReader RunProcedure(string connectionString, string storedProcName, IDataParameter[] parameters)
        {
            // The connection opens before the try block, so an open failure propagates directly.
            // After that, any failure closes the connection and is rethrown with its original
            // stack. On success, closing the returned reader closes the connection.
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            conn.Open();
            SQLiteDataReader returnReader;
            try
            {
                SQLiteCommand command = BuildQueryCommand(conn, storedProcName, parameters);
                command.CommandType = CommandType.StoredProcedure;
                returnReader = command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                conn.Close();
                throw;
            }
            return returnReader;
        }
        /// <summary>
        /// 执行存储过程(已修改)
        /// </summary>
        /// <param name="storedProcName">存储过程名</param>
        /// <param name="parameters">存储过程参数</param>
        /// <param name="tableName">DataSet结果中的表名</param>
        /// <returns>DataSet(已修改)</returns>
        public static DataSet RunProcedure(string connectionString, string storedProcName, IDataParameter[] parameters, string tableName)
        {
            // Fills the result under tableName in a new DataSet. There is no try block, so any
            // failure propagates, and the using block still disposes the connection.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                DataSet dataSet = new DataSet();
                conn.Open();
                SQLiteDataAdapter sqliteDA = new SQLiteDataAdapter();
                sqliteDA.SelectCommand = BuildQueryCommand(conn, storedProcName, parameters);
                sqliteDA.Fill(dataSet, tableName);
                conn.Close();
                return dataSet;
            }
        }
        /// <summary>
        /// 执行存储过程(已修改)
        /// </summary>
        /// <param name="storedProcName">存储过程名</param>
        /// <param name="parameters">存储过程参数</param>
        /// <param name="tableName">DataSet结果中的表名</param>
        /// <returns>DataSet(已修改)</returns>
        public static DataSet RunProcedure(string connectionString, string storedProcName, IDataParameter[] parameters, string tableName, int Times)
        {
            // As the previous overload, with Times applied to the select command as a timeout in
            // seconds.
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                DataSet dataSet = new DataSet();
                conn.Open();
                System.Data.SQLite.SQLiteDataAdapter sqliteDA = new SQLiteDataAdapter();
                sqliteDA.SelectCommand = BuildQueryCommand(conn, storedProcName, parameters);
                sqliteDA.SelectCommand.CommandTimeout = Times;
                sqliteDA.Fill(dataSet, tableName);
                conn.Close();
                return dataSet;
            }
        }

        /// <summary>
        /// Creates the command from the given name with the stored-procedure command type. Every
        /// array element must be a SQLiteParameter because the foreach casts each one, and null
        /// entries are skipped. Input and input-output parameters left with a null Value get
        /// DBNull.Value, so they are sent as SQL NULL.
        /// </summary>
        private static SQLiteCommand BuildQueryCommand(SQLiteConnection connection, string storedProcName, IDataParameter[] parameters)
        {
            SQLiteCommand command = new SQLiteCommand(storedProcName, connection);
            command.CommandType = CommandType.StoredProcedure;
            foreach (SQLiteParameter parameter in parameters)
            {
                if (parameter != null)
                {

                    // 检查未分配值的输出参数,将其分配以DBNull.Value.
                    if ((parameter.Direction == ParameterDirection.InputOutput || parameter.Direction == ParameterDirection.Input) &&
                        (parameter.Value == null))
                    {
                        parameter.Value = DBNull.Value;
                    }
                    command.Parameters.Add(parameter);
                }
            }
            return command;
        }
        /// <summary>
        /// 执行存储过程，返回影响的行数		
        /// </summary>
        /// <param name="storedProcName">存储过程名</param>
        /// <param name="parameters">存储过程参数</param>
        /// <param name="rowsAffected">影响的行数</param>
        /// <returns></returns>
        public static int RunProcedure(string connectionString, string storedProcName, IDataParameter[] parameters, out int rowsAffected)
        {
            // rowsAffected comes from the non-query call. The returned value is read after
            // execution from the ReturnValue parameter that BuildIntCommand adds.
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                int result;
                SQLiteCommand command = BuildIntCommand(connection, storedProcName, parameters);
                rowsAffected = command.ExecuteNonQuery();
                result = (int)command.Parameters["ReturnValue"].Value;
                return result;
            }
        }

        /// <summary>
        /// 创建 SQLiteCommand 对象实例(用来返回一个整数值)	
        /// </summary>
        /// <param name="storedProcName">存储过程名</param>
        /// <param name="parameters">存储过程参数</param>
        /// <returns>SQLiteCommand 对象实例</returns>
        private static SQLiteCommand BuildIntCommand(SQLiteConnection connection, string storedProcName, IDataParameter[] parameters)
        {
            // Adds a parameter named ReturnValue, with direction ReturnValue, after the parameters
            // from BuildQueryCommand; RunProcedure looks it up by that exact name.
            SQLiteCommand command = BuildQueryCommand(connection, storedProcName, parameters);
            command.Parameters.Add(new SQLiteParameter("ReturnValue", DbType.Int16, 4, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, null));
            return command;
        }

        #endregion
    }
}

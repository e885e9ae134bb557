namespace SQLiteUtility
{
    /// <summary>
    /// The database file that DbHelperSQLite works on.
    /// </summary>
    public class DataBasePath
    {
        public static string DbPath = "";

        public static void UpDataPath(string path)
        {
            DbPath = path;
        }
    }
}

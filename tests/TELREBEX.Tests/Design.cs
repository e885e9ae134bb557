using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Bentley.DgnPlatformNET;
using Bentley.GeometryNET;
using Bentley.MstnPlatformNET;
using SQLiteUtility;
using Xunit;

// The tests share MicroStation's one session, the current folder and the database path.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELREBEX.Tests
{
    /// <summary>Helpers: a new design, a new current folder, keyins through the host, database rows.</summary>
    static class Design
    {
        public static DgnModel New()
        {
            Session.Instance.NewDesignFile();
            return Session.Instance.GetActiveDgnModel();
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "telrebex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            return dir;
        }

        /// <summary>Runs the action and returns what it printed.</summary>
        public static string Printed(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }

        /// <summary>Runs the function with the thread's culture set to de-DE, whose decimal mark is a comma.</summary>
        public static T German<T>(Func<T> function)
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try { return function(); }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        public static string Keyin(string keyin)
        {
            return Printed(() => Host.RunKeyin(typeof(KeyinCommands).Assembly, keyin));
        }

        public static DPoint3d P(double x, double y, double z = 0) { return new DPoint3d(x, y, z); }

        public static PolyfaceHeader Triangle(double x)
        {
            PolyfaceConstruction construction = new PolyfaceConstruction(FacetOptions.New());
            construction.AddTriangulation(new[] { P(x, 0), P(x + 1000, 0), P(x, 1000) });
            return construction.GetClientMesh();
        }

        /// <summary>Each row of the query on DataBasePath's database as its values joined by '|'.</summary>
        public static string[] Rows(string sql)
        {
            return DbHelperSQLite.Query(sql).Tables[0].Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
        }
    }
}

// Stand-in for the MicroStation program itself: it builds a small sample design, loads an add-in,
// sends keyins to it through the add-in's embedded commands.xml and prints the model after each.
// Use: MicroStation.exe ADDIN.dll "KEYIN" ["KEYIN" ...]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.MstnPlatformNET
{
    public static class Host
    {
        // An error in a form's event reaches the keyin's caller instead of a dialog that keeps the loop waiting.
        static Host()
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
        }

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: MicroStation.exe ADDIN.dll \"KEYIN\" [\"KEYIN\" ...]");
                return 2;
            }
            BuildSampleDesign();
            Assembly addIn = LoadAddIn(args[0]);
            foreach (string keyin in args.Skip(1))
            {
                Console.WriteLine("Keyin: " + keyin);
                RunKeyin(addIn, keyin);
                foreach (Element element in Session.Instance.GetActiveDgnModel().GetGraphicElements())
                    Console.WriteLine(element.ElementId + " " + element.ElementType + " " + string.Join(" ", element.GetPoints()));
            }
            return 0;
        }

        /// <summary>
        /// A line, an arc and a line string joined end to end and selected; a coloured mesh; a cell
        /// holding two meshes of other colours.
        /// </summary>
        public static void BuildSampleDesign()
        {
            DgnModel model = Session.Instance.GetActiveDgnModel();
            Element[] curves =
            {
                new LineElement(model, null, new DSegment3d(new DPoint3d(0, 0, 0), new DPoint3d(1000, 0, 0))),
                new ArcElement(model, null, new DEllipse3d(new DPoint3d(1000, 500, 0), new DVector3d(0, -500, 0), new DVector3d(500, 0, 0), 0, Math.PI)),
                new LineStringElement(model, null, new[] { new DPoint3d(1000, 1000, 0), new DPoint3d(0, 1000, 0), new DPoint3d(0, 2000, 0) })
            };
            foreach (Element curve in curves)
            {
                curve.ColorIndex = 3;
                curve.AddToModel();
                model.SelectedElements.Add(curve);
            }
            new MeshHeaderElement(model, null, Square(0)) { ColorIndex = 10 }.AddToModel();
            new CellHeaderElement(model, new DPoint3d(3000, 0, 0), DMatrix3d.Identity, new DVector3d(1, 1, 1), new Element[]
            {
                new MeshHeaderElement(model, null, Square(0)) { ColorIndex = 20 },
                new MeshHeaderElement(model, null, Square(1000)) { ColorIndex = 30, Transparency = 128 }
            }).AddToModel();
        }

        private static PolyfaceHeader Square(double z)
        {
            PolyfaceConstruction construction = new PolyfaceConstruction(FacetOptions.New());
            construction.AddTriangulation(new[] { new DPoint3d(0, 0, z), new DPoint3d(1000, 0, z), new DPoint3d(1000, 1000, z), new DPoint3d(0, 1000, z) });
            return construction.GetClientMesh();
        }

        /// <summary>Makes an instance of the add-in's AddIn class and runs it.</summary>
        public static Assembly LoadAddIn(string path)
        {
            Assembly assembly = Assembly.LoadFrom(path);
            foreach (Type type in assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(AddIn)) && t.IsDefined(typeof(AddInAttribute), false)))
                ((AddIn)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero }, null)).Start(new string[0]);
            return assembly;
        }

        /// <summary>
        /// Calls the method that the add-in's commands.xml names for the keyin, with the rest of the
        /// line, then runs Windows Forms until the open forms close.
        /// </summary>
        public static void RunKeyin(Assembly addIn, string keyin)
        {
            XmlDocument commands = new XmlDocument();
            using (Stream stream = addIn.GetManifestResourceStream("commands.xml"))
                commands.Load(stream);
            foreach (XmlElement handler in commands.GetElementsByTagName("KeyinHandler"))
            {
                string words = handler.GetAttribute("Keyin");
                if (!(keyin + " ").StartsWith(words + " ", StringComparison.OrdinalIgnoreCase))
                    continue;
                string function = handler.GetAttribute("Function");
                int dot = function.LastIndexOf('.');
                MethodInfo method = addIn.GetType(function.Substring(0, dot), true).GetMethod(function.Substring(dot + 1));
                method.Invoke(null, new object[] { keyin.Substring(words.Length).Trim() });
                while (Application.OpenForms.Count > 0)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                return;
            }
            Console.WriteLine("Unknown keyin: " + keyin);
        }
    }
}

using TELREBEX.MeshPoly;

namespace TELREBEX
{
    /// <summary>
    /// The keyin handlers that commands.xml names.
    /// </summary>
    public class KeyinCommands
    {
        // TELREBEX SETLINECIR
        public static void SetLineCir(string unparsed)
        {
            MeshSoildClassUtil.SetLineCir();
        }
        // TELREBEX ADDCOMPLEXLINE
        public static void AddComplexLine(string unparsed)
        {
            MeshSoildClassUtil.AddComplexLine();
        }
        // TELREBEX GETMESHTEST
        public static void GetMeshTest(string unparsed)
        {
            MeshSoildClassUtil.GetMeshTest();
        }
        // TELREBEX TESTMESHSOLIDFORM
        public static void TestMeshSolidForm(string unparsed)
        {
            MeshSoildClassUtil.TestMeshSolidForm();
        }
    }
}

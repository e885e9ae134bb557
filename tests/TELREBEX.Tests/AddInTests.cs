/*
 * Runs the add-in's keyins, tool, item-type helpers, transform reader and text writers against the
 * stub host's in-memory design, then checks geometry, prompts, properties, output text and
 * colours. Each test starts from New() and builds its elements on the model it returns. The model
 * hands out copies, so a test reads an element back by id after a keyin or helper has replaced it.
 * Printed output comes back as a string from Keyin or Printed, which the tests match against
 * prompts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.MstnPlatformNET;
using TELREBEX.MeshPoly;
using TELREBEX.Util;
using Xunit;
using static TELREBEX.Tests.Design;

namespace TELREBEX.Tests
{
    public class AddInTests
    {
        [Fact]
        public void SetLineCirMovesEachSelectedElementAndStopsOnAnEmptySelection()
        {
            DgnModel model = New();
            LineElement selected = new LineElement(model, null, new DSegment3d(P(0, 0), P(10, 0)));
            LineElement other = new LineElement(model, null, new DSegment3d(P(0, 0), P(10, 0)));
            selected.AddToModel();
            other.AddToModel();

            // With nothing selected the keyin only prompts; the expected text holds that prompt
            // twice and the line keeps its points.
            string printed = Keyin("TELREBEX SETLINECIR");
            // Console.WriteLine ends lines with Environment.NewLine, so the carriage returns are
            // dropped before comparing.
            Assert.Equal("Prompt: 请先选择要绘制线缆的智能线\nPrompt: 请先选择要绘制线缆的智能线\n", printed.Replace("\r", ""));
            Assert.Equal(new[] { P(0, 0), P(10, 0) }, selected.GetPoints());

            model.SelectedElements.Add(selected);
            Keyin("TELREBEX SETLINECIR");
            // The moved line is read back by id because the local object still holds the old
            // points. It is offset by (1000, 2000, 3000), and the unselected line stays put.
            Assert.Equal(new[] { P(1000, 2000, 3000), P(1010, 2000, 3000) }, model.FindElementById(selected.ElementId).GetPoints());
            Assert.Equal(new[] { P(0, 0), P(10, 0) }, model.FindElementById(other.ElementId).GetPoints());
        }

        [Fact]
        public void GetMeshTestAddsOneMeshHoldingBothLoops()
        {
            DgnModel model = New();
            Keyin("TELREBEX GETMESHTEST");

            Element mesh = Assert.Single(model.GetGraphicElements());
            Assert.Equal(MSElementType.MeshHeader, mesh.ElementType);
            List<RGBTcls> colors = new List<RGBTcls>();
            List<PolyfaceHeader> meshes = new List<PolyfaceHeader>();
            FacetOptions options = FacetOptions.New();
            // ElementGraphicsOutput.Process sends the mesh with its fill colour to SoildProcessor,
            // which fills the lists passed by ref.
            ElementGraphicsOutput.Process(mesh, new SoildProcessor(ref colors, ref meshes, ref options));
            Assert.Equal(10, Assert.Single(meshes).Point.Count);
            // Indices are 1-based and 0 ends a face. The faces 1-2-3, 1-3-4, 1-4-5 and 1-5-6 fan
            // over a six-point loop, and 7-8-9 and 7-9-10 cover a four-point loop, giving the ten
            // points above.
            Assert.Equal(new[] { 1, 2, 3, 0, 1, 3, 4, 0, 1, 4, 5, 0, 1, 5, 6, 0, 7, 8, 9, 0, 7, 9, 10, 0 }, meshes[0].PointIndex);
        }

        [Fact]
        public void AddComplexLineInstallsItsToolAndAResetBeforeAnyPointKeepsIt()
        {
            New();
            Assert.Contains("Prompt: 请选择偏移方向的起点：", Keyin("TELREBEX ADDCOMPLEXLINE"));
            Assert.IsType<PromptGetPointLine>(DgnPrimitiveTool.ActiveTool);
            Assert.True(AccuSnap.SnapEnabled);

            bool ended = true;
            // A reset before any point prompts again and returns false, and the tool stays
            // installed. The stub base class would exit and return true.
            Assert.Contains("Prompt: 请选择偏移方向的起点：", Printed(() => ended = DgnPrimitiveTool.PressResetButton()));
            Assert.False(ended);
            Assert.IsType<PromptGetPointLine>(DgnPrimitiveTool.ActiveTool);
            // ActiveTool is static, so the tool is exited to keep it out of later tests.
            DgnPrimitiveTool.ActiveTool.ExitTool();
        }

        [Fact]
        public void AddCpLinesChainsTheCurvesThatMeetInOrderAndFlattensComplexStrings()
        {
            DgnModel model = New();
            LineElement first = new LineElement(model, null, new DSegment3d(P(0, 0), P(10, 0)));
            ComplexStringElement second = new ComplexStringElement(model, null);
            second.AddComponentElement(new LineElement(model, null, new DSegment3d(P(10, 0), P(20, 0))));
            second.AddComponentElement(new ArcElement(model, null, new DEllipse3d(P(20, 5), new DVector3d(0, -5, 0), new DVector3d(5, 0, 0), 0, System.Math.PI)));
            LineStringElement third = new LineStringElement(model, null, new[] { P(20, 10), P(0, 10), P(0, 20) });
            LineElement apart = new LineElement(model, null, new DSegment3d(P(50, 50), P(60, 60)));

            // The curves are out of order and include one that meets none of them; starts and ends
            // are parallel lists indexed like curves.
            List<Element> curves = new List<Element> { third, apart, second, first };
            List<DPoint3d> starts = new List<DPoint3d>(), ends = new List<DPoint3d>();
            foreach (CurveElement curve in curves)
            {
                DPoint3d start, end;
                curve.GetCurveVector().GetStartEnd(out start, out end);
                starts.Add(start);
                ends.Add(end);
            }
            DPoint3d picked = P(0, 0);
            ComplexStringElement result = new ComplexStringElement(model, null);
            List<Element> deleted = new List<Element>();
            new PromptGetPointLine(0, 0).AddCpLines(ref picked, ref curves, ref starts, ref ends, ref result, ref deleted);

            Assert.Equal(new Element[] { first, second, third }, deleted);
            Assert.Equal(new Element[] { apart }, curves);
            Assert.Equal(P(60, 60), Assert.Single(ends));
            // Trace: (0,0) is the start of first, which ends at (10,0), where second starts. The
            // arc ends at (20,10), where third starts, and third ends at (0,20). Only apart is
            // left, and picked ends at the last endpoint. The complex string contributes its line
            // and arc as separate primitives.
            Assert.Equal(P(0, 20), picked);
            Assert.Equal(new[] { CurvePrimitive.CurvePrimitiveType.Line, CurvePrimitive.CurvePrimitiveType.Line, CurvePrimitive.CurvePrimitiveType.Arc, CurvePrimitive.CurvePrimitiveType.LineString },
                result.GetCurveVector().Select(p => p.GetCurvePrimitiveType()).ToArray());
        }

        [Fact]
        public void TranformProClsReadsACellAndLeavesAPlainElementAlone()
        {
            DgnModel model = New();
            CellHeaderElement cell = new CellHeaderElement(model, P(1500, 0), new DMatrix3d(0, -1, 0, 1, 0, 0, 0, 0, 1), new DVector3d(2, 1, 1), new Element[0]);
            LineElement line = new LineElement(model, null, new DSegment3d(P(0, 0), P(10, 0)));

            TranformProCls fromCell = new TranformProCls(cell);
            // The sixteen values are the columns of rotation times scale, each followed by 0, then
            // the origin divided by 1000 and 1. Rows (0,-1,0), (1,0,0), (0,0,1) scaled by (2,1,1)
            // give columns (0,2,0), (-1,0,0), (0,0,1), and 1500 gives 1.5.
            Assert.Equal("0.000000,2.000000,0.000000,0,-1.000000,0.000000,0.000000,0,0.000000,0.000000,1.000000,0,1.500000,0.000000,0.000000,1", German(() => fromCell.getMatrix4(1000)));
            fromCell.SetCurPro(line);
            // (0,0) maps to the origin (1500,0), and (10,0) maps to 10 times column (0,2,0) plus
            // the origin, which is (1500,20).
            Assert.Equal(new[] { P(1500, 0), P(1500, 20) }, line.GetPoints());

            TranformProCls plain = new TranformProCls(line);
            Assert.False(plain.isInit);
            Assert.Equal(TranformProCls.getMatrix4Ide(1000), plain.getMatrix4(1000));
            plain.SetCurPro(line);
            // For a plain element the matrix is the identity, so the line keeps the points the
            // cell transform gave it.
            Assert.Equal(new[] { P(1500, 0), P(1500, 20) }, line.GetPoints());
        }

        [Fact]
        public void ItemTypeUtilAttachesReadsAddsAndRemovesProperties()
        {
            DgnModel model = New();
            LineElement line = new LineElement(model, null, new DSegment3d(P(0, 0), P(10, 0)));
            line.AddToModel();
            Assert.False(ItemTypeUtil.IsLibName(line, "材料属性", "附加属性"));
            // An element with no item gives an empty string, not an exception.
            Assert.Equal("", ItemTypeUtil.PropertyGet(line, "材料属性", "附加属性", "ID"));

            ItemTypeUtil.ItemTypeAttach(line, "A-7", 12.5);
            // Attaching replaces the element in the model, so the attached copy is fetched again.
            line = (LineElement)model.FindElementById(line.ElementId);
            Assert.True(ItemTypeUtil.IsLibName(line, "材料属性", "附加属性"));
            Assert.Equal("A-7", ItemTypeUtil.PropertyGet(line, "材料属性", "附加属性", "ID"));
            // The expected text uses the current culture, as the stored value does.
            Assert.Equal(12.5.ToString(), ItemTypeUtil.PropertyGet(line, "材料属性", "附加属性", "Length"));
            // An unknown property also gives an empty string, although the stub's GetAsString
            // throws for one.
            Assert.Equal("", ItemTypeUtil.PropertyGet(line, "材料属性", "附加属性", "Missing"));

            ItemTypeUtil util = new ItemTypeUtil();
            util.ItemTypePropertyCreate("材料属性", "附加属性", "Size", "DN50");
            // Creating an existing property again adds nothing and keeps the first default, DN50.
            util.ItemTypePropertyCreate("材料属性", "附加属性", "Size", "DN80");
            ItemType itemType = ItemTypeLibrary.FindByName("材料属性", Session.Instance.GetActiveDgnFile()).GetItemTypeByName("附加属性");
            Assert.Equal(new[] { "ID", "Length", "Size" }, Names(itemType));
            Assert.Equal("DN50", itemType.GetPropertyByName("Size").DefaultValue);

            util.RemoveAllProName("材料属性", "附加属性");
            // The stub's enumerator fails if the list changes during a walk, so an empty list here
            // shows every property was removed without error.
            Assert.Empty(Names(itemType));
        }

        private static List<string> Names(ItemType itemType)
        {
            List<string> names = new List<string>();
            IEnumerator<CustomProperty> properties = itemType.GetEnumerator();
            while (properties.MoveNext())
                names.Add(properties.Current.Name);
            return names;
        }

        [Fact]
        public void TextWritersOffsetFacesAndWriteRecordsWithEndMarkers()
        {
            PolyHeadProString line = new PolyHeadProString { eleType = "Line", eleNum = 1 };
            MeshSoildClassUtil.WriteLineTelreBex(ref line, new List<DPoint3d> { P(1500, -250), P(0, 0, 1000) }, 1000);
            // Coordinates are divided by 1000 and written with four decimals: 1500 gives 1.5000
            // and -250 gives -0.2500.
            Assert.Equal(new[] { "t 1.5000 -0.2500 0.0000\n", "t 0.0000 0.0000 1.0000\n" }, line.all_PtStr);
            line.all_ProMat.Add("p 1;;\n");

            PolyfaceHeader mesh = Triangle(0);
            PolyHeadProString solid = new PolyHeadProString { eleNum = 2, ptNum = 2 };
            MeshSoildClassUtil.WriteTelreBex(ref solid, "m a\n", mesh, 1000);
            MeshSoildClassUtil.WriteTelreBex(ref solid, "m b\n", mesh, 1000);
            Assert.Equal(new[] { "m a\n", "f 2 3 4\n", "m b\n", "f 5 6 7\n" }, solid.all_FaceStr);
            // Face indices start at ptNum and ptNum advances by the mesh's point count. From 2,
            // the first triangle uses 2 3 4 and the second 5 6 7, leaving 8.
            Assert.Equal(8, solid.ptNum);

            string path = Path.Combine(TempDir(), "SIM.txt");
            MeshSoildClassUtil.WriteTelreBex(path, new List<PolyHeadProString> { line });
            MeshSoildClassUtil.WriteTelreBex(path, new List<PolyHeadProString> { solid });
            // Both writes appear, so the file is appended to. A line record runs from "l" through
            // "le" to "lie", and a solid from "s" through its v and f lines to "se" and "ie". The
            // triangle's 1000-unit points become 1.0000.
            Assert.Equal("l 1\nt 1.5000 -0.2500 0.0000\nt 0.0000 0.0000 1.0000\nle\np 1;;\nlie\n"
                + "s 2\nv 0.0000 0.0000 0.0000\nv 1.0000 0.0000 0.0000\nv 0.0000 1.0000 0.0000\n"
                + "v 0.0000 0.0000 0.0000\nv 1.0000 0.0000 0.0000\nv 0.0000 1.0000 0.0000\n"
                + "m a\nf 2 3 4\nm b\nf 5 6 7\nse\nie\n", File.ReadAllText(path));

            MeshSoildClassUtil.setSIMnull(path);
            // setSIMnull leaves the file empty.
            Assert.Equal(0, new FileInfo(path).Length);
        }

        [Fact]
        public void ColoursTakeIndexZeroAs88AndUnpackRedFromTheLowByte()
        {
            DgnModel model = New();
            LineElement zero = new LineElement(model, null, new DSegment3d(P(0, 0), P(10, 0))) { ColorIndex = 0 };
            LineElement red = new LineElement(model, null, new DSegment3d(P(0, 0), P(10, 0))) { ColorIndex = 5 };
            zero.AddToModel();
            red.AddToModel();
            Assert.Equal("rgb(204,102,102)", MeshSoildClassUtil.getEleColor(zero));
            Assert.Equal("rgb(204,102,102)", MeshSoildClassUtil.getEleColor(0));
            // Index 0 is read as 88. The computed map gives 88 % 6 * 51 = 204, 88 / 6 % 6 * 51 =
            // 102 and 88 / 36 % 6 * 51 = 102.
            Assert.Equal("rgb(204,102,102)", MeshSoildClassUtil.getEleColor(88));
            Assert.Equal("rgb(255,0,0)", MeshSoildClassUtil.getEleColor(red));

            RGBTcls rgbt = new RGBTcls();
            Assert.True(MeshSoildClassUtil.ConvertIntToByteArray(0x80FF4010, ref rgbt));
            // Bytes from low to high are red, green, blue and transparency: 0x10 is 16, 0x40 is
            // 64, 0xFF is 255 and 0x80 is 128.
            Assert.Equal(new byte[] { 16, 64, 255, 128 }, new[] { rgbt.R, rgbt.G, rgbt.B, rgbt.T });
        }
    }
}

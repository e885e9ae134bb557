using System.Collections.Generic;
using System.IO;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using TELREBEX.MeshPoly;
using TELREBEX.Util;
using Xunit;
using static TELREBEX.Tests.Design;

namespace TELREBEX.Tests
{
    public class ExportTests
    {
        private const string Identity = "1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1";

        [Fact]
        public void TestMeshSolidFormExportsCurvesMeshesAndCellsToTextAndDatabase()
        {
            DgnModel model = New();
            TempDir();
            LineStringElement line = new LineStringElement(model, null, new[] { P(0, 0), P(1000, 0), P(1000, 2500) }) { ColorIndex = 5 };
            line.AddToModel();
            ItemTypeUtil.ItemTypeAttach(line, "L-1", 3000);
            new MeshHeaderElement(model, null, Triangle(0)) { ColorIndex = 5, Transparency = 51 }.AddToModel();
            new CellHeaderElement(model, P(1000, 0), DMatrix3d.Identity, new DVector3d(1, 1, 1), new Element[]
            {
                new MeshHeaderElement(model, null, Triangle(0)) { ColorIndex = 5 },
                new MeshHeaderElement(model, null, Triangle(1000)) { ColorIndex = 10 }
            }).AddToModel();

            German(() => Keyin("TELREBEX TESTMESHSOLIDFORM"));

            Assert.Equal("l 1\nt 0.0000 0.0000 0.0000\nt 1.0000 0.0000 0.0000\nt 1.0000 2.5000 0.0000\nm rgb(255,0,0) 1\nle\np 1;L-1;\nlie\n"
                + "s 1\nv 0.0000 0.0000 0.0000\nv 1.0000 0.0000 0.0000\nv 0.0000 1.0000 0.0000\nm rgb(255,0,0) 0.8\nf 0 1 2\nse\np " + Identity + " 2;;\nie\n"
                + "s 2\nv 1.0000 0.0000 0.0000\nv 2.0000 0.0000 0.0000\nv 1.0000 1.0000 0.0000\nv 2.0000 0.0000 0.0000\nv 3.0000 0.0000 0.0000\nv 2.0000 1.0000 0.0000\n"
                + "m rgb(255,0,0) 1\nf 0 1 2\nm rgb(204,51,0) 1\nf 3 4 5\nse\np " + Identity + " 3;;\nie\n", File.ReadAllText("SIM.txt"));
            Assert.Equal(Path.GetFullPath("SIM.db"), Path.GetFullPath(SQLiteUtility.DataBasePath.DbPath));
            Assert.Equal(new[] { "1|0|0|0|" + Identity + "|L-1", "2|1|1|0|" + Identity + "|", "3|2|1|0|" + Identity + "|" }, Rows("select * from TB_Mesh"));
            Assert.Equal(new[] { "1|0|rgb(255,0,0)|0.8", "2|0|rgb(255,0,0)|1", "2|1|rgb(204,51,0)|1" }, Rows("select * from TB_Material"));
            Assert.Equal(new[] { "1|0|0|1|2|0,0,1", "2|0|0|1|2|0,0,1", "2|1|3|4|5|0,0,1" }, Rows("select * from TB_Face"));
            Assert.Equal(new[] { "0|0|0|0|0", "0|1|1|0|0", "0|2|1|2.5|0" }, Rows("select * from TB_Point where I_GeoID = 0"));
            Assert.Equal(new[] { "12" }, Rows("select count(*) from TB_Point"));
        }

        [Fact]
        public void TestMeshSolidFormOnAnEmptyModelWritesEmptyFiles()
        {
            New();
            TempDir();
            Keyin("TELREBEX TESTMESHSOLIDFORM");
            Assert.Equal("", File.ReadAllText("SIM.txt"));
            Assert.Equal(new[] { "0" }, Rows("select count(*) from TB_Point"));
        }

        [Fact]
        public void SoildProcessorMovesACellsMeshesAndMeshesASurface()
        {
            DgnModel model = New();
            CellHeaderElement cell = new CellHeaderElement(model, P(100, 0), new DMatrix3d(0, -1, 0, 1, 0, 0, 0, 0, 1), new DVector3d(1, 1, 1), new Element[]
            {
                new MeshHeaderElement(model, null, Triangle(0)) { ColorIndex = 5 },
                new MeshHeaderElement(model, null, Triangle(0)) { ColorIndex = 10, Transparency = 255 }
            });
            List<RGBTcls> colors = new List<RGBTcls>();
            List<PolyfaceHeader> meshes = new List<PolyfaceHeader>();
            FacetOptions options = FacetOptions.New();
            SoildProcessor processor = new SoildProcessor(ref colors, ref meshes, ref options);

            ElementGraphicsOutput.Process(cell, processor);
            Assert.Equal(2, meshes.Count);
            Assert.All(meshes, m => Assert.Equal(new[] { P(100, 0), P(100, 1000), P(-900, 0) }, m.Point));
            Assert.Equal(new byte[] { 255, 0, 0, 0 }, new[] { colors[0].R, colors[0].G, colors[0].B, colors[0].T });
            Assert.Equal(new byte[] { 204, 51, 0, 255 }, new[] { colors[1].R, colors[1].G, colors[1].B, colors[1].T });

            BSplineSurfaceElement surface = new BSplineSurfaceElement(model, null, new MSBsplineSurface(2, 2, new List<DPoint3d> { P(0, 0), P(1, 0), P(0, 1), P(1, 1) }));
            ElementGraphicsOutput.Process(surface, processor);
            Assert.Equal(3, meshes.Count);
            Assert.Equal(new[] { 1, 2, 4, 0, 1, 4, 3, 0 }, meshes[2].PointIndex);
        }
    }
}

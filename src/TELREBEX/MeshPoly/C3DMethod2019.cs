/*
 * Turns MicroStation element geometry into a plain-text mesh format and also provides a few
 * model-editing commands. SoildProcessor receives an element's graphics as facet meshes, applies
 * the current transform, and appends each mesh and its fill colour to lists the caller passes in,
 * index for index. The WriteTelreBex overloads and WriteLineTelreBex turn meshes and point lists
 * into "v", "vn", "vc", "t" and "f" lines. They either gather these lines in a PolyHeadProString,
 * whose ptNum offsets face indices, or append them to a text file, creating it when it is absent.
 * getEleColor and ConvertIntToByteArray translate colour values. The remaining static methods move
 * selected elements, build a sample mesh, and count elements before showing a progress bar.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.IO;

using Bentley.Interop.MicroStationDGN;
using Bentley.MstnPlatformNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace TELREBEX.MeshPoly
{
    /// <summary>
    /// Holds only static members, and gFirPt is the only state they share.
    /// </summary>
    public class MeshSoildClassUtil
    {
        /// <summary>
        /// Starts as the origin. TestMeshSolidForm replaces it with the snap origin of the first
        /// displayable graphic element in the active model.
        /// </summary>
        public static DPoint3d gFirPt = DPoint3d.Zero;
        /// <summary>
        /// Reads the selection through the COM interop layer. It then reloads each selected element
        /// through DgnPlatformNET by its ID so that element can be transformed and written back.
        /// </summary>
        public static void SetLineCir()
        {
            //聚焦选择选项集中的元素  
            Bentley.Interop.MicroStationDGN.Application app = Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp;
            Bentley.Interop.MicroStationDGN.ModelReference curMR = app.ActiveModelReference;
            Bentley.Interop.MicroStationDGN.ElementEnumerator enumerator = curMR.GetSelectedElements();

            Bentley.DgnPlatformNET.NotificationManager.OutputPrompt("请先选择要绘制线缆的智能线");
            // With nothing selected, the prompt stays up and the method returns before it touches
            // any view or element.
            if (!enumerator.MoveNext())
            {
                Bentley.DgnPlatformNET.NotificationManager.OutputPrompt("请先选择要绘制线缆的智能线");
                return;
            }

            // The emptiness test above consumed the first element, so the enumerator is rewound
            // before the move loop visits every selected element.
            enumerator.Reset();
            CursorInformation cursor = app.CursorInformation;
            Bentley.Interop.MicroStationDGN.View myView = cursor.DataPointView;
            // Turns on the display set setting of the view where the last data point was entered.
            myView.UsesDisplaySet = true;

            // Each selected element is moved by (1000, 2000, 3000) in model units.
            while (enumerator.MoveNext())
            {
                long id = enumerator.Current.ID;
                // The COM ID is passed to FindElementById on the active model, so the selected
                // elements must belong to that model.
                Bentley.DgnPlatformNET.Elements.Element ele = Session.Instance.GetActiveDgnModel().FindElementById(new ElementId(ref id));

                TransformInfo transInfo = new TransformInfo(DTransform3d.FromTranslation(new DVector3d(1000, 2000, 3000)));
                ele.ApplyTransform(transInfo);
                // ApplyTransform changes only the in-memory element, and ReplaceInModel writes the
                // change back to the model.
                ele.ReplaceInModel(ele);
            }
            // Redraws every view once after the loop instead of once per element.
            app.RedrawAllViews(MsdDrawingMode.msdDrawingModeNormal);
        }
        public static void AddComplexLine()
        {
            // Only installs the interactive tool; the points it collects are handled by that tool.
            PromptGetPointLine promptGetPoint = new PromptGetPointLine(0,0);
            promptGetPoint.InstallTool();
        }
        /// <summary>
        /// Builds two planar polygons and triangulates each into its own mesh. It then merges both
        /// into a third mesh and adds that mesh to the active model as a single mesh element.
        /// </summary>
        public static void GetMeshTest()
        {
            List<DPoint3d> upPts = new List<DPoint3d>();
            upPts.Add(new DPoint3d(1000, 1000, 0));
            upPts.Add(new DPoint3d(0, 1000, 0));
            upPts.Add(new DPoint3d(0, 1000, 1000));
            upPts.Add(new DPoint3d(0, 0, 1000));
            upPts.Add(new DPoint3d(0, 0, 0));
            upPts.Add(new DPoint3d(1000, 0, 0));

            FacetOptions option1 = FacetOptions.New();
            PolyfaceConstruction meshbuider1 = new PolyfaceConstruction(option1);
            // AddTriangulation treats the six points as one polygon and fills it with triangles.
            meshbuider1.AddTriangulation(upPts);
            PolyfaceHeader meth1 = meshbuider1.GetClientMesh();

            // The list is reused, so clearing it first keeps the first polygon's points out of the
            // second one, a square lying in the plane y = 1000.
            upPts.Clear();
            upPts.Add(new DPoint3d(1000, 1000, 0));
            upPts.Add(new DPoint3d(0, 1000, 0));
            upPts.Add(new DPoint3d(0, 1000, 1000));
            upPts.Add(new DPoint3d(1000, 1000, 1000));
            FacetOptions option2 = FacetOptions.New();
            PolyfaceConstruction meshbuider2 = new PolyfaceConstruction(option2);
            meshbuider2.AddTriangulation(upPts);
            PolyfaceHeader meth2 = meshbuider2.GetClientMesh();

            FacetOptions option3 = FacetOptions.New();
            PolyfaceConstruction meshbuider3 = new PolyfaceConstruction(option3);
            // meth1 and meth2 are both added to the third builder, so the new element carries the
            // facets of both polygons.
            meshbuider3.Add(meth1);
            meshbuider3.Add(meth2);
            PolyfaceHeader meth3 = meshbuider3.GetClientMesh();

 
            DgnModel model = Session.Instance.GetActiveDgnModel();
            // The null argument passes no template element.
            var mesh = new Bentley.DgnPlatformNET.Elements.MeshHeaderElement(model, null, meth3);
            mesh.AddToModel();
        }
        public static void ReadTxt(string txtpath)
        {
            if (!File.Exists(txtpath))
            {
                return;
            }
            StreamReader sr = new StreamReader(txtpath, Encoding.UTF8);
            string tmpStr = null;
            while ((tmpStr = sr.ReadLine()) != null)
            {

            }
            sr.Close();
        }
        /// <summary>
        /// Empties files rather than deleting them. Each file that exists is cut to zero length,
        /// and a missing file stays missing because the existence test comes first.
        /// </summary>
        public static void setSIMnull(string txtpath)
        {
            if (File.Exists(txtpath))
            {
                // OpenOrCreate never creates here because the file is known to exist; SetLength(0)
                // does the truncation.
                FileStream fs = System.IO.File.Open(txtpath, FileMode.OpenOrCreate, FileAccess.Write);
                fs.Seek(0, SeekOrigin.Begin);
                fs.SetLength(0);
                fs.Close();
            }
            // The parameter is overwritten, so the second truncation always targets this fixed log
            // path, whatever the caller passed.
            txtpath = "E:/ThreeJSExample/learning-threejs-master/meshLog.txt";
            if (File.Exists(txtpath))
            {
                FileStream fs = System.IO.File.Open(txtpath, FileMode.OpenOrCreate, FileAccess.Write);
                fs.Seek(0, SeekOrigin.Begin);
                fs.SetLength(0);
                fs.Close();
            }
        }
        /// <summary>
        /// Serialises a whole list of PolyHeadProString blocks. An existing file is appended to and
        /// a missing one is created, and both branches write identical content.
        /// </summary>
        public static void WriteTelreBex(string txtpath, List<PolyHeadProString> allProStr)
        {
            if (File.Exists(txtpath))
            {
                FileStream fs = System.IO.File.Open(txtpath, FileMode.OpenOrCreate, FileAccess.Write);
                // Position and Seek both move to the end, so nothing already in the file is
                // overwritten.
                fs.Position = fs.Length;
                fs.Seek(0, SeekOrigin.End);
                StreamWriter sw = new StreamWriter(fs);
                foreach (var item in allProStr)
                {
                    // Blocks whose eleType is exactly "Line" use the l/le/lie markers. Any other
                    // value, including null, falls to the s/se/ie markers.
                    if (item.eleType == "Line")
                    {
                        // Block layout is: a header with eleNum, all point lines, all face lines,
                        // the first closing marker, then the all_ProMat lines and a second closing
                        // marker. The stored strings already carry their own newlines, so they are
                        // written as they are.
                        string strtmp = "l " + item.eleNum.ToString() + "\n";
                        sw.Write(strtmp);
                        foreach(var pt in item.all_PtStr)
                        {
                            sw.Write(pt);
                        }
                        foreach(var face in item.all_FaceStr)
                        {
                            sw.Write(face);
                        }
                        sw.Write("le\n");

                        foreach(var face in item.all_ProMat)
                        {
                            sw.Write(face);
                        }
                        sw.Write("lie\n");
                    }
                    else
                    {
                        string strtmp = "s " + item.eleNum.ToString() + "\n";
                        sw.Write(strtmp);
                        foreach (var pt in item.all_PtStr)
                        {
                            sw.Write(pt);
                        }
                        foreach (var face in item.all_FaceStr)
                        {
                            sw.Write(face);
                        }
                        sw.Write("se\n");

                        foreach (var face in item.all_ProMat)
                        {
                            sw.Write(face);
                        }
                        sw.Write("ie\n");
                    }
                }
                // Flushing, then closing the writer and then the stream, pushes the buffered text
                // into the file.
                sw.Flush();
                sw.Close();
                fs.Close();
            }
            else
            {
                // CreateNew throws if the file appears between the existence check and this call.
                FileStream fs = new FileStream(txtpath, FileMode.CreateNew);
                StreamWriter sw = new StreamWriter(fs);
                foreach (var item in allProStr)
                {
                    if (item.eleType == "Line")
                    {
                        string strtmp = "l " + item.eleNum.ToString() + "\n";
                        sw.Write(strtmp);
                        foreach (var pt in item.all_PtStr)
                        {
                            sw.Write(pt);
                        }
                        foreach (var face in item.all_FaceStr)
                        {
                            sw.Write(face);
                        }
                        sw.Write("le\n");

                        foreach (var face in item.all_ProMat)
                        {
                            sw.Write(face);
                        }
                        sw.Write("lie\n");
                    }
                    else
                    {
                        string strtmp = "s " + item.eleNum.ToString() + "\n";
                        sw.Write(strtmp);
                        foreach (var pt in item.all_PtStr)
                        {
                            sw.Write(pt);
                        }
                        foreach (var face in item.all_FaceStr)
                        {
                            sw.Write(face);
                        }
                        sw.Write("se\n");

                        foreach (var face in item.all_ProMat)
                        {
                            sw.Write(face);
                        }
                        sw.Write("ie\n");
                    }
                }
                sw.Flush();
                sw.Close();
                fs.Close();
            }
        }
        /// <summary>
        /// Writes only the point lines and then the face lines of one block, with no header or
        /// closing marker. It appends when the file exists and creates the file otherwise.
        /// </summary>
        public static void WriteTelreBex(string txtpath, PolyHeadProString curProStr)
        {
            if (File.Exists(txtpath))
            {
                FileStream fs = System.IO.File.Open(txtpath, FileMode.OpenOrCreate, FileAccess.Write);
                fs.Position = fs.Length;
                fs.Seek(0, SeekOrigin.End);
                StreamWriter sw = new StreamWriter(fs);

                foreach (var str in curProStr.all_PtStr)
                {
                    sw.Write(str);
                }

                foreach (var str in curProStr.all_FaceStr)
                {
                    sw.Write(str);
                }
                sw.Flush();
                sw.Close();
                fs.Close();
            }
            else
            {
                FileStream fs = new FileStream(txtpath, FileMode.CreateNew);
                StreamWriter sw = new StreamWriter(fs);

                foreach (var str in curProStr.all_PtStr)
                {
                    sw.Write(str);
                }

                foreach (var str in curProStr.all_FaceStr)
                {
                    sw.Write(str);
                }
                sw.Flush();
                sw.Close();
                fs.Close();
            }
        }
        /// <summary>
        /// Appends rangStr plus a newline, creating the file when it is missing.
        /// </summary>
        public static void WriteTelreBex(string txtpath, string rangStr)
        {
            if (File.Exists(txtpath))
            {
                FileStream fs = System.IO.File.Open(txtpath, FileMode.OpenOrCreate, FileAccess.Write);
                fs.Position = fs.Length;
                fs.Seek(0, SeekOrigin.End);
                StreamWriter sw = new StreamWriter(fs);
                string str = rangStr + "\n";
                sw.Write(str);
                sw.Flush();
                sw.Close();
                fs.Close();
            }
            else
            {
                FileStream fs = new FileStream(txtpath, FileMode.CreateNew);
                StreamWriter sw = new StreamWriter(fs);
                string str = rangStr + "\n";
                sw.Write(str);
                sw.Flush();
                sw.Close();
                fs.Close();
            }
        }
        /// <summary>
        /// Turns a point list into "t x y z" lines in the block and advances ptNum by the point
        /// count. Faces added later to the same block therefore index past these points.
        /// </summary>
        public static void WriteLineTelreBex(ref PolyHeadProString curProStr, List<DPoint3d> myPts, double scaleVal)
        {
            double curxVal = 0, curyVal = 0, curzVal = 0;
            DPoint3d oriPt = DPoint3d.Zero;
            foreach (DPoint3d pt in myPts)
            {
                // The origin is zero, so each coordinate is just divided by scaleVal; for example
                // X = 2500 with scaleVal = 1000 gives "2.5000". A zero scaleVal gives infinity or
                // NaN, not an exception.
                curxVal = (pt.X - oriPt.X) / scaleVal;
                curyVal = (pt.Y - oriPt.Y) / scaleVal;
                curzVal = (pt.Z - oriPt.Z) / scaleVal;

                string str = "t";
                // The invariant culture keeps the decimal mark a point on every system.
                str = str + " " + curxVal.ToString("0.0000", CultureInfo.InvariantCulture);
                str = str + " " + curyVal.ToString("0.0000", CultureInfo.InvariantCulture);
                str = str + " " + curzVal.ToString("0.0000", CultureInfo.InvariantCulture);
                str += "\n";

                curProStr.all_PtStr.Add(str);
            }
            curProStr.ptNum += myPts.Count;
        }
        /// <summary>
        /// Adds one polyface to a block that may already hold earlier meshes. Vertices become "v"
        /// lines, eleAttru is stored as a face line, and each face becomes an "f" line whose
        /// indices are shifted past the vertices already in the block.
        /// </summary>
        public static void WriteTelreBex(ref PolyHeadProString curProStr, string eleAttru, PolyfaceHeader pf1, double scaleVal)
        {
            List<DPoint3d> meshPoints = new List<DPoint3d>();
            meshPoints.AddRange(pf1.Point);
            List<int> meshPtsIndex = new List<int>();
            meshPtsIndex.AddRange(pf1.PointIndex);

            double curxVal = 0, curyVal = 0, curzVal = 0;
            DPoint3d oriPt = DPoint3d.Zero;
            foreach (DPoint3d pt in meshPoints)
            {
                curxVal = (pt.X - oriPt.X) / scaleVal;
                curyVal = (pt.Y - oriPt.Y) / scaleVal;
                curzVal = (pt.Z - oriPt.Z) / scaleVal;

                string str = "v";
                str = str + " " + curxVal.ToString("0.0000", CultureInfo.InvariantCulture);
                str = str + " " + curyVal.ToString("0.0000", CultureInfo.InvariantCulture);
                str = str + " " + curzVal.ToString("0.0000", CultureInfo.InvariantCulture);
                str += "\n";

                curProStr.all_PtStr.Add(str);
            }
            // eleAttru is added before this mesh's faces, so it precedes them in the written face
            // list.
            curProStr.all_FaceStr.Add(eleAttru);

            //当前的偏移值
            int curOffset = curProStr.ptNum;
            string facestr = "f";
            // PointIndex holds 1-based indices with 0 ending each face, and Math.Abs drops the
            // sign. With ptNum 10, indices 1, 2, -3, 0 give "f 10 11 12". Indices after the last 0
            // never reach a face line.
            foreach (int vindex in meshPtsIndex)
            {
                if (vindex.ToString() == "0")
                {
                    facestr += "\n";
                    curProStr.all_FaceStr.Add(facestr);
                    facestr = "f";
                }
                else
                {
                    int ptIndex = Math.Abs(vindex) - 1+curOffset;
                    facestr = facestr + " " + ptIndex.ToString();
                }
            }
            // Advancing ptNum only after the faces are built keeps the next mesh's offset correct.
            curProStr.ptNum += meshPoints.Count;
        }
        /// <summary>
        /// Writes one polyface straight to the file as an "s" header followed by "v" vertex, "vn"
        /// normal, "vc" colour and "f" face lines, closed by "se". Face indices are zero-based and
        /// not offset, so each call stands alone in the file.
        /// </summary>
        public static void WriteTelreBex(string eleAttru, PolyfaceHeader pf1, string txtpath, double scaleVal)
        {
            List<DPoint3d> meshPoints = new List<DPoint3d>();
            meshPoints.AddRange(pf1.Point);
            List<DVector3d> meshNormals = new List<DVector3d>();
            meshNormals.AddRange(pf1.Normal);
            List<RgbFactor> colors = new List<RgbFactor>();
            // DoubleColor supplies per-vertex colours. Each RgbFactor component is written in the
            // invariant culture's default number format, not with the four fixed decimals used for
            // points and normals.
            colors.AddRange(pf1.DoubleColor);
            List<int> meshPtsIndex = new List<int>();
            meshPtsIndex.AddRange(pf1.PointIndex);

            if (File.Exists(txtpath))
            {
                FileStream fs = System.IO.File.Open(txtpath, FileMode.OpenOrCreate, FileAccess.Write);
                fs.Position = fs.Length;
                fs.Seek(0, SeekOrigin.End);
                StreamWriter sw = new StreamWriter(fs);
                string strtmp = "s " + eleAttru + "\n";
                sw.Write(strtmp);

                double curxVal = 0, curyVal = 0, curzVal = 0;
                DPoint3d oriPt = DPoint3d.Zero;
                foreach (DPoint3d pt in meshPoints)
                {
                    curxVal = (pt.X-oriPt.X) / scaleVal;
                    curyVal = (pt.Y - oriPt.Y) / scaleVal;
                    curzVal = (pt.Z - oriPt.Z) / scaleVal;

                    strtmp = "v";
                    strtmp = strtmp + " " + curxVal.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + curyVal.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + curzVal.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp += "\n";
                    sw.Write(strtmp);
                }

                foreach (DVector3d nor in meshNormals)
                {
                    strtmp = "vn";
                    strtmp = strtmp + " " + nor.X.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + nor.Y.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + nor.Z.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp += "\n";
                    sw.Write(strtmp);
                }

                foreach (RgbFactor clr in colors)
                {
                    strtmp = "vc";
                    strtmp = strtmp + " " + clr.Red.ToString(CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + clr.Green.ToString(CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + clr.Blue.ToString(CultureInfo.InvariantCulture);
                    strtmp += "\n";
                    sw.Write(strtmp);
                }

                string facestr = "f";
                foreach (int vindex in meshPtsIndex)
                {
                    if (vindex.ToString() == "0")
                    {
                        facestr += "\n";
                        sw.Write(facestr);
                        facestr = "f";
                    }
                    else
                    {
                        // Converts to zero-based, so index -3 becomes 2.
                        int ptIndex = Math.Abs(vindex) - 1;
                        facestr = facestr + " " + ptIndex.ToString();
                    }
                }
                sw.Write("se\n");

                sw.Flush();
                sw.Close();
                fs.Close();
            }
            else
            {
                FileStream fs = new FileStream(txtpath, FileMode.CreateNew);
                StreamWriter sw = new StreamWriter(fs);
                string strtmp = "s " + eleAttru + "\n";
                sw.Write(strtmp);

                double curxVal = 0, curyVal = 0, curzVal = 0;
                foreach (DPoint3d pt in meshPoints)
                {
                    // Gives the same values as the other branch, whose origin is zero.
                    curxVal = (pt.X ) / scaleVal;
                    curyVal = (pt.Y) / scaleVal;
                    curzVal = (pt.Z ) / scaleVal;

                    strtmp = "v";
                    strtmp = strtmp + " " + curxVal.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + curyVal.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + curzVal.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp += "\n";
                    sw.Write(strtmp);
                }

                foreach (DVector3d nor in meshNormals)
                {
                    strtmp = "vn";
                    strtmp = strtmp + " " + nor.X.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + nor.Y.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + nor.Z.ToString("0.0000", CultureInfo.InvariantCulture);
                    strtmp += "\n";
                    sw.Write(strtmp);
                }

                foreach (RgbFactor clr in colors)
                {
                    strtmp = "vc";
                    strtmp = strtmp + " " + clr.Red.ToString(CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + clr.Green.ToString(CultureInfo.InvariantCulture);
                    strtmp = strtmp + " " + clr.Blue.ToString(CultureInfo.InvariantCulture);
                    strtmp += "\n";
                    sw.Write(strtmp);
                }

                string facestr = "f";
                foreach (int vindex in meshPtsIndex)
                {
                    if (vindex.ToString() == "0")
                    {
                        facestr += "\n";
                        sw.Write(facestr);
                        facestr = "f";
                    }
                    else
                    {
                        int ptIndex = Math.Abs(vindex) - 1;
                        facestr = facestr + " " + ptIndex.ToString();
                    }
                }
                sw.Write("se\n");

                sw.Flush();
                sw.Close();
                fs.Close();
            }
        }
        /// <summary>
        /// Looks the element up again through COM to read its colour index. It then resolves that
        /// index against the active file's colour table into a string such as "rgb(255,0,0)".
        /// </summary>
        public static string getEleColor(Bentley.DgnPlatformNET.Elements.Element lsEle)
        {
            Bentley.Interop.MicroStationDGN.Application app = Bentley.MstnPlatformNET.InteropServices.Utilities.ComApp;
            Bentley.Interop.MicroStationDGN.ModelReference curMR = app.ActiveModelReference;
            long eleID = Convert.ToInt32((long)lsEle.ElementId);
            Bentley.Interop.MicroStationDGN.Element tempEle = curMR.GetElementByID(ref eleID);

            Bentley.DgnPlatformNET.DgnFile df = Session.Instance.GetActiveDgnFile();
            DgnColorMap colorMap = DgnColorMap.GetForFile(df);
            int pEleColor = tempEle.Color;
            // A colour index of 0 is replaced by 88 before the lookup.
            if (pEleColor == 0)
                pEleColor = 88;
            Bentley.DgnPlatformNET.RgbColorDef rgb = colorMap.GetColor(pEleColor);

            string col = rgb.R.ToString() + "," + rgb.G.ToString() + "," + rgb.B.ToString();
            col = "rgb(" + col + ")";
            return col;
        }
        /// <summary>
        /// Splits a packed 32-bit value into four bytes, lowest byte first; for 0x00336699 this
        /// gives R 153, G 102, B 51 and T 0. The result is always true.
        /// </summary>
        public static bool ConvertIntToByteArray(uint m, ref RGBTcls rgbtC)
        {
            rgbtC.R = (byte)(m & 0xFF);
            rgbtC.G = (byte)((m & 0xFF00) >> 8);
            rgbtC.B = (byte)((m & 0xFF0000) >> 16);
            rgbtC.T = (byte)((m & 0xFF000000) >> 24);
            return true;
        }
        /// <summary>
        /// Performs the same lookup as the element overload, but from a colour index the caller
        /// supplies; 0 is again mapped to 88.
        /// </summary>
        public static string getEleColor(int myColor)
        {
            DgnFile df = Session.Instance.GetActiveDgnFile();
            DgnColorMap colorMap = DgnColorMap.GetForFile(df);
            if (myColor == 0)
                myColor = 88;
            RgbColorDef rgb = colorMap.GetColor(myColor);

            string col = rgb.R.ToString() + "," + rgb.G.ToString() + "," + rgb.B.ToString();
            col = "rgb(" + col + ")";
            return col;
        }

        /// <summary>
        /// Counts every graphic element in the active model and records the first displayable one's
        /// snap origin in gFirPt. It then shows a progress bar sized to that count plus 2.
        /// </summary>
        public static void TestMeshSolidForm()
        {
            int cirCount = 0;

            //不要重复计算圆个数，暂定放首个元素原点为坐标原点
            bool isGetFirPt = false;
            // cirCount was just set to 0, so this block always runs.
            if (cirCount == 0)
            {
                DgnModel model = Session.Instance.GetActiveDgnModel();
                var eleCollection = model.GetGraphicElements();
                foreach (Bentley.DgnPlatformNET.Elements.Element ec in eleCollection)
                {
                    if (!isGetFirPt)
                    {
                        if (ec is DisplayableElement)
                        {
                            DisplayableElement myEle;
                            myEle = ec as DisplayableElement;
                            DPoint3d snapPt;
                            myEle.GetSnapOrigin(out snapPt);
                            // Only the first displayable element sets gFirPt, because the flag
                            // stops later ones from replacing it.
                            gFirPt = snapPt;
                            isGetFirPt = true;
                        }
                    }
                    // The counter advances for every graphic element, whether displayable or not.
                    cirCount++;
                }
            }

            MeshProgressBar pgBar = new MeshProgressBar(cirCount + 2);
            pgBar.Show();
        }
    }
    /// <summary>
    /// Receives an element's geometry as facet meshes when the element is processed for graphics
    /// and appends each mesh and its colour to lists owned by the caller. Meshes and colours are
    /// added in pairs, so index i of one list belongs to index i of the other.
    /// </summary>
    public class SoildProcessor : ElementGraphicsProcessor
    {
        private List<PolyfaceHeader> allPolyHeader = null;
        private RGBTcls rgbtC = new RGBTcls();
        private List<RGBTcls> allColors = null;
        private FacetOptions curFOp = null;
        private DTransform3d curTf = DTransform3d.Identity;
        /// <summary>
        /// The lists are stored by reference, so the caller reads the results from its own lists
        /// after processing; they must not be null.
        /// </summary>
        public SoildProcessor(ref List<RGBTcls> colorList, ref List<PolyfaceHeader> phList, ref FacetOptions fOp)
        {
            allColors = colorList;
            allPolyHeader = phList;
            curFOp = fOp;
        }
        /// <summary>
        /// The caller's options decide how curved geometry is faceted, both for facets delivered
        /// here and in ProcessSurface.
        /// </summary>
        public override FacetOptions GetFacetOptions()
        {
            return curFOp;
        }
        /// <summary>
        /// Stored and applied to every mesh that arrives until the next transform is announced.
        /// </summary>
        public override void AnnounceTransform(DTransform3d trans)
        {
            curTf = trans;
        }
        /// <summary>
        /// Returning false for line styles and patterns delivers the element's plain geometry
        /// without them.
        /// </summary>
        public override bool ExpandLineStyles()
        {
            return false;
        }
        public override bool ExpandPatterns()
        {
            return false;
        }
        /// <summary>
        /// Together with ProcessAsFacets returning true, this asks for geometry as polyfaces rather
        /// than as solid bodies.
        /// </summary>
        public override bool ProcessAsBody(bool isCurved)
        {
            return false;
        }
        public override bool ProcessAsFacets(bool isPolyface)
        {
            return true;
        }
        public override void AnnounceElementMatSymbology(Bentley.DgnPlatformNET.ElementMatSymbology matSymb)
        {
            // Only the fill colour is kept, unpacked into R, G, B and T bytes.
            uint colorint = matSymb.FillColor;
            rgbtC = new RGBTcls();
            MeshSoildClassUtil.ConvertIntToByteArray(colorint,ref  rgbtC);
        }

        public override BentleyStatus ProcessFacets(PolyfaceHeader meshData, bool filled)
        {
            // The incoming mesh is copied so that transforming it leaves meshData unchanged.
            PolyfaceHeader cPolyFace = new PolyfaceHeader();
            cPolyFace.CopyFrom(meshData);

            cPolyFace.Transform(ref curTf, false);
            allPolyHeader.Add(cPolyFace);
            // Each mesh gets the colour object of the latest announcement.
            allColors.Add(rgbtC);
            return BentleyStatus.Success;
        }
        /// <summary>
        /// Facets a B-spline surface with the same options and routes it through ProcessFacets, so
        /// it gets the current transform and colour too. A null result is skipped and still
        /// reported as success.
        /// </summary>
        public override BentleyStatus ProcessSurface(MSBsplineSurface surface)
        {
            PolyfaceConstruction polyFaceCon = new PolyfaceConstruction(GetFacetOptions());
            polyFaceCon.Add(surface);

            PolyfaceHeader tmpcPolyFace = polyFaceCon.GetClientMesh();
            if (tmpcPolyFace != null)
            {
                ProcessFacets(tmpcPolyFace, true);
            }
            return BentleyStatus.Success;
        }

    }
}

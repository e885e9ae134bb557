/*
 * Walks the active model's graphic elements once the form is shown and builds one
 * PolyHeadProString per exported element. The bar moves one step per element, whether or not that
 * element is exported. Curve elements become a single polyline record. Every other element is
 * faceted through SoildProcessor into meshes, each with its own colour, and is kept only if at
 * least one mesh came out. The records then go to both files, each followed by one more step, so a
 * maximum of the graphic element count plus two makes the bar end full.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.MstnPlatformNET;
using TELREBEX.Util;

namespace TELREBEX.MeshPoly
{
    /// <summary>
    /// Exports the active model for the web viewer when shown, one step per graphic element, then
    /// one for SIM.txt and one for SIM.db, both in the current folder; then closes itself.
    /// </summary>
    public class MeshProgressBar : Form
    {
        private ProgressBar progressBar = new ProgressBar();

        public MeshProgressBar(int maxValue)
        {
            Text = "导出SIM";
            Width = 400;
            Height = 80;
            progressBar.Dock = DockStyle.Fill;
            progressBar.Maximum = maxValue;
            progressBar.Step = 1;
            Controls.Add(progressBar);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            List<PolyHeadProString> allProStr = new List<PolyHeadProString>();
            DgnModel model = Session.Instance.GetActiveDgnModel();
            foreach (Element ele in model.GetGraphicElements())
            {
                PolyHeadProString curProStr = new PolyHeadProString();
                // The closing ';' keeps the line end out of C_BIMPro.
                string proStr = ((long)ele.ElementId).ToString() + ";" + ItemTypeUtil.PropertyGet(ele, "材料属性", "附加属性", "ID") + ";\n";
                MSElementType eleType = ele.ElementType;
                // These five curve types take the polyline path; any other type, cells included,
                // goes to faceting.
                if (eleType == MSElementType.Line || eleType == MSElementType.LineString || eleType == MSElementType.Arc
                    || eleType == MSElementType.ComplexString || eleType == MSElementType.BSplineCurve)
                {
                    // The curve's start, then each primitive's further points.
                    CurveVector curve = CurvePathQuery.ElementToCurveVector(ele);
                    List<DPoint3d> linePts = new List<DPoint3d>();
                    DPoint3d staPt, endPt;
                    curve.GetStartEnd(out staPt, out endPt);
                    linePts.Add(staPt);
                    foreach (CurvePrimitive cpr in curve)
                    {
                        List<DPoint3d> lsPts = new List<DPoint3d>();
                        if (cpr.TryGetLineString(lsPts))
                        {
                            // This skips the string's first point, which on a connected curve
                            // repeats the previous end. For example, points A, B, C add only B and
                            // C.
                            linePts.AddRange(lsPts.GetRange(1, lsPts.Count - 1));
                        }
                        else
                        {
                            // Arcs and splines add only their end point, so an arc is exported as
                            // a straight chord from its start to its end.
                            cpr.GetStartEnd(out staPt, out endPt);
                            linePts.Add(endPt);
                        }
                    }
                    curProStr.eleType = "Line";
                    curProStr.eleNum = 1;
                    MeshSoildClassUtil.WriteLineTelreBex(ref curProStr, linePts, 1000);
                    // This uses the same m-line form as the mesh materials below, but with the
                    // element colour and 1 in place of the computed value.
                    curProStr.all_FaceStr.Add("m " + MeshSoildClassUtil.getEleColor(ele) + " 1\n");
                    curProStr.all_ProMat.Add("p " + proStr);
                    allProStr.Add(curProStr);
                }
                else
                {
                    // The meshes already carry the cell's transform, so the matrix is the identity.
                    List<RGBTcls> colorList = new List<RGBTcls>();
                    List<PolyfaceHeader> phList = new List<PolyfaceHeader>();
                    FacetOptions fOp = FacetOptions.New();
                    ElementGraphicsOutput.Process(ele, new SoildProcessor(ref colorList, ref phList, ref fOp));
                    for (int i = 0; i < phList.Count; i++)
                    {
                        // colorList is read at the same index as phList, pairing each mesh with
                        // the colour collected beside it.
                        RGBTcls rgbt = colorList[i];
                        // 1 - T/255 turns transparency into opacity: T = 0 gives 1, T = 51 gives
                        // 0.8, and T = 255 gives 0. The invariant culture keeps '.' as the decimal
                        // mark.
                        string matStr = "m rgb(" + rgbt.R + "," + rgbt.G + "," + rgbt.B + ") " + (1 - rgbt.T / 255.0).ToString(CultureInfo.InvariantCulture) + "\n";
                        MeshSoildClassUtil.WriteTelreBex(ref curProStr, matStr, phList[i], 1000);
                    }
                    curProStr.eleNum = phList.Count;
                    curProStr.all_ProMat.Add("p " + TranformProCls.getMatrix4Ide(1000) + " " + proStr);
                    // An element that yields no mesh is left out of the export but still counted
                    // on the bar.
                    if (phList.Count > 0)
                    {
                        allProStr.Add(curProStr);
                    }
                }
                progressBar.PerformStep();
            }

            // setSIMnull is called on SIM.txt before the records are written to it.
            MeshSoildClassUtil.setSIMnull("SIM.txt");
            MeshSoildClassUtil.WriteTelreBex("SIM.txt", allProStr);
            progressBar.PerformStep();

            SIM_DAL.DBDataUtil.InitPath("SIM.db", true);
            SIM_DAL.DBDataUtil.WriteTelreBex(allProStr);
            progressBar.PerformStep();
            // The form closes itself once both files are written, so a caller blocked in
            // ShowDialog regains control here.
            Close();
        }
    }
}

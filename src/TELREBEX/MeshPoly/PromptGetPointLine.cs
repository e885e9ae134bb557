/*
 * Merges selected curves end to end into one complex string, using the user's data point as the
 * chain start. OnDataButton reads the selection through the COM interop API and records each
 * supported curve's start and end points in three index-aligned lists. AddCpLines then repeatedly
 * takes the curve whose start lies at the current point and appends its geometry to one new
 * ComplexStringElement. The merged element is added to the model before the source curves are
 * deleted, and the tool exits. lsPts records each data point so that a reset only exits once a
 * point has been given.
 */
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.InteropServices;
using System.Collections.Generic;
using Application = Bentley.Interop.MicroStationDGN.Application;
using ModelReference = Bentley.Interop.MicroStationDGN.ModelReference;
using ElementEnumerator = Bentley.Interop.MicroStationDGN.ElementEnumerator;
using CursorInformation = Bentley.Interop.MicroStationDGN.CursorInformation;
using View = Bentley.Interop.MicroStationDGN.View;
using MsdDrawingMode = Bentley.Interop.MicroStationDGN.MsdDrawingMode;

namespace TELREBEX.MeshPoly
{
    public class PromptGetPointLine : DgnPrimitiveTool
    {
        /// <summary>
        /// Read when the tool instance is constructed; every element built by AddCpLines, including
        /// the exploded line and arc pieces, is created in this model.
        /// </summary>
        public DgnModel dgnModel = Session.Instance.GetActiveDgnModel();
        public List<DPoint3d> lsPts = new List<DPoint3d>();
        public PromptGetPointLine(int toolId, int prompt)
            : base(toolId, prompt)
        {

        }
        protected override void OnRestartTool()
        {
            NotificationManager.OutputPrompt("请选择偏移方向的起点：");
        }
        protected override void OnPostInstall()
        {
            AccuSnap.SnapEnabled = true;                        //Enable AccuSnap when tool is installed.
            base.OnPostInstall();
        }

        /// <summary>
        /// With no data point yet, the reset only repeats the prompt and returns false; after at
        /// least one point it ends the tool.
        /// </summary>
        protected override bool OnResetButton(DgnButtonEvent ev)
        {
            if (lsPts.Count < 1)
            {
                NotificationManager.OutputPrompt("请选择偏移方向的起点：");
                return false;
            }
            else
            {
                this.ExitTool();
                return true;
            }
        }
        /// <summary>
        /// 添加曲线
        /// </summary>
        /// <param name="listCurves">保存的列表</param>
        /// <param name="staPoint">开始点的列表</param>
        public void AddCpLines(ref DPoint3d staPoint, ref List<Element> listCurves, ref List<DPoint3d> listStaPts, ref List<DPoint3d> listEndPts, ref ComplexStringElement resultEle, ref List<Element> deleteCurves)
        {
            // A curve is matched only by its start point, so one drawn in the opposite direction
            // is not picked up. The first match within 0.01 wins. For example, from (0,0,0), curve
            // A starting at (0,0,0.005) is taken and the point moves to A's end (10,0,0). Curve B
            // starting there is then taken, and the chain stops when no remaining start is close
            // enough.
            for (int i = 0; i < listStaPts.Count; i++)
            {
                if (staPoint.Distance(listStaPts[i]) < 0.01)
                {
                    staPoint = listEndPts[i];
                    // 曲线类型
                    if (listCurves[i].ElementType == MSElementType.ComplexString)
                    {
                        // A complex string is split into new line and arc elements instead of
                        // being nested. Any primitive that is neither a line nor an arc is not
                        // copied.
                        ComplexStringElement temp = listCurves[i] as ComplexStringElement;
                        CurveVector tempcp = temp.GetCurveVector();
                        foreach (CurvePrimitive cpr in tempcp)
                        {
                            if (cpr.GetCurvePrimitiveType() == CurvePrimitive.CurvePrimitiveType.Line)
                            {
                                DSegment3d tempcpr = new DSegment3d();
                                cpr.TryGetLine(out tempcpr);
                                LineElement tempLine = new LineElement(dgnModel, null, tempcpr);
                                resultEle.AddComponentElement(tempLine);
                            }
                            else if (cpr.GetCurvePrimitiveType() == CurvePrimitive.CurvePrimitiveType.Arc)
                            {
                                DEllipse3d tempcpr;
                                cpr.TryGetArc(out tempcpr);
                                ArcElement arc = new ArcElement(dgnModel, null, tempcpr);
                                resultEle.AddComponentElement(arc);
                            }
                        }
                    }
                    else
                    {
                        resultEle.AddComponentElement(listCurves[i]);
                    }
                    // The source is only queued here. Deletion happens in OnDataButton after the
                    // merged element has been added to the model.
                    deleteCurves.Add(listCurves[i]);
                    // The same index is removed from all three parallel lists to keep them
                    // aligned, which also makes each curve usable at most once. The recursion then
                    // resumes from the new end point, so its depth equals the number of curves
                    // chained.
                    listCurves.RemoveAt(i);
                    listStaPts.RemoveAt(i);
                    listEndPts.RemoveAt(i);
                    AddCpLines(ref staPoint, ref listCurves, ref listStaPts, ref listEndPts, ref resultEle, ref deleteCurves);
                    return;
                }
            }
        }
        // 定位点
        protected override bool OnDataButton(DgnButtonEvent ev)
        {
            // ev.Point may be snapped, because AccuSnap is enabled in OnPostInstall.
            lsPts.Add(ev.Point);
            Application app = Utilities.ComApp;  // 得到MicroStation应用程序对象
            ModelReference acitveRef = app.ActiveModelReference;  // 得到激活模型参考
            ElementEnumerator enu = acitveRef.GetSelectedElements();  // 得到选择的元素
            // 查询选择元素为0则退出
            NotificationManager.OutputPrompt("请先选择要合并的线");
            // This probe consumes the first selected element, so the enumerator must be reset
            // before the real pass below or that element would be skipped.
            if (!enu.MoveNext())
            {
                System.Windows.MessageBox.Show("请先选择要合并的线");
                return false;  // 退出
            }
            else
            {
                enu.Reset();
            }
            // 得到对应的线的状态
            CursorInformation curCur = app.CursorInformation;
            View view = curCur.DataPointView;
            view.UsesDisplaySet = true;
            List<Element> list = new List<Element>();  // 保存曲线元素的列表
            List<DPoint3d> listStaPts = new List<DPoint3d>();  // 曲线开始点
            List<DPoint3d> listEndPts = new List<DPoint3d>();  // 曲线结束点
            CurveVector curve = null;  // 曲线容器状
            DPoint3d StaPoint = DPoint3d.Zero;  // 曲线开始点
            DPoint3d EndPoint = DPoint3d.Zero;  // 曲线结束点
            // 得到列表中曲线的起止点
            while (enu.MoveNext())
            {
                // Each selected element is resolved again by its ID in the active model, giving a
                // DgnPlatformNET Element whose curve vector can be read.
                Element v = MeshClass.GetEleByID(Session.Instance.GetActiveDgnModel(), enu.Current.ID);
                // Only B-spline curves, complex strings, line strings, lines and arcs are
                // collected; other selected elements are ignored. Every branch appends to the
                // three lists together, so index i refers to the same curve in each.
                if (v.ElementType == MSElementType.BSplineCurve)
                {
                    list.Add(v);
                    BSplineCurveElement e = v as BSplineCurveElement;
                    curve = e.GetCurveVector();
                    curve.GetStartEnd(out StaPoint, out EndPoint);
                    listStaPts.Add(StaPoint);
                    listEndPts.Add(EndPoint);
                }
                else if (v.ElementType == MSElementType.ComplexString)
                {
                    list.Add(v);
                    ComplexStringElement e = v as ComplexStringElement;
                    curve = e.GetCurveVector();
                    curve.GetStartEnd(out StaPoint, out EndPoint);
                    listStaPts.Add(StaPoint);
                    listEndPts.Add(EndPoint);
                }
                else if (v.ElementType == MSElementType.LineString)
                {
                    list.Add(v);
                    LineStringElement e = v as LineStringElement;
                    curve = e.GetCurveVector();
                    curve.GetStartEnd(out StaPoint, out EndPoint);
                    listStaPts.Add(StaPoint);
                    listEndPts.Add(EndPoint);
                }
                else if (v.ElementType == MSElementType.Line)
                {
                    list.Add(v);
                    LineElement e = v as LineElement;
                    curve = e.GetCurveVector();
                    curve.GetStartEnd(out StaPoint, out EndPoint);
                    listStaPts.Add(StaPoint);
                    listEndPts.Add(EndPoint);
                }
                else if (v.ElementType == MSElementType.Arc)
                {
                    list.Add(v);
                    ArcElement e = v as ArcElement;
                    curve = e.GetCurveVector();
                    curve.GetStartEnd(out StaPoint, out EndPoint);
                    listStaPts.Add(StaPoint);
                    listEndPts.Add(EndPoint);
                }

            }
            // 刷新屏幕
            app.RedrawAllViews(MsdDrawingMode.msdDrawingModeNormal);

            // 连接线
            DPoint3d staPt = ev.Point;
            // The clicked point, not any curve endpoint, seeds the chain, so only curves reachable
            // from a start point near the click are merged.
            ComplexStringElement resultEle = new ComplexStringElement(dgnModel, null);
            List<Element> deleteCurves = new List<Element>();
            this.AddCpLines(ref staPt, ref list, ref listStaPts, ref listEndPts, ref resultEle, ref deleteCurves);
            resultEle.AddToModel();
            foreach (Element arrayele in deleteCurves)
            {
                arrayele.DeleteFromModel();
            }

            this.ExitTool();
            return true;
        }
    }
}

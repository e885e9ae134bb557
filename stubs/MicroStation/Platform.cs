// Stand-in for MicroStation's platform API (Bentley.DgnPlatformNET): design files, models,
// colours, graphics output, tools and prompts, with the members that the add-in and the host call.
using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    public enum BentleyStatus { Success = 0, Error = 32768 }

    public enum MSElementType
    {
        CellHeader, Line, LineString, ComplexString, Arc, BSplineCurve, BSplineSurface,
        MeshHeader, SharedCell, SharedCellDefinition, ParametricCell
    }

    public struct ElementId
    {
        private readonly long id;
        public ElementId(ref long id) { this.id = id; }
        public static explicit operator long(ElementId elementId) { return elementId.id; }
        public override string ToString() { return id.ToString(); }
    }

    public class TransformInfo
    {
        public DTransform3d Transform { get; private set; }
        public TransformInfo(DTransform3d transform) { Transform = transform; }
    }

    /// <summary>A design file: its one model and its item type libraries.</summary>
    public class DgnFile
    {
        internal readonly List<ItemTypeLibrary> libraries = new List<ItemTypeLibrary>();
        public DgnModel Model { get; private set; }
        public DgnFile() { Model = new DgnModel(this); }
    }

    /// <summary>
    /// The elements of a model in the order they were added, and its selection set. An element found
    /// or read here is a copy; the model keeps its own until ReplaceInModel or DeleteFromModel.
    /// </summary>
    public class DgnModel
    {
        private readonly List<Element> elements = new List<Element>();
        private long nextId = 1;
        public DgnFile DgnFile { get; private set; }
        /// <summary>Host side: the selection set.</summary>
        public List<Element> SelectedElements { get; private set; }
        internal DgnModel(DgnFile file) { DgnFile = file; SelectedElements = new List<Element>(); }

        internal void Add(Element element)
        {
            long id = nextId++;
            element.ElementId = new ElementId(ref id);
            elements.Add(element);
        }
        internal bool Remove(Element element)
        {
            SelectedElements.RemoveAll(e => (long)e.ElementId == (long)element.ElementId);
            return elements.RemoveAll(e => (long)e.ElementId == (long)element.ElementId) > 0;
        }
        internal bool Replace(Element oldElement, Element newElement)
        {
            int index = elements.FindIndex(e => (long)e.ElementId == (long)oldElement.ElementId);
            if (index < 0)
                return false;
            elements[index] = newElement;
            return true;
        }
        public Element FindElementById(ElementId id)
        {
            Element found = elements.Find(e => (long)e.ElementId == (long)id);
            return found == null ? null : found.Copy();
        }
        public List<Element> GetGraphicElements() { return elements.ConvertAll(e => e.Copy()); }
    }

    public struct RgbColorDef
    {
        public byte R, G, B;
    }

    /// <summary>A computed table: index i has red (i % 6) * 51, green (i / 6 % 6) * 51, blue (i / 36 % 6) * 51.</summary>
    public class DgnColorMap
    {
        public static DgnColorMap GetForFile(DgnFile file) { return new DgnColorMap(); }
        public RgbColorDef GetColor(int index)
        {
            return new RgbColorDef { R = (byte)(index % 6 * 51), G = (byte)(index / 6 % 6 * 51), B = (byte)(index / 36 % 6 * 51) };
        }
    }

    public class ElementMatSymbology
    {
        /// <summary>Red in the low byte, then green and blue, transparency in the high byte.</summary>
        public uint FillColor { get; internal set; }
    }

    public abstract class ElementGraphicsProcessor
    {
        public virtual FacetOptions GetFacetOptions() { return FacetOptions.New(); }
        public virtual void AnnounceTransform(DTransform3d trans) { }
        public virtual bool ExpandLineStyles() { return false; }
        public virtual bool ExpandPatterns() { return false; }
        public virtual bool ProcessAsBody(bool isCurved) { return false; }
        public virtual bool ProcessAsFacets(bool isPolyface) { return false; }
        public virtual void AnnounceElementMatSymbology(ElementMatSymbology matSymb) { }
        public virtual BentleyStatus ProcessFacets(PolyfaceHeader meshData, bool filled) { return BentleyStatus.Error; }
        public virtual BentleyStatus ProcessSurface(MSBsplineSurface surface) { return BentleyStatus.Error; }
    }

    public static class ElementGraphicsOutput
    {
        /// <summary>
        /// Sends each mesh and B-spline surface of the element, or of a cell's children, with its
        /// fill colour and the transform of the cells around it.
        /// </summary>
        public static void Process(Element element, ElementGraphicsProcessor processor)
        {
            Process(element, processor, DTransform3d.Identity);
        }
        private static void Process(Element element, ElementGraphicsProcessor processor, DTransform3d transform)
        {
            CellElement cell = element as CellElement;
            if (cell != null)
            {
                foreach (Element child in cell.Children)
                    Process(child, processor, DTransform3d.Multiply(transform, cell.Placement));
                return;
            }
            MeshHeaderElement mesh = element as MeshHeaderElement;
            BSplineSurfaceElement surface = element as BSplineSurfaceElement;
            if (mesh == null && surface == null)
                return;
            RgbColorDef rgb = DgnColorMap.GetForFile(element.DgnModel.DgnFile).GetColor(element.ColorIndex);
            processor.AnnounceElementMatSymbology(new ElementMatSymbology
            {
                FillColor = rgb.R | (uint)rgb.G << 8 | (uint)rgb.B << 16 | (uint)element.Transparency << 24
            });
            processor.AnnounceTransform(transform);
            if (mesh != null)
                processor.ProcessFacets(mesh.mesh, true);
            else
                processor.ProcessSurface(surface.surface);
        }
    }

    public static class CurvePathQuery
    {
        /// <summary>The curve element's primitives, or null for an element that is no curve.</summary>
        public static CurveVector ElementToCurveVector(Element element)
        {
            CurveElement curve = element as CurveElement;
            return curve == null ? null : curve.GetCurveVector();
        }
    }

    public static class NotificationManager
    {
        public static void OutputPrompt(string prompt) { Console.WriteLine("Prompt: " + prompt); }
    }

    public static class AccuSnap
    {
        public static bool SnapEnabled { get; set; }
    }

    public class DgnButtonEvent
    {
        public DPoint3d Point { get; private set; }
        public DgnButtonEvent(DPoint3d point) { Point = point; }
    }

    public abstract class DgnPrimitiveTool
    {
        /// <summary>Host side: the tool that is installed, or null.</summary>
        public static DgnPrimitiveTool ActiveTool { get; private set; }
        protected DgnPrimitiveTool(int toolId, int prompt) { }
        public void InstallTool()
        {
            ActiveTool = this;
            OnPostInstall();
        }
        public void ExitTool()
        {
            if (ActiveTool == this)
                ActiveTool = null;
        }
        protected virtual void OnPostInstall() { OnRestartTool(); }
        protected abstract void OnRestartTool();
        protected abstract bool OnDataButton(DgnButtonEvent ev);
        protected virtual bool OnResetButton(DgnButtonEvent ev) { ExitTool(); return true; }
        /// <summary>Host side: a press of the data button at the point, on the installed tool.</summary>
        public static bool PressDataButton(DPoint3d point) { return ActiveTool != null && ActiveTool.OnDataButton(new DgnButtonEvent(point)); }
        /// <summary>Host side: a press of the reset button on the installed tool.</summary>
        public static bool PressResetButton() { return ActiveTool != null && ActiveTool.OnResetButton(new DgnButtonEvent(DPoint3d.Zero)); }
    }
}

// Stand-in for MicroStation's session and add-in API (Bentley.MstnPlatformNET) and for the COM
// object model that it hands out (Bentley.Interop.MicroStationDGN), which reads the same model.
using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;

namespace Bentley.MstnPlatformNET
{
    public class Session
    {
        private static readonly Session instance = new Session();
        private DgnFile activeFile = new DgnFile();
        public static Session Instance { get { return instance; } }
        public DgnFile GetActiveDgnFile() { return activeFile; }
        public DgnModel GetActiveDgnModel() { return activeFile.Model; }
        /// <summary>Host side: makes a new, empty design file the active one.</summary>
        public void NewDesignFile() { activeFile = new DgnFile(); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddInAttribute : Attribute
    {
        public string MdlTaskID { get; set; }
    }

    public abstract class AddIn
    {
        protected AddIn(IntPtr mdlDesc) { }
        protected abstract int Run(string[] commandLine);
        internal int Start(string[] commandLine) { return Run(commandLine); }
    }
}

namespace Bentley.MstnPlatformNET.InteropServices
{
    public static class Utilities
    {
        public static Interop.MicroStationDGN.Application ComApp { get { return new Interop.MicroStationDGN.Application(); } }
    }
}

namespace Bentley.Interop.MicroStationDGN
{
    public enum MsdDrawingMode { msdDrawingModeNormal = 0 }

    public class Application
    {
        public ModelReference ActiveModelReference { get { return new ModelReference(MstnPlatformNET.Session.Instance.GetActiveDgnModel()); } }
        public CursorInformation CursorInformation { get { return new CursorInformation(); } }
        /// <summary>
        /// The body is empty in this stub, so no view is redrawn. MicroStation's RedrawAllViews
        /// redraws every open view.
        /// </summary>
        public void RedrawAllViews(MsdDrawingMode drawMode) { }
    }

    public class ModelReference
    {
        private readonly DgnModel model;
        internal ModelReference(DgnModel model) { this.model = model; }
        public ElementEnumerator GetSelectedElements() { return new ElementEnumerator(model.SelectedElements.ConvertAll(e => new Element(e))); }
        public Element GetElementByID(ref long id)
        {
            DgnPlatformNET.Elements.Element found = model.FindElementById(new ElementId(ref id));
            return found == null ? null : new Element(found);
        }
    }

    public class Element
    {
        public long ID { get; private set; }
        public int Color { get; private set; }
        internal Element(DgnPlatformNET.Elements.Element element) { ID = (long)element.ElementId; Color = element.ColorIndex; }
    }

    public class ElementEnumerator
    {
        private readonly List<Element> elements;
        private int position = -1;
        internal ElementEnumerator(List<Element> elements) { this.elements = elements; }
        public Element Current { get { return elements[position]; } }
        public bool MoveNext() { return ++position < elements.Count; }
        public void Reset() { position = -1; }
    }

    public class CursorInformation
    {
        public View DataPointView { get { return new View(); } }
    }

    public class View
    {
        public bool UsesDisplaySet { get; set; }
    }
}

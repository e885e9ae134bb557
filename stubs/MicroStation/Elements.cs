// Stand-in for MicroStation's element API (Bentley.DgnPlatformNET.Elements): elements that live
// in a model, with the members that the add-in and the host call.
using System.Collections.Generic;
using System.Linq;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET.Elements
{
    public abstract class Element
    {
        internal DgnModel DgnModel { get; private set; }
        public ElementId ElementId { get; internal set; }
        public abstract MSElementType ElementType { get; }
        /// <summary>Host side: the colour's index in the file's colour table, and its transparency.</summary>
        public int ColorIndex { get; set; }
        public byte Transparency { get; set; }
        internal List<DgnEC.CustomItemInstance> items = new List<DgnEC.CustomItemInstance>();
        internal List<DgnEC.CustomItemInstance> scheduled = new List<DgnEC.CustomItemInstance>();

        protected Element(DgnModel model) { DgnModel = model; }

        /// <summary>
        /// This stub always reports Success, whereas MicroStation's AddToModel returns an error
        /// status when the element cannot be written to the model.
        /// </summary>
        public BentleyStatus AddToModel()
        {
            DgnModel.Add(this);
            return BentleyStatus.Success;
        }
        public BentleyStatus DeleteFromModel()
        {
            return DgnModel.Remove(this) ? BentleyStatus.Success : BentleyStatus.Error;
        }
        /// <summary>Puts newElement in this element's place and writes its scheduled item changes.</summary>
        public BentleyStatus ReplaceInModel(Element newElement)
        {
            foreach (DgnEC.CustomItemInstance change in newElement.scheduled)
            {
                newElement.items.RemoveAll(i => i.Library == change.Library && i.TypeName == change.TypeName);
                newElement.items.Add(change);
            }
            newElement.scheduled.Clear();
            newElement.ElementId = ElementId;
            return DgnModel.Replace(this, newElement) ? BentleyStatus.Success : BentleyStatus.Error;
        }
        /// <summary>
        /// Only transformInfo.Transform is applied, and the stub always returns Success.
        /// </summary>
        public BentleyStatus ApplyTransform(TransformInfo transformInfo)
        {
            Transform(transformInfo.Transform);
            return BentleyStatus.Success;
        }
        internal abstract void Transform(DTransform3d transform);
        /// <summary>A copy in memory, as the model hands out: its edits reach the model only through ReplaceInModel.</summary>
        internal Element Copy()
        {
            Element copy = (Element)MemberwiseClone();
            copy.items = items.ConvertAll(i => i.Copy());
            copy.scheduled = new List<DgnEC.CustomItemInstance>();
            copy.CopyGeometry();
            return copy;
        }
        internal virtual void CopyGeometry() { }
        /// <summary>Host side: the points that define the element, in model coordinates.</summary>
        public abstract IEnumerable<DPoint3d> GetPoints();
    }

    public abstract class DisplayableElement : Element
    {
        protected DisplayableElement(DgnModel model) : base(model) { }
        public virtual void GetSnapOrigin(out DPoint3d origin)
        {
            origin = GetPoints().FirstOrDefault();
        }
    }

    /// <summary>The curve elements: each holds its curve primitives.</summary>
    public abstract class CurveElement : DisplayableElement
    {
        internal List<CurvePrimitive> primitives = new List<CurvePrimitive>();
        protected CurveElement(DgnModel model) : base(model) { }
        public CurveVector GetCurveVector() { return new CurveVector(primitives); }
        internal override void CopyGeometry() { primitives = new List<CurvePrimitive>(primitives); }
        internal override void Transform(DTransform3d transform)
        {
            primitives = primitives.ConvertAll(p => p.Transformed(transform));
        }
        public override IEnumerable<DPoint3d> GetPoints()
        {
            foreach (CurvePrimitive primitive in primitives)
            {
                List<DPoint3d> points = new List<DPoint3d>();
                if (!primitive.TryGetLineString(points))
                {
                    DPoint3d start, end;
                    primitive.GetStartEnd(out start, out end);
                    points.Add(start);
                    points.Add(end);
                }
                foreach (DPoint3d point in points)
                    yield return point;
            }
        }
    }

    public class LineElement : CurveElement
    {
        /// <summary>
        /// The template argument is ignored here and in every element constructor below, so the new
        /// element takes none of its symbology. MicroStation copies symbology and level from the
        /// template element.
        /// </summary>
        public LineElement(DgnModel model, Element template, DSegment3d segment) : base(model)
        {
            primitives.Add(new CurvePrimitive(CurvePrimitive.CurvePrimitiveType.Line, new[] { segment.StartPoint, segment.EndPoint }));
        }
        public override MSElementType ElementType { get { return MSElementType.Line; } }
    }

    public class LineStringElement : CurveElement
    {
        public LineStringElement(DgnModel model, Element template, IEnumerable<DPoint3d> points) : base(model)
        {
            primitives.Add(new CurvePrimitive(CurvePrimitive.CurvePrimitiveType.LineString, points));
        }
        public override MSElementType ElementType { get { return MSElementType.LineString; } }
    }

    public class ArcElement : CurveElement
    {
        public ArcElement(DgnModel model, Element template, DEllipse3d arc) : base(model)
        {
            primitives.Add(CurvePrimitive.FromArc(arc));
        }
        public override MSElementType ElementType { get { return MSElementType.Arc; } }
    }

    /// <summary>A clamped B-spline curve, given by its poles: it starts and ends at the end poles.</summary>
    public class BSplineCurveElement : CurveElement
    {
        public BSplineCurveElement(DgnModel model, Element template, IEnumerable<DPoint3d> poles) : base(model)
        {
            primitives.Add(new CurvePrimitive(CurvePrimitive.CurvePrimitiveType.BsplineCurve, poles));
        }
        public override MSElementType ElementType { get { return MSElementType.BSplineCurve; } }
    }

    public class ComplexStringElement : CurveElement
    {
        public ComplexStringElement(DgnModel model, Element template) : base(model) { }
        public override MSElementType ElementType { get { return MSElementType.ComplexString; } }
        /// <summary>Appends the component's curve primitives.</summary>
        public BentleyStatus AddComponentElement(Element component)
        {
            CurveElement curve = component as CurveElement;
            if (curve == null)
                return BentleyStatus.Error;
            primitives.AddRange(curve.primitives);
            return BentleyStatus.Success;
        }
    }

    public class MeshHeaderElement : DisplayableElement
    {
        internal PolyfaceHeader mesh = new PolyfaceHeader();
        public MeshHeaderElement(DgnModel model, Element template, PolyfaceHeader meshData) : base(model)
        {
            mesh.CopyFrom(meshData);
        }
        internal override void CopyGeometry()
        {
            PolyfaceHeader own = new PolyfaceHeader();
            own.CopyFrom(mesh);
            mesh = own;
        }
        public override MSElementType ElementType { get { return MSElementType.MeshHeader; } }
        internal override void Transform(DTransform3d transform) { mesh.Transform(ref transform, false); }
        public override IEnumerable<DPoint3d> GetPoints() { return mesh.Point; }
    }

    public class BSplineSurfaceElement : DisplayableElement
    {
        internal MSBsplineSurface surface;
        public BSplineSurfaceElement(DgnModel model, Element template, MSBsplineSurface surface) : base(model)
        {
            this.surface = surface;
        }
        public override MSElementType ElementType { get { return MSElementType.BSplineSurface; } }
        internal override void Transform(DTransform3d transform)
        {
            surface = new MSBsplineSurface(surface.NumU, surface.NumV, surface.Poles.ConvertAll(p => transform.Multiply(p)));
        }
        public override IEnumerable<DPoint3d> GetPoints() { return surface.Poles; }
    }

    /// <summary>
    /// The cell kinds: child elements in the cell's own coordinates, placed by origin, orientation
    /// and scale (the child's point p lands on origin + orientation * scale * p).
    /// </summary>
    public abstract class CellElement : DisplayableElement
    {
        private DPoint3d origin;
        private DMatrix3d orientation;
        public DVector3d Scale { get; private set; }
        public List<Element> Children { get; private set; }
        protected CellElement(DgnModel model, DPoint3d origin, DMatrix3d orientation, DVector3d scale, IEnumerable<Element> children) : base(model)
        {
            this.origin = origin; this.orientation = orientation; Scale = scale; Children = new List<Element>(children);
        }
        public void GetOrientation(out DMatrix3d matrix) { matrix = orientation; }
        public void GetTransformOrigin(out DPoint3d point) { point = origin; }
        public override void GetSnapOrigin(out DPoint3d point) { point = origin; }
        internal DTransform3d Placement
        {
            get
            {
                return DTransform3d.Multiply(DTransform3d.FromTranslation(origin),
                    DTransform3d.Multiply(new DTransform3d(orientation), DTransform3d.Scale(Scale.X, Scale.Y, Scale.Z)));
            }
        }
        internal override void Transform(DTransform3d transform)
        {
            origin = transform.Multiply(origin);
            orientation = DTransform3d.Multiply(new DTransform3d(transform.Matrix), new DTransform3d(orientation)).Matrix;
        }
        public override IEnumerable<DPoint3d> GetPoints()
        {
            DTransform3d placement = Placement;
            return Children.SelectMany(c => c.GetPoints()).Select(p => placement.Multiply(p));
        }
    }

    public class CellHeaderElement : CellElement
    {
        public CellHeaderElement(DgnModel model, DPoint3d origin, DMatrix3d orientation, DVector3d scale, IEnumerable<Element> children)
            : base(model, origin, orientation, scale, children) { }
        public override MSElementType ElementType { get { return MSElementType.CellHeader; } }
    }

    public class SharedCellElement : CellElement
    {
        public SharedCellElement(DgnModel model, DPoint3d origin, DMatrix3d orientation, DVector3d scale, IEnumerable<Element> children)
            : base(model, origin, orientation, scale, children) { }
        public override MSElementType ElementType { get { return MSElementType.SharedCell; } }
    }

    public class SharedCellDefinitionElement : CellElement
    {
        public SharedCellDefinitionElement(DgnModel model, DPoint3d origin, DMatrix3d orientation, DVector3d scale, IEnumerable<Element> children)
            : base(model, origin, orientation, scale, children) { }
        public override MSElementType ElementType { get { return MSElementType.SharedCellDefinition; } }
    }

    /// <summary>Placed by origin and orientation only; its scale stays 1.</summary>
    public class ParametricCellElement : CellElement
    {
        public ParametricCellElement(DgnModel model, DPoint3d origin, DMatrix3d orientation, IEnumerable<Element> children)
            : base(model, origin, orientation, new DVector3d(1, 1, 1), children) { }
        public override MSElementType ElementType { get { return MSElementType.ParametricCell; } }
    }
}

// Stand-in for MicroStation's geometry API (Bentley.GeometryNET): only the members that the
// add-in and the host call, computed plainly from their input.
using System;
using System.Collections.Generic;

namespace Bentley.GeometryNET
{
    public struct DPoint3d
    {
        public double X, Y, Z;
        public static readonly DPoint3d Zero = new DPoint3d(0, 0, 0);
        public DPoint3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double Distance(DPoint3d other)
        {
            return Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y) + (Z - other.Z) * (Z - other.Z));
        }
        public override string ToString() { return "(" + X + "," + Y + "," + Z + ")"; }
    }

    public struct DVector3d
    {
        public double X, Y, Z;
        public DVector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
    }

    /// <summary>A 3x3 matrix, stored row by row.</summary>
    public struct DMatrix3d
    {
        private readonly double[] m;
        public static DMatrix3d Identity { get { return new DMatrix3d(1, 0, 0, 0, 1, 0, 0, 0, 1); } }
        public DMatrix3d(double a, double b, double c, double d, double e, double f, double g, double h, double i)
        {
            m = new[] { a, b, c, d, e, f, g, h, i };
        }
        /// <summary>
        /// In this stub a default DMatrix3d, whose array is null, reads as the identity. The
        /// library's struct defaults to all zeros.
        /// </summary>
        internal double this[int row, int col] { get { return m == null ? (row == col ? 1 : 0) : m[row * 3 + col]; } }
        internal static DMatrix3d Multiply(DMatrix3d x, DMatrix3d y)
        {
            double[] r = new double[9];
            for (int row = 0; row < 3; row++)
                for (int col = 0; col < 3; col++)
                    r[row * 3 + col] = x[row, 0] * y[0, col] + x[row, 1] * y[1, col] + x[row, 2] * y[2, col];
            return new DMatrix3d(r[0], r[1], r[2], r[3], r[4], r[5], r[6], r[7], r[8]);
        }
        internal DVector3d Multiply(DVector3d v)
        {
            return new DVector3d(this[0, 0] * v.X + this[0, 1] * v.Y + this[0, 2] * v.Z,
                this[1, 0] * v.X + this[1, 1] * v.Y + this[1, 2] * v.Z,
                this[2, 0] * v.X + this[2, 1] * v.Y + this[2, 2] * v.Z);
        }
    }

    /// <summary>A 3x3 matrix and a translation: a point p goes to Matrix * p + translation.</summary>
    public struct DTransform3d
    {
        private readonly DMatrix3d matrix;
        private readonly DVector3d translation;
        public static DTransform3d Identity { get { return new DTransform3d(DMatrix3d.Identity); } }
        public DTransform3d(DMatrix3d matrix) : this(matrix, new DVector3d(0, 0, 0)) { }
        private DTransform3d(DMatrix3d matrix, DVector3d translation) { this.matrix = matrix; this.translation = translation; }
        internal DMatrix3d Matrix { get { return matrix; } }
        public static DTransform3d FromTranslation(DVector3d v) { return new DTransform3d(DMatrix3d.Identity, v); }
        public static DTransform3d FromTranslation(DPoint3d p) { return FromTranslation(new DVector3d(p.X, p.Y, p.Z)); }
        public static DTransform3d Scale(double x, double y, double z) { return new DTransform3d(new DMatrix3d(x, 0, 0, 0, y, 0, 0, 0, z)); }
        /// <summary>The ordinary product: the result applies b first, then a.</summary>
        public static DTransform3d Multiply(DTransform3d a, DTransform3d b)
        {
            DVector3d t = a.matrix.Multiply(b.translation);
            return new DTransform3d(DMatrix3d.Multiply(a.matrix, b.matrix),
                new DVector3d(t.X + a.translation.X, t.Y + a.translation.Y, t.Z + a.translation.Z));
        }
        internal DPoint3d Multiply(DPoint3d p)
        {
            DVector3d v = matrix.Multiply(new DVector3d(p.X, p.Y, p.Z));
            return new DPoint3d(v.X + translation.X, v.Y + translation.Y, v.Z + translation.Z);
        }
        /// <summary>Row by row: a,b,c,d / e,f,g,h / i,j,k,l, with the translation in d, h and l.</summary>
        public void Get(out double a, out double b, out double c, out double d, out double e, out double f,
            out double g, out double h, out double i, out double j, out double k, out double l)
        {
            a = matrix[0, 0]; b = matrix[0, 1]; c = matrix[0, 2]; d = translation.X;
            e = matrix[1, 0]; f = matrix[1, 1]; g = matrix[1, 2]; h = translation.Y;
            i = matrix[2, 0]; j = matrix[2, 1]; k = matrix[2, 2]; l = translation.Z;
        }
    }

    public struct DSegment3d
    {
        public DPoint3d StartPoint, EndPoint;
        public DSegment3d(DPoint3d start, DPoint3d end) { StartPoint = start; EndPoint = end; }
    }

    /// <summary>An arc: Center + cos(t) * Vector0 + sin(t) * Vector90, t from Start over Sweep radians.</summary>
    public struct DEllipse3d
    {
        public DPoint3d Center;
        public DVector3d Vector0, Vector90;
        public double Start, Sweep;
        public DEllipse3d(DPoint3d center, DVector3d vector0, DVector3d vector90, double start, double sweep)
        {
            Center = center; Vector0 = vector0; Vector90 = vector90; Start = start; Sweep = sweep;
        }
        internal DPoint3d PointAtAngle(double t)
        {
            double c = Math.Cos(t), s = Math.Sin(t);
            return new DPoint3d(Center.X + c * Vector0.X + s * Vector90.X, Center.Y + c * Vector0.Y + s * Vector90.Y,
                Center.Z + c * Vector0.Z + s * Vector90.Z);
        }
    }

    public struct RgbFactor
    {
        public double Red, Green, Blue;
    }

    public class FacetOptions
    {
        public static FacetOptions New() { return new FacetOptions(); }
    }

    /// <summary>A mesh: PointIndex is 1-based and a 0 closes each face.</summary>
    public class PolyfaceHeader
    {
        public List<DPoint3d> Point { get; private set; }
        public List<int> PointIndex { get; private set; }
        public List<DVector3d> Normal { get; private set; }
        public List<RgbFactor> DoubleColor { get; private set; }
        public PolyfaceHeader()
        {
            Point = new List<DPoint3d>(); PointIndex = new List<int>();
            Normal = new List<DVector3d>(); DoubleColor = new List<RgbFactor>();
        }
        public void CopyFrom(PolyfaceHeader source)
        {
            Point = new List<DPoint3d>(source.Point); PointIndex = new List<int>(source.PointIndex);
            Normal = new List<DVector3d>(source.Normal); DoubleColor = new List<RgbFactor>(source.DoubleColor);
        }
        /// <summary>
        /// reverseIndicesIfMirrored is ignored, so face index order never changes even under a
        /// mirroring transform. The library reverses the order when the flag is set.
        /// </summary>
        public void Transform(ref DTransform3d transform, bool reverseIndicesIfMirrored)
        {
            for (int i = 0; i < Point.Count; i++)
                Point[i] = transform.Multiply(Point[i]);
            for (int i = 0; i < Normal.Count; i++)
                Normal[i] = transform.Matrix.Multiply(Normal[i]);
        }
    }

    /// <summary>A grid of points, NumU across and NumV down, row by row.</summary>
    public class MSBsplineSurface
    {
        public int NumU, NumV;
        public List<DPoint3d> Poles;
        public MSBsplineSurface(int numU, int numV, List<DPoint3d> poles) { NumU = numU; NumV = numV; Poles = poles; }
    }

    public class PolyfaceConstruction
    {
        private readonly PolyfaceHeader mesh = new PolyfaceHeader();
        /// <summary>
        /// The facet options are ignored, whereas the library uses them to set facet density and
        /// tolerances.
        /// </summary>
        public PolyfaceConstruction(FacetOptions options) { }
        /// <summary>Fans a point loop into triangles from its first point.</summary>
        public bool AddTriangulation(IList<DPoint3d> loop)
        {
            // A fan from the first point is right only for convex loops, whereas the library
            // triangulates non-convex loops too. A loop of fewer than three points still has its
            // points appended, though false is returned.
            int first = mesh.Point.Count + 1;
            mesh.Point.AddRange(loop);
            for (int i = 1; i + 1 < loop.Count; i++)
                mesh.PointIndex.AddRange(new[] { first, first + i, first + i + 1, 0 });
            return loop.Count >= 3;
        }
        /// <summary>Appends a mesh, its indices shifted past the points already held.</summary>
        public void Add(PolyfaceHeader other)
        {
            int offset = mesh.Point.Count;
            mesh.Point.AddRange(other.Point);
            foreach (int index in other.PointIndex)
                mesh.PointIndex.Add(index == 0 ? 0 : index + Math.Sign(index) * offset);
        }
        /// <summary>Two triangles for each cell of the surface's grid of points.</summary>
        public void Add(MSBsplineSurface surface)
        {
            // The poles become mesh vertices directly, so the mesh follows the control net rather
            // than the evaluated surface that the library's faceting would produce.
            int first = mesh.Point.Count + 1;
            mesh.Point.AddRange(surface.Poles);
            for (int v = 0; v + 1 < surface.NumV; v++)
                for (int u = 0; u + 1 < surface.NumU; u++)
                {
                    int p = first + v * surface.NumU + u, q = p + surface.NumU;
                    mesh.PointIndex.AddRange(new[] { p, p + 1, q + 1, 0, p, q + 1, q, 0 });
                }
        }
        /// <summary>A copy of the mesh built so far, or null when it has no face.</summary>
        public PolyfaceHeader GetClientMesh()
        {
            if (mesh.PointIndex.Count == 0)
                return null;
            PolyfaceHeader copy = new PolyfaceHeader();
            copy.CopyFrom(mesh);
            return copy;
        }
    }

    public class CurvePrimitive
    {
        public enum CurvePrimitiveType { Line, LineString, Arc, BsplineCurve }
        private readonly CurvePrimitiveType type;
        // Lines, line strings and B-spline poles keep their points; an arc keeps its centre and the
        // tips of its two vectors, so that one affine transform moves every kind alike.
        internal readonly List<DPoint3d> points;
        private readonly double start, sweep;
        internal CurvePrimitive(CurvePrimitiveType type, IEnumerable<DPoint3d> points, double start = 0, double sweep = 0)
        {
            this.type = type; this.points = new List<DPoint3d>(points); this.start = start; this.sweep = sweep;
        }
        internal static CurvePrimitive FromArc(DEllipse3d e)
        {
            DPoint3d c = e.Center;
            return new CurvePrimitive(CurvePrimitiveType.Arc, new[] { c,
                new DPoint3d(c.X + e.Vector0.X, c.Y + e.Vector0.Y, c.Z + e.Vector0.Z),
                new DPoint3d(c.X + e.Vector90.X, c.Y + e.Vector90.Y, c.Z + e.Vector90.Z) }, e.Start, e.Sweep);
        }
        internal CurvePrimitive Transformed(DTransform3d t)
        {
            return new CurvePrimitive(type, points.ConvertAll(p => t.Multiply(p)), start, sweep);
        }
        public CurvePrimitiveType GetCurvePrimitiveType() { return type; }
        public bool TryGetLine(out DSegment3d segment)
        {
            segment = type == CurvePrimitiveType.Line ? new DSegment3d(points[0], points[1]) : new DSegment3d();
            return type == CurvePrimitiveType.Line;
        }
        public bool TryGetArc(out DEllipse3d arc)
        {
            arc = new DEllipse3d();
            if (type != CurvePrimitiveType.Arc)
                return false;
            DPoint3d c = points[0], a = points[1], b = points[2];
            arc = new DEllipse3d(c, new DVector3d(a.X - c.X, a.Y - c.Y, a.Z - c.Z), new DVector3d(b.X - c.X, b.Y - c.Y, b.Z - c.Z), start, sweep);
            return true;
        }
        public bool TryGetLineString(List<DPoint3d> linePoints)
        {
            if (type != CurvePrimitiveType.LineString)
                return false;
            linePoints.AddRange(points);
            return true;
        }
        public void GetStartEnd(out DPoint3d startPoint, out DPoint3d endPoint)
        {
            DEllipse3d arc;
            if (TryGetArc(out arc))
            {
                startPoint = arc.PointAtAngle(start);
                endPoint = arc.PointAtAngle(start + sweep);
                return;
            }
            startPoint = points[0];
            endPoint = points[points.Count - 1];
        }
    }

    public class CurveVector : List<CurvePrimitive>
    {
        public CurveVector(IEnumerable<CurvePrimitive> primitives) : base(primitives) { }
        /// <summary>The first primitive's start and the last one's end.</summary>
        public bool GetStartEnd(out DPoint3d startPoint, out DPoint3d endPoint)
        {
            startPoint = endPoint = DPoint3d.Zero;
            if (Count == 0)
                return false;
            DPoint3d unused;
            this[0].GetStartEnd(out startPoint, out unused);
            this[Count - 1].GetStartEnd(out unused, out endPoint);
            return true;
        }
    }
}

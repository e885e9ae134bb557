/*
 * Captures a cell's placement (scale, orientation and origin) and reuses it, either to move
 * another element into that placement or to write it out as a 16-value matrix string. The
 * constructor reads placement only from shared cells, shared cell definitions, cell headers and
 * parametric cells; for any other element isInit is false. In that case SetCurPro does nothing and
 * getMatrix4 returns the identity string.
 */
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using System.Globalization;
namespace TELREBEX.MeshPoly
{
    public class TranformProCls
    {
        /// <summary>
        /// Stays true only when the constructor recognized a cell type; SetCurPro and getMatrix4
        /// both check it first.
        /// </summary>
        public bool isInit = true;
        // 基本属性
        public DVector3d scale = new DVector3d(1, 1, 1);
        public DMatrix3d oriMat = DMatrix3d.Identity;
        public DPoint3d oriPt = DPoint3d.Zero;
        public TranformProCls(Element ele)
        {
            if (ele is SharedCellElement)
            {
                SharedCellElement cell = (ele as SharedCellElement);
                scale = cell.Scale;
                cell.GetOrientation(out oriMat);
                cell.GetTransformOrigin(out oriPt);
            }
            else if (ele is SharedCellDefinitionElement)
            {
                SharedCellDefinitionElement cell = (ele as SharedCellDefinitionElement);
                scale = cell.Scale;
                cell.GetOrientation(out oriMat);
                cell.GetTransformOrigin(out oriPt);
            }
            else if (ele is CellHeaderElement)
            {
                CellHeaderElement cell = (ele as CellHeaderElement);
                scale = cell.Scale;
                cell.GetOrientation(out oriMat);
                cell.GetTransformOrigin(out oriPt);
            }
            else if (ele is ParametricCellElement)
            {
                ParametricCellElement cell = (ele as ParametricCellElement);
                // Parametric cells provide no scale here, so scale keeps its default of (1,1,1).
                cell.GetOrientation(out oriMat);
                cell.GetTransformOrigin(out oriPt);
            }
            else
            {
                isInit = false;
            }
        }

        public void SetCurPro(Element resEle)
        {
            if (!isInit) { return; }
            DTransform3d sizeMatrix = DTransform3d.Scale(scale.X, scale.Y, scale.Z);
            DTransform3d proMatrix = new DTransform3d(oriMat);
            DTransform3d moveMatrix = DTransform3d.FromTranslation(oriPt);
            // The product is translate·rotate·scale, so a point is scaled first, then rotated,
            // then moved. For example, with scale (2,2,2), identity orientation and origin
            // (5,0,0), the point (1,0,0) goes to (2,0,0) and then to (7,0,0).
            DTransform3d tempMatrix = DTransform3d.Multiply(proMatrix, sizeMatrix);
            tempMatrix = DTransform3d.Multiply(moveMatrix, tempMatrix);
            resEle.ApplyTransform(new TransformInfo(tempMatrix));
        }

        /// <summary>
        /// 4*4的变换矩阵
        /// </summary>
        /// <param name="sVal">未使用</param>
        /// <returns></returns>
        public static string getMatrix4Ide(double sVal)
        {
            // Always the identity, whatever sVal is. It is the same matrix getMatrix4 returns for
            // an unrecognized element, but written without decimals.
            return "1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1";
        }
        /// <summary>
        /// 4*4的变换矩阵
        /// </summary>
        /// <param name="sVal">平移时需要除以此数字</param>
        /// <returns></returns>
        public string getMatrix4(double sVal)
        {
            if (!isInit) { return "1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1"; }
            DTransform3d sizeMatrix = DTransform3d.Scale(scale.X, scale.Y, scale.Z);
            DTransform3d proMatrix = new DTransform3d(oriMat);
            // Only the translation is divided by sVal; scale and rotation are left unchanged. sVal
            // is expected to be nonzero, because dividing by zero makes these entries infinite or
            // NaN. For example, an origin of (1000,0,0) with sVal 1000 and an identity rotation
            // and scale yields
            // "1.000000,0.000000,0.000000,0,0.000000,1.000000,0.000000,0,0.000000,0.000000,1.000000,0,1.000000,0.000000,0.000000,1".
            DTransform3d moveMatrix = DTransform3d.FromTranslation(new DPoint3d(oriPt.X / sVal, oriPt.Y / sVal, oriPt.Z / sVal));
            DTransform3d tempMatrix = DTransform3d.Multiply(proMatrix, sizeMatrix);
            tempMatrix = DTransform3d.Multiply(moveMatrix, tempMatrix);
            double _tempa, _tempb, _tempc, _tempd;
            double _tempe, _tempf, _tempg, _temph;
            double _tempi, _tempj, _tempk, _templ;
            tempMatrix.Get(out _tempa, out _tempb, out _tempc, out _tempd, out _tempe, out _tempf,
                out _tempg, out _temph, out _tempi, out _tempj, out _tempk, out _templ);
            // The output is column by column: each 3x4 row becomes a column, and the translation
            // (d,h,l) comes last followed by 1. Values are formatted with six decimals in the
            // invariant culture, so the commas only separate the values.
            string stagemat = _tempa.ToString("0.000000", CultureInfo.InvariantCulture) + "," + _tempe.ToString("0.000000", CultureInfo.InvariantCulture) + "," + _tempi.ToString("0.000000", CultureInfo.InvariantCulture) + ",0,"
                    + _tempb.ToString("0.000000", CultureInfo.InvariantCulture) + "," + _tempf.ToString("0.000000", CultureInfo.InvariantCulture) + "," + _tempj.ToString("0.000000", CultureInfo.InvariantCulture) + ",0,"
                    + _tempc.ToString("0.000000", CultureInfo.InvariantCulture) + "," + _tempg.ToString("0.000000", CultureInfo.InvariantCulture) + "," + _tempk.ToString("0.000000", CultureInfo.InvariantCulture) + ",0,"
                    + _tempd.ToString("0.000000", CultureInfo.InvariantCulture) + "," + _temph.ToString("0.000000", CultureInfo.InvariantCulture) + "," + _templ.ToString("0.000000", CultureInfo.InvariantCulture) + ",1";
            return stagemat;
        }
    }
}

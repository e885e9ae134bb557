/*
 * Holds one row of global model information: a BIM type value, a mesh count, a farthest-point
 * value kept as text and a scale factor. Unlike the other row types it has no GeoID and only a
 * parameterless constructor.
 */
using System;

namespace SIM_Model
{
	/// <summary>
	///全局信息表 
	/// </summary>
    [Serializable]
    public class TB_Global
    {
        private int _I_Instanced;
        /// <summary>
        ///bim类型
        /// </summary>
        public int I_Instanced
        {
            set { _I_Instanced = value; }
            get { return _I_Instanced; }
        }
        private int _I_MeshNum;
        /// <summary>
        ///Mesh数量
        /// </summary>
        public int I_MeshNum
        {
            set { _I_MeshNum = value; }
            get { return _I_MeshNum; }
        }
        private string _C_Point;

        /// <summary>
        /// 最远点
        /// </summary>
        public string C_Point
        {
            set { _C_Point = value; }
            get { return _C_Point; }
        }
        private double _F_Scale;
        /// <summary>
        ///缩放比例
        /// </summary>
        public double F_Scale
        {
            set { _F_Scale = value; }
            get { return _F_Scale; }
        }

        public TB_Global() { }

        /// <summary>
        /// Returns true only when all four values match. The scale uses exact double equality, so a
        /// value computed as 0.1+0.2 and the literal 0.3 count as different.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj is TB_Global)
            {
                TB_Global other = (TB_Global)obj;
                if (_I_Instanced == other._I_Instanced && F_Scale == other.F_Scale && C_Point == other.C_Point
                    && _I_MeshNum == other._I_MeshNum)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

/*
 * Holds one vertex of a geometry: its GeoID, its position within that geometry and its X, Y and Z
 * coordinates. DBDataUtil numbers each record's points from 0 in input order.
 */
using System;

namespace SIM_Model
{
	/// <summary>
	///点对象 
	/// </summary>
    [Serializable]
    public class TB_Point
    {
        private int _I_GeoID;
        /// <summary>
        ///GeoID
        /// </summary>
        public int I_GeoID
        {
            set { _I_GeoID = value; }
            get { return _I_GeoID; }
        }
        private int _I_PtIndex;
        /// <summary>
        ///点索引 
        /// </summary>
        public int I_PtIndex
        {
            set { _I_PtIndex = value; }
            get { return _I_PtIndex; }
        }
        private double _F_PtX;
        /// <summary>
        ///点x
        /// </summary>
        public double F_PtX
        {
            set { _F_PtX = value; }
            get { return _F_PtX; }
        }
        private double _F_PtY;
        /// <summary>
        ///点y
        /// </summary>
        public double F_PtY
        {
            set { _F_PtY = value; }
            get { return _F_PtY; }
        }
        private double _F_PtZ;
        /// <summary>
        ///点z
        /// </summary>
        public double F_PtZ
        {
            set { _F_PtZ = value; }
            get { return _F_PtZ; }
        }

        public TB_Point() { }

        public TB_Point(int GeoID)
        {
            this.I_GeoID = GeoID;
        }

        /// <summary>
        /// Coordinates use exact double equality, so points that differ only by rounding are
        /// unequal, while 0.0 and -0.0 count as equal. The method returns false for null or any
        /// other type.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj is TB_Point)
            {
                TB_Point other = (TB_Point)obj;
                if (_I_GeoID == other._I_GeoID && _I_PtIndex == other._I_PtIndex && _F_PtX == other._F_PtX 
                    && _F_PtY == other._F_PtY && _F_PtZ == other._F_PtZ)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

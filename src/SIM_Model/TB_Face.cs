/*
 * Holds one triangular face of a geometry: the GeoID it belongs to, a material ID, three vertex
 * indices and a normal stored as text. DBDataUtil fills it with the face's parsed indices, the
 * latest material ID and a fixed normal.
 */
using System;

namespace SIM_Model
{
	/// <summary>
	///面对象 
	/// </summary>
    [Serializable]
    public class TB_Face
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
        private int _I_MaterialID;
        /// <summary>
        ///材质ID
        /// </summary>
        public int I_MaterialID
        {
            set { _I_MaterialID = value; }
            get { return _I_MaterialID; }
        }
        /// <summary>
        /// Holds a vertex index as parsed from the face record; the class does not check it against
        /// any point list.
        /// </summary>
        private int _F_Face1;
        /// <summary>
        ///点1
        /// </summary>
        public int F_Face1
        {
            set { _F_Face1 = value; }
            get { return _F_Face1; }
        }
        private int _F_Face2;
        /// <summary>
        ///点2
        /// </summary>
        public int F_Face2
        {
            set { _F_Face2 = value; }
            get { return _F_Face2; }
        }
        private int _F_Face3;
        /// <summary>
        ///点3
        /// </summary>
        public int F_Face3
        {
            set { _F_Face3 = value; }
            get { return _F_Face3; }
        }
        private string _C_FaceVN;
        /// <summary>
        ///面法向量
        /// </summary>
        public string C_FaceVN
        {
            set { _C_FaceVN = value; }
            get { return _C_FaceVN; }
        }

        public TB_Face() { }

        /// <summary>
        /// DBDataUtil uses this constructor so that each face carries the index of its source
        /// record as GeoID.
        /// </summary>
        public TB_Face(int GeoID)
        {
            this.I_GeoID = GeoID;
        }

        /// <summary>
        /// Returns true only when all six fields match, with the normal compared as text. It
        /// returns false for null or any other type. Vertex order matters, so faces 1,2,3 and 2,3,1
        /// are not equal.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj is TB_Face)
            {
                TB_Face other = (TB_Face)obj;
                if (_I_GeoID == other._I_GeoID && _I_MaterialID == other._I_MaterialID && _F_Face1 == other._F_Face1
                    && _F_Face2 == other._F_Face2 && _F_Face3 == other._F_Face3 && _C_FaceVN == other._C_FaceVN)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

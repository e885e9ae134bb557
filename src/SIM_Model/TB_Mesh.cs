/*
 * Holds one mesh entry: the BIM element ID, the GeoID of its geometry, a mesh type, a specialty
 * value, a transform matrix kept as text and the element's property text. DBDataUtil uses type 0
 * with an identity matrix for line records and type 1 with the parsed matrix for all others. It
 * sets specialty to 0 in both cases.
 */
using System;

namespace SIM_Model
{
	/// <summary>
	///网格 
	/// </summary>
    [Serializable]
    public class TB_Mesh
    {
        private int _I_BIMID;
        /// <summary>
        ///BIMID
        /// </summary>
        public int I_BIMID
        {
            set { _I_BIMID = value; }
            get { return _I_BIMID; }
        }
        private int _I_GeoID;
        /// <summary>
        ///GeoID
        /// </summary>
        public int I_GeoID
        {
            set { _I_GeoID = value; }
            get { return _I_GeoID; }
        }
        private int _I_MeshType;
        /// <summary>
        ///Mesh类型 
        /// </summary>
        public int I_MeshType
        {
            set { _I_MeshType = value; }
            get { return _I_MeshType; }
        }
        private int _I_Specialty;
        /// <summary>
        ///默认0 
        /// </summary>
        public int I_Specialty
        {
            set { _I_Specialty = value; }
            get { return _I_Specialty; }
        }
        private string _C_MeshMat;
        /// <summary>
        ///Mesh变换矩阵
        /// </summary>
        public string C_MeshMat
        {
            set { _C_MeshMat = value; }
            get { return _C_MeshMat; }
        }
        private string _C_BIMPro;
        /// <summary>
        ///bim属性
        /// </summary>
        public string C_BIMPro
        {
            set { _C_BIMPro = value; }
            get { return _C_BIMPro; }
        }

        public TB_Mesh() { }

        /// <summary>
        /// Sets only GeoID; every other field keeps its default of 0 or null until it is assigned.
        /// </summary>
        public TB_Mesh(int GeoID)
        {
            this.I_GeoID = GeoID;
        }

        /// <summary>
        /// Returns true only when all six fields match. The matrix is compared as text, so the same
        /// numbers written differently do not match.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj is TB_Mesh)
            {
                TB_Mesh other = (TB_Mesh)obj;
                if (_I_BIMID == other._I_BIMID && _I_GeoID == other._I_GeoID && _I_MeshType == other._I_MeshType
                    && _I_Specialty == other._I_Specialty && _C_MeshMat == other._C_MeshMat && _C_BIMPro == other._C_BIMPro)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

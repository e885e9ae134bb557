/*
 * Holds one material of a geometry: its GeoID, a material ID local to that geometry, a colour kept
 * as text and an opacity. DBDataUtil numbers the materials of each record from 0, and faces refer
 * to them through I_MaterialID.
 */
using System;

namespace SIM_Model
{
	/// <summary>
	///材质 
	/// </summary>
    [Serializable]
    public class TB_Material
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
        private string _C_RGB;
        /// <summary>
        ///颜色RGB
        /// </summary>
        public string C_RGB
        {
            set { _C_RGB = value; }
            get { return _C_RGB; }
        }
        private double _F_Opacity;
        /// <summary>
        ///透明度
        /// </summary>
        public double F_Opacity
        {
            set { _F_Opacity = value; }
            get { return _F_Opacity; }
        }

        public TB_Material() { }

        public TB_Material(int GeoID)
        {
            this.I_GeoID = GeoID;
        }

        /// <summary>
        /// Returns true when GeoID, ID, colour and opacity all match. The colour is compared as
        /// text, so "255,0,0" and "255, 0, 0" are different.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj is TB_Material)
            {
                TB_Material other = (TB_Material)obj;
                if (_I_GeoID == other._I_GeoID && _I_MaterialID == other._I_MaterialID && _C_RGB == other._C_RGB
                    && _F_Opacity == other._F_Opacity)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

/*
 * Inserts material rows into TB_Material and deletes them by a filter, with every statement run by
 * the static DbHelperSQLite helper. Add binds one model through named parameters, and AddList
 * repeats Add for each item and counts how many reported a row. getSQL renders a model as literal
 * insert text for callers that run SQL strings directly. No fields are shared, so calls need no
 * set order.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SQLite;
using SQLiteUtility;


namespace SIM_DAL
{
    /// <summary>
    /// 数据访问类:TB_Material
    /// </summary>
    public class TB_Material
    {
        public TB_Material()
        { }

        #region BasicMethod

        /// <summary>
        /// 获取插入材质数据的SQL语句
        /// </summary>
        public static string getSQL(SIM_Model.TB_Material model)
        {
            string str_I_GeoID, str_I_MaterialID, str_C_RGB, str_F_Opacity;

            // Each integer is quoted and followed by a comma so the pieces concatenate into the
            // value list in column order.
            str_I_GeoID = "'" + model.I_GeoID.ToString() + "',";
            str_I_MaterialID = "'" + model.I_MaterialID.ToString() + "',";
            // A null C_RGB is written as an empty literal, and single quotes are doubled so the
            // value stays one literal.
            str_C_RGB = "'" + (model.C_RGB ?? "").Replace("'", "''") + "',";
            // F_Opacity uses the invariant culture, so 0.5 stays "0.5" and is stored as a number
            // on a machine whose decimal separator is a comma.
            str_F_Opacity = "'" + model.F_Opacity.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'";

            string strSql;
            strSql = "insert into TB_Material(I_GeoID,I_MaterialID,C_RGB,F_Opacity) values (";
            // For I_GeoID 2, I_MaterialID 5, C_RGB 255,0,0 and F_Opacity 0.5, the text ends values
            // ('2','5','255,0,0','0.5').
            strSql = strSql + str_I_GeoID + str_I_MaterialID + str_C_RGB + str_F_Opacity + ")";

            return strSql;
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(SIM_Model.TB_Material model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into TB_Material(");
			strSql.Append("I_GeoID,I_MaterialID,C_RGB,F_Opacity) values (");
			strSql.Append("@I_GeoID,@I_MaterialID,@C_RGB,@F_Opacity)");
			SQLiteParameter[] parameters = {
					new SQLiteParameter("@I_GeoID", DbType.Int32,8),
					new SQLiteParameter("@I_MaterialID", DbType.Int32,8),
					new SQLiteParameter("@C_RGB", DbType.String),
					new SQLiteParameter("@F_Opacity", DbType.Double,16)};
			// Parameters are filled by index, so this order must track the placeholder list.
			parameters[0].Value = model.I_GeoID;
			parameters[1].Value = model.I_MaterialID;
			parameters[2].Value = model.C_RGB;
			parameters[3].Value = model.F_Opacity;

            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// 批量新增
        /// </summary>
        public static int AddList(System.Collections.Generic.List<SIM_Model.TB_Material> allModel)
        {
            int n = 0;
            for (int i = 0; i < allModel.Count; i++)
            {
                // Items are inserted one statement at a time; a failure on one does not undo
                // earlier rows here, and the count gives only those that reported a row.
                if (Add(allModel[i]))
                {
                    n++;
                }
            }

            return n;
        }


		/// <summary>
		/// 删除符合条件的N条记录
		/// </summary>
		public static bool DeleteWhere(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from TB_Material ");
			// An empty filter deletes the whole table; false means nothing was removed.
			if (strWhere != "")
			{
				strSql.Append(" where " + strWhere);
			}
            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString());
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion  BasicMethod
	}
}

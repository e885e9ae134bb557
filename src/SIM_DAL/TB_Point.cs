/*
 * Inserts point rows into TB_Point and deletes them by a filter, with every statement run by the
 * static DbHelperSQLite helper. Add binds one model through named parameters, and AddList calls
 * Add for each item and counts those that reported a row. getSQL renders a model as literal insert
 * text for callers that run SQL strings themselves. The members are static and share no state.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SQLite;
using SQLiteUtility;
namespace SIM_DAL
{
	/// <summary>
	/// 数据访问类:TB_Point
	/// </summary>
	public class TB_Point
	{
		public TB_Point()
		{}
		#region  BasicMethod

        /// <summary>
        /// 获取插入点数据的SQL语句
        /// </summary>
        public static string getSQL(SIM_Model.TB_Point model)
        {
            string str_I_GeoID, str_I_PtIndex, str_F_PtX, str_F_PtY, str_F_PtZ;

            // Integers are quoted and followed by a comma, so the pieces join into the value list
            // in column order.
            str_I_GeoID = "'" + model.I_GeoID.ToString() + "',";
            str_I_PtIndex = "'" + model.I_PtIndex.ToString() + "',";
            // Coordinates use the invariant culture, so a comma decimal separator never puts text
            // like "1,5" into the statement.
            str_F_PtX = "'" + model.F_PtX.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',";
            str_F_PtY = "'" + model.F_PtY.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',";
            str_F_PtZ = "'" + model.F_PtZ.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'";

            string strSql;
            strSql = "insert into TB_Point(I_GeoID,I_PtIndex,F_PtX,F_PtY,F_PtZ) values (";
            // For I_GeoID 4, I_PtIndex 0 and coordinates 1.5, 2.25 and 0, the text ends values
            // ('4','0','1.5','2.25','0').
            strSql = strSql + str_I_GeoID + str_I_PtIndex + str_F_PtX + str_F_PtY + str_F_PtZ + ")";

            return strSql;
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(SIM_Model.TB_Point model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into TB_Point(");
			strSql.Append("I_GeoID,I_PtIndex,F_PtX,F_PtY,F_PtZ) values (");
			strSql.Append("@I_GeoID,@I_PtIndex,@F_PtX,@F_PtY,@F_PtZ)");
			SQLiteParameter[] parameters = {
					new SQLiteParameter("@I_GeoID", DbType.Int32,8),
					new SQLiteParameter("@I_PtIndex", DbType.Int32,8),
					new SQLiteParameter("@F_PtX", DbType.Double,16),
					new SQLiteParameter("@F_PtY", DbType.Double,16),
					new SQLiteParameter("@F_PtZ", DbType.Double,16)};
			// Values are set by index, so this order must match the placeholder list; the
			// coordinates are bound as Double.
			parameters[0].Value = model.I_GeoID;
			parameters[1].Value = model.I_PtIndex;
			parameters[2].Value = model.F_PtX;
			parameters[3].Value = model.F_PtY;
			parameters[4].Value = model.F_PtZ;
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
        public static int AddList(System.Collections.Generic.List<SIM_Model.TB_Point> allModel)
        {
            int n = 0;

            for (int i = 0; i < allModel.Count; i++)
            {
                // Each point is a separate insert with no shared transaction, so earlier rows stay
                // if a later one fails; an empty list returns 0.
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
			strSql.Append("delete from TB_Point ");
			// The filter follows where as given; an empty string removes all points, and false
			// means no row was affected.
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

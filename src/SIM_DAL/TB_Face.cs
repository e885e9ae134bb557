/*
 * Inserts face rows into the SQLite table TB_Face and deletes rows by a caller-supplied filter,
 * each call going through the static DbHelperSQLite helper. Add binds one model through named
 * parameters, and AddList calls Add once per item and counts the successes. getSQL instead renders
 * one model as literal insert text for callers that run SQL strings themselves. All members are
 * static and keep no state, so calls need no order.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SQLite;
using SQLiteUtility;


namespace SIM_DAL
{

	/// <summary>
	/// 数据访问类:TB_Face
	/// </summary>
	public class TB_Face
	{
		public TB_Face()
		{}
        #region BasicMethod



        public static string getSQL(SIM_Model.TB_Face model)
        {
            string str_I_GeoID, str_I_MaterialID, str_F_Face1, str_F_Face2, str_F_Face3, str_C_FaceVN;

            // Each value is turned into text, wrapped in single quotes and given a trailing comma,
            // except the last, so the pieces join straight into the value list.
            str_I_GeoID = "'" + model.I_GeoID.ToString() + "',";
            str_I_MaterialID = "'" + model.I_MaterialID.ToString() + "',";
            str_F_Face1 = "'" + model.F_Face1.ToString() + "',";
            str_F_Face2 = "'" + model.F_Face2.ToString() + "',";
            str_F_Face3 = "'" + model.F_Face3.ToString() + "',";
            // A null C_FaceVN becomes an empty string and each single quote is doubled, so a'b is
            // written as 'a''b' and stays one literal.
            str_C_FaceVN = "'" + (model.C_FaceVN ?? "").Replace("'", "''") + "'";

            string strSql;
            strSql = "insert into TB_Face(I_GeoID,I_MaterialID,F_Face1,F_Face2,F_Face3,C_FaceVN) values (";
            // For I_GeoID 3, I_MaterialID 1, faces 0, 1, 2 and C_FaceVN n, the text ends values
            // ('3','1','0','1','2','n').
            strSql = strSql + str_I_GeoID + str_I_MaterialID + str_F_Face1 + str_F_Face2 + str_F_Face3 + str_C_FaceVN + ")";

            return strSql;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(SIM_Model.TB_Face model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into TB_Face(");
			strSql.Append("I_GeoID,I_MaterialID,F_Face1,F_Face2,F_Face3,C_FaceVN) values (");
			strSql.Append("@I_GeoID,@I_MaterialID,@F_Face1,@F_Face2,@F_Face3,@C_FaceVN)");
			SQLiteParameter[] parameters = {
					new SQLiteParameter("@I_GeoID", DbType.Int32,8),
					new SQLiteParameter("@I_MaterialID", DbType.Int32,8),
					new SQLiteParameter("@F_Face1", DbType.Int32,8),
					new SQLiteParameter("@F_Face2", DbType.Int32,8),
					new SQLiteParameter("@F_Face3", DbType.Int32,8),
					new SQLiteParameter("@C_FaceVN", DbType.String)};
			// Values are set by index, so this order must match the parameter array and the column
			// list.
			parameters[0].Value = model.I_GeoID;
			parameters[1].Value = model.I_MaterialID;
			parameters[2].Value = model.F_Face1;
			parameters[3].Value = model.F_Face2;
			parameters[4].Value = model.F_Face3;
			parameters[5].Value = model.C_FaceVN;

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
        public static int AddList(System.Collections.Generic.List<SIM_Model.TB_Face> allModel)
        {
            int n = 0;
            for (int i = 0; i < allModel.Count; i++)
            {
                // Each item is its own insert with no shared transaction; for three models where
                // the second reports no row the result is 2, and an empty list gives 0.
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
			strSql.Append("delete from TB_Face ");
			// The filter is appended after where as given; an empty string removes every row, and
			// false means no row was affected.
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

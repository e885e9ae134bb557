/*
 * Inserts one TB_Global model as a row and deletes rows matching a caller-supplied filter, each
 * call running a single statement through the static DbHelperSQLite helper with no state kept
 * between calls.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SQLite;
using SQLiteUtility;

namespace SIM_DAL
{
	/// <summary>
	/// 数据访问类:TB_Global
	/// </summary>
	public class TB_Global
	{
		public TB_Global()
		{}
		#region  BasicMethod
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static bool Add(SIM_Model.TB_Global model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into TB_Global(");
			strSql.Append("I_Instanced,F_Scale,C_Point,I_MeshNum) values (");
			strSql.Append("@I_Instanced,@F_Scale,@C_Point,@I_MeshNum)");
			SQLiteParameter[] parameters = {
					new SQLiteParameter("@I_Instanced", DbType.Int32,8),
					new SQLiteParameter("@F_Scale", DbType.Double,16),
					new SQLiteParameter("@C_Point", DbType.String),
					new SQLiteParameter("@I_MeshNum", DbType.Int32,8)};
			// Values are filled by index, so this order must match the placeholder list; F_Scale
			// is bound as a Double.
			parameters[0].Value = model.I_Instanced;
			parameters[1].Value = model.F_Scale;
			parameters[2].Value = model.C_Point;
			parameters[3].Value = model.I_MeshNum;

			int rows=DbHelperSQLite.ExecuteSql(strSql.ToString(),parameters);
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
		/// 删除符合条件的N条记录
		/// </summary>
		public static bool DeleteWhere(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from TB_Global ");
			// An empty filter drops the where clause and removes every row; the result is false
			// whenever the helper reports no affected row.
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

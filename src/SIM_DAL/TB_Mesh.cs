/*
 * Reads and writes mesh rows in TB_Mesh through the static DbHelperSQLite helper. Writes go either
 * one model at a time through a parameterized Add, or as literal statements built by getSQL, which
 * AddList runs together through ExecuteSqlTran and which getSQLList hands to callers who can run
 * each one through Add(string). Reads fetch one model by I_BIMID, a list of models or a raw
 * DataSet for a filter, or a row count. Every read maps columns the same way, skipping null or
 * empty values so the model keeps its defaults. No fields are held, so calls can come in any
 * order.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SQLite;
using SQLiteUtility;

namespace SIM_DAL
{
	/// <summary>
	/// 数据访问类:TB_Mesh
	/// </summary>
	public class TB_Mesh
	{
		public TB_Mesh()
		{}
		#region  BasicMethod

        /// <summary>
        /// 获取TB_Mesh智能参数插入的SQL语句
        /// </summary>
        public static string getSQL(SIM_Model.TB_Mesh model)
        {
            string str_I_BIMID, str_I_GeoID, str_I_MeshType, str_I_Specialty, str_C_MeshMat, str_C_BIMPro;

            // Each value is quoted and carries a trailing comma except the last, so the pieces
            // join into the value list in column order.
            str_I_BIMID = "'" + model.I_BIMID.ToString() + "',";
            str_I_GeoID = "'" + model.I_GeoID.ToString() + "',";
            str_I_MeshType = "'" + model.I_MeshType.ToString() + "',";
            str_I_Specialty = "'" + model.I_Specialty.ToString() + "',";
            // Null text becomes an empty literal and single quotes are doubled, so a'b is written
            // as 'a''b'.
            str_C_MeshMat = "'" + (model.C_MeshMat ?? "").Replace("'", "''") + "',";
            str_C_BIMPro = "'" + (model.C_BIMPro ?? "").Replace("'", "''") + "'";

            string strSql;
            strSql = "insert into TB_Mesh(I_BIMID,I_GeoID,I_MeshType,I_Specialty,C_MeshMat,C_BIMPro) values (";
            // For I_BIMID 7, I_GeoID 3, I_MeshType 1, I_Specialty 2 and text values m and p, the
            // text ends values ('7','3','1','2','m','p').
            strSql = strSql + str_I_BIMID + str_I_GeoID + str_I_MeshType + str_I_Specialty + str_C_MeshMat + str_C_BIMPro + ")";

            return strSql;

        }

        public static System.Collections.Generic.List<String> getSQLList(System.Collections.Generic.List<SIM_Model.TB_Mesh> allModel)
        {
            // One statement per model, in list order; an empty list gives an empty list, and
            // nothing is run here.
            System.Collections.Generic.List<String> arrSql = new System.Collections.Generic.List<string>();

            for (int i = 0; i < allModel.Count; i++)
            {
                arrSql.Add(getSQL(allModel[i]));
            }

            return arrSql;
        }

        /// <summary>
        /// 执行一条插入语句
        /// </summary>
        public static bool Add(string strSql)
        {
            // Runs the given text as is, such as a statement from getSQLList; true only when at
            // least one row was reported.
            int rows = DbHelperSQLite.ExecuteSql(strSql);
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
		/// 增加一条数据
        /// 模型数据库中如果数据量不大的话，可以使用单条插入，这样可以及时反馈插入成功与否，另外可以根据反馈结果手动恢复实例的创建，目前所有的事物处理均不作为进入数据库的表现形式，只会作为访问接口，方便数据库事物的管控！
		/// </summary>
		public static bool Add(SIM_Model.TB_Mesh model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into TB_Mesh(");
			strSql.Append("I_BIMID,I_GeoID,I_MeshType,I_Specialty,C_MeshMat,C_BIMPro) values (");
			strSql.Append("@I_BIMID,@I_GeoID,@I_MeshType,@I_Specialty,@C_MeshMat,@C_BIMPro)");
			SQLiteParameter[] parameters = {
					new SQLiteParameter("@I_BIMID", DbType.Int32,8),
					new SQLiteParameter("@I_GeoID", DbType.Int32,8),
					new SQLiteParameter("@I_MeshType", DbType.Int32,8),
					new SQLiteParameter("@I_Specialty", DbType.Int32,8),
					new SQLiteParameter("@C_MeshMat", DbType.String),
					new SQLiteParameter("@C_BIMPro", DbType.String)};
			// Values are set by index, so this order must match the placeholder list.
			parameters[0].Value = model.I_BIMID;
			parameters[1].Value = model.I_GeoID;
			parameters[2].Value = model.I_MeshType;
			parameters[3].Value = model.I_Specialty;
			parameters[4].Value = model.C_MeshMat;
			parameters[5].Value = model.C_BIMPro;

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
        /// 批量增加一条数据
        /// </summary>
        public static int AddList(System.Collections.Generic.List<SIM_Model.TB_Mesh> allModel)
        {
            System.Collections.Generic.List<String> arrSql = new System.Collections.Generic.List<string>();

            int rows = 0;

            //批处理操作
            for (int i = 0; i < allModel.Count; i++)
            {
                // The statements are collected first so that the whole list goes to the helper in
                // one call rather than one call per model as Add does.
                arrSql.Add(getSQL(allModel[i]));
            }

            // The rows inserted, or 0 when the transaction rolled back.
            rows = DbHelperSQLite.ExecuteSqlTran(arrSql);

            return rows;
        }

		/// <summary>
		/// 删除符合条件的N条记录
		/// </summary>
		public static bool DeleteWhere(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from TB_Mesh ");
			// The filter follows where verbatim; an empty string removes every row, and the result
			// is false when nothing was affected.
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


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public static SIM_Model.TB_Mesh GetModel(int I_BIMID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select I_BIMID,I_GeoID,I_MeshType,I_Specialty,C_MeshMat,C_BIMPro from TB_Mesh ");
			strSql.Append(" where I_BIMID=@I_BIMID ");
			SQLiteParameter[] parameters = {
					new SQLiteParameter("@I_BIMID", DbType.Int32)			};
			// The id is bound as a parameter, not written into the text.
			parameters[0].Value = I_BIMID;

			SIM_Model.TB_Mesh model=new SIM_Model.TB_Mesh();
            DataSet ds = DbHelperSQLite.Query(strSql.ToString(), parameters);
			// With no match the method returns null; when several rows share the id, only the
			// first returned row is read.
			if(ds.Tables[0].Rows.Count>0)
			{
                                                // A database NULL prints as empty text, so the guard
                                                // skips it and the field keeps its default; text
                                                // that is not an integer makes int.Parse throw.
                                                if(ds.Tables[0].Rows[0]["I_BIMID"]!=null && ds.Tables[0].Rows[0]["I_BIMID"].ToString()!="")
						{
                            model.I_BIMID=int.Parse(ds.Tables[0].Rows[0]["I_BIMID"].ToString());
						}
                                                if(ds.Tables[0].Rows[0]["I_GeoID"]!=null && ds.Tables[0].Rows[0]["I_GeoID"].ToString()!="")
						{
                            model.I_GeoID=int.Parse(ds.Tables[0].Rows[0]["I_GeoID"].ToString());
						}
                                                if(ds.Tables[0].Rows[0]["I_MeshType"]!=null && ds.Tables[0].Rows[0]["I_MeshType"].ToString()!="")
						{
                            model.I_MeshType=int.Parse(ds.Tables[0].Rows[0]["I_MeshType"].ToString());
						}
                                                if(ds.Tables[0].Rows[0]["I_Specialty"]!=null && ds.Tables[0].Rows[0]["I_Specialty"].ToString()!="")
						{
                            model.I_Specialty=int.Parse(ds.Tables[0].Rows[0]["I_Specialty"].ToString());
						}
                                                if(ds.Tables[0].Rows[0]["C_MeshMat"]!=null && ds.Tables[0].Rows[0]["C_MeshMat"].ToString()!="")
					{
                        model.C_MeshMat=ds.Tables[0].Rows[0]["C_MeshMat"].ToString();
					}
                                                if(ds.Tables[0].Rows[0]["C_BIMPro"]!=null && ds.Tables[0].Rows[0]["C_BIMPro"].ToString()!="")
					{
                        model.C_BIMPro=ds.Tables[0].Rows[0]["C_BIMPro"].ToString();
					}
				return model;
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static System.Collections.Generic.List<SIM_Model.TB_Mesh> GetListModel(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select I_BIMID,I_GeoID,I_MeshType,I_Specialty,C_MeshMat,C_BIMPro");
			strSql.Append(" FROM TB_Mesh ");
			// strWhere must not be null; an empty or whitespace-only filter selects every row.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
            DataTable ds = DbHelperSQLite.Query(strSql.ToString()).Tables[0];

            SIM_Model.TB_Mesh model;
            System.Collections.Generic.List<SIM_Model.TB_Mesh> listModel = new System.Collections.Generic.List<SIM_Model.TB_Mesh>();

			// One new model per row in the order the query returns them; no rows gives an empty
			// list, not null.
			for (int i = 0; i < ds.Rows.Count; i++)
			{
                model = new SIM_Model.TB_Mesh();
                // The same guard as GetModel applies: null or empty columns leave the model
                // default, other text is parsed.
                if (ds.Rows[i]["I_BIMID"] != null && ds.Rows[i]["I_BIMID"].ToString() != "")
																{
				model.I_BIMID=int.Parse(ds.Rows[i]["I_BIMID"].ToString());
				}
																																				if(ds.Rows[i]["I_GeoID"] != null && ds.Rows[i]["I_GeoID"].ToString() != "")
				{
				model.I_GeoID=int.Parse(ds.Rows[i]["I_GeoID"].ToString());
				}
																																				if(ds.Rows[i]["I_MeshType"] != null && ds.Rows[i]["I_MeshType"].ToString() != "")
				{
				model.I_MeshType=int.Parse(ds.Rows[i]["I_MeshType"].ToString());
				}
																																				if(ds.Rows[i]["I_Specialty"] != null && ds.Rows[i]["I_Specialty"].ToString() != "")
				{
				model.I_Specialty=int.Parse(ds.Rows[i]["I_Specialty"].ToString());
				}
																				if(ds.Rows[i]["C_MeshMat"]!=null && ds.Rows[i]["C_MeshMat"].ToString() != "")
				{
				model.C_MeshMat=ds.Rows[i]["C_MeshMat"].ToString();
				}
																				if(ds.Rows[i]["C_BIMPro"]!=null && ds.Rows[i]["C_BIMPro"].ToString() != "")
				{
				model.C_BIMPro=ds.Rows[i]["C_BIMPro"].ToString();
				}
							
				listModel.Add(model);
			}
            return listModel;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public static DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select I_BIMID,I_GeoID,I_MeshType,I_Specialty,C_MeshMat,C_BIMPro ");
			strSql.Append(" FROM TB_Mesh ");
			// Returns the query result without mapping; an empty or whitespace-only filter selects
			// the whole table.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
            return DbHelperSQLite.Query(strSql.ToString());
		}

		/// <summary>
		/// 获取记录总数
		/// </summary>
		public static int GetRecordCount(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			// count(1) counts every matching row; the same filter rules apply as for GetList.
			strSql.Append("select count(1) FROM TB_Mesh ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
            object obj = DbHelperSQLite.GetSingle(strSql.ToString());
			// A null reply from the helper is treated as zero rows; otherwise the value is
			// converted to int.
			if (obj == null)
			{
				return 0;
			}
			else
			{
				return Convert.ToInt32(obj);
			}
		}

		#endregion  BasicMethod
	}
}

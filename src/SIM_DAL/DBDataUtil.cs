/*
 * Prepares a SQLite mesh database and fills it from parsed geometry records. InitPath must run
 * first: it registers the database path, then either clears the five tables of an existing file or
 * copies a template database into place. WriteTelreBex turns each record's point, face, material
 * and mesh strings into row objects and collects the statement text for each one. It then hands
 * the whole list to DbHelperSQLite.ExecuteSqlTran in a single call. The record's position in the
 * input list becomes the GeoID that links its points, faces, materials and meshes.
 */
using SIM_Model;
using System;
using System.Collections.Generic;

namespace SIM_DAL
{
    public class DBDataUtil
    {
        public DBDataUtil()
        {
           
        }
       
        /// <summary>
        /// The path is registered first, before any table call below. An existing file is kept as
        /// it is unless del is true. A missing file is created by copying meshData.db from the
        /// DataBase folder beside this assembly, and File.Copy throws if that template or the
        /// target folder is absent.
        /// </summary>
        public static void InitPath(string dbpath,bool del = false) {

            SQLiteUtility.DataBasePath.UpDataPath(dbpath);

            if (System.IO.File.Exists(dbpath))
            {
                if (del)
                {
                    TB_Mesh.DeleteWhere("");
                    TB_Point.DeleteWhere("");
                    TB_Face.DeleteWhere("");
                    TB_Global.DeleteWhere("");
                    TB_Material.DeleteWhere("");
                }
            }
            else {

                string copyPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DBDataUtil).Assembly.Location), "DataBase", "meshData.db");
                System.IO.File.Copy(copyPath, dbpath);
            }          
        }

        /// <summary>
        /// Every statement is built in memory before any is executed. A malformed string therefore
        /// throws, as a FormatException or IndexOutOfRangeException, before anything is written.
        /// Only items whose eleType is exactly "Line" take the first branch; any other value is
        /// handled as triangulated geometry.
        /// </summary>
        public static  void  WriteTelreBex(List<TELREBEX.MeshPoly.PolyHeadProString> allProStr )
        {
            List<string> allSql = new List<string>();
            // i starts at -1 and is incremented at the top of the loop, so the first record gets
            // GeoID 0, the second 1, and so on.
            int i = -1;
            foreach (var item in allProStr)
            {               
                i++;

                List<SIM_Model.TB_Point> pts = new List<SIM_Model.TB_Point>();
                List<SIM_Model.TB_Material> mats = new List<SIM_Model.TB_Material>();
                List<SIM_Model.TB_Mesh> meshes = new List<SIM_Model.TB_Mesh>();
                List<SIM_Model.TB_Face> faces = new List<SIM_Model.TB_Face>();

                if (item.eleType == "Line")
                {
                    int j = 0;

                    foreach (var ptStr in item.all_PtStr)
                    {
                        SIM_Model.TB_Point p = new SIM_Model.TB_Point(i);

                        // j numbers this record's points from 0 in input order.
                        p.I_PtIndex = j;
                        // Tokens are split on single spaces and token 0 is skipped, so tokens a,
                        // 1.5, 2, -3 give X=1.5, Y=2, Z=-3. Two spaces in a row would shift the
                        // fields. The invariant culture keeps '.' as the decimal separator
                        // whatever the system locale.
                        string[] ap = ptStr.Split(' ');

                        p.F_PtX = double.Parse(ap[1], System.Globalization.CultureInfo.InvariantCulture);
                        p.F_PtY = double.Parse(ap[2], System.Globalization.CultureInfo.InvariantCulture);
                        p.F_PtZ = double.Parse(ap[3], System.Globalization.CultureInfo.InvariantCulture);

                        pts.Add(p);

                        allSql.Add(TB_Point.getSQL(p));
                        j++;
                    }

                    foreach (var mat in item.all_ProMat)
                    {
                        SIM_Model.TB_Mesh mm = new SIM_Model.TB_Mesh(i);

                        string[] ss = mat.Split(' ');

                        // Line meshes always get this identity 4x4 matrix and mesh type 0.
                        mm.C_MeshMat = "1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1";

                        // Token 1 holds "BIMID;property". The part before the first ';' must parse
                        // as an integer, and only the text between the first and second ';' is
                        // kept as C_BIMPro.
                        string[] ss1 = ss[1].Split(';');
                        mm.I_BIMID = int.Parse(ss1[0]);
                        mm.I_MeshType = 0;
                        mm.I_Specialty = 0;
                        mm.C_BIMPro = ss1[1];

                        meshes.Add(mm);

                        allSql.Add(TB_Mesh.getSQL(mm));
                    }


                }
                else {
                    // Points are parsed exactly as in the line branch.
                    int j = 0;
                    foreach (var ptStr in item.all_PtStr)
                    {
                        SIM_Model.TB_Point p = new SIM_Model.TB_Point(i);

                        p.I_PtIndex = j;
                        string[] ap = ptStr.Split(' ');

                        p.F_PtX = double.Parse(ap[1], System.Globalization.CultureInfo.InvariantCulture);
                        p.F_PtY = double.Parse(ap[2], System.Globalization.CultureInfo.InvariantCulture);
                        p.F_PtZ = double.Parse(ap[3], System.Globalization.CultureInfo.InvariantCulture);

                        pts.Add(p);

                        allSql.Add(TB_Point.getSQL(p));
                        j++;
                    }
                    // MatID carries over from line to line: each face takes the most recent
                    // material seen, and faces that come before any material line get 0.
                    int MatID = 0;
                    foreach (var faceStr in item.all_FaceStr)
                    {
                        // Any line that contains the letter m anywhere is read as a material, with
                        // token 1 as the colour text and token 2 as the opacity.
                        if (faceStr.IndexOf("m") > -1)
                        {
                            SIM_Model.TB_Material mat = new SIM_Model.TB_Material(i);

                            string[] ss = faceStr.Split(' ');

                            mat.C_RGB = ss[1];
                            mat.F_Opacity = double.Parse(ss[2], System.Globalization.CultureInfo.InvariantCulture);

                            bool isExist =false ;

                            // Materials are deduplicated within one record by exact colour text
                            // and opacity. IDs are assigned from 0 in order of first appearance,
                            // so materials A, B, A get IDs 0, 1 and then 0 again, and only two
                            // material rows are queued.
                            foreach (var cc in mats)
                            {
                                if (cc.C_RGB == mat.C_RGB && cc.F_Opacity == mat.F_Opacity) {
                                    MatID = cc.I_MaterialID;
                                    isExist = true;
                                    break;
                                }
                            }

                            if (!isExist)
                            {
                                mat.I_MaterialID = mats.Count;
                                MatID = mat.I_MaterialID;
                                mats.Add(mat);
                                allSql.Add(TB_Material.getSQL(mat));
                            }

                        }
                        else {
                            SIM_Model.TB_Face f = new SIM_Model.TB_Face(i);
                            string[] ss = faceStr.Split(' ');

                            f.I_MaterialID = MatID;
                            f.F_Face1 = int.Parse(ss[1]);
                            f.F_Face2 = int.Parse(ss[2]);
                            f.F_Face3 = int.Parse(ss[3]);
                            // Every face gets the fixed normal "0,0,1". The three vertex indices
                            // are stored as parsed and are not checked against the number of
                            // points.
                            f.C_FaceVN = "0,0,1";
                            faces.Add(f);

                            allSql.Add(TB_Face.getSQL(f));
                        }

                        
                    }

                    foreach (var proStr in item.all_ProMat)
                    {
                        SIM_Model.TB_Mesh m = new SIM_Model.TB_Mesh(i);

                        // Unlike a line mesh, token 1 here is the transform matrix text itself and
                        // token 2 holds "BIMID;property"; the mesh type is 1.
                        string[] ss0 = proStr.Split(' ');
                        m.C_MeshMat = ss0[1];
                        string[] ss = ss0[2].Split(';');
                        m.I_BIMID = int.Parse(ss[0]);
                        m.I_MeshType = 1;
                        m.I_Specialty = 0;
                        m.C_BIMPro = ss[1];

                        meshes.Add(m);

                        allSql.Add(TB_Mesh.getSQL(m));
                    }
                  }
            }
            // No call is made when nothing was produced, for example for an empty input list.
            if(allSql.Count>0)
                SQLiteUtility.DbHelperSQLite.ExecuteSqlTran(allSql);
        }
    }
}

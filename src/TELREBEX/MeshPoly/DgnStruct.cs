/*
 * Plain data holders with no behavior: PolyHeadProString gathers node and face strings, their
 * counts, a cell type and property groups with fixed defaults, and RGBTcls holds four independent
 * byte values.
 */
using System.Collections.Generic;

namespace TELREBEX.MeshPoly
{
    // 导出SIM的属性控制
    public class PolyHeadProString
    {
        public List<string> all_PtStr = new List<string>();  // 节点数据                         
        public List<string> all_FaceStr = new List<string>();  // 面片数据  
        public int ptNum = 0;  // 节点数量
        public int eleNum = 0;  // 单元数量
        public string eleType = "NoCell";  // 单元类型         
        public List<string> all_ProMat = new List<string>();  // 属性组       
        public string LID = "NULL";  // 定义线有效
        public int proType = 0;  // 单元类型   
    }
    public class RGBTcls
    {
        public byte R;
        public byte G;
        public byte B;
        public byte T;
    }
}

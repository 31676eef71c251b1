/*
 * DbRegion is a planar region built from one or more DbLoop boundaries, plus an integer bounding
 * box used for cheap overlap tests before any exact geometry. CalRange fills the box from the
 * loops' points. IfRangeCross compares two boxes. EleCopy deep-copies the loops and the box.
 * DataSave and the BinaryReader constructor share one stream layout. When loops are added to Loops
 * directly, the box is not refreshed until CalRange is called.
 */
using SharpDX;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ShxReader;
using CyvaZa;
namespace GuiDB
{
    /// <summary>
    /// 平面图型区域类，包含内外边界，且可有孔洞（hole=1，注：一般边界为循环图元，循环图元一般为线元，也可以为圆或圆弧)。
    /// <para>区域类里的图元为连线，即线元的连续图形。</para>
    /// </summary>
    [Serializable]
    public class DbRegion : Db
    {
        /// <summary>
        /// 循环
        /// </summary>
        public List<DbLoop> Loops = new List<DbLoop>();
        /// <summary>
        /// Integer bounding box, padded by 1 on every side by CalRange. It stays at 0,0,0,0 when
        /// there are no points.
        /// </summary>
        public int minX = 0;
        public int minY = 0;
        public int maxX = 0;
        public int maxY = 0;
        /// <summary>
        /// 1.构造函数
        /// </summary>
        public DbRegion()
        {
        }
        /// <summary>
        /// 1.构造函数
        /// </summary>
        /// <param name="loop"></param>
        public DbRegion(DbLoop loop)
        {
            Loops.Add(loop);
            CalRange();
        }
        /// <summary>
        /// 1.构造函数
        /// </summary>
        /// <param name="loops"></param>
        public DbRegion(List<DbLoop> loops)
        {
            Loops.AddRange(loops);
            CalRange();
        }
        /// <summary>
        /// 1.构造函数
        /// </summary>
        /// <param name="binaryReader"></param>
        public DbRegion(BinaryReader binaryReader)
        {
            // Flag 0 is a layout without stored bounds, so the box is recomputed from the loops.
            // Flag 1 stores the box after the loops. Any other flag gives an empty region.
            int flag = binaryReader.ReadInt32();
            if (flag == 0)
            {
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    Loops.Add(new DbLoop(binaryReader));
                }
                CalRange();
            }
            if (flag == 1)
            {
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    Loops.Add(new DbLoop(binaryReader));
                }
                minX = binaryReader.ReadInt32();
                minY = binaryReader.ReadInt32();
                maxX = binaryReader.ReadInt32();
                maxY = binaryReader.ReadInt32();
            }
        }
        /// <summary>
        /// 2.计算
        /// </summary>
        public void CalRange()
        {
            // The box is built from sample points rather than exact curves. Arcs contribute their
            // subdivision points. Straight lines contribute only their start point.
            List<DbPt> lstPt = new List<DbPt>();
            foreach (DbLoop loop in Loops)
            {
                foreach (DbLine line in loop.Lines)
                {
                    //圆弧 细分
                    if (line.ifArc)
                    {
                        lstPt.AddRange(GMath.GetAcrDivPts(line, 16));
                    }
                    //直线
                    else
                    {
                        lstPt.Add(line.ptSt);
                    }
                }
            }

            if (lstPt.Count > 0)
            {
                // Each coordinate is truncated toward zero by the int cast and then widened by 1.
                // For example, a single point (2.7, -3.4) gives minX 1, maxX 3, minY -4, maxY -2.
                minX = (int)lstPt[0].X - 1;
                minY = (int)lstPt[0].Y - 1;
                maxX = (int)lstPt[0].X + 1;
                maxY = (int)lstPt[0].Y + 1;

                for (int n = 1; n < lstPt.Count; n++)
                {
                    minX = Math.Min(minX, (int)lstPt[n].X - 1);
                    minY = Math.Min(minY, (int)lstPt[n].Y - 1);
                    maxX = Math.Max(maxX, (int)lstPt[n].X + 1);
                    maxY = Math.Max(maxY, (int)lstPt[n].Y + 1);
                }
            }
        }
        //两个闭合区域边界矩阵是否相交
        public bool IfRangeCross(DbRegion regT)
        {
            //X坐标比两个区域最大点小，两个区域相离
            if (maxX < regT.minX)
            {
                // All four tests are strict, so boxes that only share an edge or a corner (maxX ==
                // regT.minX) still count as crossing.
                return false;
            }
            //Y坐标比两个区域最大点小，两个区域相离
            if (maxY < regT.minY)
            {
                return false;
            }
            //X坐标比两个区域最小点大，两个区域相离
            if (minX > regT.maxX)
            {
                return false;
            }
            //Y坐标比两个区域最小点大，两个区域相离
            if (minY > regT.maxY)
            {
                return false;
            }
            //其余情况，区域有交集
            return true;
        }

        /// <summary>
        /// 20.当前对象的Copy
        /// </summary>
        /// <returns></returns>
        public DbRegion EleCopy()
        {
            // The box is copied as stored, not recomputed, so the copy keeps the same bounds even
            // if they are out of date.
            DbRegion regRes = new DbRegion();
            foreach (DbLoop loop in Loops)
            {
                regRes.Loops.Add(loop.EleCopy());
            }
            regRes.minX = minX;
            regRes.minY = minY;
            regRes.maxX = maxX;
            regRes.maxY = maxY;
            return regRes;
        }
        /// <summary>
        /// 21.区域存储
        /// </summary>
        /// <param name="binaryWriter"></param>
        public void DataSave(BinaryWriter binaryWriter)
        {
            // Always writes flag 1 followed by the box, so regions read back through the
            // BinaryReader constructor keep their bounds without a recompute.
            binaryWriter.Write(1);
            binaryWriter.Write(Loops.Count);
            foreach (DbLoop loop in Loops)
            {
                loop.DataSave(binaryWriter);
            }
            binaryWriter.Write(minX);
            binaryWriter.Write(minY);
            binaryWriter.Write(maxX);
            binaryWriter.Write(maxY);
        }
    }
}

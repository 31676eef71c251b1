/*
 * Holds a link from a parent drawing element to a child element, plus a rough circle and padded
 * integer box around elements for quick overlap and point tests. Both types write a leading
 * version 0 and then their fields, and their reader constructors read the same order back, filling
 * fields only when the version is 0. DbEleArea takes its centre and radius from a point, points or
 * lines, then derives the box that IfCross and the rectangle test compare.
 */
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System;
using CyvaZa;

namespace GuiDB
{
    /// <summary>
    /// 图元关系
    /// </summary>
    [Serializable]
    public class GuiRela
    {
        public bool IfFloor = true;//使用底层图元,反之为applicationLayer
        public string SourceUniqueId = "xxxx";//所属的父图元唯一id
        public ElementType EleType = ElementType.Element;//子图元类型
        public string EleUniqueId = "xxxx";//子图元唯一id
        /// <summary>
        /// DataSave does not write this field and the reader constructor does not set it, so it
        /// stays null after loading until code assigns it.
        /// </summary>
        public DbElement Ele = null;//子图元 仅执行时使用此字段，不需要保存
        public GuiRela(bool ifFloor,string sourceUId,ElementType eleType,string eleUid,DbElement ele)
        {
            IfFloor = ifFloor;
            SourceUniqueId = sourceUId;
            EleType = eleType;
            EleUniqueId = eleUid;
            Ele = ele;
        }
        public GuiRela(BinaryReader binaryReader)
        {
            // Fields are read in exactly the order DataSave writes them; any version other than 0
            // leaves the defaults in place.
            int version = binaryReader.ReadInt32();
            if (version == 0)
            {
                IfFloor = binaryReader.ReadBoolean();
                SourceUniqueId = binaryReader.ReadString();
                EleType = (ElementType)binaryReader.ReadInt32();
                EleUniqueId = binaryReader.ReadString();
            }
        }

        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(IfFloor);
            binaryWriter.Write(SourceUniqueId);
            binaryWriter.Write((int)EleType);
            binaryWriter.Write(EleUniqueId);
        }
    }

    /// <summary>
    /// 图元的关联性。
    /// 这里可以有许多应用，例如加重判断，对方位的判断，而不仅仅是锚点吸附的判断
    /// </summary>
    [Serializable]
    public class DbEleArea
    {
        public DbPt Pt
        {
            get { return pt; }
        }
        public int MaxRange
        {
            get { return maxRange; }
        }
        private DbPt pt = null;
        private int maxRange = 0;

        public int minX = 0;
        public int minY = 0;
        public int maxX = 0;
        public int maxY = 0;

        /// <summary>
        /// 点+范围
        /// </summary>
        /// <param name="mpt"></param>
        /// <param name="mRange"></param>
        public DbEleArea(DbPt mpt, int mRange)
        {
            // With a null point the box fields keep their zero values, so IfCross treats this area
            // as the box (0,0)-(0,0), not the unit circle at the origin.
            if(mpt == null)
            {
                pt = new DbPt(0, 0);
                maxRange = 1;
            }
            else
            {
                pt = mpt;
                maxRange = mRange;
                // The int cast truncates and the extra 1 keeps the box covering the circle: for
                // centre (10.6, 5.2) and range 3, minX = (int)7.6 - 1 = 6 and maxX = (int)13.6 + 1
                // = 14.
                minX = (int)(Pt.X - MaxRange) - 1;
                minY = (int)(Pt.Y - MaxRange) - 1;
                maxX = (int)(Pt.X + MaxRange) + 1;
                maxY = (int)(Pt.Y + MaxRange) + 1;
            }
        }

        public DbEleArea(List<DbLine> lines)
        {
            GetAreaFrom(lines);
        }
        public DbEleArea(List<DbPt> pts)
        {
            GetAreaFrom(pts);
        }
        public DbEleArea(BinaryReader binaryReader)
        {
            int version = binaryReader.ReadInt32();
            if (version == 0)
            {
                pt = new DbPt(binaryReader);
                maxRange = binaryReader.ReadInt32();

                minX = binaryReader.ReadInt32();
                minY = binaryReader.ReadInt32();
                maxX = binaryReader.ReadInt32();
                maxY = binaryReader.ReadInt32();
            }
        }
        public DbEleArea EleCopy()
        {
            // Only the centre and range are passed, so the copy's box is recomputed by the same
            // formula rather than copied.
            DbEleArea area = new DbEleArea(Pt.EleCopy(), MaxRange);
            return area;
        }

        public void DataSave(BinaryWriter binaryWriter)
        {
            // This order must match the reader constructor above, or loading misreads every later
            // field.
            binaryWriter.Write(0);
            Pt.DataSave(binaryWriter);
            binaryWriter.Write(MaxRange);

            binaryWriter.Write(minX);
            binaryWriter.Write(minY);
            binaryWriter.Write(maxX);
            binaryWriter.Write(maxY);
        }

        public bool IfCross(DbEleArea eleArea)
        {
            // These are axis-aligned box checks; because the comparisons are strict, boxes that
            // only touch at an edge still count as crossing.
            if (maxX < eleArea.minX)
                return false;
            if (maxY < eleArea.minY)
                return false;
            if (minX > eleArea.maxX)
                return false;
            if (minY > eleArea.maxY)
                return false;

            return true;
        }


        public bool IfIn(DbPt pt)
        {
            // The per-axis checks reject far points cheaply before the distance is computed; a
            // point exactly MaxRange away counts as inside.
            if (Math.Abs(Pt.X - pt.X) > MaxRange)
                return false;
            if (Math.Abs(Pt.Y - pt.Y) > MaxRange)
                return false;
            if(GMath.Distance(Pt,pt) > MaxRange)
                return false;

            return true;
        }

        /// <summary>
        /// 可能碰撞
        /// </summary>
        /// <param name="rec"></param>
        /// <returns></returns>
        public bool IfIn(DbRec rec)
        {
            // The corners may be either diagonal pair, so min and max normalise them; these locals
            // shadow the fields, hence this. below.
            double minX = Math.Min(rec.LUPt.X, rec.RDPt.X);
            double maxX = Math.Max(rec.LUPt.X, rec.RDPt.X);
            double minY = Math.Min(rec.LUPt.Y, rec.RDPt.Y);
            double maxY = Math.Max(rec.LUPt.Y, rec.RDPt.Y);
            if (this.maxX < minX)
                return false;
            if (this.maxY < minY)
                return false;
            if (this.minX > maxX)
                return false;
            if (this.minY > maxY)
                return false;
            return true;
        }

        public void GetAreaFrom(List<DbLine> lines)
        {
            double x = 0;
            double y = 0;
            foreach (var temp in lines)
            {
                // Each line adds the mean of its start, mid and end points, so the centre is the
                // average of those per-line means.
                x += (temp.ptSt.X + temp.ptMid.X + temp.ptEnd.X) / 3;
                y += (temp.ptSt.Y + temp.ptMid.Y + temp.ptEnd.Y) / 3;
            }
            // The division is done in double, so an empty list gives NaN centre coordinates rather
            // than an exception.
            pt = new DbPt(x / lines.Count, y / lines.Count);
            foreach (var temp in lines)
            {
                // maxRange is not reset here, so calling this again on an existing area never
                // shrinks the radius; each step truncates, so a distance of 4.9 becomes 4 and the
                // point can fall just outside IfIn's circle, though the padded box still covers
                // it.
                maxRange = (int)Math.Max(maxRange, GMath.Distance(Pt, temp.ptSt));
                maxRange = (int)Math.Max(maxRange, GMath.Distance(Pt, temp.ptMid));
                maxRange = (int)Math.Max(maxRange, GMath.Distance(Pt, temp.ptEnd));
            }
            minX = (int)(pt.X - maxRange) - 1;
            minY = (int)(pt.Y - maxRange) - 1;
            maxX = (int)(pt.X + maxRange) + 1;
            maxY = (int)(pt.Y + maxRange) + 1;
        }
        public void GetAreaFrom(List<DbPt> pts)
        {
            double x = 0;
            double y = 0;
            foreach (var temp in pts)
            {
                x += temp.X;
                y += temp.Y;
            }
            pt = new DbPt(x / pts.Count, y / pts.Count);
            foreach (var temp in pts)
            {
                // The same rules as the line version apply: the radius is never reset and each
                // distance is truncated to int.
                maxRange = (int)Math.Max(maxRange, GMath.Distance(Pt, temp));
            }
            minX = (int)(pt.X - maxRange) - 1;
            minY = (int)(pt.Y - maxRange) - 1;
            maxX = (int)(pt.X + maxRange) + 1;
            maxY = (int)(pt.Y + maxRange) + 1;
        }
    }
}

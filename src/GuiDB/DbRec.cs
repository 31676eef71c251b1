/*
 * Stores an axis-aligned rectangle as two opposite corners plus its four edges as lines. It writes
 * the rectangle to and reads it from a binary stream, copies it, and draws either its outline or
 * the line between the middles of its side edges with GDI+. The corner constructor derives the
 * other two corners and the edges, while the stream constructor reads the edges back instead of
 * rebuilding them. Drawing negates every Y to map world coordinates onto the screen. Pens come
 * from a static list shared by all instances, which StaticSet must fill before any Draw or
 * DrawLine overload that reads GPens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using CyvaZa;
using GuiDB;

namespace GuiDB
{
    /// <summary>
    /// 矩形
    /// </summary>
    [Serializable]
    public class DbRec : Db
    {
        //>>>>>>>>>>>类公共属性:画笔<<<<<<<<<<<<
    private static System.Collections.Generic.List<System.Collections.Generic.List<Pen>> GPens;
        //>>>>>>>>>>>自定义的矩形属性信息<<<<<<<<<<<<

        //边框对应的画笔编号
        public int penIndex = 9;
        /// <summary>
        /// Second index into GPens[penIndex]; the corner constructor leaves it at 0.
        /// </summary>
        public int pIndex = 0;

        /// <summary>
        /// Corners as passed in. Drawing uses only the edge lines, so the corners serve BoxOrFence
        /// and saving.
        /// </summary>
        public DbPt LUPt = new DbPt();
        public DbPt RDPt = new DbPt();
        /// <summary>
        /// Top, bottom, left and right edges in world coordinates; the Draw overloads stroke these
        /// rather than the corners.
        /// </summary>
        public DbLine Line_U = new DbLine();
        public DbLine Line_D = new DbLine();
        public DbLine Line_L = new DbLine();
        public DbLine Line_R = new DbLine();
        /// <summary>
        /// Uses the width field when it is positive; otherwise falls back to GMath.Distance between
        /// Line_L and Line_R.
        /// </summary>
        public double Width
        {
            get {
                if (width > 0)
                    return width;
                else
                    return CyvaZa.GMath.Distance(Line_L, Line_R);
            }
        }
        /// <summary>
        /// Uses the hight field when it is positive; otherwise falls back to GMath.Distance between
        /// Line_U and Line_D.
        /// </summary>
        public double Hight
        {
            get {
                if (hight > 0)
                    return hight;
                else
                    return CyvaZa.GMath.Distance(Line_U, Line_D);
            }
        }
        /// <summary>
        /// True when LUPt is left of or level with RDPt in X, so a rectangle given right to left
        /// returns false.
        /// </summary>
        public bool BoxOrFence
        {
            get {
                if (LUPt.X <= RDPt.X)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Both start at -1, so Width and Hight fall back to measuring the edges.
        /// </summary>
        double width = -1;
        double hight = -1;

        //>>>>>>>>>>>自定义构造函数<<<<<<<<<<<<
        public DbRec() { }
        /// <summary>
        /// The third argument sets penIndex, not pIndex. The missing corners pair the given
        /// coordinates: luPt (0,10) and rdPt (4,2) give ruPt (4,10) and ldPt (0,2). Line_U then
        /// runs (0,10) to (4,10) and Line_L runs (0,10) to (0,2).
        /// </summary>
        public DbRec(DbPt luPt, DbPt rdPt, int pIndex = 9)
        {
            LUPt = luPt;
            RDPt = rdPt;
            penIndex = pIndex;
            DbPt ruPt = new DbPt(rdPt.X, luPt.Y);
            DbPt ldPt = new DbPt(luPt.X, rdPt.Y);
            Line_U = new DbLine(luPt.EleCopy(), ruPt.EleCopy());
            Line_D = new DbLine(ldPt.EleCopy(), rdPt.EleCopy());
            Line_L = new DbLine(luPt.EleCopy(), ldPt.EleCopy());
            Line_R = new DbLine(ruPt.EleCopy(), rdPt.EleCopy());
        }
        //构造：读取数据流
        public DbRec(BinaryReader binaryReader)
        {
            // Only tag 0 is read; any other tag leaves the defaults. The order matches DataSave.
            // Width and hight are not stored, so Width and Hight on a loaded rectangle measure its
            // edges.
            int tIndex = binaryReader.ReadInt32();
            if (tIndex == (int)0)
            {
                penIndex = binaryReader.ReadInt32();
                pIndex = binaryReader.ReadInt32();

                LUPt = new DbPt(binaryReader);
                RDPt = new DbPt(binaryReader);
                Line_U = new DbLine(binaryReader);
                Line_D = new DbLine(binaryReader);
                Line_L = new DbLine(binaryReader);
                Line_R = new DbLine(binaryReader);
            }
        }
        //>>>>>>>>>>>成员自定义函数<<<<<<<<<<<<
        //复制函数
        public DbRec EleCopy()
        {
            // Copies the corners and edges through their EleCopy. The width and hight fields of
            // the copy start again at -1.
            DbRec temEle = new DbRec();
            temEle.penIndex = penIndex;
            temEle.pIndex = pIndex;
            temEle.LUPt = LUPt.EleCopy();
            temEle.RDPt = RDPt.EleCopy();
            temEle.Line_U = Line_U.EleCopy();
            temEle.Line_D = Line_D.EleCopy();
            temEle.Line_L = Line_L.EleCopy();
            temEle.Line_R = Line_R.EleCopy();
            return temEle;
        }
        //写入 数据流
        public void DataSave(BinaryWriter binaryWriter)
        {
            // The stream constructor checks this tag of 0 before reading the rest.
            binaryWriter.Write((int)0);//写入一个ID
            binaryWriter.Write(penIndex);
            binaryWriter.Write(pIndex);

            LUPt.DataSave(binaryWriter);
            RDPt.DataSave(binaryWriter);
            Line_U.DataSave(binaryWriter);
            Line_D.DataSave(binaryWriter);
            Line_L.DataSave(binaryWriter);
            Line_R.DataSave(binaryWriter);
        }

        //绘制：当前位置，保存好的位置，自定义的位置
        public void Draw(Graphics graphics)
        {
            // World Y is negated for screen space, and all four edges share
            // GPens[penIndex][pIndex].
            graphics.DrawLine(GPens[penIndex][pIndex], (float)Line_U.ptSt.X, (float)(-Line_U.ptSt.Y),
                              (float)Line_U.ptEnd.X, (float)(-Line_U.ptEnd.Y));
            graphics.DrawLine(GPens[penIndex][pIndex], (float)Line_D.ptSt.X, (float)(-Line_D.ptSt.Y),
                                         (float)Line_D.ptEnd.X, (float)(-Line_D.ptEnd.Y));
            graphics.DrawLine(GPens[penIndex][pIndex], (float)Line_L.ptSt.X, (float)(-Line_L.ptSt.Y),
                                         (float)Line_L.ptEnd.X, (float)(-Line_L.ptEnd.Y));
            graphics.DrawLine(GPens[penIndex][pIndex], (float)Line_R.ptSt.X, (float)(-Line_R.ptSt.Y),
                                         (float)Line_R.ptEnd.X, (float)(-Line_R.ptEnd.Y));
        }
        /// <summary>
        /// Draws the same outline with a pen chosen by the caller, without reading the static list.
        /// </summary>
        public void Draw(Graphics graphics, Pen GPen)
        {
            graphics.DrawLine(GPen, (float)Line_U.ptSt.X, (float)(-Line_U.ptSt.Y),
                              (float)Line_U.ptEnd.X, (float)(-Line_U.ptEnd.Y));
            graphics.DrawLine(GPen, (float)Line_D.ptSt.X, (float)(-Line_D.ptSt.Y),
                                         (float)Line_D.ptEnd.X, (float)(-Line_D.ptEnd.Y));
            graphics.DrawLine(GPen, (float)Line_L.ptSt.X, (float)(-Line_L.ptSt.Y),
                                         (float)Line_L.ptEnd.X, (float)(-Line_L.ptEnd.Y));
            graphics.DrawLine(GPen, (float)Line_R.ptSt.X, (float)(-Line_R.ptSt.Y),
                                         (float)Line_R.ptEnd.X, (float)(-Line_R.ptEnd.Y));
        }
        //绘制中线
        public void DrawLine(Graphics graphics)
        {
            // Joins Line_L.ptMid to Line_R.ptMid, with each Y negated for the screen.
            graphics.DrawLine(GPens[penIndex][pIndex],
                (float)Line_L.ptMid.X, (float)(-Line_L.ptMid.Y), (float)Line_R.ptMid.X, (float)(-Line_R.ptMid.Y));
        }
        public void DrawLine(Graphics graphics, float X, float Y)
        {
            // The offset is added before the negation, so a positive Y moves the line up in world
            // space and up on screen.
            graphics.DrawLine(GPens[penIndex][pIndex],
                (float)(Line_L.ptMid.X + X), (float)(-(Line_L.ptMid.Y + Y)), (float)(Line_R.ptMid.X + X), (float)(-(Line_R.ptMid.Y + Y)));
        }
        public void DrawLine(Graphics graphics, bool ifWhite)
        {
            // Uses the last pen in the penIndex list rather than the one at pIndex; the bool
            // argument only selects this overload.
            graphics.DrawLine(GPens[penIndex].Last(),
                (float)Line_L.ptMid.X, (float)(-Line_L.ptMid.Y), (float)Line_R.ptMid.X, (float)(-Line_R.ptMid.Y));
        }

        //设置该类的静态参数
        public static void StaticSet(List<List<Pen>> gPens)
        {
            // Shared by every DbRec; replaces the list reference that later draws read.
            GPens = gPens;
        }
    }
}

/*
 * Stores a circle or a rotated ellipse, writes it to and reads it from a binary stream, copies or
 * moves it, and draws it with GDI+. Both shape constructors precompute Rec, a bounding rectangle
 * in screen space where world Y is negated. Every Draw overload paints that rectangle, rotating
 * the Graphics transform by Ang when Ang is not near zero. Pens and brushes live in static lists
 * shared by all instances, so StaticSet must run before any Draw call; otherwise those lists are
 * null. DataSave and the stream constructor must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using CyvaZa;
using System.Drawing.Drawing2D;

namespace GuiDB
{
    [Serializable]
    public class DbCircle : Db
    {
        //>>>>>>>>>>>类公共属性:画笔/画刷//<<<<<<<<<<<<
        private static System.Collections.Generic.List<System.Collections.Generic.List<Pen>> GPens;
        /// <summary>
        /// Shared by every DbCircle and set through StaticSet. Index 0 fills shapes in the plain
        /// and offset Draw overloads, and index 1 fills them in the overload that takes a pen list,
        /// so that overload needs at least two entries.
        /// </summary>
        private static System.Collections.Generic.List<Brush> GBrushs;
        //>>>>>>>>>>>类公共属性:圆的属性信息<<<<<<<<<<<<

        //画笔的颜色编号
        public int penIndex = 9;
        /// <summary>
        /// Selects the pen inside GPens[penIndex]. Draw reads GPens[penIndex][pIndex], so both
        /// indexes must be in range of the lists given to StaticSet.
        /// </summary>
        public int pIndex = 0;

        /// <summary>
        /// When true, the Draw overloads fill Rec with a static brush instead of outlining it with
        /// a pen.
        /// </summary>
        public bool IfFill = false;

        /// <summary>
        /// Centre in world coordinates (Y up). For an ellipse it is the midpoint of CPt1 and CPt2.
        /// </summary>
        public DbPt CPt = new DbPt();
        public double Dia;
        //以下是椭圆的属性
        public bool IfEll = false;
        /// <summary>
        /// Ellipse axis ends: Rec spans Distance(CPt1, CPt2) along one axis and twice Rad across
        /// it.
        /// </summary>
        public DbPt CPt1 = new DbPt();
        public DbPt CPt2 = new DbPt();
        public double Rad;
        /// <summary>
        /// Rotation in degrees, applied about the middle of Rec's left edge. Values within 0.01 of
        /// zero skip the transform.
        /// </summary>
        private double Ang = 0;
        /// <summary>
        /// Drawing rectangle in screen space: world Y is negated, so Rec.Y is the top edge at minus
        /// the centre Y minus half the height.
        /// </summary>
        private System.Drawing.RectangleF Rec = new RectangleF();

        //>>>>>>>>>>>自定义构造函数<<<<<<<<<<<<
        public DbCircle() { }
        /// <summary>
        /// Rec is truncated to whole units. With CPt (10.7, 5) and dia 3, Rec.X = (int)9.2 = 9,
        /// Rec.Y = (int)(-6.5) = -6, and the size is 3 by 3. Ang stays 0, so Draw takes the
        /// unrotated branch.
        /// </summary>
        public DbCircle(DbPt pt, double dia, int index = 9, bool fill = false)
        {
            CPt = pt;
            Dia = dia;
            Rec.X = (int)(CPt.X - dia / 2);
            Rec.Y = (int)(-CPt.Y - dia / 2);
            Rec.Width = (int)dia;
            Rec.Height = (int)dia;

            penIndex = index;
            IfFill = fill;
        }
        /// <summary>
        /// Rec is laid out unrotated: it starts at CPt1, extends Distance(pt1, pt2) along +X, and
        /// its height of 2*rad is centred on CPt1's negated Y. Ang then turns it about CPt1 toward
        /// CPt2. The azimuth is scaled by 180/π, treating it as radians, and subtracted from 360
        /// because screen Y points down.
        /// </summary>
        public DbCircle(DbPt pt1, DbPt pt2, double rad, int index = 9, bool fill = false)
        {
            IfEll = true;
            CPt1 = pt1;
            CPt2 = pt2;
            CPt = new DbPt((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);

            Rad = rad;
            Ang = 360 - GMath.LineAzimuth(pt1, pt2) * 180 / Math.PI;
            Rec.X = (float)CPt1.X;
            Rec.Y = (float)(-CPt1.Y - Rad);
            Rec.Width = (float)CyvaZa.GMath.Distance(pt1, pt2);
            Rec.Height = (float)(rad * 2);

            penIndex = index;
            IfFill = fill;
        }
        //构造：读取数据流
        public DbCircle(BinaryReader binaryReader)
        {
            // A leading Int32 tag of 0 marks the layout written by DataSave; any other tag leaves
            // every field at its default. Fields are read in DataSave's order, so the two must
            // change together.
            int tIndex = binaryReader.ReadInt32();
            if (tIndex == (int)0)
            {
                penIndex = binaryReader.ReadInt32();
                pIndex = binaryReader.ReadInt32();
                IfFill = binaryReader.ReadBoolean();

                CPt = new DbPt(binaryReader);
                Dia = (double)binaryReader.ReadDouble();

                IfEll = binaryReader.ReadBoolean();
                CPt1 = new DbPt(binaryReader);
                CPt2 = new DbPt(binaryReader);
                Rad = binaryReader.ReadDouble();
                Ang = (double)binaryReader.ReadDouble();
                // Rec was stored as four doubles and is narrowed back to float here.
                Rec = new RectangleF((float)binaryReader.ReadDouble(), (float)binaryReader.ReadDouble(), (float)binaryReader.ReadDouble(), (float)binaryReader.ReadDouble());
            }
        }
        //>>>>>>>>>>>成员自定义函数<<<<<<<<<<<<
        //复制函数
        public DbCircle EleCopy()
        {
            // Builds a new instance field by field, taking the points through DbPt.EleCopy.
            DbCircle temEle = new DbCircle();
            temEle.penIndex = penIndex;
            temEle.pIndex = pIndex;
            temEle.IfFill = IfFill;

            temEle.CPt = CPt.EleCopy();
            temEle.Dia = Dia;

            temEle.IfEll = IfEll;
            temEle.CPt1 = CPt1.EleCopy();
            temEle.CPt2 = CPt2.EleCopy();
            temEle.Rad = Rad;
            temEle.Ang = Ang;
            temEle.Rec = new RectangleF((float)Rec.X, (float)Rec.Y, (float)Rec.Width, (float)Rec.Height);
            return temEle;
        }
        //写入 数据流
        public void DataSave(BinaryWriter binaryWriter)
        {
            // The stream constructor checks this tag of 0 before reading the rest.
            binaryWriter.Write((int)0);//写入一个ID
            binaryWriter.Write(penIndex);
            binaryWriter.Write(pIndex);
            binaryWriter.Write(IfFill);

            CPt.DataSave(binaryWriter);
            binaryWriter.Write((double)Dia);

            binaryWriter.Write(IfEll);
            CPt1.DataSave(binaryWriter);
            CPt2.DataSave(binaryWriter);
            binaryWriter.Write((double)Rad);
            binaryWriter.Write((double)Ang);
            binaryWriter.Write((double)Rec.X);
            binaryWriter.Write((double)Rec.Y);
            binaryWriter.Write((double)Rec.Width);
            binaryWriter.Write((double)Rec.Height);
        }
        //移动
        public DbCircle Move(double mX, double mY)
        {
            // Builds a new instance rather than changing this one. Rec.Y subtracts mY because
            // screen Y is negated world Y; for example, mY = 5 moves Rec.Y from -6 to -11.
            DbCircle temEle = new DbCircle();
            temEle.penIndex = penIndex;
            temEle.pIndex = pIndex;
            temEle.IfFill = IfFill;
            temEle.CPt = CPt.Move(mX, mY);
            temEle.Dia = Dia;
            temEle.IfEll = IfEll;
            temEle.CPt1 = CPt1.Move(mX, mY);
            temEle.CPt2 = CPt2.Move(mX, mY);
            temEle.Rad = Rad;
            temEle.Ang = Ang;
            temEle.Rec = new RectangleF(Rec.X + (float)mX, Rec.Y - (float)mY, Rec.Width, Rec.Height);
            return temEle;
        }
        //绘制：当前位置，保存好的位置，自定义的位置
        public void Draw(Graphics graphics)
        {
            // Angles within 0.01 of zero draw Rec directly. An ellipse whose azimuth gives Ang =
            // 360 still goes through the rotating branch.
            if (Math.Abs(Ang)<0.01)
            {
                if (IfFill == false)
                    graphics.DrawArc(GPens[penIndex][pIndex], Rec, 0, 360);
                else
                {
                    graphics.FillEllipse(GBrushs[0], Rec);
                }

            }
            else
            {
                // Graphics.Transform returns a copy, so curTransform can be rotated while
                // orgTransform keeps the original. Restoring orgTransform afterwards stops the
                // rotation from leaking into later drawing.
                Matrix orgTransform = graphics.Transform;
                Matrix curTransform = graphics.Transform;
                // The pivot is the middle of Rec's left edge, which is CPt1 in screen space for an
                // ellipse.
                curTransform.RotateAt((float)Ang, new PointF(Rec.X, Rec.Y + Rec.Height / 2));
                graphics.Transform = curTransform;
                if (IfFill == false)
                    graphics.DrawArc(GPens[penIndex][pIndex], Rec, 0, 360);
                else 
                {
                    graphics.FillEllipse(GBrushs[0], Rec);
                }
                //恢复
                graphics.Transform = orgTransform;
            }

        }
        /// <summary>
        /// Draws at an offset: X is added and Y subtracted because of the flipped axis. The
        /// rotation pivot is shifted the same way, so the shape turns about its displaced anchor.
        /// </summary>
        public void Draw(Graphics graphics, float X, float Y)
        {
            if (Math.Abs(Ang) < 0.01)
            {
                if (IfFill == false)
                    graphics.DrawArc(GPens[penIndex][pIndex], new RectangleF(Rec.X + X, Rec.Y - Y, Rec.Width, Rec.Height), 0, 360);
                else
                {
                    graphics.FillEllipse(GBrushs[0], new RectangleF(Rec.X + X, Rec.Y - Y, Rec.Width, Rec.Height));
                }
            }
            else
            {
                Matrix orgTransform = graphics.Transform;
                Matrix curTransform = graphics.Transform;
                curTransform.RotateAt((float)Ang, new PointF(Rec.X + X, Rec.Y + Rec.Height / 2 - Y));
                graphics.Transform = curTransform;
                if (IfFill == false)
                    graphics.DrawArc(GPens[penIndex][pIndex], new RectangleF(Rec.X + X, Rec.Y - Y, Rec.Width, Rec.Height), 0, 360);
                else
                    graphics.FillEllipse(GBrushs[0], new RectangleF(Rec.X + X, Rec.Y - Y, Rec.Width, Rec.Height));
                graphics.Transform = orgTransform;
            }
        }
        
        /// <summary>
        /// Outlines with the last pen of the supplied list and fills with GBrushs[1], instead of
        /// the instance's pen and GBrushs[0]. The list must be non-empty, because Last throws
        /// otherwise.
        /// </summary>
        public void Draw(Graphics graphics, List<Pen> GPen)
        {
            if (Math.Abs(Ang) < 0.01)
            {
                if (IfFill == false)
                    graphics.DrawArc(GPen.Last(), Rec, 0, 360);
                else
                {
                    graphics.FillEllipse(GBrushs[1], Rec);
                }

            }
            else
            {
                Matrix orgTransform = graphics.Transform;
                Matrix curTransform = graphics.Transform;
                curTransform.RotateAt((float)Ang, new PointF(Rec.X, Rec.Y + Rec.Height / 2));
                graphics.Transform = curTransform;
                if (IfFill == false)
                    graphics.DrawArc(GPen.Last(), Rec, 0, 360);
                else
                    graphics.FillEllipse(GBrushs[1], Rec);
                graphics.Transform = orgTransform;
            }
        }
        //设置该类的静态参数
        public static void StaticSet(List<List<Pen>> gPens, List<Brush> gBrushs)
        {
            // Replaces the list references for all instances at once; every later Draw uses
            // whatever lists were last passed here.
            GPens = gPens;
            GBrushs = gBrushs;
        }
    }
}

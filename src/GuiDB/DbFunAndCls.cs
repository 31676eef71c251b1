/*
 * Provides geometry helpers. RecBox turns a point array, rectangle, text, beam, wall, column or
 * line into four corner points with two edge lengths and an axis-alignment flag; the beam, wall
 * and line cases go through GetPts, which offsets an axis by half a width to each side. Vector is
 * a 2D vector with dot, cross, normalisation and translation operators for DbPt and DbLine. CrPt,
 * TriMesh and TagInfo bundle points with extra data, and Tri and Edge describe a triangulation by
 * integer indices, using -1 for a missing neighbour.
 */
using CyvaZa;
using SyteNix;
using System;
using System.Collections.Generic;

namespace GuiDB
{
    /// <summary>
    /// IfNor starts false and is set to true when the Pts[0]→Pts[1] edge is horizontal or vertical.
    /// </summary>
    public class RecBox
    {
        public double LengthX;
        public double LengthY;
        public DbPt[] Pts = new DbPt[4];//长边为x方向,短边为y方向
        public bool IfNor = false;
        public RecBox()
        {

        }
        /// <summary>
        /// Keeps the caller's array itself rather than a copy, so later changes to either array
        /// show in both; the array needs at least four points. The IsEqual calls here pass 1 where
        /// the other constructors pass 0.001.
        /// </summary>
        public RecBox(DbPt[] RecPts)
        {
            Pts = RecPts;
            LengthX = GMath.Distance(Pts[0], Pts[1]);
            LengthY = GMath.Distance(Pts[0], Pts[3]);
            if (GMath.IsEqual(Pts[0].X - Pts[1].X, 0, 1)
            || GMath.IsEqual(Pts[0].Y - Pts[1].Y, 0, 1))
            {
                IfNor = true;
            }
            else
            {
                IfNor = false;
            }
        }
        /// <summary>
        /// IfNor is judged from the upper edge Line_U, while the corners come from the lower, right
        /// and left edges.
        /// </summary>
        public RecBox(DbRec rec)
        {
            if (GMath.IsEqual(rec.Line_U.ptSt.X - rec.Line_U.ptEnd.X, 0, 1)
            || GMath.IsEqual(rec.Line_U.ptSt.Y - rec.Line_U.ptEnd.Y, 0, 1))
            {
                IfNor = true;
            }
            else
            {
                IfNor = false;
            }
            Pts[0] = rec.Line_D.ptSt;
            Pts[1] = rec.Line_R.ptSt;
            Pts[2] = rec.Line_R.ptEnd;
            Pts[3] = rec.Line_L.ptEnd;
            LengthX = rec.Line_U.GetLong();
            LengthY = rec.Line_L.GetLong();
        }
        /// <summary>
        /// Builds a box around the line joining the midpoints of the text's left and right edges.
        /// The left edge length is scaled by 0.61, and half of the result, truncated to int,
        /// becomes the offset to each side: for a left edge of 100, TextLength is 61, off is 30 and
        /// LengthY is 60.
        /// </summary>
        public RecBox(DbText textStr)
        {
            double TextLength = textStr.TextRec.Line_L.GetLong() * 0.61;
            int Node1 = 60;//需要额外舍到60%位置，因为DXF的标注字段超过标注线界限以后会直线水平排布。
            int Node2 = 40;
            int off = (int)(TextLength * 0.5);
            DbLine line = new DbLine(textStr.TextRec.Line_L.ptMid, textStr.TextRec.Line_R.ptMid, 9);
            DbLine line_U = new DbLine(GMath.GetPtOnLine(line, true, Node1), GMath.GetPtOnLine(line, false, Node2), 9);
            DbLine LineV = GMath.LineOffset(line_U, true, off);
            DbLine LineD = GMath.LineOffset(line_U, false, off);
            Pts[0] = LineD.ptSt;
            Pts[1] = LineD.ptEnd;
            Pts[2] = LineV.ptEnd;
            Pts[3] = LineV.ptSt;
            LengthX = LineD.GetLong();
            LengthY = off * 2;
            if (GMath.IsEqual(Pts[0].X, Pts[1].X, 0.001)
            || GMath.IsEqual(Pts[0].Y, Pts[1].Y, 0.001))
            {
                IfNor = true;
            }
        }

        /// <summary>
        /// Integer division gives the half width, so a beam 255 wide gives an offset of 127.
        /// </summary>
        public RecBox(GuiBeam beam)
        {
            int HalfOff = GFunc.GetBeamWidth(beam) / 2;
            GetPts(beam.axisLine, HalfOff);
        }
        public RecBox(GuiWall beam)
        {
            int HalfOff = beam.WallType.B / 2;
            GetPts(beam.axisLine, HalfOff);
        }

        /// <summary>
        /// i selects which ConPts entry is the centre. Type 3 builds a D by D square with no
        /// rotation. Every other type builds a B by H box and rotates its corners about the centre
        /// by ZuAngle; the type 1 branch does the same as the fallback.
        /// </summary>
        public RecBox(GuiColumn col, int i = 0)
        {
            var ct = col.ColType;
            var ctType = ct.Type;
            if (ctType == 1)
            {
                Pts[0] = col.ConPts[i].Move(-ct.B / 2, -ct.H / 2);
                Pts[1] = col.ConPts[i].Move(ct.B / 2, -ct.H / 2);
                Pts[2] = col.ConPts[i].Move(ct.B / 2, ct.H / 2);
                Pts[3] = col.ConPts[i].Move(-ct.B / 2, ct.H / 2);
                Pts[0] = GMath.PtRotate(col.ConPts[i], Pts[0], col.ZuAngle);
                Pts[1] = GMath.PtRotate(col.ConPts[i], Pts[1], col.ZuAngle);
                Pts[2] = GMath.PtRotate(col.ConPts[i], Pts[2], col.ZuAngle);
                Pts[3] = GMath.PtRotate(col.ConPts[i], Pts[3], col.ZuAngle);
            }
            else if (ctType == 3)
            {
                Pts[0] = col.ConPts[i].Move(-ct.D / 2, -ct.D / 2);
                Pts[1] = col.ConPts[i].Move(ct.D / 2, -ct.D / 2);
                Pts[2] = col.ConPts[i].Move(ct.D / 2, ct.D / 2);
                Pts[3] = col.ConPts[i].Move(-ct.D / 2, ct.D / 2);
            }
            else
            {
                Pts[0] = col.ConPts[i].Move(-ct.B / 2, -ct.H / 2);
                Pts[1] = col.ConPts[i].Move(ct.B / 2, -ct.H / 2);
                Pts[2] = col.ConPts[i].Move(ct.B / 2, ct.H / 2);
                Pts[3] = col.ConPts[i].Move(-ct.B / 2, ct.H / 2);
                Pts[0] = GMath.PtRotate(col.ConPts[i], Pts[0], col.ZuAngle);
                Pts[1] = GMath.PtRotate(col.ConPts[i], Pts[1], col.ZuAngle);
                Pts[2] = GMath.PtRotate(col.ConPts[i], Pts[2], col.ZuAngle);
                Pts[3] = GMath.PtRotate(col.ConPts[i], Pts[3], col.ZuAngle);
            }

            // LengthY uses the Pts[1]→Pts[2] edge here, whereas the point-array constructor uses
            // Pts[0]→Pts[3].
            LengthX = GMath.Distance(Pts[0], Pts[1]);
            LengthY = GMath.Distance(Pts[1], Pts[2]);
            if (GMath.IsEqual(Pts[0].X, Pts[1].X, 0.001)
            || GMath.IsEqual(Pts[0].Y, Pts[1].Y, 0.001))
            {
                IfNor = true;
            }
        }
        /// <summary>
        /// With the default off of 1, the box is 2 wide around the line.
        /// </summary>
        public RecBox(DbLine l0, int off = 1)
        {
            GetPts(l0, off);
        }
        /// <summary>
        /// Offsets the line by HalfOff to each side, then takes the corners from the two offset
        /// lines. It overwrites Pts, LengthX and LengthY but only ever sets IfNor to true, never
        /// back to false.
        /// </summary>
        public void GetPts(DbLine Line, double HalfOff)
        {
            DbLine NewLineL;
            DbLine NewLineR;
            if (Line.ifArc)
            {
                // For an arc, the sign that GMath.Direction returns at the midpoint decides which
                // side takes the offset arc and which takes the offset of Mid_line.
                int JudgeResult = GMath.Direction(Line, Line.ptMid);
                DbLine Mid_line = GMath.ParaLine(Line, Line.ptMid);//垂直弧线该点的直线
                if (JudgeResult > 0)
                {
                    NewLineL = GMath.LineOffset(Mid_line, true, HalfOff);
                    NewLineR = GMath.LineOffset(Line, false, HalfOff);
                }
                else
                {
                    NewLineL = GMath.LineOffset(Line, true, HalfOff);
                    NewLineR = GMath.LineOffset(Mid_line, false, HalfOff);
                }
            }
            else
            {
                NewLineL = GMath.LineOffset(Line, true, HalfOff);
                NewLineR = GMath.LineOffset(Line, false, HalfOff);
            }
            // Each corner is the foot of the other line's endpoint when that foot lies off the
            // line; when the foot lies on the line, the line's own endpoint is used instead.
            DbPt pa = GMath.FootPt(NewLineL, NewLineR.ptSt);
            DbPt pb = GMath.FootPt(NewLineL, NewLineR.ptEnd);
            DbPt pc = GMath.FootPt(NewLineR, NewLineL.ptEnd);
            DbPt pd = GMath.FootPt(NewLineR, NewLineL.ptSt);

            Pts[0] = GMath.IfOn(NewLineL, pa) ? NewLineL.ptSt : pa;
            Pts[1] = GMath.IfOn(NewLineL, pb) ? NewLineL.ptEnd : pb;//长边，x方向矢量
            Pts[2] = GMath.IfOn(NewLineR, pc) ? NewLineR.ptEnd : pc;
            Pts[3] = GMath.IfOn(NewLineR, pd) ? NewLineR.ptSt : pd;
            LengthX = NewLineL.GetLong();
            LengthY = GMath.Distance(NewLineL, NewLineR);
            if (GMath.IsEqual(Pts[0].X, Pts[1].X, 0.001)
            || GMath.IsEqual(Pts[0].Y, Pts[1].Y, 0.001))
            {
                IfNor = true;
            }
        }

    }
    public class Vector
    {
        public double X;
        public double Y;
        public Vector(double Vx, double Vy)
        {
            X = Vx;
            Y = Vy;
        }
        public Vector(DbPt p1, DbPt p2)
        {
            X = p2.X - p1.X;
            Y = p2.Y - p1.Y;
        }
        public Vector(DbLine l0)
        {
            X = l0.ptEnd.X - l0.ptSt.X;
            Y = l0.ptEnd.Y - l0.ptSt.Y;
        }
        /// <summary>
        /// Returns this same instance for the zero vector and otherwise a new unit vector: (3, 4)
        /// has norm 5 and gives (0.6, 0.8).
        /// </summary>
        public Vector Standard()
        {
            if (X == 0 && Y == 0)
            {
                return this;
            }
            else
            {
                double D1 = Norm();
                return new Vector(X / D1, Y / D1);
            }
        }
        public Vector Reverse()
        {
            return this * -1;
        }

        public double Norm()
        {
            double D = Math.Sqrt(X * X + Y * Y);
            return D;
        }
        /// <summary>
        /// Turns the vector a quarter turn clockwise, so (1, 0) becomes (0, -1).
        /// </summary>
        public static Vector VerVec(Vector V1)
        {
            return new Vector(V1.Y, -V1.X);
        }
        /// <summary>
        /// Divides the dot product by the product of the norms. If either vector is zero, the
        /// division is 0/0 and the result is NaN.
        /// </summary>
        public double Cos(Vector v1)
        {
            return (v1 * this) / (v1.Norm() * this.Norm());
        }
        /// <summary>
        /// The z part of the 2D cross product. It is positive when v1 lies counterclockwise of this
        /// vector, so (1, 0) with (0, 1) gives 1, and it is 0 for parallel vectors.
        /// </summary>
        public double VecProduct(Vector v1)
        {
            return this.X * v1.Y - this.Y * v1.X;
        }
        /// <summary>
        /// Vector times vector is the dot product and returns a double; vector times double scales
        /// the vector and returns a new Vector.
        /// </summary>
        public static double operator *(Vector v1, Vector v2)
        {
            return v1.X * v2.X + v1.Y * v2.Y;
        }
        public static Vector operator *(Vector v1, double sc)
        {
            return new Vector(v1.X * sc, v1.Y * sc);
        }
        public static Vector operator /(Vector v1, double sc)
        {
            return new Vector(v1.X / sc, v1.Y / sc);
        }
        /// <summary>
        /// Shifts both ends of the line by the vector and builds a new DbLine from the shifted
        /// ends.
        /// </summary>
        public static DbLine operator +(DbLine l0, Vector v1)
        {
            return new DbLine(l0.ptSt.Move(v1.X, v1.Y), l0.ptEnd.Move(v1.X, v1.Y), 9);
        }
        public static DbPt operator +(DbPt pt, Vector v1)
        {
            return new DbPt(pt.X + v1.X, pt.Y + v1.Y);
        }
        //本向量在向量v1所在直线上的投影
        public double Project(Vector v1)
        {
            // Returns a scalar: (3, 4) projected onto (2, 0) gives 6 / 2 = 3. A zero v1 makes the
            // divisor 0.
            return (this * v1) / v1.Norm();
        }

    }
    [Serializable]
    public class CrPt : DbPt
    {

        public DbLine line = null; // 包含线信息

        /// <summary>
        /// Copies only X and Y from pt and keeps a reference to l0, which may be null.
        /// </summary>
        public CrPt(DbPt pt, DbLine l0 = null)
        {
            X = pt.X;
            Y = pt.Y;
            line = l0;
        }

    }
    [Serializable]
    public class TriMesh : Db
    {
        public List<DbPt> Pts = new List<DbPt>();
        public double MaxX;
        public double MaxY;
        public double MinX;
        public double MinY;

        /// <summary>
        /// Stores new points built from the X and Y of each input. MaxX, MaxY, MinX and MinY are
        /// not set here and stay 0.
        /// </summary>
        public TriMesh(DbPt p1, DbPt p2, DbPt p3)
        {
            Pts.Add(new DbPt(p1.X, p1.Y));
            Pts.Add(new DbPt(p2.X, p2.Y));
            Pts.Add(new DbPt(p3.X, p3.Y));
        }
    }

    public class TagInfo
    {
        public DbPt Pt;
        public string Content;
        public int Type;

        public TagInfo() { }

        /// <param name="pt">标注点</param>
        /// <param name="con">标注内容</param>
        /// <param name="type">插入类型</param>
        public TagInfo(DbPt pt, string con, int type = 0)
        {
            Pt = pt;
            Content = con;
            Type = type;
        }
    }

    public class Tri
    {
        public int NodeA;
        public int NodeB;
        public int NodeC;
        public int AdjTriA = -1; // 对顶点A的对边的邻接三角形。-1为无
        /// <summary>
        /// AdjTriB and AdjTriC follow AdjTriA's rule for the edges opposite vertices B and C.
        /// </summary>
        public int AdjTriB = -1;
        public int AdjTriC = -1;

        public Tri() { }
    }

    public class Edge
    {
        /// <summary>
        /// Start and End are vertex indices; LeftTri and RightTri are triangle indices and hold -1
        /// while no triangle lies on that side.
        /// </summary>
        public int Start;
        public int End;
        public int LeftTri = -1; //左三角形
        public int RightTri = -1;//右三角形
        public Edge() { }
    }
}

/*
 * Stores one drawable piece of geometry: a straight segment between two points, or an arc through
 * a start, middle and end point. Making an arc, moving it or calling ReCalArc turns the three
 * points into the bounding square and the start and sweep angles that Graphics.DrawArc needs. Draw
 * flips every Y to screen space and takes its pens from static tables, which StaticSet must fill
 * before any Draw or GetPIndex call. DataSave and the BinaryReader constructor read and write the
 * same field order.
 */
using System;
using System.IO;
using GuiDB;
using CyvaZa;
using System.Collections.Generic;
using SyteNix;
using System.Linq;

namespace GuiDB
{
    [Serializable]
    public class DbLine : Db
    {
        /// <summary>
        /// Pens indexed first by penIndex, then by pIndex; shared by every instance.
        /// </summary>
        private static List<List<System.Drawing.Pen>> GPens;
        private static List<List<System.Drawing.Pen>> RelaGPens;

        /// <summary>
        /// When true, Draw uses Rec, stAng and toAng instead of the two end points.
        /// </summary>
        public bool ifArc = false;
        public DbPt ptSt = new DbPt();
        public DbPt ptMid = new DbPt();
        public DbPt ptEnd = new DbPt();
        /// <summary>
        /// Selects the pen list in GPens or RelaGPens; pIndex selects the pen within that list and
        /// is set by GetPIndex.
        /// </summary>
        public int penIndex = 9;
        public int pIndex = 0;

        /// <summary>
        /// Bounding square of the arc's circle in screen coordinates, with Y already negated; it is
        /// only meaningful while ifArc is true.
        /// </summary>
        public System.Drawing.RectangleF Rec = new System.Drawing.RectangleF();
        /// <summary>
        /// stAng is the DrawArc start angle in degrees and toAng is the sweep in degrees.
        /// </summary>
        public double stAng;
        public double toAng;

        public DbLine()
        {

        }
        
        public DbLine(double stx, double sty, double stz,double endx,double endy, double endz, int index = 9)
        {
            ptSt = new DbPt(stx, sty, stz);
            ptEnd = new DbPt(endx, endy, endz);
            // Only X and Y are averaged here, so the midpoint is built without the Z value.
            ptMid = new DbPt((stx + endx) / 2, (sty + endy) / 2);
            penIndex = index;
       }
        public DbLine(DbPt pt1, DbPt pt2,int index = 9)
        {
            ptSt = pt1;
            ptEnd = pt2;
            ptMid = new DbPt((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2, (pt1.Z + pt2.Z) / 2);
            penIndex = index;
        }

        public DbLine(DbPt pt1, DbPt pt2, DbPt pt3, int index = 9)
        {
            ifArc = true;
            ptSt = pt1;
            ptEnd = pt2;
            ptMid = pt3;
            penIndex = index;
            // When GMath gives no center, the else branch turns this into a straight segment.
            DbPt ptCenter = GMath.GetArcCenter(ptSt, ptEnd, ptMid);
            if (ptCenter != null)
            {
                double R = GMath.GetArcRadius(ptSt, ptEnd, ptMid);
                Rec.X = (float)(ptCenter.X - R);
                // The center Y is negated to match the screen-space Y used by Draw.
                Rec.Y = (float)((-ptCenter.Y) - R);
                // The diameter is truncated to a whole number: for R = 10.7 the width is 21, while
                // X still uses the exact R.
                Rec.Width = (float)(int)(R * 2);
                Rec.Height = (float)(int)(R * 2);

                // Azimuths are converted from radians to degrees to match DrawArc.
                double angSt = GMath.LineAzimuth(ptCenter, ptSt) * 180 / Math.PI;
                double angEnd = GMath.LineAzimuth(ptCenter, ptEnd) * 180 / Math.PI;
                double angMid = GMath.LineAzimuth(ptCenter, pt3) * 180 / Math.PI;
                // bl counts how many of the three comparisons hold, which shows the order of the
                // points around the circle. For st=10, mid=50, end=90, bl=2, so stAng=270 and
                // toAng=80. For st=350, mid=10, end=40, bl is also 2, and the sweep wraps to
                // 360-(350-40)=50.
                int bl = 0;
                if (angMid > angSt) bl++;
                if (angEnd > angMid) bl++;
                if (angSt > angEnd) bl++;
                if (bl >= 2)
                {
                    stAng = 360 - angEnd;
                    if (angEnd > angSt)
                        toAng = angEnd - angSt;
                    else
                        toAng = (360 - (angSt - angEnd));
                }
                else
                {
                    stAng = 360 - angSt;
                    if (angEnd < angSt)
                        toAng = angSt - angEnd;
                    else
                        toAng = (360 - (angEnd - angSt));
                }
            }
            else
            {
                ifArc = false;
                ptMid = new DbPt((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2, (pt1.Z + pt2.Z) / 2);
            }
        }
        public DbLine(BinaryReader binaryReader)
        {
            // DataSave always writes 0 first. Any other leading value leaves every default in
            // place and reads nothing more from the stream.
            int totalLen = binaryReader.ReadInt32();
            if (totalLen == 0)
            {
                ifArc = binaryReader.ReadBoolean();
                ptSt = new DbPt(binaryReader);
                ptMid = new DbPt(binaryReader);
                ptEnd = new DbPt(binaryReader);
                penIndex = binaryReader.ReadInt32();
                pIndex = binaryReader.ReadInt32();
                // The rectangle is stored as four doubles and narrowed back to float.
                Rec = new System.Drawing.RectangleF((float)binaryReader.ReadDouble(), (float)binaryReader.ReadDouble(), (float)binaryReader.ReadDouble(), (float)binaryReader.ReadDouble());
                stAng = binaryReader.ReadDouble();
                toAng = binaryReader.ReadDouble();
            }
        }
        public DbLine EleCopy()
        {
            // The points are copied with EleCopy, so changes to the copy do not reach this line's
            // points.
            DbLine dbLine = new DbLine();
            dbLine.ifArc = this.ifArc;
            dbLine.ptSt = this.ptSt.EleCopy();
            dbLine.ptMid = this.ptMid.EleCopy();
            dbLine.ptEnd = this.ptEnd.EleCopy();
            dbLine.penIndex = this.penIndex;
            dbLine.pIndex = this.pIndex;
            dbLine.Rec = new System.Drawing.RectangleF((float)this.Rec.X, (float)this.Rec.Y, (float)this.Rec.Width, (float)this.Rec.Height);
            dbLine.stAng = this.stAng;
            dbLine.toAng = this.toAng;
            return dbLine;
        }
        public void DataSave(BinaryWriter binaryWriter)
        {
            // Leading marker that the BinaryReader constructor checks. The field order below must
            // stay in step with that constructor.
            binaryWriter.Write(0);
            binaryWriter.Write(ifArc);
            ptSt.DataSave(binaryWriter);
            ptMid.DataSave(binaryWriter);
            ptEnd.DataSave(binaryWriter);
            binaryWriter.Write(penIndex);
            binaryWriter.Write(pIndex);
            binaryWriter.Write((double)Rec.X);
            binaryWriter.Write((double)Rec.Y);
            binaryWriter.Write((double)Rec.Width);
            binaryWriter.Write((double)Rec.Height);
            binaryWriter.Write(stAng);
            binaryWriter.Write(toAng);
        }
        public DbLine Move(double mX, double mY)
        {
            // Returns a shifted copy and leaves this line unchanged. The arc geometry is
            // recomputed because Rec and the angles hold absolute positions.
            DbLine line = this.EleCopy();
            line.ptSt.MoveSelf(mX, mY);
            line.ptEnd.MoveSelf(mX, mY);
            line.ptMid.MoveSelf(mX, mY);
            if (ifArc) line.ReCalArc();
            return line;
        }
        public void MoveSelf(double mX, double mY)
        {
            ptSt.MoveSelf(mX, mY);
            ptEnd.MoveSelf(mX, mY);
            ptMid.MoveSelf(mX, mY);
            if (ifArc) ReCalArc();
        }
        public DbPt GetMid()
        {
            // Two-dimensional chord midpoint; for an arc this is not a point on the curve.
            return new DbPt((ptSt.X + ptEnd.X) / 2, (ptSt.Y + ptEnd.Y) / 2);
        }
        public double GetLong()
        {
            if (ifArc)
            {
                DbPt pt = GMath.GetArcCenter(ptSt, ptEnd, ptMid);
                if (pt == null)
                    return GMath.Distance(ptSt, ptEnd);
                else
                {
                    // This local shadows the ptMid field; the field is still passed in explicitly
                    // as this.ptMid.
                    DbPt ptMid = GMath.GetArcMid(ptSt, ptEnd, this.ptMid);
                    if (ptMid == null)
                        return GMath.Distance(ptSt, ptEnd);
                    else
                    {
                        double r = GMath.GetArcRadius(ptSt, ptEnd, this.ptMid);
                        // The angle from the arc's midpoint back to its start is half the sweep,
                        // so the length is r times twice that angle. For example, a semicircle
                        // with r=5 has a half-angle of π/2, which gives 5π. Angles above π are
                        // folded to 2π minus the angle.
                        double ang = GMath.GetLineAnclockRotateAng(new DbLine(pt, ptMid), new DbLine(pt, ptSt));
                        if (ang > Math.PI) ang = 2*Math.PI-ang;
                        return r * ang * 2;
                    }
                }
            }
            else return GMath.Distance(ptSt, ptEnd);
        }
        public DbPt GetArcCenter()
        {
            if (ifArc)
            {
                return GMath.GetArcCenter(ptSt, ptEnd, ptMid);
            }
            else return null;
        }
        public double GetArcRadius()
        {
            if (ifArc)
            {
                return GMath.GetArcRadius(ptSt, ptEnd, ptMid);
            }
            else return 0;
        }
        /// <summary>
        /// Rebuilds Rec, stAng and toAng from the current points. Unlike the constructor, it also
        /// replaces ptMid with GMath.GetArcMid's point. If no center is found, the line drops to a
        /// straight segment.
        /// </summary>
        public void ReCalArc()
        {
            DbPt ptCenter = GMath.GetArcCenter(ptSt, ptEnd, ptMid);
            if (ptCenter != null)
            {
                double R = GMath.GetArcRadius(ptSt, ptEnd, ptMid);
                ptMid = GMath.GetArcMid(ptSt, ptEnd, ptMid);

                Rec.X = (float)(ptCenter.X - R);
                Rec.Y = (float)((-ptCenter.Y) - R);
                Rec.Width = (float)(int)(R * 2);
                Rec.Height = (float)(int)(R * 2);

                double angSt = GMath.LineAzimuth(ptCenter, ptSt) * 180 / Math.PI;
                double angEnd = GMath.LineAzimuth(ptCenter, ptEnd) * 180 / Math.PI;
                double angMid = GMath.LineAzimuth(ptCenter, ptMid) * 180 / Math.PI;
                int bl = 0;
                if (angMid > angSt) bl++;
                if (angEnd > angMid) bl++;
                if (angSt > angEnd) bl++;
                if (bl >= 2)
                {
                    stAng = 360 - angEnd;
                    if (angEnd > angSt)
                        toAng = angEnd - angSt;
                    else
                        toAng = (360 - (angSt - angEnd));
                }
                else
                {
                    stAng = 360 - angSt;
                    if (angEnd < angSt)
                        toAng = angSt - angEnd;
                    else
                        toAng = (360 - (angEnd - angSt));
                }

            }
            else
            {
                ifArc = false;
                ptMid = new DbPt((ptSt.X + ptEnd.X) / 2, (ptSt.Y + ptEnd.Y) / 2, (ptSt.Z + ptEnd.Z) / 2);
            }
        }
        public void GetPIndex()
        {
            // A pen variant is chosen by length only when this pen list has more than one pen;
            // otherwise pIndex keeps its value.
            if (GPens[penIndex].Count > 1)
            {
                this.pIndex = GFunc.GetPIndex(GetLong());
            }
        }
        public void Draw(System.Drawing.Graphics graphics)
        {
            if (!ifArc)
                graphics.DrawLine(GPens[penIndex][pIndex], (float)this.ptSt.X, (float)(0 - this.ptSt.Y), (float)(this.ptEnd.X), (float)(0 - this.ptEnd.Y));
            else graphics.DrawArc(GPens[penIndex][pIndex], this.Rec, (float)this.stAng, (float)this.toAng);
        }
        /// <summary>
        /// Draws with the first pen of RelaGPens instead of the pIndex variant.
        /// </summary>
        public void Draw(System.Drawing.Graphics graphics,bool bl)
        {
            if (!ifArc)
                graphics.DrawLine(RelaGPens[penIndex][0], (float)this.ptSt.X, (float)(0 - this.ptSt.Y), (float)(this.ptEnd.X), (float)(0 - this.ptEnd.Y));
            else graphics.DrawArc(RelaGPens[penIndex][0], this.Rec, (float)this.stAng, (float)this.toAng);
        }
        /// <summary>
        /// The offset is added to X and subtracted from the negated Y, so a positive Y offset moves
        /// the shape up on screen.
        /// </summary>
        public void Draw(System.Drawing.Graphics graphics, float X, float Y)
        {
            if (!ifArc)
                graphics.DrawLine(GPens[penIndex][pIndex], (float)(this.ptSt.X + X), (float)(0 - this.ptSt.Y - Y), (float)(this.ptEnd.X + X), (float)(0 - this.ptEnd.Y - Y));
            else graphics.DrawArc(GPens[penIndex][pIndex], new System.Drawing.RectangleF(this.Rec.X + X, this.Rec.Y - Y, this.Rec.Width, this.Rec.Height), (float)this.stAng, (float)this.toAng);
        }
        /// <summary>
        /// Draws with the last pen of the given list, bypassing both static tables.
        /// </summary>
        public void Draw(System.Drawing.Graphics graphics,List<System.Drawing.Pen> GPen)
        {
            if (!ifArc)
                graphics.DrawLine(GPen.Last<System.Drawing.Pen>(), (float)this.ptSt.X, (float)(0 - this.ptSt.Y), (float)(this.ptEnd.X), (float)(0 - this.ptEnd.Y));
            else graphics.DrawArc(GPen.Last<System.Drawing.Pen>(), this.Rec, (float)this.stAng, (float)this.toAng);
        }
        /// <summary>
        /// Must be called before Draw or GetPIndex. Both tables must have an entry at every
        /// penIndex in use.
        /// </summary>
        public static void StaticSet(List<List<System.Drawing.Pen>> gPens,List<List<System.Drawing.Pen>> rgPens)
        {
            GPens = gPens;
            RelaGPens = rgPens;
        }
    }
}

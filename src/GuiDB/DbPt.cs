/*
 * Defines a point with double X, Y, Z and an int Status, deriving from the serializable base Db. A
 * point can be written to a binary stream and rebuilt from one, and it can be turned into float 2D
 * types with Y negated. It can also be moved, rotated or mirrored, and each of these three
 * transforms has a form that returns a new point and a Self form that changes this one. Rotation
 * and mirroring hand the geometry to GMath, and the Self forms copy back only X and Y.
 */
using System;
using System.Drawing;
using SharpDX;
using System.IO;
using CyvaZa;

namespace GuiDB
{
    /// <summary>
    /// 对象捕捉标志
    /// </summary>
    public static class ObjSnapFlag
    {
        /// <summary>
        /// Passed as the third DbLine argument when Mirror and MirrorSelf build their helper line.
        /// </summary>
        public const int Endpoint = 1;
    }

    /// <summary>
    /// 根对象
    /// </summary>
    [Serializable]
    public class Db
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Db()
        {
        }
    }

    /// <summary>
    /// 点对象
    /// </summary>
    [Serializable]
    public class DbPt: Db
    {
        public double X;
        public double Y;
        public double Z;
        /// <summary>
        /// 状态
        /// </summary>
        public int Status = 0;
        /// <summary>
        /// 夹点状态：Status 的取值，拾取夹点后为 Selected
        /// </summary>
        public enum EStatus { Free = 0, Selected = 1 }
        public DbPt()
        {
        }
        public DbPt(double x, double y)
        {
            X = x;
            Y = y;
        }

        public DbPt(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Reads the layout that DataSave writes: an int version, then Status, X, Y and Z. For any
        /// version other than 0 nothing more is read, and the point stays at the origin with Status
        /// 0.
        /// </summary>
        public DbPt(BinaryReader binaryReader) 
        {
            int bin = 0;
            bin = binaryReader.ReadInt32();
            if (bin == 0)
            {
                Status = binaryReader.ReadInt32();
                X = binaryReader.ReadDouble();
                Y = binaryReader.ReadDouble();
                Z = binaryReader.ReadDouble();
            }
        }

        public override string ToString()
        {
            // The point (1, 2, 3) gives "(1,2,3)", and Z is always included.
            return "(" + X.ToString() + "," + Y.ToString() + "," + Z.ToString() + ")";
        }
        public SharpDX.Vector2 ToVector2()
        {
            // Y is negated on the way to float, so (3, 5) becomes (3, -5), and Z is dropped.
            return new SharpDX.Vector2((float)X, (float)-Y);
        }

        public DbPt EleCopy()
        {
            DbPt Pt1 = new DbPt();
            Pt1.Status = Status;
            Pt1.X = X;
            Pt1.Y = Y;
            Pt1.Z = Z;
            return Pt1;
        }
        /// <summary>
        /// The field order must match the BinaryReader constructor, and the leading 0 is the
        /// version that the reader checks.
        /// </summary>
        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(Status);
            binaryWriter.Write(X);
            binaryWriter.Write(Y);
            binaryWriter.Write(Z);
        }
        public PointF toPointF()
        {
            return new PointF((float)X, (float)-Y);
        }
        /// <summary>
        /// 移动函数
        /// </summary>
        /// <param name="mX"></param>
        /// <param name="mY"></param>
        /// <returns></returns>
        public DbPt Move(double mX, double mY)
        {
            // Z is carried over unchanged but Status is not copied, so the new point starts at
            // Status 0.
            return new DbPt(X + mX, Y + mY, Z);
        }

        /// <summary>
        /// 移动函数
        /// </summary>
        /// <param name="mX"></param>
        /// <param name="mY"></param>
        public void MoveSelf(double mX, double mY)
        {
            X += mX;
            Y += mY;
        }

        /// <summary>
        /// 功能：点绕指定点旋转
        /// </summary>
        /// <returns></returns>
        public DbPt Rotate(DbPt bPt, double Ang)
        {
            return GMath.PtRotate(bPt, this, Ang);
        }

        /// <summary>
        /// 功能：点绕指定点旋转
        /// </summary>
        public void RotateSelf(DbPt bPt, double Ang)
        {
            // Only X and Y are taken from the rotated point, so Z and Status keep their values.
            DbPt bP = GMath.PtRotate(bPt, this, Ang);
            X = bP.X;
            Y = bP.Y;
        }

        /// <summary>
        /// 功能：计算点关于直线的对称点
        /// 输入：DbLine line
        /// 返回：对称点
        /// </summary>
        /// <returns></returns>
        public DbPt Mirror(DbLine line)
        {
            DbPt pt0 = GMath.FootPt(line, this);
            double Len = GMath.Distance(this, pt0);
            // Within 0.01 of the line the point counts as lying on it and is its own image. The
            // returned copy carries only X and Y, so Z and Status come back as 0.
            if (Len > 0.01)
            {
                // The helper line runs from this point to its foot pt0, and Len, the distance
                // between them, goes to GMath.GetPtOutLine with false, whose result is returned as
                // is.
                DbPt pt2 = GMath.GetPtOutLine(new DbLine(this, pt0, ObjSnapFlag.Endpoint), false, Len);//计算垂直方向点
                return pt2;
            }
            else
            {
                return new DbPt(this.X, this.Y);
            }
        }

        /// <summary>
        /// 功能：点关于直线镜像
        /// </summary>
        public void MirrorSelf(DbLine line)
        {
            DbPt pt0 = GMath.FootPt(line, this);
            double Len = GMath.Distance(this, pt0);
            // Unlike Mirror, a point within 0.01 of the line is left untouched here, Z included.
            if (Len > 0.01)
            {
                DbPt pt2 = GMath.GetPtOutLine(new DbLine(this, pt0, ObjSnapFlag.Endpoint), false, Len);//计算垂直方向点
                X = pt2.X;
                Y = pt2.Y;
            }
        }

    }
}

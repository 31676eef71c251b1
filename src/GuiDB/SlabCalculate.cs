/*
 * Defines four drawing elements for slab calculation views: a text label, a calculation axis line,
 * a rigid link line, and a column or wall calculation node. They share one lifecycle. Constructors
 * fill ConPts. DataSave writes the type name, version 0, the shared data through PubSave, then any
 * own fields. Activate rebuilds the drawable Lines, Circles or Texts and the EleArea from ConPts.
 * The BackDbEle_ methods build a new transformed element and activate it, leaving the source as it
 * was. Moving an axis or rigid link in place also refreshes the joint or rigid data through GFunc
 * and redraws the UI.
 */
using System;
using System.IO;
using CyvaZa;
using SyteNix;
using Color = System.Drawing.Color;



namespace GuiDB
{
    #region 【辅助类定义】

    /// <summary>
    /// A label anchored at ConPts[0] whose single DbText is built in the constructor from the
    /// string, angle and alignment.
    /// </summary>
    [Serializable()]
    public class SlabCalText: DbElement
    {
        /// <summary>
        /// The parameterless constructor keeps 7, while the full constructor defaults this to 1;
        /// the value is passed to DbText as its type index.
        /// </summary>
        public int TypeIndex = 7;

        /// <summary>
        /// Alignment codes are passed unchanged to the DbText constructor.
        /// </summary>
        public int HorAlign = 0;

        public int VerAlign = 0;

        public SlabCalText()
        {
            // Leaves ConPts and Texts empty; EleCopy relies on PubCopy to fill them, and Activate
            // and the transforms index ConPts[0], so a point must exist before those run.
            this.UniqueId = Guid.NewGuid().ToString();
        }

        public SlabCalText(String textStr, DbPt pt, double ang, int typeIndex = 1, int horAli = 0, int verAli = 0, int TextScaleIndex =3)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            this.ConPts.Add(pt);
            this.Ang = ang;
            this.TypeIndex = typeIndex;
            this.HorAlign = horAli;
            this.VerAlign = verAli;

            // "xxxx" and " " are treated as no text: no DbText is created, Texts stays empty and
            // Activate skips the layout; the transforms pass " " for an empty label so it stays
            // empty.
            if (textStr != "xxxx" && textStr != " ")
            {
                // The text gets the negated element angle; Activate applies the same negation
                // again, so the label angle is always the opposite sign of Ang.
                DbText text = new DbText(this.ConPts[0], -this.Ang, this.TypeIndex, textStr, HorAlign, VerAlign);
                this.Texts.Add(text);
            }
        }

        //二进制保存
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Layout is type name, version, PubSave data, then TypeIndex, HorAlign, VerAlign;
            // DataLoad reads the same order but starts at the version.
            binaryWriter.Write(this.GetType().ToString());
            int version = 0;
            binaryWriter.Write(version);
            this.PubSave(binaryWriter);
            binaryWriter.Write(this.TypeIndex);
            binaryWriter.Write(this.HorAlign);
            binaryWriter.Write(this.VerAlign);
        }
        //二进制读取
        public override void DataLoad(BinaryReader binaryReader)
        {
            int version = binaryReader.ReadInt32();
            // Only version 0 is recognized; for any other value nothing further is read and the
            // fields keep their current values.
            if (version == 0)
            {
                this.PubLoad(binaryReader);
                this.TypeIndex = binaryReader.ReadInt32();
                this.HorAlign = binaryReader.ReadInt32();
                this.VerAlign = binaryReader.ReadInt32();
            }
        }

        //活化对象
        public override void Activate()
        {
            if (this.Texts.Count > 0)
            {
                this.Texts[0].IsEnabled = false;
                this.Texts[0].Ang = -this.Ang;
                // CalOutRec measures the text rectangle for the current font and scale; the area
                // is centred on the anchor and sized by the truncated length of the rectangle's
                // upper edge. With no text, EleArea is left unchanged.
                this.Texts[0].CalOutRec(DbElement.graphics_font, this.TextScaleIndex);
                this.EleArea = new DbEleArea(this.ConPts[0], (int)this.Texts[0].TextRec.Line_U.GetLong());
            }
        }


        //复制涵数
        public override DbElement EleCopy(Boolean changeUid = false)
        {
            SlabCalText ele = new SlabCalText();
            // PubCopy carries the shared data, then the three own fields are copied; the UniqueId
            // stays the same as the source unless changeUid is set.
            this.PubCopy(ele);
            ele.TypeIndex = this.TypeIndex;
            ele.HorAlign = this.HorAlign;
            ele.VerAlign = this.VerAlign;
            if (changeUid)
            {
                ele.UniqueId = Guid.NewGuid().ToString();
            }
            return ele;
        }
        #region 【平移 旋转 镜像】
        //使对象基于XY变动副本
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // The anchor shifts only when its Status is 1; otherwise the copy sits at the same
            // position.
            DbPt pt = this.ConPts[0].Status == 1 ? this.ConPts[0].Move(X, Y) : this.ConPts[0];
            SlabCalText ele = new SlabCalText(this.Texts.Count > 0 ? this.Texts[0].TextStr : " ", pt, this.Ang, this.TypeIndex, this.HorAlign, this.VerAlign);
            ele.Activate();
            return ele;
        }
        //使对象基于旋转形成副本
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt tmp = this.ConPts[0].Rotate(pt, ang);
            // ang is taken in radians and Ang is kept in degrees, so a rotation of PI/2 turns Ang
            // 30 into 120.
            SlabCalText ele = new SlabCalText(this.Texts.Count > 0 ? this.Texts[0].TextStr : " ", tmp, this.Ang + ang * 180 / Math.PI, this.TypeIndex, this.HorAlign, this.VerAlign);
            ele.Activate();
            return ele;
        }
        //使对象基于镜像形成副本
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt tmp = this.ConPts[0].Mirror(line);
            // Mirroring negates the angle whatever the mirror line's direction, so 30 becomes -30.
            SlabCalText ele = new SlabCalText(this.Texts.Count > 0 ? this.Texts[0].TextStr : " ", tmp, -this.Ang, this.TypeIndex, this.HorAlign, this.VerAlign);
            ele.Activate();
            return ele;
        }
        #endregion

    }

    //计算轴线
    [Serializable()]
    public class GuiCalAxis : DbElement
    {
        //构造涵数
        public GuiCalAxis()
        {
            // Used by EleCopy; Activate reads ConPts[0] and ConPts[1], so two points must be added
            // (through PubCopy) before it runs.
            this.UniqueId = Guid.NewGuid().ToString();
        }
        //构造涵数
        public GuiCalAxis(DbPt pt1, DbPt pt2)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            // New DbPt objects are built from X and Y only, so later MoveSelf calls on this axis
            // do not touch the caller's points.
            this.ConPts.Add(new DbPt(pt1.X, pt1.Y));
            this.ConPts.Add(new DbPt(pt2.X, pt2.Y));
        }

        //二进制保存
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.GetType().ToString());
            int version = 0;
            binaryWriter.Write(version);
            // The axis has no fields of its own, so only the shared data is written.
            this.PubSave(binaryWriter);
        }
        //二进制读取
        public override void DataLoad(BinaryReader binaryReader)
        {
            int version = binaryReader.ReadInt32();
            if (version == 0)
            {
                this.PubLoad(binaryReader);
            }
        }
        //复制涵数
        public override DbElement EleCopy(Boolean changeUid = false)
        {
            GuiCalAxis ele = new GuiCalAxis();
            this.PubCopy(ele);
            if (changeUid)
            {
                ele.UniqueId = Guid.NewGuid().ToString();
            }
            return ele;
        }

        //活化对象
        public override void Activate()
        {
            // Activate runs after every move, so old geometry is cleared first; without this,
            // lines would pile up on each call.
            this.Lines.Clear();
            this.Circles.Clear();
            
            //获取计算角度
            this.Ang = GMath.LineAzimuth(this.ConPts[0], this.ConPts[1]);

            DbLine line = new DbLine(this.ConPts[0], this.ConPts[1], 62);
            this.Lines.Add(line);

            // The area is first centred on the midpoint with radius (length + 500) / 2, then its
            // box is overwritten with the endpoints' extent padded by 500, e.g. (0,0)-(3000,0)
            // gives X -500..3500 and Y -500..500.
            this.EleArea = new DbEleArea(line.ptMid, (int)((line.GetLong() + 500) / 2.0));

            this.EleArea.minX = (int)Math.Min(this.ConPts[0].X, this.ConPts[1].X) - 500;
            this.EleArea.maxX = (int)Math.Max(this.ConPts[0].X, this.ConPts[1].X) + 500;
            this.EleArea.minY = (int)Math.Min(this.ConPts[0].Y, this.ConPts[1].Y) - 500;
            this.EleArea.maxY = (int)Math.Max(this.ConPts[0].Y, this.ConPts[1].Y) + 500;
        }

        #region 【平移 旋转 镜像】

        //拖动涵数
        public override void EleMove(double X, double Y)
        {
            // Dragging moves both point objects in place whatever their Status, so the whole axis
            // translates.
            this.ConPts[0].MoveSelf(X, Y);
            this.ConPts[1].MoveSelf(X, Y);

            // Geometry is refreshed first, then joint attributes and visibility are recomputed for
            // the active 2D view and the UI redrawn; EbDb and its active view must be set.
            Activate();

            //重新计算节点属性
            GFunc.ReCalJoint(EbDb, EbDb.ActivView2D.GView, false);

            //重新计算节点可见性
            GFunc.RegenJoint(EbDb);
            EbDb.UIReDraw(true);
        }

        //移动XY涵数
        public override void EleMove_s(double X, double Y)
        {

            // Each endpoint is replaced only if its Status is 1, so when just one end qualifies
            // the axis is stretched rather than translated.
            this.ConPts[0] = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            this.ConPts[1] = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];

            Activate();

            //重新计算节点属性
            GFunc.ReCalJoint(EbDb, EbDb.ActivView2D.GView, false);

            //重新计算节点可见性
            GFunc.RegenJoint(EbDb);
            EbDb.UIReDraw(true);
        }


        //使对象基于XY变动副本
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            // The copy is built from new points and activated; this axis is not changed.
            GuiCalAxis ele = new GuiCalAxis(pt1, pt2);
            ele.Activate();
            return ele;
        }
        //使对象基于旋转形成副本
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt1 = ConPts[0].Rotate(pt, ang);
            DbPt pt2 = ConPts[1].Rotate(pt, ang);
            GuiCalAxis ele = new GuiCalAxis(pt1, pt2);
            ele.Activate();
            return ele;
        }
        //使对象基于镜像形成副本
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = ConPts[0].Mirror(line);
            DbPt pt2 = ConPts[1].Mirror(line);
            GuiCalAxis ele = new GuiCalAxis(pt1, pt2);
            ele.Activate();
            return ele;
        }
        #endregion

        public override void EleTips(out String str1, out String str2)
        {
            // The second tip string is always null for this element.
            str1 = "计算轴线";
            str2 = null;
        }
    }

    //计算刚性杆
    [Serializable()]
    public class GuiCalRigid : DbElement
    {
        //构造涵数
        public GuiCalRigid()
        {
            // Used by EleCopy; PubCopy must supply the two points Activate reads.
            this.UniqueId = Guid.NewGuid().ToString();
        }
        //构造涵数
        public GuiCalRigid(DbPt pt1, DbPt pt2)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            // Coordinates are copied into new points, as in the axis element.
            this.ConPts.Add(new DbPt(pt1.X, pt1.Y));
            this.ConPts.Add(new DbPt(pt2.X, pt2.Y));
        }

        //二进制保存
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.GetType().ToString());
            int version = 0;
            binaryWriter.Write(version);
            // No own fields, so only shared data is written.
            this.PubSave(binaryWriter);
        }
        //二进制读取
        public override void DataLoad(BinaryReader binaryReader)
        {
            int version = binaryReader.ReadInt32();
            if (version == 0)
            {
                this.PubLoad(binaryReader);
            }
        }
        //复制涵数
        public override DbElement EleCopy(Boolean changeUid = false)
        {
            GuiCalRigid ele = new GuiCalRigid();
            this.PubCopy(ele);
            if (changeUid)
            {
                ele.UniqueId = Guid.NewGuid().ToString();
            }
            return ele;
        }
        //活化对象
        public override void Activate()
        {
            // Cleared because Activate is called again after each move.
            this.Lines.Clear();
            this.Circles.Clear();

            //获取计算角度
            this.Ang = GMath.LineAzimuth(this.ConPts[0], this.ConPts[1]);

            DbLine line = new DbLine(this.ConPts[0], this.ConPts[1], 29);
            this.Lines.Add(line);

            // Same bounding rule as the axis: the midpoint-based area is replaced by the endpoint
            // extent padded by 500 on every side.
            this.EleArea = new DbEleArea(line.ptMid, (int)((line.GetLong() + 500) / 2.0));

            this.EleArea.minX = (int)Math.Min(this.ConPts[0].X, this.ConPts[1].X) - 500;
            this.EleArea.maxX = (int)Math.Max(this.ConPts[0].X, this.ConPts[1].X) + 500;
            this.EleArea.minY = (int)Math.Min(this.ConPts[0].Y, this.ConPts[1].Y) - 500;
            this.EleArea.maxY = (int)Math.Max(this.ConPts[0].Y, this.ConPts[1].Y) + 500;
        }

        #region 【平移 旋转 镜像】

        //拖动涵数
        public override void EleMove(double X, double Y)
        {
            // Both points move in place, translating the whole link.
            this.ConPts[0].MoveSelf(X, Y);
            this.ConPts[1].MoveSelf(X, Y);

            // After the geometry update, GFunc.GetRigid rebuilds the rigid links of the active 2D
            // view before the UI is redrawn.
            Activate();

            //重新获取刚性杆
            GFunc.GetRigid(EbDb.ActivView2D.GView);
            EbDb.UIReDraw(true);
        }

        //移动XY涵数
        public override void EleMove_s(double X, double Y)
        {

            // Only endpoints with Status 1 move, so one end can be stretched while the other stays
            // fixed.
            this.ConPts[0] = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            this.ConPts[1] = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];

            Activate();

            //重新获取刚性杆
            GFunc.GetRigid(EbDb.ActivView2D.GView);
            EbDb.UIReDraw(true);
        }


        //使对象基于XY变动副本
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            // A new activated link is returned; the source is unchanged.
            GuiCalRigid ele = new GuiCalRigid(pt1, pt2);
            ele.Activate();
            return ele;
        }
        //使对象基于旋转形成副本
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt1 = ConPts[0].Rotate(pt, ang);
            DbPt pt2 = ConPts[1].Rotate(pt, ang);
            GuiCalRigid ele = new GuiCalRigid(pt1, pt2);
            ele.Activate();
            return ele;
        }
        //使对象基于镜像形成副本
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = ConPts[0].Mirror(line);
            DbPt pt2 = ConPts[1].Mirror(line);
            GuiCalRigid ele = new GuiCalRigid(pt1, pt2);
            ele.Activate();
            return ele;
        }
        #endregion

        public override void EleTips(out String str1, out String str2)
        {
            // The second tip string is always null.
            str1 = "计算刚性杆";
            str2 = null;
        }
    }

    //计算节点
    [Serializable()]
    public class CalCenter : DbElement
    {
        /// <summary>
        /// Holds the column or wall this node was built from; only those two constructors set it,
        /// and it is not saved, loaded or copied, so it is null after a reload, an EleCopy or a
        /// transform.
        /// </summary>
        public DbElement ele;

        //构造涵数
        public CalCenter()
        {
            // Used by EleCopy; ConPts must receive two points before Activate.
            this.UniqueId = Guid.NewGuid().ToString();
        }
        //构造涵数
        public CalCenter(DbPt pt1, DbPt pt2)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            // The two points are stored as new objects from their coordinates.
            this.ConPts.Add(new DbPt(pt1.X, pt1.Y));
            this.ConPts.Add(new DbPt(pt2.X, pt2.Y));
        }
        //构造涵数
        public CalCenter(GuiColumn col)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            // Uses the column's calculation start and end points.
            this.ConPts.Add(col.CalPtSt);
            this.ConPts.Add(col.CalPtEnd);
            ele = col;
        }
        //构造涵数
        public CalCenter(GuiWall col)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            // Uses the start and end of the wall's calculation axis line.
            this.ConPts.Add(col.CalAxisLine.ptSt);
            this.ConPts.Add(col.CalAxisLine.ptEnd);
            ele = col;
        }

        //二进制保存
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.GetType().ToString());
            int version = 0;
            binaryWriter.Write(version);
            // No own fields are written; the linked element in ele is not part of the saved data.
            this.PubSave(binaryWriter);
        }
        //二进制读取
        public override void DataLoad(BinaryReader binaryReader)
        {
            int version = binaryReader.ReadInt32();
            if (version == 0)
            {
                this.PubLoad(binaryReader);
            }
        }
        //复制涵数
        public override DbElement EleCopy(Boolean changeUid = false)
        {
            CalCenter ele = new CalCenter();
            this.PubCopy(ele);
            if (changeUid)
            {
                ele.UniqueId = Guid.NewGuid().ToString();
            }
            return ele;
        }

        //活化对象
        public override void Activate()
        {
            // Cleared because Activate rebuilds all geometry from ConPts each time.
            this.Lines.Clear();
            this.Circles.Clear();

            //获取计算角度
            this.Ang = GMath.LineAzimuth(this.ConPts[0], this.ConPts[1]);

            // A circle of radius 50 always marks the first point.
            DbCircle c = new DbCircle(this.ConPts[0], 50.0, 9, true);
            this.Circles.Add(c);
            // The line is built even when not drawn, because its midpoint centres the area below.
            DbLine line = new DbLine(this.ConPts[0], this.ConPts[1], 7);

            int circleDis = 50;
            // Points farther apart than 5 get a radius-100 circle at the second point, the
            // connecting line, and an area of half the length; e.g. (0,0)-(0,4000) gives an area
            // radius 2000 centred at (0,2000). Otherwise the area radius stays 50.
            if (!GMath.IfOverlap(this.ConPts[0], this.ConPts[1], 5.0))
            {
                c = new DbCircle(this.ConPts[1], 100.0, 9, true);
                this.Circles.Add(c);
                this.Lines.Add(line);
                circleDis = (int)(line.GetLong() / 2.0);
            }

            this.EleArea = new DbEleArea(line.ptMid, circleDis);
        }

        #region 【平移 旋转 镜像】

        //使对象基于XY变动副本
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            // The copy is built from the two points alone, so it has no linked column or wall.
            CalCenter ele = new CalCenter(pt1, pt2);
            ele.Activate();
            return ele;
        }
        //使对象基于旋转形成副本
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt1 = ConPts[0].Rotate(pt, ang);
            DbPt pt2 = ConPts[1].Rotate(pt, ang);
            CalCenter ele = new CalCenter(pt1, pt2);
            ele.Activate();
            return ele;
        }
        //使对象基于镜像形成副本
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = ConPts[0].Mirror(line);
            DbPt pt2 = ConPts[1].Mirror(line);
            CalCenter ele = new CalCenter(pt1, pt2);
            ele.Activate();
            return ele;
        }
        #endregion


        public override void EleTips(out String str1, out String str2)
        {
            // The second tip string is always null.
            str1 = "柱墙计算节点";
            str2 = null;
        }
    }

    #endregion
}

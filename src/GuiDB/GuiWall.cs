/*
 * Models a concrete wall, straight or arc, from ConPts: start, end and a third point. From these,
 * Activate rebuilds the axis, two edge lines offset by half of WallType.B, and a search area given
 * by a centre and radius, then calls CalSolid. WallRec derives and caches a bounding rectangle
 * from the two edge lines, so the edges must exist before saving or copying, since both call it.
 * DataSave and DataLoad share a tagged binary layout, EleCopy shares wall types through
 * GProject.GWallTypes, and the BackDbEle methods build preview walls for move, rotate and mirror.
 * IfRelate grades how closely another wall matches this one.
 */
using System;
using System.Collections.Generic;
using CyvaZa;

namespace GuiDB
{
    [Serializable]
    public class GuiWall : DbElement
    {
        /// <summary>
        /// Id of the floor the wall's top is tied to; the constructors set it from fUid_t, and
        /// EleBeDel looks for the floor with this id.
        /// </summary>
        public string topFlUId="xxxx";
        /// <summary>
        /// Backs the read-only TopFlLevel display property; unlike topFlUId it is not written by
        /// DataSave, read by DataLoad or set by EleCopy.
        /// </summary>
        string topFlLevel = "xxxx";
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("顶部相关标高：")]
        [System.ComponentModel.Description("墙顶部所属的楼层标高")]
        [System.ComponentModel.ReadOnly(true)]
        public string TopFlLevel 
        {
            get => topFlLevel;
            set => topFlLevel = value; 
        }


        /// <summary>
        /// The top offsets, in mm per the property description, are the only level data IfRelate
        /// compares; a difference in either one gives result 2 unless IfLoseLev is set.
        /// </summary>
        public int topStOffset = 0;
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("顶部起点偏移:")]
        [System.ComponentModel.Description("墙顶部起始端相对楼层的偏移(mm)")]
        [System.ComponentModel.ReadOnly(false)]
        public int TopStOffset
        {
            get => topStOffset;
            set => topStOffset = value;
        }

        public int topEndOffset = 0;
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("顶部终点偏移:")]
        [System.ComponentModel.Description("墙顶部终止端相对楼层的偏移(mm)")]
        [System.ComponentModel.ReadOnly(false)]
        public int TopEndOffset
        {
            get => topEndOffset;
            set => topEndOffset = value;
        }

        /// <summary>
        /// Bottom floor id, set from fUid_b; the constructors leave both bottom offsets at 0.
        /// </summary>
        public string botFlUId = "xxxx";
        /// <summary>
        /// Display-only like topFlLevel: not saved, loaded or copied.
        /// </summary>
        string botFlLevel = "xxxx";
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("底部相关标高：")]
        [System.ComponentModel.Description("墙底部所属的楼层标高")]
        [System.ComponentModel.ReadOnly(true)]
        public string BotFlLevel 
        {
            get => botFlLevel; 
            set => botFlLevel = value;
        }
          
        /// <summary>
        /// Saved, loaded and copied like the top offsets, but IfRelate does not compare the bottom
        /// offsets.
        /// </summary>
        public int botStOffset = 0;
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("底部起点偏移:")]
        [System.ComponentModel.Description("墙底部起始端相对楼层的偏移(mm)")]
        [System.ComponentModel.ReadOnly(false)]
        public int BotStOffset
        {
            get => botStOffset;
            set => botStOffset = value;
        }

        public int botEndOffset = 0;
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("底部终点偏移:")]
        [System.ComponentModel.Description("墙底部终止端相对楼层的偏移(mm)")]
        [System.ComponentModel.ReadOnly(false)]
        public int BotEndOffset 
        {
            get => botEndOffset;
            set => botEndOffset = value;
        }

        public int nfw = 0;
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("抗震等级:")]
        [System.ComponentModel.Description("墙的抗震等级")]
        [System.ComponentModel.ReadOnly(false)]
        public int Nfw 
        {
            get => nfw;
            set => nfw = value;
        }

        public int rcw = 0;
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("材料强度:")]
        [System.ComponentModel.Description("墙的材料强度")]
        [System.ComponentModel.ReadOnly(false)]
        public int Rcw 
        {
            get => rcw;
            set => rcw = value; 
        }

        /// <summary>
        /// DataLoad restores only this id and does not rebuild WallType, which keeps whatever
        /// instance the object already holds, the default one after the parameterless constructor.
        /// </summary>
        public string TypeUId = "xxxx";                                 //类型唯一标识
        /// <summary>
        /// Lazy cache behind WallRec(); null means it is computed on the next call, and DataLoad
        /// fills it straight from the stream.
        /// </summary>
        public DbRec wallRec = null;                                    //调整前墙毛边矩形
        /// <summary>
        /// Axis fixed at construction from its own new point objects and persisted; Activate never
        /// changes it, and IfRelate always uses the other wall's axisLine_cal as the reference.
        /// </summary>
        public DbLine axisLine_cal = new DbLine();                      //计算用中心线
        /// <summary>
        /// Rebuilt by Activate from ConPts, so it follows edits to the control points; the edge
        /// lines are offsets of it.
        /// </summary>
        public DbLine axisLine = new DbLine();                          //轴线
        /// <summary>
        /// Activate fills it with exactly two lines, the true-side offset first; WallRec reads
        /// indexes 0 and 1.
        /// </summary>
        public List<DbLine> wallLines = new List<DbLine>();             //墙线
        public GuiWallType WallType = new GuiWallType();                //墙类型
        public bool ifArc = false;                                      //是否是弧形墙
        /// <summary>
        /// Filled only by the tag-0 branch of DataLoad; DataSave does not write it and EleCopy does
        /// not copy it.
        /// </summary>
        public DbLine CalAxisLine = null;                               //用来放样的中心线
        public string shareStr1_2 = "xxxx";                             //预留字符串
        public string shareStr2_2 = "xxxx";                             //预留字符串
        public string shareStr3_2 = "xxxx";                             //预留字符串
        public string shareStr4_2 = "xxxx";                             //预留字符串
        public string shareStr5_2 = "xxxx";                             //预留字符串
        public int shareInt1_2 = 0;                                     //预留整数
        public int shareInt2_2 = 0;                                     //预留整数

        /// <summary>
        /// 构造函数
        /// </summary>
        public GuiWall()
        {
            UniqueId = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 构造函数，给定参数
        /// 直墙
        /// </summary>
        public GuiWall(GuiWallType wallType, DbPt pSt, DbPt pEnd, int stOff_t,int endOff_t, string fUid_t,string fUid_b)
        {
            // ConPts gets start, end, then their midpoint, so (0,0) and (3000,0) give (1500,0);
            // Activate recomputes that midpoint the same way.
            UniqueId = System.Guid.NewGuid().ToString();
            ConPts.Add(pSt);
            ConPts.Add(pEnd);
            ConPts.Add(new DbPt((pSt.X + pEnd.X) / 2, (pSt.Y + pEnd.Y) / 2));
            axisLine_cal = new DbLine(new DbPt(pSt.X, pSt.Y), new DbPt(pEnd.X, pEnd.Y));
            WallType = wallType;
            TypeUId = wallType.UniqueId;
            topStOffset = stOff_t;
            topEndOffset = endOff_t;
            topFlUId = fUid_t;
            botFlUId = fUid_b;
        }

        /// <summary>
        /// 构造函数，给定参数
        /// 弧墙
        /// </summary>
        public GuiWall(GuiWallType wallType, DbPt pSt, DbPt pEnd, DbPt pMid, int stOff_t, int endOff_t, string fUid_t, string fUid_b)
        {
            // pMid is stored as the third control point as given; Activate later replaces it with
            // GMath.GetArcMid of the three points, while axisLine_cal keeps the original pMid.
            UniqueId = System.Guid.NewGuid().ToString();
            ifArc = true;
            ConPts.Add(pSt);
            ConPts.Add(pEnd);
            ConPts.Add(pMid);
            axisLine_cal = new DbLine(new DbPt(pSt.X, pSt.Y), new DbPt(pEnd.X, pEnd.Y),new DbPt(pMid.X,pMid.Y));
            WallType = wallType;
            TypeUId = wallType.UniqueId;
            topStOffset = stOff_t;
            topEndOffset = endOff_t;
            topFlUId = fUid_t;
            botFlUId = fUid_b;
        }

        /// <summary>
        /// 数据存储
        /// </summary>
        public override void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            //标识码
            binaryWriter.Write(1);

            //公共部分
            PubSave(binaryWriter);

            //特有部分
            binaryWriter.Write(TypeUId);
            // Format tag 1 was written above and matches DataLoad's tag-1 branch. WallRec()
            // computes the rectangle here if it is not cached, which needs wallLines[0] and [1],
            // so the wall must have been activated or loaded before saving.
            WallRec().DataSave(binaryWriter);
            axisLine_cal.DataSave(binaryWriter);
            axisLine.DataSave(binaryWriter);

            // The count prefix tells DataLoad how many edge lines follow.
            binaryWriter.Write(wallLines.Count);
            foreach (DbLine vv in wallLines)
            {
                vv.DataSave(binaryWriter);
            }

            // The remaining fields must stay in the same order as the reads in DataLoad's tag-1
            // branch, or every later field is misread.
            binaryWriter.Write(ifArc);
            binaryWriter.Write(topFlUId);
            binaryWriter.Write(topStOffset);
            binaryWriter.Write(topEndOffset);
            binaryWriter.Write(botFlUId);
            binaryWriter.Write(botStOffset);
            binaryWriter.Write(botEndOffset);
            binaryWriter.Write(nfw);
            binaryWriter.Write(rcw);
            binaryWriter.Write(shareStr1_2);
            binaryWriter.Write(shareStr2_2);
            binaryWriter.Write(shareStr3_2);
            binaryWriter.Write(shareStr4_2);
            binaryWriter.Write(shareStr5_2);
            binaryWriter.Write(shareInt1_2);
            binaryWriter.Write(shareInt2_2);
        }

        /// <summary>
        /// 数据载入
        /// </summary>
        public override void DataLoad(System.IO.BinaryReader binaryReader)
        {
            // Tag 1 is the layout DataSave writes, and tag 0 differs only by an extra CalAxisLine
            // after ifArc. For any other tag nothing past the tag is read.
            int B0 = binaryReader.ReadInt32();
            if (B0 == 0)
            {
                //公共部分
                PubLoad(binaryReader);
                //特有部分
                TypeUId = binaryReader.ReadString();
                wallRec = new DbRec(binaryReader);
                axisLine_cal = new DbLine(binaryReader);
                axisLine = new DbLine(binaryReader);
                // Lines are appended, so wallLines is expected to be empty, as it is after the
                // parameterless constructor.
                int C1 = binaryReader.ReadInt32();
                for (int jj = 0; jj < C1; ++jj)
                {
                    wallLines.Add(new DbLine(binaryReader));
                }
                ifArc = binaryReader.ReadBoolean();
                // Only tag-0 data has this extra line between ifArc and the top floor id.
                CalAxisLine = new DbLine(binaryReader);
                topFlUId = binaryReader.ReadString();
                topStOffset = binaryReader.ReadInt32();
                topEndOffset = binaryReader.ReadInt32();
                botFlUId = binaryReader.ReadString();
                botStOffset = binaryReader.ReadInt32();
                botEndOffset = binaryReader.ReadInt32();
                nfw = binaryReader.ReadInt32();
                rcw = binaryReader.ReadInt32();
                shareStr1_2 = binaryReader.ReadString();
                shareStr2_2 = binaryReader.ReadString();
                shareStr3_2 = binaryReader.ReadString();
                shareStr4_2 = binaryReader.ReadString();
                shareStr5_2 = binaryReader.ReadString();
                shareInt1_2 = binaryReader.ReadInt32();
                shareInt2_2 = binaryReader.ReadInt32();
            }
            else if (B0 == 1)
            {
                //公共部分
                PubLoad(binaryReader);
                //特有部分
                TypeUId = binaryReader.ReadString();
                // Reading the saved rectangle into the cache means WallRec() returns it as stored
                // instead of recomputing it from wallLines.
                wallRec = new DbRec(binaryReader);
                axisLine_cal = new DbLine(binaryReader);
                axisLine = new DbLine(binaryReader);
                int C1 = binaryReader.ReadInt32();
                for (int jj = 0; jj < C1; ++jj)
                {
                    wallLines.Add(new DbLine(binaryReader));
                }
                ifArc = binaryReader.ReadBoolean();
                topFlUId = binaryReader.ReadString();
                topStOffset = binaryReader.ReadInt32();
                topEndOffset = binaryReader.ReadInt32();
                botFlUId = binaryReader.ReadString();
                botStOffset = binaryReader.ReadInt32();
                botEndOffset = binaryReader.ReadInt32();
                nfw = binaryReader.ReadInt32();
                rcw = binaryReader.ReadInt32();
                shareStr1_2 = binaryReader.ReadString();
                shareStr2_2 = binaryReader.ReadString();
                shareStr3_2 = binaryReader.ReadString();
                shareStr4_2 = binaryReader.ReadString();
                shareStr5_2 = binaryReader.ReadString();
                shareInt1_2 = binaryReader.ReadInt32();
                shareInt2_2 = binaryReader.ReadInt32();
            }
        }

        /// <summary>
        /// 元素的拷贝函数
        /// </summary>
        /// <returns></returns>
        public override DbElement EleCopy(bool changeUid=false)
        {
            // Common element data goes through PubCopy; the wall-specific fields are set below.
            GuiWall ele = new GuiWall();
            PubCopy(ele);
            //处理墙类型
            var ifrw = false;
            // Wall types are shared by reference. The first entry of GProject.GWallTypes whose
            // IfSame accepts this wall's type is reused, and only when none does is this wall's
            // own WallType added to the list and given to the copy.
            foreach(var vv in GProject.GWallTypes)
            {
                if(vv.IfSame(WallType))
                {
                    //如果已经有了相同类型的墙，则采用已有的墙
                    ele.TypeUId = vv.UniqueId;
                    ele.WallType = vv;
                    ifrw = true;
                    break;
                }
            }
            //如果没有则添加
            if(!ifrw)
            {
                ele.TypeUId = TypeUId;
                ele.WallType = WallType;
                GProject.GWallTypes.Add(WallType);
            }
            
            // WallRec() may first compute and cache the rectangle on this wall. Each geometry
            // object is duplicated through its own EleCopy, while CalAxisLine and the two level
            // strings are not carried over.
            ele.wallRec = WallRec().EleCopy() as DbRec;
            ele.axisLine_cal=axisLine_cal.EleCopy() as DbLine;
            ele.axisLine=axisLine.EleCopy() as DbLine;
            int num_loop = wallLines.Count;
            for(int i=0;i<num_loop;++i)
            {
                ele.wallLines.Add( wallLines[i].EleCopy() as DbLine);
            }
            ele.ifArc = this.ifArc;
            ele.topFlUId = topFlUId;
            ele.botFlUId = botFlUId;
            ele.topStOffset = topStOffset;
            ele.topEndOffset = topEndOffset;
            ele.botStOffset = botStOffset;
            ele.botEndOffset = botEndOffset;
            ele.nfw = nfw;
            ele.rcw = rcw;
            ele.shareStr1_2 = shareStr1_2;
            ele.shareStr2_2 = shareStr2_2;
            ele.shareStr3_2 = shareStr3_2;
            ele.shareStr4_2 = shareStr4_2;
            ele.shareStr5_2 = shareStr5_2;
            ele.shareInt1_2 = shareInt1_2;
            ele.shareInt2_2 = shareInt2_2;
            // The new GUID is assigned last, after PubCopy and all field copies have run.
            if(changeUid)
            {
                ele.UniqueId = System.Guid.NewGuid().ToString();
            }
            return ele;
        }

        /// <summary>
        /// 返回毛边矩形范围(调整之前)
        /// </summary>
        /// <returns></returns>
        public DbRec WallRec(bool ifreCal = false)
        {
            // The rectangle is rebuilt when there is no cache or when ifreCal is true; the single
            // | evaluates both operands and gives the same result as ||.
            if (wallRec == null|ifreCal)
            {
                //重新计算一次毛边矩形
                wallRec = new DbRec();
                DbPt ipt = GMath.FootPt(wallLines[1], wallLines[0].ptSt);
                if (GMath.IfOn(wallLines[1], ipt))
                {
                    ipt = GMath.FootPt(wallLines[0], wallLines[1].ptSt);
                    wallRec.Line_U.ptSt = ipt;
                    wallRec.Line_U.ptEnd = wallLines[1].ptSt;
                }
                else
                {
                    wallRec.Line_U.ptSt = wallLines[0].ptSt;
                    wallRec.Line_U.ptEnd = ipt;
                }
                // The same test applied to the end points gives Line_D.
                ipt = GMath.FootPt(wallLines[1], wallLines[0].ptEnd);
                if (GMath.IfOn(wallLines[1], ipt))
                {
                    ipt = GMath.FootPt(wallLines[0], wallLines[1].ptEnd);
                    wallRec.Line_D.ptSt = ipt;
                    wallRec.Line_D.ptEnd = wallLines[1].ptEnd;
                }
                else
                {
                    wallRec.Line_D.ptSt = wallLines[0].ptEnd;
                    wallRec.Line_D.ptEnd = ipt;
                }
                // Line_L joins the start points of Line_U and Line_D, and Line_R joins their end
                // points, closing the rectangle.
                wallRec.Line_L.ptSt = wallRec.Line_U.ptSt;
                wallRec.Line_L.ptEnd = wallRec.Line_D.ptSt;
                wallRec.Line_R.ptSt = wallRec.Line_U.ptEnd;
                wallRec.Line_R.ptEnd = wallRec.Line_D.ptEnd;
            }
            return wallRec;
        }

        /// <summary>
        /// //重写激活函数，因为界面关联以后可能改变了某些条件，但是元素的一些额外的线条等数据
        /// 还没有及时刷新
        /// </summary>
        public override void Activate()
        {
            // Both lists are cleared first so repeated activation does not accumulate lines; Lines
            // is not refilled in this method.
            wallLines.Clear();
            Lines.Clear();
            if (!ifArc)
            {
                //重新计算中点
                ConPts[2] = new DbPt((ConPts[0].X + ConPts[1].X) / 2, (ConPts[0].Y + ConPts[1].Y) / 2);
                // The edges sit half the thickness either side of the axis. For (0,0)-(3000,0)
                // with B=200, each edge is 100 from the axis, and EleArea is centred at (1500,0)
                // with radius 1500+100=1600, covering the whole wall.
                axisLine = new DbLine(ConPts[0], ConPts[1]);
                wallLines.Add(GMath.LineOffset(axisLine, true, WallType.B / 2));
                wallLines.Add(GMath.LineOffset(axisLine, false, WallType.B / 2));
                //计算求解范围
                EleArea = new DbEleArea(ConPts[2],
                    (int)(GMath.Distance(ConPts[2], ConPts[0]) + WallType.B / 2));
            }
            else
            {
                // The arc axis is built from the stored third point before ConPts[2] is replaced
                // by GetArcMid, so only the area centre uses the recomputed point. The radius is
                // the larger distance from it to either end plus half the thickness.
                axisLine = new DbLine(ConPts[0], ConPts[1], ConPts[2]);
                ConPts[2]= GMath.GetArcMid(ConPts[0], ConPts[1], ConPts[2]);
                wallLines.Add(GMath.ArcOffset(axisLine, true, WallType.B / 2));
                wallLines.Add(GMath.ArcOffset(axisLine, false, WallType.B / 2));
                //计算求解范围
                EleArea = new DbEleArea(ConPts[2],//所有的第三点是圆中点
                    Math.Max(
                        (int)(GMath.Distance(ConPts[2], ConPts[0])),
                        (int)(GMath.Distance(ConPts[2], ConPts[1]))) + WallType.B / 2);
            }
            // Runs only after the axis, edges and EleArea have been rebuilt.
            CalSolid();
        }

        /// <summary>
        /// 元素被删除时调用
        /// </summary>
        public override void EleBeDel()
        {
            //删除顶层上对应的墙线
            foreach (var vvf in EbDb.GProject.GFloors)
            {
                // Only the first floor whose id matches topFlUId is processed. Every wall listed
                // on it whose EleArea crosses this wall's area is collected and handed to
                // WallLineCut in one call.
                if (vvf.UniqueId == topFlUId)
                {
                    List<GuiWall> ol = new List<GuiWall>();
                    foreach (var vvw in vvf.GWalls)
                    {
                        if (EleArea.IfCross(vvw.EleArea))
                        {
                            ol.Add(vvw);
                        }
                    }
                    vvf.WallLineCut(ol);
                    break;
                }
            }
        }

        /// <summary>
        /// 返回移动后的形态
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Builds a preview wall that carries only axisLine and two offset Lines sized by this
            // wall's type; its ConPts, type and floor data stay at their defaults. Only control
            // points with Status 1 move, so with just the end selected, (0,0)-(3000,0) moved by
            // (500,0) previews (0,0)-(3500,0).
            if (!ifArc)
            {
                DbPt p1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
                DbPt p2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
                GuiWall ele = new GuiWall();
                ele.axisLine = new DbLine(p1, p2);
                ele.Lines.Add(GMath.LineOffset(ele.axisLine, true, WallType.B / 2));
                ele.Lines.Add(GMath.LineOffset(ele.axisLine, false, WallType.B / 2));
                return ele;
            }
            else
            {
                // Each of the three arc points moves only if its own Status is 1, so moving a
                // single point reshapes the arc.
                DbPt p1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
                DbPt p2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
                DbPt p3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
                GuiWall ele = new GuiWall();
                ele.axisLine = new DbLine(p1, p2, p3);
                ele.Lines.Add(GMath.ArcOffset(ele.axisLine, true, WallType.B / 2));
                ele.Lines.Add(GMath.ArcOffset(ele.axisLine, false, WallType.B / 2));
                return ele;
            }
        }

        //元素的变换函数-旋转
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            if (!ifArc)
            {
                // Rotation turns every control point about pt by ang, whatever its Status.
                DbPt p1 = ConPts[0].Rotate(pt, ang);
                DbPt p2 = ConPts[1].Rotate(pt, ang);
                GuiWall ele = new GuiWall();
                ele.axisLine = new DbLine(p1, p2);
                ele.Lines.Add(GMath.LineOffset(ele.axisLine, true, WallType.B / 2));
                ele.Lines.Add(GMath.LineOffset(ele.axisLine, false, WallType.B / 2));
                return ele;
            }
            else
            {
                DbPt p1 = ConPts[0].Rotate(pt, ang);
                DbPt p2 = ConPts[1].Rotate(pt, ang);
                DbPt p3 = ConPts[2].Rotate(pt, ang);
                GuiWall ele = new GuiWall();
                ele.axisLine = new DbLine(p1, p2, p3);
                ele.Lines.Add(GMath.ArcOffset(ele.axisLine, true, WallType.B / 2));
                ele.Lines.Add(GMath.ArcOffset(ele.axisLine, false, WallType.B / 2));
                return ele;
            }
        }

        //元素的变换函数-对称
        public override DbElement BackDbEle_m(DbLine line)
        {
            if (!ifArc)
            {
                // Every control point is reflected across line, and the preview is then built like
                // the move preview.
                DbPt p1 = ConPts[0].Mirror(line);
                DbPt p2 = ConPts[1].Mirror(line);
                GuiWall ele = new GuiWall();
                ele.axisLine = new DbLine(p1, p2);
                ele.Lines.Add(GMath.LineOffset(ele.axisLine, true, WallType.B / 2));
                ele.Lines.Add(GMath.LineOffset(ele.axisLine, false, WallType.B / 2));
                return ele;
            }
            else
            {
                DbPt p1 = ConPts[0].Mirror(line);
                DbPt p2 = ConPts[1].Mirror(line);
                DbPt p3 = ConPts[2].Mirror(line);
                GuiWall ele = new GuiWall();
                ele.axisLine = new DbLine(p1, p2, p3);
                ele.Lines.Add(GMath.ArcOffset(ele.axisLine, true, WallType.B / 2));
                ele.Lines.Add(GMath.ArcOffset(ele.axisLine, false, WallType.B / 2));
                return ele;
            }
        }

        /// <summary>
        /// 提示信息的内容
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        public override void EleTips(out string str1, out string str2)
        {
            str1 = "混凝土墙";
            // The second tip line shows the type's B, for example "B=200".
            str2 = "B=" + WallType.B;
        }

        /// <summary>
        /// 判断里本墙与给定墙是否有关联的关系
        /// changeStr 变化说明
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="alowDist"></param>
        /// <returns></returns>
        public int IfRelate(GuiWall wall, double alowDist, bool IfLoseLev, out string changeStr)
        {
            // Returns -1 when the walls do not match, otherwise 0 for unchanged, 1 for a different
            // type, 2 for different top offsets and 3 for a moved wall. changeStr gets the
            // matching text for 1 to 3 and stays null otherwise. Checks run in that order, so a
            // wall with both a new type and new offsets reports only 1.
            changeStr = null;
            // Two straight walls match loosely when the start, end and mid points of the other's
            // axisLine_cal all lie within alowDist of this wall's axisLine_cal or axisLine. Either
            // the same or the reversed direction counts, and the mid points are always paired with
            // each other.
            if (!ifArc && !wall.ifArc)
            {
                //两直墙直接判断是否重合(直墙的求解范围是两端端点+中点连线为中心线求解范围的宽度，因此重合范围满足这个关系即可)
                if (
               (GMath.IfOverlap(axisLine_cal.ptSt, wall.axisLine_cal.ptSt, alowDist)
               && GMath.IfOverlap(axisLine_cal.ptEnd, wall.axisLine_cal.ptEnd, alowDist)
               && GMath.IfOverlap(axisLine_cal.ptMid, wall.axisLine_cal.ptMid, alowDist))
               || (GMath.IfOverlap(axisLine_cal.ptSt, wall.axisLine_cal.ptEnd, alowDist)
               && GMath.IfOverlap(axisLine_cal.ptEnd, wall.axisLine_cal.ptSt, alowDist)
               && GMath.IfOverlap(axisLine_cal.ptMid, wall.axisLine_cal.ptMid, alowDist))
               ||
               (GMath.IfOverlap(axisLine.ptSt, wall.axisLine_cal.ptSt, alowDist)
               && GMath.IfOverlap(axisLine.ptEnd, wall.axisLine_cal.ptEnd, alowDist)
               && GMath.IfOverlap(axisLine.ptMid, wall.axisLine_cal.ptMid, alowDist))
               || (GMath.IfOverlap(axisLine.ptSt, wall.axisLine_cal.ptEnd, alowDist)
               && GMath.IfOverlap(axisLine.ptEnd, wall.axisLine_cal.ptSt, alowDist)
               && GMath.IfOverlap(axisLine.ptMid, wall.axisLine_cal.ptMid, alowDist))
               )
                {
                    //判断是否同墙类型
                    if (WallType.IfSame(wall.WallType))
                    {
                        //重合墙能关联
                        if(IfLoseLev) //对于标高失效判断，不需要判断标高是否相等
                        {
                            // Position is judged strictly with a fixed tolerance of 6, independent
                            // of alowDist, comparing only this wall's axisLine against the other's
                            // axisLine_cal.
                            if (
                            (GMath.IfOverlap(axisLine.ptSt, wall.axisLine_cal.ptSt, 6)
                            && GMath.IfOverlap(axisLine.ptEnd, wall.axisLine_cal.ptEnd, 6)
                            && GMath.IfOverlap(axisLine.ptMid, wall.axisLine_cal.ptMid, 6))
                            || (GMath.IfOverlap(axisLine.ptSt, wall.axisLine_cal.ptEnd, 6)
                            && GMath.IfOverlap(axisLine.ptEnd, wall.axisLine_cal.ptSt, 6)
                            && GMath.IfOverlap(axisLine.ptMid, wall.axisLine_cal.ptMid, 6))
                            )
                            {
                                //相等墙标高轴线没有变化
                                return 0;
                            }
                            else
                            {
                                changeStr = "位置变化";
                                return 3;
                            }
                        }
                        else
                        {
                            // Only the top offsets are compared here; floor ids and bottom offsets
                            // do not affect the result.
                            if (topStOffset==wall.topStOffset&&topEndOffset==wall.topEndOffset)
                            {
                                if ((
                               GMath.IfOverlap(axisLine.ptSt, wall.axisLine_cal.ptSt, 6)
                               && GMath.IfOverlap(axisLine.ptEnd, wall.axisLine_cal.ptEnd, 6)
                               && GMath.IfOverlap(axisLine.ptMid, wall.axisLine_cal.ptMid, 6))
                               || (GMath.IfOverlap(axisLine.ptSt, wall.axisLine_cal.ptEnd, 6)
                               && GMath.IfOverlap(axisLine.ptEnd, wall.axisLine_cal.ptSt, 6)
                               && GMath.IfOverlap(axisLine.ptMid, wall.axisLine_cal.ptMid, 6))
                               )
                                {
                                    //相等墙标高轴线没有变化
                                    return 0;
                                }
                                else
                                {
                                    changeStr = "位置变化";
                                    return 3;
                                }
                            }
                            else
                            {
                                changeStr = "标高变化";
                                return 2;
                            }
                        }

                    }
                    else
                    {
                        changeStr = "截面变化";
                        return 1;
                    }   
                }
                else
                {
                    //不相等墙不能关联
                    return -1;
                }
            }
            else if(ifArc&& wall.ifArc)
            {
                //两弧墙先判断两端端点是否重合
                if (
                (GMath.IfOverlap(axisLine_cal.ptSt, wall.axisLine_cal.ptSt, alowDist)
                && GMath.IfOverlap(axisLine_cal.ptEnd, wall.axisLine_cal.ptEnd, alowDist))
                || (GMath.IfOverlap(axisLine_cal.ptSt, wall.axisLine_cal.ptEnd, alowDist)
                && GMath.IfOverlap(axisLine_cal.ptEnd, wall.axisLine_cal.ptSt, alowDist))
                ||
                (GMath.IfOverlap(axisLine.ptSt, wall.axisLine_cal.ptSt, alowDist)
                && GMath.IfOverlap(axisLine.ptEnd, wall.axisLine_cal.ptEnd, alowDist))
                || (GMath.IfOverlap(axisLine.ptSt, wall.axisLine_cal.ptEnd, alowDist)
                && GMath.IfOverlap(axisLine.ptEnd, wall.axisLine_cal.ptSt, alowDist))
                )
                {
                    // For arcs the end points must pair within alowDist, and then the other's mid
                    // point must lie on this wall's axisLine_cal within alowDist, even when the
                    // end pairing matched through axisLine.
                    if(GMath.IfOnArc(axisLine_cal, wall.axisLine_cal.ptMid, alowDist))//简化考虑只判断两墙重合圆平分线是否重合，不判断重叠长度。
                    {
                        //判断是否同墙类型
                        if (WallType.IfSame(wall.WallType))
                        {
                            //重合墙能关联
                            if (IfLoseLev || (topStOffset == wall.topStOffset && topEndOffset == wall.topEndOffset))
                            {
                                // Strict check: the ends must match within 6 in either direction
                                // and the other's mid point must lie on this wall's axisLine
                                // within 6; failing either test gives 3.
                                if ((
                                GMath.IfOverlap(axisLine.ptSt, wall.axisLine_cal.ptSt, 6)
                                && GMath.IfOverlap(axisLine.ptEnd, wall.axisLine_cal.ptEnd, 6))
                                || (GMath.IfOverlap(axisLine.ptSt, wall.axisLine_cal.ptEnd, 6)
                                && GMath.IfOverlap(axisLine.ptEnd, wall.axisLine_cal.ptSt, 6))
                                )
                                {
                                    if(GMath.IfOnArc(axisLine, wall.axisLine_cal.ptMid, 6))
                                    {
                                        //相等墙标高轴线没有变化
                                        return 0;
                                    }
                                    else
                                    {
                                        changeStr = "位置变化";
                                        return 3;
                                    }
                                }
                                else
                                {
                                    changeStr = "位置变化";
                                    return 3;
                                }
                            }
                            else
                            {
                                changeStr = "标高变化";
                                return 2;
                            }
                        }
                        else
                        {
                            changeStr = "截面变化";
                            return 1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    //不相等墙不能关联
                    return -1;
                }
            }
            else
            {
                // A straight wall and an arc wall never relate, and changeStr stays null.
                return -1;
            }
        }
    }
}

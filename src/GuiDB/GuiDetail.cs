/*
 * Models a structural detail laid along a straight line (two control points) or an arc (three). It
 * is drawn in plan by offsetting that path by the X coordinate of each point in the shared section
 * _gSec. Upper points (ptsU) give plain lines and lower points (ptsD) give lines with pen 49; the
 * first and last upper offsets are joined by end caps. Each end can be skewed by an angle whose
 * tangent lengthens or shortens every offset line in proportion to its offset. Every edit takes a
 * copy of the pre-edit state, changes the points, calls Activate, then calls
 * GFunc.CutGDetailAndOthers on the active floor, with true for the new shape and false for the old
 * copy. EleCopy also registers the section in the project's GDetSecs list, renaming it with a
 * numeric suffix on a name clash.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using SyteNix;
using CyvaZa;

namespace GuiDB
{
    /// <summary>
    /// 大样图元素类
    /// </summary>
    [Serializable]
    public class GuiDetail : DbElement
    {
        #region 配筋参数

        [CategoryAttribute("通用参数")]
        [DisplayName("大样名称:")]
        [DescriptionAttribute("结构大样")]
        [ReadOnly(false)]
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        [CategoryAttribute("几何数据")]
        [DisplayName("相关标高：")]
        [DescriptionAttribute("大样所属的楼层标高")]
        [ReadOnly(true)]
        public string FlLevel
        {
            get
            {
                // The value shown is a fixed text; no level is computed here.
                return "未识别";
            }
        }

        [CategoryAttribute("几何数据")]
        [DisplayName("起点偏移:")]
        [DescriptionAttribute("起始端相对楼层的偏移(mm)")]
        [ReadOnly(false)]
        public int StOffset
        {
            get
            {
                return this.stOffset;
            }
            set
            {
                this.stOffset = value;
            }
        }

        [CategoryAttribute("几何数据")]
        [DisplayName("终点偏移:")]
        [DescriptionAttribute("终止端相对楼层的偏移(mm)")]
        [ReadOnly(false)]
        public int EndOffset
        {
            get
            {
                return this.endOffset;
            }
            set
            {
                this.endOffset = value;
            }
        }

        [CategoryAttribute("几何数据")]
        [DisplayName("AngSt:")]
        [DescriptionAttribute("起始端边线转角，正值向外转，负值向内转")]
        [ReadOnly(false)]
        public double StLineAng
        {
            get
            {
                return this._stLineAng;
            }
            set
            {
                // The range is kept strictly inside ±89.9 degrees so that the tangent used in
                // Activate stays finite. Out-of-range input is ignored without redrawing.
                if (value <= -89.9 || value >= 89.9) return;

                this._stLineAng = value;

                // 重绘
                this.Activate();

                // 判断是否剪切视图上的大样
                GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, this, true);
            }
        }

        [CategoryAttribute("几何数据")]
        [DisplayName("AngEnd:")]
        [DescriptionAttribute("终止端边线转角，正值向外转，负值向内转")]
        [ReadOnly(false)]
        public double EndLineAng
        {
            get
            {
                return this._endLineAng;
            }
            set
            {
                // The same limits and the same follow-up as StLineAng apply to the end edge.
                if (value <= -89.9 || value >= 89.9) return;

                this._endLineAng = value;

                // 重绘
                this.Activate();

                // 判断是否剪切视图上的大样
                GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, this, true);
            }
        }

        #endregion

        #region 私有变量

        // 大样名称
        private string name = "xxxx";
        // 归属的层ID
        public string flUId = "xxxx";
        // 起止端偏移
        public int stOffset = 0;
        /// <summary>
        /// Offsets are stored and saved but take no part in the geometry drawn by Activate.
        /// </summary>
        public int endOffset = 0;
        // 起止端边线转角
        private double _stLineAng = 0;
        private double _endLineAng = 0;

        #endregion

        #region 保护变量

        #endregion

        #region 公共变量

        // 大样截面
        public GuiDetSec _gSec = new GuiDetSec();

        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public GuiDetail()
        {
            // ConPts stays empty until PubLoad or PubCopy fills it; Activate draws nothing for any
            // count other than two or three.
            this.UniqueId = Guid.NewGuid().ToString();
        }

        public GuiDetail(GuiDetSec gSec, DbPt pSt, DbPt pEnd, int stOff, int endOff, string fUid)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            this.ConPts.Add(pSt);
            this.ConPts.Add(pEnd);
            this._gSec = gSec;
            this.stOffset = stOff;
            this.endOffset = endOff;
            this.flUId = fUid;
        }

        /// <summary>
        /// The middle point is normalised by GetArcMid, and ConPts[2] is recomputed the same way
        /// after point edits in EleMove_s.
        /// </summary>
        public GuiDetail(GuiDetSec gSec, DbPt pSt, DbPt pEnd, DbPt pMid, int stOff, int endOff, string fUid)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            this.ConPts.Add(pSt);
            this.ConPts.Add(pEnd);
            this.ConPts.Add(GMath.GetArcMid(pSt, pEnd, pMid));
            this._gSec = gSec;
            this.stOffset = stOff;
            this.endOffset = endOff;
            this.flUId = fUid;
        }

        #endregion

        #region 保护函数

        #endregion

        #region 公共函数
        /// <summary>
        /// 保存到二进制文件的函数
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // 版本号
            binaryWriter.Write(0);
            // Unlike the cut symbol, no type name is written; the data starts with version 0. The
            // section is written last and must be read last.
            this.PubSave(binaryWriter);
            binaryWriter.Write(name);
            binaryWriter.Write(flUId);
            binaryWriter.Write(stOffset);
            binaryWriter.Write(endOffset);
            binaryWriter.Write(_stLineAng);
            binaryWriter.Write(_endLineAng);
            _gSec.DataSave(binaryWriter);
        }

        /// <summary>
        /// 读取二进制数据的函数
        /// </summary>
        /// <param name="binaryReader"></param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            // 版本号
            var version = binaryReader.ReadInt32();
            // Other versions leave all fields, including _gSec, unchanged.
            if(version == 0)
            {
                this.PubLoad(binaryReader);
                this.name = binaryReader.ReadString();
                flUId = binaryReader.ReadString();
                stOffset = binaryReader.ReadInt32();
                endOffset = binaryReader.ReadInt32();
                this._stLineAng = binaryReader.ReadDouble();
                this._endLineAng = binaryReader.ReadDouble();
                // A new section object is loaded, so a loaded detail never shares _gSec with
                // another element.
                this._gSec = new GuiDetSec();
                this._gSec.DataLoad(binaryReader);
            }
        }

        /// <summary>
        /// 复制函数
        /// </summary>
        /// <returns></returns>
        public override DbElement EleCopy(bool changeUid = false)
        {
            GuiDetail gEle = new GuiDetail();
            this.PubCopy(gEle);

            bool ifSame = false;
            // Registration only happens if no project section is IfSame with this one.
            foreach (var storey in EbDb.GProject.GDetSecs)
            {
                if (storey.IfSame(this._gSec))
                {
                    ifSame = true;
                    break;
                }
            }
            if(ifSame == false)
            {
                var names = new List<string>();
                foreach (var detection in EbDb.GProject.GDetSecs)
                {
                    if (!names.Contains(detection.Name))
                    {
                        names.Add(detection.Name);
                    }
                }
                // A section that differs from all others but has a taken name is renamed old(1),
                // old(2) and so on until the name is free, then added. For example, if "A" and
                // "A(1)" are both taken, it becomes "A(2)". This renames this element's own _gSec,
                // since the copy shares it.
                if (names.Contains(this._gSec.Name))
                {
                    // 循环，直到没有相关构件位置
                    var j = 1;
                    var oldName = this._gSec.Name;
                    while (true)
                    {
                        var subGuiDet = this._gSec.EleCopy(true) as GuiDetSec;
                        this._gSec.Name = oldName + "(" + j.ToString() + ")";
                        foreach (var storey in EbDb.GProject.GDetSecs)
                        {
                            if (storey.IfSame(this._gSec))
                            {
                                ifSame = true;
                                break;
                            }
                        }
                        if (ifSame == false)
                        {
                            if (names.Contains(this._gSec.Name))
                            {
                                j = j + 1;
                                continue;
                            }
                            EbDb.GProject.GDetSecs.Add(this._gSec);
                            break;
                        }
                        break;
                    }
                }
                else
                {
                    EbDb.GProject.GDetSecs.Add(this._gSec);
                }
            }
            // The copy holds the same section object as the original, not a duplicate.
            gEle._gSec = this._gSec;

            gEle.name = name;
            gEle.flUId = flUId;
            gEle.stOffset = stOffset;
            gEle.endOffset = endOffset;
            gEle._stLineAng = this._stLineAng;
            gEle._endLineAng = this._endLineAng;
            if (changeUid)
            {
                gEle.UniqueId = Guid.NewGuid().ToString();
            }

            return gEle;
        }

        /// <summary>
        /// 线帧字符的激活函数
        /// </summary>
        public override void Activate()
        {
            // 清空图形
            this.Lines.Clear();

            if (this.ConPts.Count == 2)
            {
                // 按照线
                var lineMid = new DbLine(new DbPt(ConPts[0].X, ConPts[0].Y), new DbPt(ConPts[1].X, ConPts[1].Y));
                // Each offset line is moved sideways by X, then its start point is moved by
                // X·tan(start angle) and its end point by X·tan(end angle) through GetPtOutLine.
                // For example, X = 300 and 30° give about 173.2. Zero angles leave the ends
                // square.
                var lineInSt = GMath.LineOffset(lineMid, false, this._gSec.ptsU[0].X);
                var tempOut = GMath.GetPtOutLine(lineInSt, true, this._gSec.ptsU[0].X * Math.Tan(_stLineAng * Math.PI / 180));
                lineInSt = new DbLine(new DbPt(tempOut.X, tempOut.Y), lineInSt.ptEnd);
                tempOut = GMath.GetPtOutLine(lineInSt, false, this._gSec.ptsU[0].X * Math.Tan(_endLineAng * Math.PI / 180));
                lineInSt = new DbLine(lineInSt.ptSt, new DbPt(tempOut.X, tempOut.Y));
                var lineInEd = GMath.LineOffset(lineMid, false, _gSec.ptsU.Last().X);
                tempOut = GMath.GetPtOutLine(lineInEd, true, this._gSec.ptsU.Last().X * Math.Tan(_stLineAng * Math.PI / 180));
                lineInEd = new DbLine(new DbPt(tempOut.X, tempOut.Y), lineInEd.ptEnd);
                tempOut = GMath.GetPtOutLine(lineInEd, false, this._gSec.ptsU.Last().X * Math.Tan(_endLineAng * Math.PI / 180));
                lineInEd = new DbLine(lineInEd.ptSt, new DbPt(tempOut.X, tempOut.Y));
                // The two end caps join the first and last upper offset lines at each end. This
                // needs at least one point in ptsU.
                Lines.Add(new DbLine(lineInSt.ptSt, lineInEd.ptSt));
                Lines.Add(new DbLine(lineInSt.ptEnd, lineInEd.ptEnd));

                // 计算上平面线图
                for (var i = 0; i < this._gSec.ptsU.Count; i++)
                {
                    var lineIn = GMath.LineOffset(lineMid, false, this._gSec.ptsU[i].X);
                    tempOut = GMath.GetPtOutLine(lineIn, true, this._gSec.ptsU[i].X * Math.Tan(_stLineAng * Math.PI / 180));
                    lineIn = new DbLine(new DbPt(tempOut.X, tempOut.Y), lineIn.ptEnd);
                    tempOut = GMath.GetPtOutLine(lineIn, false, this._gSec.ptsU[i].X * Math.Tan(_endLineAng * Math.PI / 180));
                    lineIn = new DbLine(lineIn.ptSt, new DbPt(tempOut.X, tempOut.Y));
                    Lines.Add(lineIn);
                }

                // 计算下平面线图
                for (var i = 0; i < this._gSec.ptsD.Count; i++)
                {
                    var lineIn = GMath.LineOffset(lineMid, false, this._gSec.ptsD[i].X);
                    tempOut = GMath.GetPtOutLine(lineIn, true, this._gSec.ptsD[i].X * Math.Tan(_stLineAng * Math.PI / 180));
                    lineIn = new DbLine(new DbPt(tempOut.X, tempOut.Y), lineIn.ptEnd);
                    tempOut = GMath.GetPtOutLine(lineIn, false, this._gSec.ptsD[i].X * Math.Tan(_endLineAng * Math.PI / 180));
                    lineIn = new DbLine(lineIn.ptSt, new DbPt(tempOut.X, tempOut.Y));
                    // Lower-surface lines get pen 49, and their pIndex is chosen from the line
                    // length.
                    lineIn.penIndex = 49;
                    lineIn.pIndex = GFunc.GetPIndex(lineIn.GetLong());
                    Lines.Add(lineIn);
                }
            }
            else if (this.ConPts.Count == 3)
            {
                // 绘制圆弧
                var lineMid = new DbLine(new DbPt(ConPts[0].X, ConPts[0].Y), new DbPt(ConPts[1].X, ConPts[1].Y),
                    new DbPt(ConPts[2].X, ConPts[2].Y));
                var lineToUSt = GMath.LineArcOffset(lineMid, false, this._gSec.ptsU[0].X);
                var lineToUEd = GMath.LineArcOffset(lineMid, false, this._gSec.ptsU.Last().X);
                // If the first or last arc offset fails or is shorter than 2, the method returns
                // before the area and solid are rebuilt. Lines is already cleared at that point,
                // so the detail draws nothing.
                if(lineToUSt == null || lineToUEd == null) return;
                if (lineToUSt.GetLong() < 2 || lineToUEd.GetLong() < 2) return;
                Lines.Add(new DbLine(lineToUSt.ptSt, lineToUEd.ptSt));
                Lines.Add(new DbLine(lineToUSt.ptEnd, lineToUEd.ptEnd));

                // 计算上平面线图
                for (var i = 0; i < this._gSec.ptsU.Count; i++)
                {
                    var lineIn = GMath.LineArcOffset(lineMid, false, this._gSec.ptsU[i].X);
                    // Individual upper or lower offsets that fail are skipped while the rest are
                    // still drawn.
                    if (lineIn != null)
                    {
                        Lines.Add(lineIn);
                    }
                }

                // 计算下平面线图
                for (var i = 0; i < this._gSec.ptsD.Count; i++)
                {
                    var lineIn = GMath.LineArcOffset(lineMid, false, this._gSec.ptsD[i].X);
                    if (lineIn != null)
                    {
                        lineIn.penIndex = 49;
                        lineIn.pIndex = GFunc.GetPIndex(lineIn.GetLong());
                        Lines.Add(lineIn);
                    }
                }
            }

            // 计算关键点
            var ptList = new List<DbPt>();
            foreach (var lineSub in Lines)
            {
                ptList.Add(lineSub.ptSt);
                ptList.Add(lineSub.ptEnd);
                // 判段弧线
                if(lineSub.ifArc)
                {
                    // Arcs add 16 division points so the area follows the curve and not just its
                    // chord.
                    ptList.AddRange(GMath.GetAcrDivPts(lineSub, 16));
                }
            }
            // The control points are included too, so the area still covers the element when some
            // offsets are missing.
            ptList.AddRange(this.ConPts);

            // 添加面域
            this.EleArea = GFunc.CalExactEleArea(ptList);
            // 计算体素
            CalSolid();
        }

        /// <summary>
        /// 删除函数
        /// </summary>
        public override void EleBeDel()
        {
            // Passing false applies the cut step for this detail being removed, on the active
            // view's floor.
            GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, this, false);
        }


        /// <summary>
        /// 移动函数
        /// </summary>
        public override void EleMove(double X, double Y)
        {
            // The copy is taken before the points change and stands for the old position in the
            // second cut call. EleCopy may also register or rename the section.
            var tempGuiDet = this.EleCopy(true) as GuiDetail;
            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MoveSelf(X, Y);
            }
            this.Activate();
            GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, this, true);
            GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, tempGuiDet, false);
        }

        /// <summary>
        /// 修改基点的函数
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            var tempGuiDet = this.EleCopy(true) as GuiDetail;
            for (int i = 0; i < ConPts.Count; i++)
            {
                // Only selected points (Status 1) move.
                if (ConPts[i].Status == 1) ConPts[i].MoveSelf(X, Y);
            }

            // 绘制圆弧
            if (ConPts.Count == 3)
            {
                // Re-derives the arc's middle point so it fits the moved ends.
                ConPts[2] = GMath.GetArcMid(ConPts[0], ConPts[1],ConPts[2]);
            }
            this.Activate();
            GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, this, true);
            GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, tempGuiDet, false);
        }

        /// <summary>
        /// 旋转函数
        /// </summary>
        public override void EleMove_r(DbPt pt, double ang)
        {
            var tempGuiDet = this.EleCopy(true) as GuiDetail;
            // ang is in radians; Ang accumulates degrees.
            this.Ang += ang * 180 / Math.PI;
            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].RotateSelf(pt, ang);
            }
            this.Activate();
            GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, this, true);
            GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, tempGuiDet, false);
        }

        /// <summary>
        /// 镜像函数
        /// 修改固定点
        /// </summary>
        public override void EleMove_m(DbLine line)
        {
            var tempGuiDet = this.EleCopy(true) as GuiDetail;
            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MirrorSelf(line);
            }
            // The endpoint swap after mirroring matches BackDbEle_m, so the preview and the real
            // edit give the same result.
            DbPt pv = new DbPt(ConPts[0].X, ConPts[0].Y);
            ConPts[0].X = ConPts[1].X;
            ConPts[0].Y = ConPts[1].Y;
            ConPts[1].X = pv.X;
            ConPts[1].Y = pv.Y;
            this.Activate();
            GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, this, true);
            GFunc.CutGDetailAndOthers(EbDb, DbElement.EbDb.ActivView2D.GView.GFloor, tempGuiDet, false);
        }

        public override DbElement BackDbEle_s(double X, double Y)
        {
            // 复制原位置
            var tempGuiDet = this.EleCopy(true) as GuiDetail;
            for (int i = 0; i < ConPts.Count; i++)
            {
                if (ConPts[i].Status == 1) tempGuiDet.ConPts[i].MoveSelf(X, Y);
            }
            tempGuiDet.Activate();
            return tempGuiDet;
        }

        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            var tempGuiDet = this.EleCopy(true) as GuiDetail;
            for (int i = 0; i < ConPts.Count; i++)
            {
                tempGuiDet.ConPts[i].RotateSelf(pt, ang);
            }
            tempGuiDet.Activate();
            return tempGuiDet;
        }

        public override DbElement BackDbEle_m(DbLine line)
        {
            //复制原位置
            var tempGuiDet = this.EleCopy(true) as GuiDetail;
            for (int i = 0; i < ConPts.Count; i++)
            {
                tempGuiDet.ConPts[i].MirrorSelf(line);
            }
            DbPt pv = new DbPt(tempGuiDet.ConPts[0].X, tempGuiDet.ConPts[0].Y);
            tempGuiDet.ConPts[0].X = tempGuiDet.ConPts[1].X;
            tempGuiDet.ConPts[0].Y = tempGuiDet.ConPts[1].Y;
            tempGuiDet.ConPts[1].X = pv.X;
            tempGuiDet.ConPts[1].Y = pv.Y;
            tempGuiDet.Activate();
            return tempGuiDet;
        }

        /// <summary>
        /// 虚框显示
        /// 提示信息显示
        /// </summary>
        /// <returns></returns>
        public override void EleTips(out string str1, out string str2)
        {
            str1 = "结构大样";
            // The tip shows the section type and its name, joined by an arrow.
            str2 = this._gSec._detSecType + "->" + this._gSec.Name;
        }

        #endregion
    }
}

/*
 * Models a section cut symbol placed on a plan: two control points define the cut line, and the
 * element is drawn as two short tail lines with the cut number written beside each. Activate
 * rebuilds all drawing data from ConPts and the floor range. It recomputes the two label anchor
 * points stored as ConPts[2] and ConPts[3], collects the related views into gViews, and computes
 * the hit area. Every edit changes the fields or points, then calls Activate, then
 * GFunc.redrawSection, so the section drawing follows the symbol. The name is a three-character
 * prefix plus the cut number, and several methods strip the prefix with Substring(3).
 */
using SyteNix;
using CyvaZa;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace GuiDB
{
    [Serializable]
    public class GuiCutline : DbElement
    {
        #region 配筋参数

        [CategoryAttribute("剖切符参数")]
        [DisplayName("剖切符:")]
        [DescriptionAttribute("剖切符")]
        [ReadOnly(false)]
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        [CategoryAttribute("剖切符参数")]
        [DisplayName("剖视深度:")]
        [DescriptionAttribute("剖视深度")]
        [ReadOnly(false)]
        public double Depth
        {
            // Depth is not validated; any value is stored and the section is redrawn.
            get
            {
                return this._depth;
            }
            set
            {
                this._depth = value;
                this.Activate();
                GFunc.redrawSection(EbDb, this);
            }
        }

        [CategoryAttribute("剖切符参数")]
        [DisplayName("底楼层标高:")]
        [DescriptionAttribute("底楼层标高")]
        [ReadOnly(false)]
        public double FloorBot
        {
            get
            {
                return this._floorBot;
            }
            set
            {
                // A bottom level above the current top is ignored outright, so the range can never
                // be inverted through this setter.
                if (value > this._floorTop) return;

                // The value is only accepted if it matches a natural floor exactly, comparing
                // GLevel with value·1000 as doubles. With levels 0, 3000 and 6000, FloorBot = 3 is
                // stored but FloorBot = 2.5 leaves the field unchanged.
                foreach (var floor in EbDb.GProject.GNatuViews)
                {
                    if (floor.GLevel == value * 1000)
                    {
                        this._floorBot = value;
                        break;
                    }
                }

                // This runs even when no floor matched, so the symbol is redrawn with the old
                // range.
                this.Activate();
                GFunc.redrawSection(EbDb, this);
            }
        }

        [CategoryAttribute("剖切符参数")]
        [DisplayName("顶楼层标高:")]
        [DescriptionAttribute("顶楼层标高")]
        [ReadOnly(false)]
        public double FloorTop
        {
            get
            {
                return this._floorTop;
            }
            set
            {
                // Same as FloorBot: a top below the current bottom is ignored, and only a value
                // whose ·1000 equals some natural view's GLevel is stored.
                if (value < this._floorBot) return;

                foreach (var floor in EbDb.GProject.GNatuViews)
                {
                    if (floor.GLevel == value * 1000)
                    {
                        this._floorTop = value;
                        break;
                    }
                }

                this.Activate();
                GFunc.redrawSection(EbDb, this);
            }
        }
        #endregion

        #region 私有变量
        /// <summary>
        /// The full name, for example the prefix followed by "3"; Activate and EleCopy strip the
        /// first three characters to get the label text.
        /// </summary>
        private string name = "xxxx";
        // 深度，相同名称只能设置一个深度
        private double _depth = 0;
        // 楼层范围
        private double _floorBot = 0;
        /// <summary>
        /// Floor values are GLevel / 1000. Activate and the setters multiply by 1000 again when
        /// comparing with view levels.
        /// </summary>
        private double _floorTop = 0;
        #endregion

        #region 保护变量
        #endregion

        #region 公共变量
        // 相关视图
        public List<GuiView> gViews = new List<GuiView>();
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public GuiCutline()
        {
            // Used for loading and copying; ConPts stays empty until PubLoad or PubCopy fills it.
            this.UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// gViews must hold at least one view because gViews[0] is read. The list only sets the
        /// floor range, from its lowest and highest GLevel, and is not stored; Activate rebuilds
        /// gViews itself.
        /// </summary>
        public GuiCutline(DbPt ptSt, DbPt ptEnd, string cutName, double depth, List<GuiView> gViews)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            this.name = "剖切符" + cutName;
            this._depth = depth;
            double min = gViews[0].GLevel;
            double max = gViews[0].GLevel;
            foreach (var gView in gViews)
            {
                min = Math.Min(gView.GLevel, min); max = Math.Max(gView.GLevel, max);
            }
            // For example, views at GLevel 3000 and 9000 give _floorBot = 3 and _floorTop = 9.
            this._floorBot = min / 1000;
            this._floorTop = max / 1000;
            // New DbPt instances are made here, so later edits to this element do not move the
            // caller's points.
            this.ConPts.Add(new DbPt(ptSt.X, ptSt.Y));
            this.ConPts.Add(new DbPt(ptEnd.X, ptEnd.Y));
        }
        #endregion

        #region 保护函数
        #endregion

        #region 公共函数
        /// <summary>
        /// 保存到二进制文件的函数，先存储类名称
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // 写名称
            binaryWriter.Write(this.GetType().ToString());
            // 版本号
            binaryWriter.Write(0);
            // Writes the type name, then version 0, then the shared data, then the four fields.
            // DataLoad must read them in this exact order.
            this.PubSave(binaryWriter);
            binaryWriter.Write(name);
            binaryWriter.Write(_depth);
            binaryWriter.Write(_floorBot);
            binaryWriter.Write(_floorTop);
        }

        /// <summary>
        /// 读取二进制数据的函数
        /// </summary>
        /// <param name="binaryReader"></param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            // 版本号
            var version = binaryReader.ReadInt32();
            // DataLoad starts at the version number, so the type-name string written first by
            // DataSave has to be consumed before this is called. An unknown version leaves every
            // field unread and unchanged.
            if(version == 0)
            {
                this.PubLoad(binaryReader);
                this.name = binaryReader.ReadString();
                this._depth = binaryReader.ReadDouble();
                this._floorBot = binaryReader.ReadDouble();
                this._floorTop = binaryReader.ReadDouble();
            }
        }

        /// <summary>
        /// 复制函数
        /// </summary>
        /// <returns></returns>
        public override DbElement EleCopy(bool changeUid = false)
        {
            // The copy gets a fresh cut number rather than the original's.
            GuiCutline gEle = new GuiCutline();
            this.PubCopy(gEle);

            // 确定名称
            var allNames = new List<string>();
            // Collects the numbers of every non-deleted cut symbol in all standard views by
            // stripping the three-character prefix from each name.
            foreach (var gView in EbDb.GProject.GStanViews)
            {
                foreach (var sub in gView.GElements)
                {
                    if (sub.ifBeDel) continue;

                    if (sub is GuiCutline)
                    {
                        GuiCutline cut = sub as GuiCutline;
                        allNames.Add(cut.Name.Substring(3, cut.Name.Length - 3));
                    }
                }
            }

            var maxIndex = 0;
            foreach (var nn in allNames)
            {
                var subIndex = 0;
                // Text that does not parse leaves subIndex at 0, so it never raises the maximum.
                // For existing numbers "1", "3" and "A", maxIndex becomes 3, and the copy is
                // numbered 4.
                int.TryParse(nn, out subIndex);
                maxIndex = Math.Max(maxIndex, subIndex);
            }
            maxIndex++;

            gEle.name = "剖切符" + maxIndex.ToString();
            // Indexes the first two Texts entries directly, so the list copied by PubCopy must
            // already hold both labels.
            gEle.Texts[0].TextStr = maxIndex.ToString();
            gEle.Texts[1].TextStr = maxIndex.ToString();
            // The copy shares the same list object, and Activate clears gViews, so activating
            // either element rewrites the other's view list.
            gEle.gViews = this.gViews;
            gEle._depth = this._depth;
            gEle._floorBot = this._floorBot;
            gEle._floorTop = this._floorTop;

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
            // All drawing data and gViews are rebuilt from scratch on every call.
            this.Lines.Clear();
            this.Texts.Clear();
            this.gViews.Clear();

            // 确定相关视图
            if (this._floorBot == -0.001 && this._floorTop == -0.001)
            {
                // A range of -0.001 at both ends marks a symbol tied to one standard view; only
                // the first standard view whose elements contain this symbol is taken.
                foreach (var gView in EbDb.GProject.GStanViews)
                {
                    if (gView.GElements.Contains(this))
                    {
                        this.gViews.Add(gView);
                        break;
                    }
                }
            }
            else
            {
                // 自然层确定的剖切符
                foreach (var gView in EbDb.GProject.GNatuViews)
                {
                    // Otherwise every natural floor whose level lies inside the range, ends
                    // included, is related. The floors are then sorted from lowest to highest
                    // level.
                    if (gView.GLevel >= this._floorBot * 1000 && gView.GLevel <= this._floorTop * 1000)
                    {
                        this.gViews.Add(gView);
                    }
                }
                this.gViews.Sort((x, y) => x.GLevel.CompareTo(y.GLevel));
            }

            // 剖切线
            var lineCut = new DbLine(new DbPt(ConPts[0].X, ConPts[0].Y), new DbPt(ConPts[1].X, ConPts[1].Y));
            // Tail lines run from a point 600 beyond each end of the cut line back to that end.
            // The first one, starting beyond ConPts[0], is Lines[0], which EleMove_s and
            // BackDbEle_s test against.
            Lines.Add(new DbLine(GMath.GetPtOutLine(lineCut, true, 600), new DbPt(ConPts[0].X, ConPts[0].Y), 45));
            Lines.Add(new DbLine(new DbPt(ConPts[1].X, ConPts[1].Y), GMath.GetPtOutLine(lineCut, false, 600), 45));

            // 文字
            double ang = -GMath.LineAzimuth(ConPts[0], ConPts[1]) * 180 / Math.PI;
            // The angle is the negated azimuth in degrees. When it falls strictly between -270 and
            // -90, the text would read upside down, so it is turned by 180 and pushed 340 instead
            // of 200 from the line. For example, -180 becomes 0 with an offset of 340.
            double len = 200;
            if (ang > -270 && ang < -90)
            {
                ang += 180; len += 140;
            }
            var lineSub1 = GMath.LineOffset(Lines[0], true, len);
            // The first Activate appends the two label anchors as ConPts[2] and ConPts[3]; later
            // calls overwrite them in place, so the point count settles at four.
            if (ConPts.Count == 2)
            {
                ConPts.Add(new DbPt(lineSub1.ptMid.X, lineSub1.ptMid.Y));
            }
            else
            {
                ConPts[2].X = lineSub1.ptMid.X; ConPts[2].Y = lineSub1.ptMid.Y;
            }
            var lineSub2 = GMath.LineOffset(Lines[1], true, len);
            if (ConPts.Count == 3)
            {
                ConPts.Add(new DbPt(lineSub2.ptMid.X, lineSub2.ptMid.Y));
            }
            else
            {
                ConPts[3].X = lineSub2.ptMid.X; ConPts[3].Y = lineSub2.ptMid.Y;
            }
            if (ang > -270 && ang < -90)
            {
                ang += 180;
            }
            // Both labels show the number without the prefix and use text size 3. CalOutRec fills
            // TextRec, which the area calculation below reads.
            var text1 = new DbText(this.ConPts[2], ang, 3, name.Substring(3, name.Length - 3));
            Texts.Add(text1);
            text1.CalOutRec(graphics_font, this.TextScaleIndex);
            var text2 = new DbText(this.ConPts[3], ang, 3, name.Substring(3, name.Length - 3));
            Texts.Add(text2);
            text2.CalOutRec(graphics_font, this.TextScaleIndex);

            // 创建面域
            var ptList = new List<DbPt>();
            // The hit area covers every tail-line end and both corners of each label's rectangle;
            // GetShapCterPtAndRange returns the centre and writes the width, which is cut to an
            // int.
            foreach (var subLine in Lines)
            {
                ptList.Add(subLine.ptSt);
                ptList.Add(subLine.ptEnd);
            }
            foreach (var subText in Texts)
            {
                ptList.Add(subText.TextRec.LUPt);
                ptList.Add(subText.TextRec.RDPt);
            }
            double circleWidth = 0.0;
            var circle_cent = GMath.GetShapCterPtAndRange(ptList, ref circleWidth);
            EleArea = new DbEleArea(circle_cent, (int)circleWidth);
        }

        /// <summary>
        /// 移动函数
        /// 应该是所有点都移动，只是在剖视图下不建立关联
        /// 所以线帧形状并不会变化
        /// </summary>
        public override void EleMove(double X, double Y)
        {
            // The label anchors are moved too, although Activate recomputes them from the
            // endpoints straight after.
            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MoveSelf(X, Y);
            }
            this.Activate();
            GFunc.redrawSection(DbElement.EbDb, this);
        }

        /// <summary>
        /// 基点移动的函数
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            // With neither endpoint selected, the drag applies to the label: a moved copy of
            // ConPts[2] is tested against the first tail line, and if it lands on the -1 side the
            // endpoints are swapped. This reverses the cut direction so the labels jump to the
            // dragged side.
            if(ConPts[0].Status==0 && ConPts[1].Status==0)
            {
                var pt1 = ConPts[2].Move(X, Y);
                if(GMath.Direction(Lines[0], pt1) == -1)
                {
                    DbPt pv = new DbPt(ConPts[0].X, ConPts[0].Y);
                    ConPts[0].X = ConPts[1].X;
                    ConPts[0].Y = ConPts[1].Y;
                    ConPts[1].X = pv.X;
                    ConPts[1].Y = pv.Y;
                }
            }
            else
            {
                // Otherwise only the endpoints whose Status is 1 move; the labels follow when
                // Activate runs.
                if(ConPts[0].Status == 1) ConPts[0].MoveSelf(X, Y);
                if(ConPts[1].Status == 1) ConPts[1].MoveSelf(X, Y);
            }
            
            this.Activate();
            GFunc.redrawSection(DbElement.EbDb, this);
        }

        /// <summary>
        /// 旋转函数
        /// </summary>
        public override void EleMove_r(DbPt pt, double ang)
        {
            // ang arrives in radians while Ang is kept in degrees.
            this.Ang += ang * 180 / Math.PI;
            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].RotateSelf(pt, ang);
            }
            this.Activate();
            GFunc.redrawSection(DbElement.EbDb, this);
        }

        /// <summary>
        /// 镜像函数
        /// 修改固定点
        /// </summary>
        public override void EleMove_m(DbLine line)
        {
            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MirrorSelf(line);
            }
            // Mirroring reverses the left/right sense of the start-to-end direction. Swapping the
            // endpoints puts the offset labels on the mirrored side of the line.
            DbPt pv = new DbPt(ConPts[0].X, ConPts[0].Y);
            ConPts[0].X = ConPts[1].X;
            ConPts[0].Y = ConPts[1].Y;
            ConPts[1].X = pv.X;
            ConPts[1].Y = pv.Y;
            this.Activate();
            GFunc.redrawSection(DbElement.EbDb, this);
        }

        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Activate first so that Lines[0] and ConPts[2] exist for the side test. The preview
            // below is a new element and leaves this one's points untouched.
            this.Activate();
            GuiCutline copyEle;
            if(ConPts[0].Status==0 && ConPts[1].Status==0)
            {
                var pt1 = ConPts[2].Move(X, Y);
                if(GMath.Direction(Lines[0], pt1) == -1)
                {
                    // The same side test as EleMove_s, but it is shown by passing the endpoints
                    // reversed. The preview's floor range comes from the levels in the current
                    // gViews, not from _floorBot and _floorTop.
                    copyEle = new GuiCutline(ConPts[1], ConPts[0], this.name.Substring(3, name.Length - 3), this.Depth, gViews);
                }
                else
                {
                    copyEle = new GuiCutline(ConPts[0], ConPts[1], this.name.Substring(3, name.Length - 3), this.Depth, this.gViews);
                }
            }
            else
            {
                // Moves copies of the selected endpoints so the original points stay put.
                var pt1 = new DbPt(ConPts[0].X, ConPts[0].Y);
                var pt2 = new DbPt(ConPts[1].X, ConPts[1].Y);
                if(ConPts[0].Status==1) pt1.MoveSelf(X, Y);
                if(ConPts[1].Status==1) pt2.MoveSelf(X, Y);
                copyEle = new GuiCutline(pt1, pt2, this.name.Substring(3, name.Length - 3), this.Depth, this.gViews);
            }
            
            copyEle.Activate();
            return copyEle;
        }

        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            this.Activate();
            GuiCutline copyEle = new GuiCutline(ConPts[0].Rotate(pt, ang), ConPts[1].Rotate(pt, ang), this.name.Substring(3, name.Length - 3), 
                this.Depth, this.gViews);
            copyEle.Activate();
            return copyEle;
        }

        public override DbElement BackDbEle_m(DbLine line)
        {
            this.Activate();
            // The endpoints are passed in reverse order, matching the swap done by EleMove_m.
            GuiCutline copyEle = new GuiCutline(ConPts[1].Mirror(line), ConPts[0].Mirror(line), this.name.Substring(3, name.Length - 3), 
                this.Depth, this.gViews);
            copyEle.Activate();
            return copyEle;
        }

        /// <summary>
        /// 虚框显示
        /// 提示信息显示
        /// </summary>
        /// <returns></returns>
        public override void EleTips(out string str1, out string str2)
        {
            // The first string is the fixed element type label and the second is the full name
            // with its prefix.
            str1 = "剖切符";
            str2 = Name;
        }
        #endregion
    }

}

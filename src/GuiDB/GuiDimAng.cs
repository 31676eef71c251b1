/*
 * Draws an angular dimension from control points: ConPts[0] is the vertex, ConPts[1] and ConPts[2]
 * fix the two measured rays, and ConPts[3] sets where the arc is drawn. Activate rebuilds every
 * line, the angle text and EleArea from these points and the dimension settings. When only four
 * points exist, Activate appends a fifth point, ConPts[4], that anchors the text. EleMove_s drops
 * the fifth point when any of the first four is selected so Activate recomputes it, while rotate
 * and mirror carry it over. DataSave and DataLoad persist the settings after the shared element
 * data in a single version-0 layout.
 */
using System;
using System.ComponentModel;
using CyvaZa;
using SyteNix;
using System.Linq;
using System.IO;

namespace GuiDB
{
    [Serializable]
    public class GuiDimAng : DbElement
    {
        /// <summary>
        /// "xxxx" means no replacement text. The getter reports it as empty, the setter stores
        /// empty input as "xxxx", and Activate shows the computed angle while this value is
        /// present.
        /// </summary>
        private string textStr = "xxxx";

        [ReadOnly(false)]
        [Category("几何数据")]
        [DisplayName("文字替代:")]
        [Description("用文字替代实际的角度数值")]
        public string TextStr
        {
            get { return textStr == "xxxx" ? "" : textStr; }
            set
            {
                textStr = value == "" ? "xxxx" : value;
                this.Activate();
            }
        }

        /// <summary>
        /// Its integer value becomes the digit count of the fixed-point format used for the angle
        /// text.
        /// </summary>
        public DoublePre douPre = DoublePre.Num2;

        [ReadOnly(false)]
        [Category("几何数据")]
        [DisplayName("小数精度:")]
        [Description("精确到第几位小数")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public DoublePre DouPre { get => douPre; set { douPre = value; this.Activate(); } }

        /// <summary>
        /// Full length of each tick at the arc ends; Activate draws SeizeDim/2 to either side of
        /// the arc end.
        /// </summary>
        public double SeizeDim = 65;    //挂接的短线长度

        /// <summary>
        /// How far each extension line reaches past its arc end, passed to GMath.GetPtOutLine.
        /// </summary>
        public double StretchDim = 100; //角度线延伸长度

        /// <summary>
        /// Upper bound on the distance along the point-to-arc-end segment at which an extension
        /// line starts. The segment length caps it.
        /// </summary>
        public double OffsetDim = 100;  //角度线偏移值

        public bool IfReplace = false;    //测量文字是否被替代

        /// <summary>
        /// The constructor stores sc here. The Back methods pass 1 to the constructor and then
        /// overwrite it with this value.
        /// </summary>
        public double Scale = 1;        //比例

        //构造方法，构建一个空绘图单元；
        public GuiDimAng() : base()
        {
            base.UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Copies the four points into ConPts in order and stores the sizes. The fifth point is
        /// left for Activate to append, and Activate is not called here.
        /// </summary>
        public GuiDimAng(DbPt pt0, DbPt pt1, DbPt pt2, DbPt pt3, double seizeDim, double stretchDim, double offsetDim, double sc)
        {
            base.UniqueId = Guid.NewGuid().ToString();

            this.ConPts.Add(new DbPt(pt0.X, pt0.Y));
            this.ConPts.Add(new DbPt(pt1.X, pt1.Y));
            this.ConPts.Add(new DbPt(pt2.X, pt2.Y));
            this.ConPts.Add(new DbPt(pt3.X, pt3.Y));

            this.SeizeDim = seizeDim;
            this.StretchDim = stretchDim;
            this.OffsetDim = offsetDim;
            this.Scale = sc;
        }

        /// <summary>
        ///  二进制文件保存
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.GetType().ToString());
            // Version 0 layout is shared data, textStr (sentinel included), douPre as int,
            // SeizeDim, StretchDim, OffsetDim, IfReplace and Scale. DataLoad reads exactly this
            // order, starting at the version integer.
            binaryWriter.Write(0);  //数据类型版本
            base.PubSave(binaryWriter);

            binaryWriter.Write(this.textStr);
            binaryWriter.Write((int)this.douPre);
            binaryWriter.Write(this.SeizeDim);
            binaryWriter.Write(this.StretchDim);
            binaryWriter.Write(this.OffsetDim);
            binaryWriter.Write(this.IfReplace);
            binaryWriter.Write(this.Scale);
        }

        /// <summary>
        ///  二进制文件载入
        /// </summary>
        public override void DataLoad(BinaryReader binaryReader)
        {
            int type = binaryReader.ReadInt32();
            // Any other version number leaves the element untouched.
            if (type == 0)
            {
                base.PubLoad(binaryReader);
                this.textStr = binaryReader.ReadString();
                this.douPre = (DoublePre)binaryReader.ReadInt32();
                this.SeizeDim = binaryReader.ReadDouble();
                this.StretchDim = binaryReader.ReadDouble();
                this.OffsetDim = binaryReader.ReadDouble();
                this.IfReplace = binaryReader.ReadBoolean();
                this.Scale = binaryReader.ReadDouble();
            }
        }

        public override DbElement EleCopy(bool changeUid = false)
        {
            // PubCopy handles shared data, and each dimension setting is copied field by field
            // afterwards.
            GuiDimAng result = new GuiDimAng(); //创建一个本类的深拷贝并返回
            PubCopy(result);   //几何数据的拷贝

            result.textStr = this.textStr;
            result.douPre = this.douPre;
            result.SeizeDim = this.SeizeDim;
            result.StretchDim = this.StretchDim;
            result.OffsetDim = this.OffsetDim;
            result.IfReplace = this.IfReplace;
            result.Scale = this.Scale;

            if (changeUid)
            {
                result.UniqueId = Guid.NewGuid().ToString();
            }

            return result;
        }

        #region 更新对象数据状态

        public override void Activate()
        {
            //初始化
            this.Lines.Clear();
            // Texts are cleared too, so the angle text is recreated on every call. Edits to it
            // persist only through textStr, which EleTextBeEdit updates.
            this.Texts.Clear();

            #region L1

            //计算第一段线
            DbPt pt0 = ConPts[0];
            DbLine L0 = new DbLine(pt0, ConPts[1], 9);
            double lenL0 = L0.GetLong();
            // Azimuths of the three rays from the vertex. They feed both the measured angle and
            // the tick directions.
            double azi_0 = GMath.LineAzimuth(pt0, ConPts[1]);
            #endregion

            #region L2

            //计算第二段线
            DbLine L1 = new DbLine(pt0, ConPts[2], 9);
            double lenL1 = L1.GetLong();
            double azi_1 = GMath.LineAzimuth(pt0, ConPts[2]);
            #endregion

            #region //角度线

            DbLine L2 = new DbLine(pt0, ConPts[3], 9);
            double lenL2 = L2.GetLong();
            double azi_2 = GMath.LineAzimuth(pt0, ConPts[3]);

            //角度线实际长度大于L1、L2时
            DbCircle cir0 = new DbCircle(pt0, lenL2 * 2, 9, false);

            // The angle starts as the absolute azimuth difference. If the arc ray's azimuth lies
            // outside both, the reflex angle is used instead. For example, azi_0 = 0.5, azi_1 =
            // 2.0 and azi_2 = 3.0 give 1.5, then 2π − 1.5 ≈ 4.78 rad, about 274°.
            double ang_1 = Math.Abs(azi_0 - azi_1);
            if ((azi_2 < azi_0 && azi_2 < azi_1) ||
               (azi_2 > azi_0 && azi_2 > azi_1))
            {
                ang_1 = Math.PI * 2 - ang_1;
            }

            // When the arc ray is longer than a measured ray minus 50, that ray is rebuilt with
            // GMath.GetPtOutLine using lenL2. This lets its segment reach the circle built with
            // lenL2 * 2.
            if (lenL2 > lenL0 - 50)
            {
                L0 = new DbLine(pt0, GMath.GetPtOutLine(L0, false, lenL2), 9);
            }
            if (lenL2 > lenL1 - 50)
            {
                L1 = new DbLine(pt0, GMath.GetPtOutLine(L1, false, lenL2), 9);
            }

            // Of the two crossings returned, the first non-null one becomes the arc end, with
            // tempPt1 taking priority.
            DbPt tempPt1 = null;
            DbPt tempPt2 = null;
            DbPt intersectionPoint_1 = null;    //求交点，由于是线和圆弧求交点，需先C需转换成L
            GMath.LineSegmentCircleCross(L0, cir0, out tempPt1, out tempPt2);
            if (tempPt1 != null)
            {
                intersectionPoint_1 = tempPt1;
            }
            else if (tempPt2 != null)
            {
                intersectionPoint_1 = tempPt2;
            }

            // The out values are reset so a result from the first call cannot carry into the
            // second.
            tempPt1 = null;
            tempPt2 = null;
            DbPt intersectionPoint_2 = null;    //求交点，由于是线和圆弧求交点，需先C需转换成L
            GMath.LineSegmentCircleCross(L1, cir0, out tempPt1, out tempPt2);
            if (tempPt1 != null)
            {
                intersectionPoint_2 = tempPt1;
            }
            else if (tempPt2 != null)
            {
                intersectionPoint_2 = tempPt2;
            }

            // The arc joins the two arc ends by way of ConPts[3] and is drawn with pen 16.
            DbLine arc_0 = new DbLine(intersectionPoint_1, intersectionPoint_2, ConPts[3], 16);
            this.Lines.Add(arc_0);
            #endregion

            #region //L1的延伸线
            //L1的偏移线段
            DbLine L1_Ofs = new DbLine(this.ConPts[1], intersectionPoint_1, 9);

            double tempDis_0 = Math.Min(L1_Ofs.GetLong(), OffsetDim);

            //L1的延伸线段
            this.Lines.Add(new DbLine(GMath.GetPtOnLine(L1_Ofs, false, tempDis_0),
                                     GMath.GetPtOutLine(L1_Ofs, false, StretchDim), 16));
            #endregion

            #region //L2的延伸线

            //L2的偏移线段
            DbLine L2_Ofs = new DbLine(this.ConPts[2], intersectionPoint_2, 9);

            double tempDis_1 = Math.Min(L2_Ofs.GetLong(), OffsetDim);

            //L2的延伸线段
            this.Lines.Add(new DbLine(GMath.GetPtOnLine(L2_Ofs, false, tempDis_1),
                                     GMath.GetPtOutLine(L2_Ofs, false, StretchDim), 16));
            #endregion

            #region 挂接线

            //挂接线1
            DbLine LineMid = new DbLine(intersectionPoint_1, intersectionPoint_2, 9); //线，比起端点，可以求直线的点为中点，但是端点只能是线的两端
            // The text point is where the ray from the vertex through the chord midpoint meets the
            // arc.
            DbPt midPt = GMath.LineArcCross(new DbLine(pt0, LineMid.ptMid, 9), arc_0);

            // With four points, the text point is appended. An existing fifth point is kept unless
            // it lies within 1 of ConPts[3], in which case it is reset to the arc point.
            if (this.ConPts.Count == 4)
            {
                this.ConPts.Add(midPt);
            }
            else
            {
                if (GMath.IfOverlap(this.ConPts[3], this.ConPts[4], 1)) //如果两个点位置相同会出现显示上的BUG，所以重新赋值
                {
                    this.ConPts[4] = midPt;
                }
            }
            // If no arc point was found, the text point falls back to a copy of ConPts[3].
            if (this.ConPts[4] == null) { this.ConPts[4] = new DbPt(this.ConPts[3].X, this.ConPts[3].Y); }
            #endregion

            #region //挂接线1的两条短线
            //需要将真北方位角转换成平面数学解析几何角度
            double angleL1 = azi_0 + Math.PI / 4;
            double angleL2 = azi_1 + Math.PI / 4;
            //如果角度超过180度，围绕原点旋转180度即为将左右两边颠倒，交换即可
            if (angleL1 > Math.PI)
            {
                angleL1 = angleL1 - Math.PI;
            }
            if (angleL2 > Math.PI)
            {
                angleL2 = angleL2 - Math.PI;
            }

            // Within 0.002 of π/2 the tangent is unbounded, so the tick is drawn as a vertical
            // segment. Otherwise it follows y = tan(a)·x + lParam through the arc end, with
            // endpoints ±cos(a)·SeizeDim/2 away in X.
            if (Math.Abs(angleL1 - Math.PI / 2) < 0.002)
            {
                this.Lines.Add(new DbLine(new DbPt(intersectionPoint_1.X, intersectionPoint_1.Y + this.SeizeDim / 2), new DbPt(intersectionPoint_1.X, intersectionPoint_1.Y - this.SeizeDim / 2), 8));
            }
            else
            {
                double lParam = intersectionPoint_1.Y - Math.Tan(angleL1) * intersectionPoint_1.X;
                DbPt D1 = new DbPt(intersectionPoint_1.X + Math.Cos(angleL1) * this.SeizeDim / 2,
                                                               Math.Tan(angleL1) * (intersectionPoint_1.X + Math.Cos(angleL1) * this.SeizeDim / 2) + lParam);
                DbPt D2 = new DbPt(intersectionPoint_1.X - Math.Cos(angleL1) * this.SeizeDim / 2,
                                                           Math.Tan(angleL1) * (intersectionPoint_1.X - Math.Cos(angleL1) * this.SeizeDim / 2) + lParam);
                this.Lines.Add(new DbLine(D1, D2, 8));
            }

            // Same tick construction at the second arc end.
            if (Math.Abs(angleL2 - Math.PI / 2) < 0.002)
            {
                this.Lines.Add(new DbLine(new DbPt(intersectionPoint_2.X, intersectionPoint_2.Y + this.SeizeDim / 2), new DbPt(intersectionPoint_2.X, intersectionPoint_2.Y - this.SeizeDim / 2), 8));
            }
            else
            {
                double lParam2 = intersectionPoint_2.Y - Math.Tan(angleL2) * intersectionPoint_2.X;
                DbPt D3 = new DbPt(intersectionPoint_2.X + Math.Cos(angleL2) * this.SeizeDim / 2,
                                                               Math.Tan(angleL2) * (intersectionPoint_2.X + Math.Cos(angleL2) * this.SeizeDim / 2) + lParam2);
                DbPt D4 = new DbPt(intersectionPoint_2.X - Math.Cos(angleL2) * this.SeizeDim / 2,
                                                           Math.Tan(angleL2) * (intersectionPoint_2.X - Math.Cos(angleL2) * this.SeizeDim / 2) + lParam2);
                this.Lines.Add(new DbLine(D3, D4, 8));
            }

            #endregion

            #region 确定Area
            // The EleArea radius starts as the farthest of ConPts[1..3] from the vertex and is
            // widened below by the text rectangle corners.
            double tempDis = Math.Max(GMath.Distance(this.ConPts[0], this.ConPts[1]), GMath.Distance(this.ConPts[0], this.ConPts[2]));
            tempDis = Math.Max(tempDis, GMath.Distance(this.ConPts[0], this.ConPts[3]));

            // Text rotation in degrees from the azimuth of the text point: −azi·180/π − 90, plus
            // 180 when azi < π. For example, azi = π/2 gives −180 + 180 = 0, and azi = 3π/2 gives
            // −360.
            double azi = GMath.LineAzimuth(pt0, this.ConPts[4]);
            double angle = -azi * 180 / Math.PI - 90;
            if (azi < Math.PI)
            {
                angle += 180;
            }

            // The displayed value is ang_1 in degrees with douPre decimals, followed by a fixed
            // character. A non-sentinel textStr replaces it entirely and flags the text as
            // user-defined.
            double rtAngle = ang_1 * 180 / Math.PI;
            string douPreStr = "f" + (int)douPre;
            string attachStr = rtAngle.ToString(douPreStr) + "\uE78E";
            bool userDefined = false;

            if (textStr != "xxxx")
            {
                attachStr = textStr;
                userDefined = true;
            }

            DbText dbTextA3 = new DbText(
            this.ConPts[4],
            angle,
            2,
            attachStr,
            0,
            2,
            userDefined);

            // CalOutRec must run before the rectangle corners are read for EleArea.
            dbTextA3.CalOutRec(DbElement.graphics_font, this.TextScaleIndex);
            this.Texts.Add(dbTextA3);

            tempDis = Math.Max(tempDis, GMath.Distance(this.ConPts[0], dbTextA3.TextRec.Line_U.ptSt));
            tempDis = Math.Max(tempDis, GMath.Distance(this.ConPts[0], dbTextA3.TextRec.Line_U.ptEnd));
            tempDis = Math.Max(tempDis, GMath.Distance(this.ConPts[0], dbTextA3.TextRec.Line_D.ptSt));
            tempDis = Math.Max(tempDis, GMath.Distance(this.ConPts[0], dbTextA3.TextRec.Line_D.ptEnd));
            // The radius is truncated to int, and EleArea is centred on the vertex.
            this.EleArea = new DbEleArea(this.ConPts[0], (int)tempDis);
            #endregion
        }
        #endregion

        #region 对象的修改操作方法
        /// <summary>
        /// Points with Status 1 move by (X, Y). If the result puts one measured point on the other
        /// ray's line within 0.01, both measured points are restored to avoid a zero-width angle.
        /// Moving any of the first four points removes the text point so Activate recomputes it;
        /// moving only the text point keeps it.
        /// </summary>
        public override void EleMove_s(double X, double Y)     ////平移，先判定第一点
        {
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt pt3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            DbPt pt4 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            // ConPts[4] is read without a count check, so Activate must already have appended it.
            DbPt pt5 = ConPts[4].Status == 1 ? ConPts[4].Move(X, Y) : ConPts[4];

            DbLine line1 = new DbLine(pt1, pt2, 9);
            DbLine line2 = new DbLine(pt1, pt3, 9);
            if ((GMath.IfOn(line1, pt3, 0.01) || GMath.IfOn(line2, pt2, 0.01)))
            {
                pt2 = ConPts[1];
                pt3 = ConPts[2];
            }//选中的点在内部

            if (ConPts[0].Status == 1 ||
                                                        ConPts[1].Status == 1 ||
                                                        ConPts[2].Status == 1
                                                           || ConPts[3].Status == 1)
            {
                this.ConPts.RemoveAt(4);
            }//选中前四点中任一点时，删除文字点以便重新计算

            this.ConPts[0] = pt1;
            this.ConPts[1] = pt2;
            this.ConPts[2] = pt3;
            this.ConPts[3] = pt4;
            if (this.ConPts.Count == 5)
            {
                this.ConPts[4] = pt5;
            }

            this.Activate();
        }

        /// <summary>
        /// Applies the same rules as EleMove_s to a new element with a new UniqueId and leaves this
        /// one unchanged. The text point is passed on only when it was itself selected; otherwise
        /// the new element's Activate computes it.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y) //返回移动后的新对象，自己的状态不会发生改变
        {
            //可会发现，返回的逻辑和原先的基本一致
            //但仅适用于ConPts不会太多的情况
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt pt3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            DbPt pt4 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            DbPt pt5 = ConPts[4].Status == 1 ? ConPts[4].Move(X, Y) : ConPts[4];

            DbLine line1 = new DbLine(pt1, pt2, 9);
            DbLine line2 = new DbLine(pt1, pt3, 9);
            if ((GMath.IfOn(line1, pt3, 0.01) || GMath.IfOn(line2, pt2, 0.01)))
            {
                pt2 = ConPts[1];
                pt3 = ConPts[2];
            }//选中的点在内部

            // The Scale argument of 1 is replaced by this.Scale below.
            GuiDimAng result = new GuiDimAng(pt1, pt2, pt3, pt4, this.SeizeDim, this.StretchDim, this.OffsetDim, 1); //创建一个和自己一样的内容

            if (ConPts[4].Status == 1)
            {
                result.ConPts.Add(pt5);
            }

            result.textStr = this.textStr;
            result.douPre = this.douPre;

            result.SeizeDim = this.SeizeDim;
            result.StretchDim = this.StretchDim;
            result.OffsetDim = this.OffsetDim;
            result.Scale = this.Scale;

            result.Activate();

            return result;
        }

        /// <summary>
        /// Rotates all five points unconditionally and keeps the text point. Activate later resets
        /// the text point only if it overlaps ConPts[3].
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang) //返回移动后的新对象，自己的状态不会发生改变
        {
            DbPt pt1 = ConPts[0].Rotate(pt, ang);
            DbPt pt2 = ConPts[1].Rotate(pt, ang);
            DbPt pt3 = ConPts[2].Rotate(pt, ang);
            DbPt pt4 = ConPts[3].Rotate(pt, ang);
            DbPt pt5 = ConPts[4].Rotate(pt, ang);

            GuiDimAng result = new GuiDimAng(pt1, pt2, pt3, pt4, this.SeizeDim, this.StretchDim, this.OffsetDim, 1); //创建一个和自己一样的内容
            result.ConPts.Add(pt5);
            result.textStr = this.textStr;
            result.douPre = this.douPre;

            result.SeizeDim = this.SeizeDim;
            result.StretchDim = this.StretchDim;
            result.OffsetDim = this.OffsetDim;
            result.Scale = this.Scale;

            result.Activate();

            return result;
        }

        /// <summary>
        /// Mirrors all five points. The text angle is not mirrored directly; Activate recomputes it
        /// from the mirrored text point's azimuth.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line) //返回镜像后的新对象，自己的状态不会发生改变
        {
            DbPt pt1 = ConPts[0].Mirror(line);
            DbPt pt2 = ConPts[1].Mirror(line);
            DbPt pt3 = ConPts[2].Mirror(line);
            DbPt pt4 = ConPts[3].Mirror(line);
            DbPt pt5 = ConPts[4].Mirror(line);

            GuiDimAng result = new GuiDimAng(pt1, pt2, pt3, pt4, this.SeizeDim, this.StretchDim, this.OffsetDim, 1); //创建一个和自己一样的内容
            result.ConPts.Add(pt5);
            result.textStr = this.textStr;
            result.douPre = this.douPre;

            result.SeizeDim = this.SeizeDim;
            result.StretchDim = this.StretchDim;
            result.OffsetDim = this.OffsetDim;
            result.Scale = this.Scale;

            result.Activate();

            return result;
        }

        /// <summary>
        /// Texts with Tag 0 feed back into textStr. Non-empty text becomes the replacement, and
        /// empty text restores the sentinel so the computed angle shows again. Activate then
        /// rebuilds the text.
        /// </summary>
        public override void EleTextBeEdit() //文字经过编辑后，对某些与文字相关的数据重新更新
        {
            //如果字符串为空即被替换，反之
            foreach (DbText T in this.Texts)
            {
                if (T.Tag == 0)
                {
                    if (T.TextStr != "")
                    {
                        this.textStr = T.TextStr;
                    }
                    else
                    {
                        this.textStr = "xxxx";
                    }
                }
            }

            this.Activate();
        }

        #endregion
        public override void EleTips(out string str1, out string str2)
        {
            // Tip label for this element type; the second string is always null.
            str1 = "角度标注";
            str2 = null;
        }
    }
}

/*
 * Draws a rectangular stirrup block from four control points. Activate first nudges the points
 * into a consistent winding. It then rebuilds the Lines list from offset sides, corner arcs, and
 * either cut-off ends or a hook at ConPts[0], depending on the two cut flags. Each property setter
 * and each move, rotate or mirror copy ends in Activate, so the drawn lines follow the current
 * points and settings. DataSave and DataLoad handle the scale, hook and two cut flags after the
 * shared element data, in the same order.
 */
using CyvaZa;
using System;
using System.ComponentModel;
using System.IO;

namespace GuiDB
{
    [Serializable]
    public class ExtStirrupBar : DbElement   //矩形箍筋块
    {
        //放大系数
        double scale = 4.0;
        /// <summary>
        /// Multiplies every drawn length in Activate: side offset 17.5, cut length 200, hook
        /// lengths 65, 30 and 25, and area margin 20. At the default 4.0 the sides sit 70 from the
        /// control points and a cut end runs 800.
        /// </summary>
        [CategoryAttribute("字符数据"), DisplayNameAttribute("放大系数:"), DescriptionAttribute("绘图放大系数"), ReadOnlyAttribute(false)]
        public double Scale { get { return scale; } set { scale = value; this.Activate(); } }

        //弯钩形式
        public StiHook hook = StiHook.Num0;
        /// <summary>
        /// Only matters when neither cut flag is set. Num1 and Num2 each add a shifted hook leg at
        /// ConPts[0]; any other value draws the two plain hook legs.
        /// </summary>
        [CategoryAttribute("几何数据"), DisplayNameAttribute("弯钩形式:"), DescriptionAttribute("弯钩形式"), ReadOnlyAttribute(false), TypeConverter(typeof(EnumTypeConverter))]
        public StiHook Hook { get { return hook; } set { hook = value; this.Activate(); } }

        //左端剖断线可见
        public bool leftCutVis = false;
        /// <summary>
        /// Together with RightCutVis this picks one of four layouts in Activate: both cut, left
        /// only, right only, or neither, where the hook is drawn.
        /// </summary>
        [CategoryAttribute("字符数据"), DisplayNameAttribute("左端剖断:"), DescriptionAttribute("左端剖断线可见"), ReadOnlyAttribute(false)]
        public bool LeftCutVis { get { return leftCutVis; } set { leftCutVis = value; this.Activate(); } }

        //右端剖断线可见
        public bool rightCutVis = false;
        [CategoryAttribute("字符数据"), DisplayNameAttribute("右端剖断:"), DescriptionAttribute("右端剖断线可见"), ReadOnlyAttribute(false)]
        public bool RightCutVis { get { return rightCutVis; } set { rightCutVis = value; this.Activate(); } }

        public ExtStirrupBar()
        {
            // A new block gets its own id; Activate is not run here, so Lines stays as the base
            // class leaves it.
            this.UniqueId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Only X and Y of each point are copied, so later edits to the caller's points do not
        /// reach ConPts. Activate is still left to the caller.
        /// </summary>
        public ExtStirrupBar(DbPt pt1, DbPt pt2, DbPt pt3, DbPt pt4, double Scale = 4.0)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            this.ConPts.Add(new DbPt(pt1.X, pt1.Y));
            this.ConPts.Add(new DbPt(pt2.X, pt2.Y));
            this.ConPts.Add(new DbPt(pt3.X, pt3.Y));
            this.ConPts.Add(new DbPt(pt4.X, pt4.Y));
            this.scale = Scale;
        }

        #region 基本方法

        //储存到文件
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The type name goes first, but DataLoad starts at the version number, so whoever
            // loads must read the type string before calling it.
            binaryWriter.Write(this.GetType().ToString());  //类型
            binaryWriter.Write(0);  //版本号

            //公共内容
            this.PubSave(binaryWriter);

            // These four writes must stay in the same order as the four reads in DataLoad.
            binaryWriter.Write(scale);
            binaryWriter.Write((int)hook);
            binaryWriter.Write(leftCutVis);
            binaryWriter.Write(rightCutVis);
        }

        //从文件读取
        public override void DataLoad(BinaryReader binaryReader)
        {
            // Only version 0 is understood; any other number reads nothing further and leaves the
            // fields at their current values.
            int ver = binaryReader.ReadInt32(); //版本
            if (ver == 0)
            {
                this.PubLoad(binaryReader);

                this.scale = binaryReader.ReadDouble();
                this.hook = (StiHook)binaryReader.ReadInt32();
                this.leftCutVis = binaryReader.ReadBoolean();
                this.rightCutVis = binaryReader.ReadBoolean();
            }
        }

        //复制元素
        public override DbElement EleCopy(bool changeUid = false)
        {
            // Assigns the backing fields rather than the properties, so the copy is filled without
            // running Activate once per field.
            ExtStirrupBar eleCopy = new ExtStirrupBar();
            PubCopy(eleCopy);
            eleCopy.scale = this.scale;
            eleCopy.hook = this.hook;
            eleCopy.leftCutVis= this.leftCutVis;
            eleCopy.rightCutVis = this.rightCutVis;
            // With changeUid false the copy keeps whatever id PubCopy gave it; true forces a fresh
            // one.
            if (changeUid) { eleCopy.UniqueId = Guid.NewGuid().ToString(); }
            return eleCopy;
        }
        #endregion

        #region 操作方法

        //根据控制点计算各个线段，并激活内部block
        public override void Activate()
        {
            DbLine flLine, slLine;

            //矫正外控点,使其按顺时针方向排列
            bool isFit = false;
            // count totals single point corrections, not passes, so at most 100 nudges happen
            // before the loop gives up on a layout that never settles.
            int count = 0;
            while (!isFit && count < 100)
            {
                isFit = true;
                for (int i = 0; i < ConPts.Count; i++)
                {                    
                    DbPt pthis = ConPts[i];
                    DbPt ptback = ConPts[i == 0 ? ConPts.Count - 1 : i - 1];
                    DbPt ptnext = ConPts[i == ConPts.Count - 1 ? 0 : i + 1];
                    // Each point is tested against the chord joining its two neighbours, shifted
                    // by a twentieth of the chord length. For example, a 2000 chord gives a 100
                    // offset.
                    DbLine lineother = new DbLine(ptback, ptnext, 9);
                    double offset = lineother.GetLong() / 20.0;
                    lineother = GMath.LineOffset(lineother, true, offset);
                    // A point not on side 1 of the shifted chord is moved onto it. The chord is
                    // shifted a second time, so in the example the point lands on the chord
                    // midpoint shifted 200 in total. The pass is then flagged to run again.
                    if (GMath.Direction(lineother, pthis, 0.01) != 1)
                    {
                        isFit = false;

                        lineother = GMath.LineOffset(lineother, true, offset);
                        ConPts[i] = new DbPt(lineother.ptMid.X, lineother.ptMid.Y);
                        count++;
                    }
                }
            }
            //======================

            Lines.Clear();
            // From here on Activate reads ConPts[0] to ConPts[3], so the block needs at least four
            // control points.
            double cutLen = 200 * scale;     //绘制的剖断部分长度

            // Sides are built in point order 0 to 1, 1 to 2, 2 to 3, and later 3 to 0. Later code
            // relies on Lines[0], Lines[1] and Lines[2] holding the first three sides in this
            // order.
            flLine = GMath.LineOffset(new DbLine(ConPts[0], ConPts[1], 9), true, 17.5 * scale); flLine.penIndex = 26;
            this.Lines.Add(flLine);
            flLine = GMath.LineOffset(new DbLine(ConPts[1], ConPts[2], 9), true, 17.5 * scale); flLine.penIndex = 26;
            this.Lines.Add(flLine);
            DbLine fillet = null;       //第一个拐角内外线的交点
            // The corner arc through ConPts[1] is made from three points: the end of side 0, the
            // start of side 1, and where the segment from the corner to the offset sides' crossing
            // meets a circle built from twice the corner-to-side distance. If that segment misses
            // the circle, fillet stays null.
            DbPt crossPt = GMath.LineCrossPt(this.Lines[0], this.Lines[1]);
            double dis = GMath.Distance(Lines[0], ConPts[1]);
            DbCircle cir = new DbCircle(ConPts[1], dis * 2, 9, false);
            DbPt cross1 = null, cross2 = null;
            GMath.LineSegmentCircleCross(new DbLine(ConPts[1], crossPt, 9), cir, out cross1, out cross2);
            if (cross1 != null) { fillet = new DbLine(Lines[0].ptEnd, Lines[1].ptSt, cross1, 26); }
            else if (cross2 != null) { fillet = new DbLine(Lines[0].ptEnd, Lines[1].ptSt, cross2, 26); }
            //第2条线段
            flLine = GMath.LineOffset(new DbLine(ConPts[2], ConPts[3], 9), true, 17.5 * scale); flLine.penIndex = 26;
            this.Lines.Add(flLine);
            // The hit area is centred on the average of the four points. Its size is the distance
            // to ConPts[0] plus 20 times the scale, truncated to int.
            DbPt midPt = new DbPt((ConPts[0].X + ConPts[1].X + ConPts[2].X + ConPts[3].X) / 4, (ConPts[0].Y + ConPts[1].Y + ConPts[2].Y + ConPts[3].Y) / 4);
            this.EleArea = new DbEleArea(midPt, (int)(GMath.Distance(midPt, ConPts[0]) + 20*scale));
            //剖断线绘制，分成两种状况
            if (leftCutVis && rightCutVis)      //左右剖断都存在时，就会有两个与拐角相连的剖线存在
            {
                // With both cuts, sides 0 and 2 are stretched by cutLen past both ends. Side 1 is
                // dropped and no corner arcs are added, leaving two parallel cut lines.
                this.Lines[0] = new DbLine(GMath.GetPtOutLine(Lines[0], true, cutLen), GMath.GetPtOutLine(Lines[0], false, cutLen), 26);
                this.Lines[2] = new DbLine(GMath.GetPtOutLine(Lines[2], true, cutLen), GMath.GetPtOutLine(Lines[2], false, cutLen), 26);
                this.Lines.RemoveAt(1);
            }
            else        //左右剖断任一不存在时
            {
                // The second corner arc, at ConPts[2], is built the same way as the first, from
                // sides 1 and 2.
                DbLine fillet2 = null;//第二个拐角
                crossPt = GMath.LineCrossPt(this.Lines[1], this.Lines[2]);
                dis = GMath.Distance(Lines[1], ConPts[2]);
                cir = new DbCircle(ConPts[2], dis * 2, 9, false);
                cross1 = null; cross2 = null;
                GMath.LineSegmentCircleCross(new DbLine(ConPts[2], crossPt, 9), cir, out cross1, out cross2);
                if (cross1 != null) { fillet2 = new DbLine(Lines[1].ptEnd, Lines[2].ptSt, cross1, 26); }
                else if (cross2 != null) { fillet2 = new DbLine(Lines[1].ptEnd, Lines[2].ptSt, cross2, 26); }

                if (leftCutVis)     //只有左剖断存在时
                {
                    // Left cut only: side 0 is stretched at its start and side 2 at its end. The
                    // three sides stay joined by the two arcs.
                    this.Lines[0] = new DbLine(GMath.GetPtOutLine(Lines[0], true, cutLen), Lines[0].ptEnd, 26);
                    this.Lines[2] = new DbLine(Lines[2].ptSt, GMath.GetPtOutLine(Lines[2], false, cutLen), 26);
                    this.Lines.Add(fillet);
                    this.Lines.Add(fillet2);
                }
                else        //左剖断不存在时
                {
                    //第4条线段
                    flLine = GMath.LineOffset(new DbLine(ConPts[3], ConPts[0], 9), true, 17.5 * scale); flLine.penIndex = 26;
                    this.Lines.Add(flLine);
                    // Third corner arc, at ConPts[3], joining side 2 to the new fourth side.
                    DbLine fillet3 = null;    //第三个拐角                                
                    crossPt = GMath.LineCrossPt(this.Lines[2], this.Lines[3]);
                    dis = GMath.Distance(Lines[2], ConPts[3]);
                    cir = new DbCircle(ConPts[3], dis * 2, 9, false);
                    cross1 = null; cross2 = null;
                    GMath.LineSegmentCircleCross(new DbLine(ConPts[3], crossPt, 9), cir, out cross1, out cross2);
                    if (cross1 != null) { fillet3 = new DbLine(Lines[2].ptEnd, Lines[3].ptSt, cross1, 26); }
                    else if (cross2 != null) { fillet3 = new DbLine(Lines[2].ptEnd, Lines[3].ptSt, cross2, 26); }

                    // Right cut only: the fourth corner closes the loop at ConPts[0] from side 3
                    // back to side 0.
                    if (rightCutVis)        //只有右剖断存在时
                    {
                        DbLine fillet4 = null;    //第4个拐角
                        crossPt = GMath.LineCrossPt(this.Lines[3], this.Lines[0]);
                        dis = GMath.Distance(Lines[3], ConPts[0]);
                        cir = new DbCircle(ConPts[0], dis * 2, 9, false);
                        cross1 = null; cross2 = null;
                        GMath.LineSegmentCircleCross(new DbLine(ConPts[0], crossPt, 9), cir, out cross1, out cross2);
                        if (cross1 != null) { fillet4 = new DbLine(Lines[3].ptEnd, Lines[0].ptSt, cross1, 26); }
                        else if (cross2 != null) { fillet4 = new DbLine(Lines[3].ptEnd, Lines[0].ptSt, cross2, 26); }

                        // Side 0 is stretched at its end and side 2 at its start. These writes
                        // must come before RemoveAt(1), because the removal shifts the fourth side
                        // down to index 2.
                        this.Lines[0] = new DbLine(Lines[0].ptSt, GMath.GetPtOutLine(Lines[0], false, cutLen), 26);
                        this.Lines[2] = new DbLine(GMath.GetPtOutLine(Lines[2], true, cutLen), Lines[2].ptEnd, 26);
                        this.Lines.Add(fillet3);
                        this.Lines.Add(fillet4);
                        this.Lines.RemoveAt(1);
                    }
                    else    //左右剖断都不存在时
                    {
                        //弯钩相关===============
                        DbLine arc1 = null, arc2 = null;
                        DbPt pt1 = null, pt2 = null;

                        // Neither cut: ConPts[0] gets a hook instead of a corner. pt1 is the
                        // corner-arc point found the same way as for the other corners. dis keeps
                        // this corner's value and is reused below for the hook arcs.
                        crossPt = GMath.LineCrossPt(this.Lines[3], this.Lines[0]);
                        dis = GMath.Distance(Lines[3], ConPts[0]);
                        cir = new DbCircle(ConPts[0], dis * 2, 9, false);
  
                        cross1 = null; cross2 = null;
                        GMath.LineSegmentCircleCross(new DbLine(ConPts[0], crossPt, 9), cir, out cross1, out cross2);
                        if (cross1 != null) { pt1 = cross1; }
                        else if (cross2 != null) { pt1 = cross2; }

                        //弯钩
                        DbPt ptOnSt = GMath.GetPtOnLine(Lines[0], true, 65 * scale);       //L上点
                        // The hook direction points from ConPts[0] toward the midpoint of two
                        // spots 65 times the scale along sides 0 and 3. Its 30-times-scale segment
                        // is offset both ways by the side offset, giving line1 and bigLine.
                        DbPt ptOnNext = GMath.GetPtOnLine(Lines[3], false, 65 * scale);    //next上点
                        DbLine lineL1 = new DbLine(ConPts[0], GMath.GetMidPt(ptOnSt, ptOnNext), 9);
                        DbPt ptOnL1 = GMath.GetPtOnLine(lineL1, true, 30 * scale);        //L1上的点
                        DbLine LL1 = new DbLine(ConPts[0], ptOnL1, 9);
                        DbLine line1 = GMath.LineOffset(LL1, true, 17.5 * scale);           //外线
                        line1.penIndex = 26;
                        DbLine bigLine = GMath.LineOffset(LL1, false, 17.5 * scale);       //大圆半径线段
                        bigLine.penIndex = 26;

                        if (hook == StiHook.Num1)
                        {
                            // Hook Num1 shifts line1 by 25 times the scale toward ConPts[1]. An
                            // arc joins the shifted start of side 0 to the shifted leg, and line6
                            // joins the shifted start back to side 0.
                            Vector xAxis = new Vector(ConPts[0], ConPts[1]);
                            xAxis = xAxis.Standard() * 25 * scale;
                            DbLine line2 = line1 + xAxis;
                            DbPt ptSt2 = Lines[0].ptSt + xAxis;
                            DbPt centerA = ConPts[0] + xAxis;
                            // Appending to Lines never moves Lines[0] or Lines[3], so later code
                            // can still read those two sides by index.
                            DbPt crosspoint1 = GMath.LineCrossPt(line2, Lines[0]);

                            cross1 = null; cross2 = null;
                            cir = new DbCircle(centerA, dis * 2, 9, false);
                            GMath.LineSegmentCircleCross(new DbLine(centerA, crosspoint1, 9), cir, out cross1, out cross2);
                            if (cross1 != null) { pt2 = cross1; }
                            else if (cross2 != null) { pt2 = cross2; }

                            if (pt2 != null) { arc1 = new DbLine(ptSt2, line2.ptSt, pt2, 9); arc1.penIndex = 26; this.Lines.Add(arc1); }
                            //构件6、7
                            DbLine line6 = new DbLine(ptSt2, Lines[0].ptSt, 9);       //连接L的横线
                            line6.penIndex = 26;
                            line2.penIndex = 26;
                            this.Lines.Add(line2);
                            this.Lines.Add(line6);
                        }
                        else
                        {
                            this.Lines.Add(line1);
                        }
                        // Hook Num2 mirrors Num1 on the other side. It shifts bigLine toward
                        // ConPts[3] and ties it to the end of side 3. Since hook holds one value,
                        // pt2 is never left over from the Num1 branch.
                        if (hook == StiHook.Num2)
                        {
                            Vector xAxis = new Vector(ConPts[0], ConPts[3]);
                            xAxis = xAxis.Standard() * 25 * scale;
                            DbLine line2 = bigLine + xAxis;
                            DbPt ptSt2 = Lines[3].ptEnd + xAxis;
                            DbPt centerA = ConPts[0] + xAxis;
                            DbPt crosspoint1 = GMath.LineCrossPt(line2, Lines[3]);

                            cross1 = null; cross2 = null;
                            cir = new DbCircle(centerA, dis * 2, 9, false);
                            GMath.LineSegmentCircleCross(new DbLine(centerA, crosspoint1, 9), cir, out cross1, out cross2);
                            if (cross1!= null) { pt2 = cross1; }
                            else if (cross2 != null) { pt2 = cross2; }

                            if (pt2 != null) { arc2 = new DbLine(ptSt2, line2.ptSt, pt2, 9); arc2.penIndex = 26; this.Lines.Add(arc2); }
                            //构件6、7
                            DbLine line6 = new DbLine(ptSt2, Lines[3].ptEnd, 9);       //连接L的横线
                            line6.penIndex = 26;
                            line2.penIndex = 26;
                            this.Lines.Add(line2);
                            this.Lines.Add(line6);                           
                        }
                        else
                        {
                            this.Lines.Add(bigLine);
                        }
                        //继续添加角点弧线==============
                        this.Lines.Add(fillet);
                        this.Lines.Add(fillet2);
                        this.Lines.Add(fillet3);
                        //弯钩辅助线============
                        if (pt1 != null)
                        {
                            // The two hook arcs run through pt1 from the ends of sides 3 and 0 to
                            // the plain hook legs. When a hook type replaced one leg, that arc
                            // instead joins side 3 to side 0 directly.
                            arc1 = new DbLine(Lines[3].ptEnd, line1.ptSt, pt1, 26);
                            arc2 = new DbLine(Lines[0].ptSt, bigLine.ptSt, pt1, 26);
                            if (hook == StiHook.Num1)
                            {
                                arc1 = new DbLine(Lines[3].ptEnd, Lines[0].ptSt, pt1, 26);
                            }
                            if (hook == StiHook.Num2)
                            {
                                arc2 = new DbLine(Lines[0].ptSt, Lines[3].ptEnd,pt1,26);
                            }
                            this.Lines.Add(arc1);
                            this.Lines.Add(arc2);
                        }
                    }
                }
            }           
        }

        //平移复制
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Only points with Status 1 move, so this stretches the block. For example, if just
            // ConPts[2] is flagged, only that corner shifts by X, Y and the other three stay.
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt pt3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            DbPt pt4 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];
            // The new block gets the settings through its fields and then one Activate, so the
            // setters do not redraw it four times.
            ExtStirrupBar eleBack = new ExtStirrupBar(pt1, pt2, pt3, pt4, this.scale);
            eleBack.hook = this.hook;
            eleBack.leftCutVis = this.leftCutVis;
            eleBack.rightCutVis = this.rightCutVis;
            eleBack.Activate();
            return eleBack;
        }

        //旋转复制
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Every point is rotated about pt by ang, regardless of Status, and the block is
            // rebuilt rather than edited in place.
            DbPt pt1 = ConPts[0].Rotate(pt, ang);
            DbPt pt2 = ConPts[1].Rotate(pt, ang);
            DbPt pt3 = ConPts[2].Rotate(pt, ang);
            DbPt pt4 = ConPts[3].Rotate(pt, ang);
            ExtStirrupBar eleBack = new ExtStirrupBar(pt1, pt2, pt3, pt4, this.scale);
            eleBack.hook = this.hook;
            eleBack.leftCutVis = this.leftCutVis;
            eleBack.rightCutVis = this.rightCutVis;
            eleBack.Activate();
            return eleBack;
        }
        //镜向复制
        public override DbElement BackDbEle_m(DbLine line)
        {
            // Mirroring reverses the point order's winding. The rebuilt block's Activate then
            // nudges the points again with its own correction loop.
            DbPt pt1 = ConPts[0].Mirror(line);
            DbPt pt2 = ConPts[1].Mirror(line);
            DbPt pt3 = ConPts[2].Mirror(line);
            DbPt pt4 = ConPts[3].Mirror(line);
            ExtStirrupBar eleBack = new ExtStirrupBar(pt1, pt2, pt3, pt4, this.scale);
            eleBack.hook = this.hook;
            eleBack.leftCutVis = this.leftCutVis;
            eleBack.rightCutVis = this.rightCutVis;
            eleBack.Activate();
            return eleBack;
        }
        #endregion

        #region 实用方法

        //获取描述
        public override void EleTips(out string str1, out string str2)
        {
            // Only the first text is filled, with the block's display name; the second is left
            // null.
            str1 = "矩形箍筋"; str2 = null;
        }


        #endregion
    }
}

/*
 * Builds the drawing geometry of a stirrup symbol from four control points: ConPts[0] is the
 * centre, ConPts[1] sets the size, and ConPts[2] and ConPts[3] place the two hook ends. Activate
 * rebuilds the Lines and Circles lists and the EleArea region. It reads ConPts, scale and arcStir.
 * It runs whenever a property setter changes a value, and after each move, rotate or mirror copy.
 * DataSave and DataLoad store the shared base data and then these three fields in a fixed order.
 * The move, rotate and mirror methods never change this element; each returns a new one built from
 * transformed points.
 */
using CyvaZa;
using System;
using System.ComponentModel;
using System.IO;

namespace GuiDB
{
    [Serializable]
    public class ExtStirrupBar1 : DbElement
    {
        /// <summary>
        /// Every offset and length in Activate is a multiple of scale. At the default of 4, the
        /// 17.5·scale bar offset is 70 and the 50·scale hook length is 200. The setter calls
        /// Activate, so the four control points must already exist.
        /// </summary>
        [Category("字符数据")]
        [DisplayName("放大系数:")]
        [Description("绘图放大系数")]
        [ReadOnly(false)]
        public double Scale
        {
            get { return scale; }

            set
            {
                scale = value;
                Activate();
            }
        }

        /// <summary>
        /// Matches the constructor's default Scale argument, so both constructors start from the
        /// same drawing size.
        /// </summary>
        private double scale = 4.0;


        /// <summary>
        /// Stored, saved, loaded and copied alongside the other fields; its setter rebuilds the
        /// geometry just as Scale does.
        /// </summary>
        [Category("几何数据")]
        [DisplayName("弯钩形式:")]
        [Description("弯钩形式")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public StiHook Hook
        {
            get { return hook; }

            set
            {
                hook = value;
                Activate();
            }
        }

        /// <summary>
        /// In Activate, Num0 draws two hook segments around a circle. Num1 draws a box with
        /// straight top and bottom edges and arc sides. Any other value draws arc top and bottom
        /// edges with straight sides.
        /// </summary>
        [Category("几何数据")]
        [DisplayName("箍筋形式:")]
        [Description("箍筋形式")]
        [ReadOnly(false)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public ArcSti ArcStir
        {
            get { return arcStir; }

            set
            {
                arcStir = value;
                Activate();
            }
        }

        /// <summary>
        /// Writing these public fields directly skips Activate. EleCopy and the BackDbEle_ methods
        /// do this to set both values and then rebuild only once.
        /// </summary>
        public StiHook hook = StiHook.Num0;
        public ArcSti arcStir = ArcSti.Num0;


        /// <summary>
        /// Adds no control points. Activate and the property setters index ConPts[0] to ConPts[3],
        /// so the points must be supplied before either runs.
        /// </summary>
        public ExtStirrupBar1()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        //Line创建时
        public ExtStirrupBar1(DbPt pt1, DbPt pt2, DbPt pt3, DbPt pt4, double Scale = 4.0)
        {
            // Each point is copied by coordinates, so the element never holds the caller's DbPt
            // instances. This constructor does not call Activate; its callers do.
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
            ConPts.Add(new DbPt(pt3.X, pt3.Y));
            ConPts.Add(new DbPt(pt4.X, pt4.Y));
            scale = Scale;
        }

        /// <summary>
        /// The field order here must match DataLoad exactly: type name, version 0, PubSave data,
        /// scale as a double, then hook and arcStir as Int32 values.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.GetType().ToString());
            // Version tag that DataLoad checks before reading anything more.
            binaryWriter.Write(0);
            PubSave(binaryWriter);
            binaryWriter.Write(scale);
            binaryWriter.Write((int)hook);
            binaryWriter.Write((int)arcStir);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            // DataLoad does not read the type-name string that DataSave writes first; reading
            // starts at the version number.
            int Ver = binaryReader.ReadInt32();
            // Any other version reads nothing more, so the fields keep their defaults: scale 4.0
            // and both enums at Num0.
            if (Ver == 0)
            {
                PubLoad(binaryReader);
                scale = binaryReader.ReadDouble();
                hook = (StiHook)binaryReader.ReadInt32();
                arcStir = (ArcSti)binaryReader.ReadInt32();
            }
        }

		//数据复制
		public override DbElement EleCopy(bool changeUid = false)
		{
            // The parameterless constructor has already given the copy a fresh UniqueId. Because
            // the id is replaced after PubCopy, changeUid wins over whatever PubCopy sets.
            ExtStirrupBar1 ele = new ExtStirrupBar1();
			PubCopy(ele);
			ele.scale = scale;
			ele.hook = hook;
			ele.arcStir = arcStir;
			if (changeUid)
			{
				ele.UniqueId = Guid.NewGuid().ToString();
			}
			return ele;
		}

        //重新生成
        public override void Activate()
        {
            // Both lists are cleared first so that a rebuild replaces the old geometry instead of
            // adding to it. Every line and circle added below uses pen 26; the pen-9 lines are
            // construction only and are never added.
            Lines.Clear();
            Circles.Clear();
            DbPt stPt;
            // tarR is the outer radius: the centre-to-ConPts[1] distance plus one bar offset. For
            // example, with P0 at (0,0), P1 at (300,400) and scale 4, tarR is 500 + 70 = 570.
            double tarR = GMath.Distance(ConPts[0], ConPts[1]) + 17.5 * scale;
            DbCircle cir = new DbCircle(ConPts[0], 2.0 * tarR, 26, false);
            if (arcStir == ArcSti.Num0)
            {
                // If ConPts[1] is within 20 of the centre, it is moved to the centre plus (20,20),
                // and tarR and cir are recomputed. With scale 4, tarR then becomes about 28.28 +
                // 70 = 98.28.
                if (GMath.IfOverlap(ConPts[0], ConPts[1], 20.0))
                {
                    ConPts[1] = ConPts[0].Move(20.0, 20.0);
                    tarR = GMath.Distance(ConPts[0], ConPts[1]) + 17.5 * scale;
                    cir = new DbCircle(ConPts[0], 2.0 * tarR, 26, false);
                }

                // A hook point lying on the centre has no direction from it, so it is replaced by
                // a copy of ConPts[1] before the snapping below.
                if (GMath.IfOverlap(ConPts[0], ConPts[2], 0.01))
                {
                    ConPts[2] = new DbPt(ConPts[1].X, ConPts[1].Y);
                }

                if (GMath.IfOverlap(ConPts[0], ConPts[3], 0.01))
                {
                    ConPts[3] = new DbPt(ConPts[1].X, ConPts[1].Y);
                }

                // The circle is added only in the Num0 branch; the box forms leave Circles empty.
                Circles.Add(cir);
                // Both hook points are snapped with CircleFootPt onto the inner circle of radius
                // R2, the plain centre-to-ConPts[1] distance. This keeps them on that circle after
                // edits.
                double R2 = GMath.Distance(ConPts[0], ConPts[1]);
                DbCircle cir2 = new DbCircle(ConPts[0], 2.0 * R2, 26, false);
                ConPts[2] = GMath.CircleFootPt(cir2, ConPts[2]);
                ConPts[3] = GMath.CircleFootPt(cir2, ConPts[3]);
                //第一条
                DbLine Line = new DbLine(ConPts[2], ConPts[0], 9);
                // The centre-to-hook line is offset by 17.5·scale to each side. Line3 joins the
                // feet of ConPts[2] on those offsets, and Line4 and Line5 are offsets of Line3.
                DbLine Line1 = GMath.LineOffset(Line, true, 17.5 * scale);
                DbLine Line2 = GMath.LineOffset(Line, false, 17.5 * scale);
                DbLine Line3 = new DbLine(GMath.FootPt(Line1, ConPts[2]), 
                    GMath.FootPt(Line2, ConPts[2]), 9);
                DbLine Line4 = GMath.LineOffset(Line3, true, 17.5 * scale);
                DbLine Line5 = GMath.LineOffset(Line3, false, 17.5 * scale);
                // PreLine runs from the hook point toward where Line2 meets Line4. It is first
                // extended by 50·scale beyond its end and then cut back to a point 50·scale along
                // it, which fixes the hook length no matter where ptTemp falls.
                DbPt ptTemp = GMath.LineCrossPt(Line2, Line4);
                DbLine PreLine = new DbLine(ConPts[2], ptTemp, 9);
                PreLine = new DbLine(ConPts[2], GMath.GetPtOutLine(PreLine, false, 50.0 * scale), 9);
                PreLine = new DbLine(ConPts[2], GMath.GetPtOnLine(PreLine, true, 50.0 * scale), 9);
                DbLine ProjectLine = GMath.LineOffset(PreLine, true, 17.5 * scale);
                DbPt ptScan = GMath.GetPtOutLine(PreLine, true, 17.5 * scale);
                // The three-point constructor takes Line5's midpoint, the start of ProjectLine and
                // ptScan, linking the cross-bar to the hook segment.
                DbLine ProjectVertical = new DbLine(Line5.ptMid, ProjectLine.ptSt, ptScan, 9);
                ProjectLine.penIndex = 26;
                ProjectVertical.penIndex = 26;
                Lines.Add(ProjectLine);
                Lines.Add(ProjectVertical);
                //第二条
                Line = new DbLine(ConPts[3], ConPts[0], 9);
                // Same construction as the first hook, mirrored. It intersects Line1 rather than
                // Line2 and offsets PreLine to the false side, so this hook turns the other way.
                Line1 = GMath.LineOffset(Line, true, 17.5 * scale);
                Line2 = GMath.LineOffset(Line, false, 17.5 * scale);
                Line3 = new DbLine(GMath.FootPt(Line1, ConPts[3]), 
                    GMath.FootPt(Line2, ConPts[3]), 9);
                Line4 = GMath.LineOffset(Line3, true, 17.5 * scale);
                Line5 = GMath.LineOffset(Line3, false, 17.5 * scale);
                ptTemp = GMath.LineCrossPt(Line1, Line4);
                //ProjectLine
                PreLine = new DbLine(ConPts[3], ptTemp, 9);
                PreLine = new DbLine(ConPts[3], GMath.GetPtOutLine(PreLine, false, 50.0 * scale), 9);
                PreLine = new DbLine(ConPts[3], GMath.GetPtOnLine(PreLine, true, 50.0 * scale), 9);
                ProjectLine = GMath.LineOffset(PreLine, false, 17.5 * scale);
                ptScan = GMath.GetPtOutLine(PreLine, true, 17.5 * scale);
                ProjectVertical = new DbLine(Line5.ptMid, ProjectLine.ptSt, ptScan, 9);
                ProjectLine.penIndex = 26;
                ProjectVertical.penIndex = 26;
                Lines.Add(ProjectLine);
                Lines.Add(ProjectVertical);
            }
            //弧形筛筋
            else
            {
                // Half-extents of the box around the centre, taken from ConPts[1]. For example, P0
                // at (0,0) and P1 at (100,-60) give xLen 100 and yLen 60.
                double xLen = Math.Abs(ConPts[0].X - ConPts[1].X);
                double yLen = Math.Abs(ConPts[0].Y - ConPts[1].Y);
                // A box narrower than 20 in x collapses to one vertical line of length 2·yLen
                // through the centre; the next case does the same horizontally. Neither case adds
                // the circle or the hooks.
                if (xLen < 20.0)
                {
                    Lines.Add(new DbLine(ConPts[0].Move(0.0, -yLen), ConPts[0].Move(0.0, yLen), 26));
                }
                else if (yLen < 20.0)
                {
                    Lines.Add(new DbLine(ConPts[0].Move(-xLen, 0.0), ConPts[0].Move(xLen, 0.0), 26));
                }
                //避免重叠
                else
                {
                    //确定外框
                    DbPt pt1 = ConPts[0].Move(-xLen, yLen);
                    // Corners run clockwise from pt1 at top-left: pt2 top-right, pt3 bottom-right,
                    // pt4 bottom-left. CirPT1 to CirPT4 sit tarR above, right of, below and left
                    // of the centre, and serve as the middle points of the arcs.
                    DbPt pt2 = ConPts[0].Move(xLen, yLen);
                    DbPt pt3 = ConPts[0].Move(xLen, -yLen);
                    DbPt pt4 = ConPts[0].Move(-xLen, -yLen);
                    DbPt CirPT1 = ConPts[0].Move(0.0, tarR);
                    DbPt CirPT2 = ConPts[0].Move(tarR, 0.0);
                    DbPt CirPT3 = ConPts[0].Move(0.0, -tarR);
                    DbPt CirPT4 = ConPts[0].Move(-tarR, 0.0);
                    //确定uv、wx线
                    DbLine lineUV = new DbLine(pt1, pt2, 9);
                    // Each edge is offset by 17.5·scale to its true side. All four are built even
                    // though each branch draws only two of them straight; lineUV and lineYU also
                    // place the hook below.
                    lineUV = GMath.LineOffset(lineUV, true, 17.5 * scale);
                    lineUV.penIndex = 26;
                    DbLine lineVX = new DbLine(pt2, pt3, 9);
                    lineVX = GMath.LineOffset(lineVX, true, 17.5 * scale);
                    lineVX.penIndex = 26;
                    DbLine lineXY = new DbLine(pt3, pt4, 9);
                    lineXY = GMath.LineOffset(lineXY, true, 17.5 * scale);
                    lineXY.penIndex = 26;
                    DbLine lineYU = new DbLine(pt4, pt1, 9);
                    lineYU = GMath.LineOffset(lineYU, true, 17.5 * scale);
                    lineYU.penIndex = 26;
                    //确定圆弧轮廓线
                    if (arcStir == ArcSti.Num1)
                    {
                        //确定圆弧
                        Lines.Add(lineUV);
                        // Each arc side runs between the circle feet of its two corners and passes
                        // through the side's CirPT point, so it bulges out to radius tarR.
                        DbLine ArcUV = new DbLine(GMath.CircleFootPt(cir, pt2),
                            GMath.CircleFootPt(cir, pt3), CirPT2, 9);
                        ArcUV.penIndex = 26;
                        Lines.Add(ArcUV);
                        Lines.Add(lineXY);
                        DbLine ArcXY = new DbLine(GMath.CircleFootPt(cir, pt4),
                            GMath.CircleFootPt(cir, pt1), CirPT4, 9);
                        ArcXY.penIndex = 26;
                        Lines.Add(ArcXY);
                        //确定轮廓线
                        DbLine PreLine = new DbLine(lineUV.ptEnd, ArcUV.ptSt, 9);
                        // At each of the three corners pt2, pt3 and pt4, a guide line from the
                        // corner toward the gap's midpoint gives ptScan. That point is the third
                        // point of the connector that closes the gap between one edge's end and
                        // the next edge's start.
                        PreLine = new DbLine(pt2, PreLine.ptMid, 9);
                        PreLine = new DbLine(pt2, GMath.GetPtOutLine(PreLine, false, 17.5 * scale), 9);
                        DbPt ptScan = GMath.GetPtOnLine(PreLine, true, 17.5 * scale);
                        DbLine FinalLine = new DbLine(lineUV.ptEnd, ArcUV.ptSt, ptScan, 9);
                        FinalLine.penIndex = 26;
                        Lines.Add(FinalLine);

                        PreLine = new DbLine(ArcUV.ptEnd, lineXY.ptSt, 9);
                        PreLine = new DbLine(pt3, PreLine.ptMid, 9);
                        PreLine = new DbLine(pt3, GMath.GetPtOutLine(PreLine, false, 17.5 * scale), 9);
                        ptScan = GMath.GetPtOnLine(PreLine, true, 17.5 * scale);
                        FinalLine = new DbLine(ArcUV.ptEnd, lineXY.ptSt, ptScan, 9);
                        FinalLine.penIndex = 26;
                        Lines.Add(FinalLine);

                        PreLine = new DbLine(lineXY.ptEnd, ArcXY.ptSt, 9);
                        PreLine = new DbLine(pt4, PreLine.ptMid, 9);
                        PreLine = new DbLine(pt4, GMath.GetPtOutLine(PreLine, false, 17.5 * scale), 9);
                        ptScan = GMath.GetPtOnLine(PreLine, true, 17.5 * scale);
                        FinalLine = new DbLine(lineXY.ptEnd, ArcXY.ptSt, ptScan, 9);
                        FinalLine.penIndex = 26;
                        Lines.Add(FinalLine);

                        //确定投影范围
                        DbPt ProjectPt1 = GMath.GetPtOnLine(lineUV, true, 65 * scale);
                        // The hook direction is the bisector from pt1 toward the midpoint of two
                        // points 65·scale along the adjoining edges. It is cut to 30·scale, which
                        // is 120 at scale 4.
                        DbPt ProjectPt2 = GMath.GetPtOnLine(lineYU, false, 65 * scale);
                        DbLine ProjectLine = new DbLine(pt1, GMath.GetMidPt(ProjectPt1, ProjectPt2), 9);
                        DbPt ProjectPt = GMath.GetPtOnLine(ProjectLine, true, 30 * scale);
                        DbLine ProjectLine1 = new DbLine(pt1, ProjectPt, 9);
                        // The two hook tails run parallel on either side of the bisector,
                        // 17.5·scale each way. At scale 4 they are 140 apart.
                        DbLine ProjectLine2 = GMath.LineOffset(ProjectLine1, true, 17.5 * scale);
                        ProjectLine2.penIndex = 26;
                        DbLine ProjectLine3 = GMath.LineOffset(ProjectLine1, false, 17.5 * scale);
                        ProjectLine3.penIndex = 26;
                        Lines.Add(ProjectLine2);
                        Lines.Add(ProjectLine3);
                        //辅助线
                        PreLine = new DbLine(lineXY.ptEnd, lineUV.ptSt, 9);
                        // Corner pt1 gets no direct connector. Instead, two connectors join the
                        // adjoining edge ends to the starts of the two hook tails, sharing one
                        // ptScan.
                        PreLine = new DbLine(pt1, PreLine.ptMid, 9);
                        PreLine = new DbLine(pt1, GMath.GetPtOutLine(PreLine, false, 17.5 * scale), 9);
                        ptScan = GMath.GetPtOnLine(PreLine, true, 17.5 * scale);
                        FinalLine = new DbLine(lineXY.ptEnd, ProjectLine2.ptSt, ptScan, 9);
                        FinalLine.penIndex = 26;
                        Lines.Add(FinalLine);
                        FinalLine = new DbLine(lineUV.ptSt, ProjectLine3.ptSt, ptScan, 9);
                        FinalLine.penIndex = 26;
                        Lines.Add(FinalLine);
                    }
                    else
                    {
                        // In this form the top and bottom are arcs through CirPT1 and CirPT3, and
                        // the sides stay straight.
                        DbLine ArcUV = new DbLine(GMath.CircleFootPt(cir, pt1),
                            GMath.CircleFootPt(cir, pt2), CirPT1, 9);
                        ArcUV.penIndex = 26;
                        Lines.Add(ArcUV);
                        // lineUV and lineXY are not drawn in this form, but lineUV still sets the
                        // hook direction below.
                        Lines.Add(lineVX);
                        DbLine ArcXY = new DbLine(GMath.CircleFootPt(cir, pt3),
                            GMath.CircleFootPt(cir, pt4), CirPT3, 9);
                        ArcXY.penIndex = 26;
                        Lines.Add(ArcXY);
                        Lines.Add(lineYU);
                        //确定轮廓线
                        DbLine PreLine = new DbLine(ArcUV.ptEnd, lineVX.ptSt, 9);
                        // The corner connectors are built the same way as in the Num1 form, but
                        // they link each arc to the straight side that follows it.
                        PreLine = new DbLine(pt2, PreLine.ptMid, 9);
                        PreLine = new DbLine(pt2, GMath.GetPtOutLine(PreLine, false, 17.5 * scale), 9);
                        DbPt ptScan = GMath.GetPtOnLine(PreLine, true, 17.5 * scale);
                        DbLine FinalLine = new DbLine(ArcUV.ptEnd, lineVX.ptSt, ptScan, 9);
                        FinalLine.penIndex = 26;
                        Lines.Add(FinalLine);

                        PreLine = new DbLine(lineVX.ptEnd, ArcXY.ptSt, 9);
                        PreLine = new DbLine(pt3, PreLine.ptMid, 9);
                        PreLine = new DbLine(pt3, GMath.GetPtOutLine(PreLine, false, 17.5 * scale), 9);
                        ptScan = GMath.GetPtOnLine(PreLine, true, 17.5 * scale);
                        FinalLine = new DbLine(lineVX.ptEnd, ArcXY.ptSt, ptScan, 9);
                        FinalLine.penIndex = 26;
                        Lines.Add(FinalLine);

                        PreLine = new DbLine(ArcXY.ptEnd, lineYU.ptSt, 9);
                        PreLine = new DbLine(pt4, PreLine.ptMid, 9);
                        PreLine = new DbLine(pt4, GMath.GetPtOutLine(PreLine, false, 17.5 * scale), 9);
                        ptScan = GMath.GetPtOnLine(PreLine, true, 17.5 * scale);
                        FinalLine = new DbLine(ArcXY.ptEnd, lineYU.ptSt, ptScan, 9);
                        FinalLine.penIndex = 26;
                        Lines.Add(FinalLine);

                        //确定投影范围
                        DbPt ProjectPt1 = GMath.GetPtOnLine(lineUV, true, 65 * scale);
                        // The hook construction is identical to the Num1 form and starts at the
                        // same corner, pt1.
                        DbPt ProjectPt2 = GMath.GetPtOnLine(lineYU, false, 65 * scale);
                        DbLine ProjectLine = new DbLine(pt1, GMath.GetMidPt(ProjectPt1, ProjectPt2), 9);
                        DbPt ProjectPt = GMath.GetPtOnLine(ProjectLine, true, 30 * scale);
                        DbLine ProjectLine1 = new DbLine(pt1, ProjectPt, 9);
                        DbLine ProjectLine2 = GMath.LineOffset(ProjectLine1, true, 17.5 * scale);
                        ProjectLine2.penIndex = 26;
                        DbLine ProjectLine3 = GMath.LineOffset(ProjectLine1, false, 17.5 * scale);
                        ProjectLine3.penIndex = 26;
                        Lines.Add(ProjectLine2);
                        Lines.Add(ProjectLine3);
                        //辅助线
                        PreLine = new DbLine(lineYU.ptEnd, ArcUV.ptSt, 9);
                        // The connectors run from the end of the left side and from the start of
                        // the top arc to the two hook tails.
                        PreLine = new DbLine(pt1, PreLine.ptMid, 9);
                        PreLine = new DbLine(pt1, GMath.GetPtOutLine(PreLine, false, 17.5 * scale), 9);
                        ptScan = GMath.GetPtOnLine(PreLine, true, 17.5 * scale);
                        FinalLine = new DbLine(lineYU.ptEnd, ProjectLine2.ptSt, ptScan, 9);
                        FinalLine.penIndex = 26;
                        Lines.Add(FinalLine);
                        FinalLine = new DbLine(ArcUV.ptSt, ProjectLine3.ptSt, ptScan, 9);
                        FinalLine.penIndex = 26;
                        Lines.Add(FinalLine);
                    }
                }
            }
            //生成范围
            stPt = ConPts[0];
            // The area is a region centred on ConPts[0] of size tarR, cast to int, so 98.28
            // becomes 98. In the box forms tarR comes from the original ConPts[1]; only Num0 may
            // adjust it.
            EleArea = new DbEleArea(stPt, (int)tarR);
        }

        //移动
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // Only points whose Status is 1 are shifted by (X, Y); the others stay in place. This
            // lets a caller stretch one handle or move all four.
            DbPt RotatePt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            DbPt RotatePt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, Y) : ConPts[1];
            DbPt RotatePt3 = ConPts[2].Status == 1 ? ConPts[2].Move(X, Y) : ConPts[2];
            DbPt RotatePt4 = ConPts[3].Status == 1 ? ConPts[3].Move(X, Y) : ConPts[3];

            // The new element gets scale through the constructor and the two enums directly. It is
            // rebuilt once, and this element is left unchanged.
            ExtStirrupBar1 EleSymbol =
                new ExtStirrupBar1(RotatePt1, RotatePt2, RotatePt3, RotatePt4, scale);
            EleSymbol.hook = hook;
            EleSymbol.arcStir = arcStir;
            EleSymbol.Activate();

            return EleSymbol;
        }

        //旋转
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // All four points turn about pt by ang. The size and both enums carry over unchanged.
            DbPt RotatePt1 = ConPts[0].Rotate(pt, ang);
            DbPt RotatePt2 = ConPts[1].Rotate(pt, ang);
            DbPt RotatePt3 = ConPts[2].Rotate(pt, ang);
            DbPt RotatePt4 = ConPts[3].Rotate(pt, ang);

            ExtStirrupBar1 EleSymbol =
                new ExtStirrupBar1(RotatePt1, RotatePt2, RotatePt3, RotatePt4, scale);
            EleSymbol.hook = hook;
            EleSymbol.arcStir = arcStir;
            EleSymbol.Activate();

            return EleSymbol;
        }

        //反射
        public override DbElement BackDbEle_m(DbLine line)
        {
            // All four points are mirrored across line, and the copy is rebuilt from them with the
            // same size and enums.
            DbPt RotatePt1 = ConPts[0].Mirror(line);
            DbPt RotatePt2 = ConPts[1].Mirror(line);
            DbPt RotatePt3 = ConPts[2].Mirror(line);
            DbPt RotatePt4 = ConPts[3].Mirror(line);

            ExtStirrupBar1 EleSymbol =
                new ExtStirrupBar1(RotatePt1, RotatePt2, RotatePt3, RotatePt4, scale);
            EleSymbol.hook = hook;
            EleSymbol.arcStir = arcStir;
            EleSymbol.Activate();

            return EleSymbol;
        }

        //导出的下部提示信息 
        public override void EleTips(out String str1, out String str2)
        {
            // The second tip string is null, so callers must handle a missing second line.
            str1 = $"弧形箍筋";
            str2 = null;
        }
    }
}

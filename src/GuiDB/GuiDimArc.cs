/*
 * Builds an arc-length dimension from control points held in ConPts: the centre, two points on the
 * arc, a text placement point, and a fifth text anchor point that Activate works out. The
 * constructors fill only the first four points. Activate rebuilds every line and text from them
 * and appends or refreshes the fifth point, so it has to run before EleMove_s or any BackDbEle
 * method, because those read ConPts[4]. Dragging, rotating and mirroring move the points, pull the
 * two arc points back onto the stored Radius where the drag applies, and activate the result.
 * DataSave, DataLoad and EleCopy carry the added fields in one fixed order.
 */
using SyteNix;
using CyvaZa;
using System;
using System.ComponentModel;
using System.IO;


namespace GuiDB
{
    //这个类用来绘制弧长标注尺寸

    [Serializable]
    public class GuiDimArc : DbElement
    {

        /// <summary>
        /// Distance from the centre to the arc. Only the arc-based constructor computes it;
        /// otherwise it is set by a load, a copy or the BackDbEle methods, and Activate multiplies
        /// it by the swept angle to get the shown value.
        /// </summary>
        public double Radius;                  //半径
        /// <summary>
        /// "xxxx" is a sentinel meaning no replacement text; any other value is drawn instead of
        /// the measured arc length.
        /// </summary>
        private string textStr = "xxxx";              //文字替代标注
        /// <summary>
        /// 输入文字替代标注
        /// </summary>
        [Category("几何数据"),
        DisplayName("文字替代:"),
        Description("用文字替代实际的标高数值"),
        ReadOnly(false)]
        public string TextStr
        {
            // Callers never see the sentinel: it reads back as an empty string, and assigning an
            // empty string stores the sentinel again.
            get { return textStr == "xxxx" ? "" : textStr; }
            // Activate runs on every set, so ConPts must already hold the centre, the two arc
            // points and the text point.
            set { textStr = value == "" ? "xxxx" : value; Activate(); }
        }

        /// <summary>
        /// Activate turns this into a fixed-point format string "f" followed by the enum's integer
        /// value.
        /// </summary>
        public DoublePre douPre = DoublePre.Num3;        //标注数值精确到小数点后几位数
        /// <summary>
        /// 输入小数精度
        /// </summary>
        [Category("几何数据"),
        DisplayName("小数精度:"),
        Description("精确到第几位小数"),
        ReadOnly(false),
        TypeConverter(typeof(EnumTypeConverter))]
        public DoublePre DouPre
        {
            get { return douPre; }
            set { douPre = value; Activate(); }
        }
        /// <summary>
        /// Activate uses this as the full length of each 45-degree tick, centred on the crossing of
        /// the dimension arc and an extension line.
        /// </summary>
        public double SeizeDim = 65d;                                        //尺寸界线超出尺寸线的长度
        /// <summary>
        /// Activate carries each extension line this far past its crossing with the dimension arc.
        /// </summary>
        public double StretchDim = 100d;                                     //尺寸线超出尺寸界线的长度
        /// <summary>
        /// Activate caps the gap at the object end of each extension line by this value and by the
        /// extension line's own length.
        /// </summary>
        public double OffsetDim = 100d;                                      //尺寸界线起点偏离标注对象的距离
        public bool IfReplace = false;                                       //是否用文字替代
        public double Scale = 1.0;                                           //比例系数


        /// <summary>
        /// Leaves ConPts empty; EleCopy relies on PubCopy to supply the points.
        /// </summary>
        public GuiDimArc()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 创建绘图单元
        /// </summary>
        /// <param name="pt0"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="pt3"></param>
        /// <param name="seizeDim"></param>
        /// <param name="stretchDim"></param>
        /// <param name="offsetDim"></param>
        /// ：用途：dwg文件读取时创建
        public GuiDimArc(DbPt pt0, DbPt pt1, DbPt pt2, DbPt pt3, double seizeDim, double stretchDim, double offsetDim, double sc)
        {
            // Takes the points in order: centre, first arc point, second arc point, text point.
            // Radius is not set here, so callers that need a real length assign it afterwards.
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt0.X, pt0.Y));
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt2.Y));
            ConPts.Add(new DbPt(pt3.X, pt3.Y));
            SeizeDim = seizeDim;
            StretchDim = stretchDim;
            OffsetDim = offsetDim;
            Scale = sc;
        }

        public GuiDimArc(DbLine arc, DbPt pt3, double seizeDim, double stretchDim, double offsetDim, double sc)
        {
            UniqueId = Guid.NewGuid().ToString();

            // The arc is given by its start, middle and end points; two chords are built from it
            // to find the centre.
            DbLine stLine = new DbLine(arc.ptSt, arc.ptMid, 9);
            DbLine endLine = new DbLine(arc.ptEnd, arc.ptMid, 9);
            DbLine stDivLine = CyvaZa.GMath.GetVerDivLine(stLine);
            DbLine endDivLine = CyvaZa.GMath.GetVerDivLine(endLine);
            // The centre is taken as the crossing of the two lines GMath.GetVerDivLine derives
            // from the chords start–mid and end–mid.
            ConPts.Add(CyvaZa.GMath.LineCrossPt(stDivLine, endDivLine));
            ConPts.Add(new DbPt(arc.ptSt.X, arc.ptSt.Y));
            ConPts.Add(new DbPt(arc.ptEnd.X, arc.ptEnd.Y));
            ConPts.Add(new DbPt(pt3.X, pt3.Y));

            // Radius is measured from that centre to the arc start, so later drags can pull points
            // back onto this circle.
            Radius = CyvaZa.GMath.Distance(ConPts[0], ConPts[1]);

            SeizeDim = seizeDim;
            StretchDim = stretchDim;
            OffsetDim = offsetDim;
            Scale = sc;
        }


        /// <summary>
        /// 图形数据存储
        /// </summary>
        /// <param name="binaryWriter"></param>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Writes the type name and version 0 first, then the common data, then this class's
            // fields. DataLoad must read them back in exactly this order.
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);     //版本
            PubSave(binaryWriter);
            binaryWriter.Write(textStr);
            binaryWriter.Write((int)douPre);
            binaryWriter.Write(SeizeDim);
            binaryWriter.Write(StretchDim);
            binaryWriter.Write(OffsetDim);
            binaryWriter.Write(IfReplace);
            binaryWriter.Write(Scale);
            binaryWriter.Write(Radius);
        }

        /// <summary>
        /// 图形数据装载
        /// </summary>
        /// <param name="binaryReader"></param>
        public override void DataLoad(BinaryReader binaryReader)
        {
            // Reading starts at the version number; the type name written first is not read here.
            // For any version other than 0, nothing after the version is read and the fields keep
            // their defaults.
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
                textStr = binaryReader.ReadString();
                douPre = (DoublePre)binaryReader.ReadInt32();
                SeizeDim = binaryReader.ReadDouble();
                StretchDim = binaryReader.ReadDouble();
                OffsetDim = binaryReader.ReadDouble();
                IfReplace = binaryReader.ReadBoolean();
                Scale = binaryReader.ReadDouble();
                Radius = binaryReader.ReadDouble();
            }
        }

        /// <summary>
        /// 深复制函数（创建一个新的单元），理论上所有的派生类都要实现
        /// </summary>
        public override DbElement EleCopy(bool changeUid = false)
        {
            // The fields this class adds are copied one by one after PubCopy. A copy keeps the
            // same UniqueId unless changeUid asks for a new one.
            GuiDimArc newEle = new GuiDimArc();
            PubCopy(newEle);
            newEle.textStr = this.textStr;
            newEle.douPre = this.douPre;
            newEle.SeizeDim = this.SeizeDim;
            newEle.StretchDim = this.StretchDim;
            newEle.OffsetDim = this.OffsetDim;
            newEle.IfReplace = this.IfReplace;
            newEle.Scale = this.Scale;
            newEle.Radius = this.Radius;

            if (changeUid)
            {
                //生成新的UID
                newEle.UniqueId = Guid.NewGuid().ToString();
            }
            return newEle;
        }

        /// <summary>
        /// 图形激活函数（即根据当前状态，重新生成各显示单元，一般在图形建立完成后执行）
        /// </summary>
        public override void Activate()
        {
            // Every drawn piece is rebuilt from the control points on each call, so the old lines
            // and texts are thrown away first.
            Lines.Clear();
            Texts.Clear();
            DbPt centerPt = this.ConPts[0];                       //圆弧的圆心

            DbLine linePtMod = new DbLine(centerPt, this.ConPts[1], 9);
            double radiusPtMod = linePtMod.GetLong();             //第二个捕捉点至圆心距离
            double azimuthPtMod = GMath.LineAzimuth(centerPt, this.ConPts[1]);   //第二个捕捉点至圆心的方位角
            DbLine linePtFix = new DbLine(centerPt, this.ConPts[2], 9);
            double radiusPtFix = linePtFix.GetLong();             //固定点至圆心距离
            double azimuthPtFix = GMath.LineAzimuth(centerPt, this.ConPts[2]);   //固定点至圆心的方位角
            DbLine textPtLine = new DbLine(centerPt, this.ConPts[3], 9);
            double textPtRadius = textPtLine.GetLong();             //文字点至圆心距离
            double textPtAzimuth = GMath.LineAzimuth(centerPt, this.ConPts[3]);   //文字点至圆心的方位角

            // Reference circle built from the centre and twice the text point's distance; both
            // extension directions are intersected with it to find where the dimension arc runs.
            DbCircle textCircle = new DbCircle(centerPt, textPtRadius * 2, 9, false);    //以圆心为圆心，文字点为半径画虚拟圆形

            // Swept angle between the two arc points. If the text point's azimuth lies outside the
            // pair, the other side of the circle is measured instead. Example: azimuths 0.5 and
            // 2.0 with the text at 3.0 give 2π − 1.5 ≈ 4.78 rather than 1.5.
            double arcAzimuth = Math.Abs(azimuthPtMod - azimuthPtFix);
            if ((textPtAzimuth < azimuthPtMod && textPtAzimuth < azimuthPtFix) || (textPtAzimuth > azimuthPtMod && textPtAzimuth > azimuthPtFix))
            {
                arcAzimuth = 2 * Math.PI - arcAzimuth;
            }
            // When the text point lies farther out than the arc point, or within 50 units inside
            // it, the radial line is lengthened with GetPtOutLine so that it can still cross the
            // reference circle.
            if (textPtRadius > (radiusPtMod - 50))
            {
                linePtMod = new DbLine(centerPt, GMath.GetPtOutLine(linePtMod, false, textPtRadius), 9);
            }
            if (textPtRadius > (radiusPtFix - 50))
            {
                linePtFix = new DbLine(centerPt, GMath.GetPtOutLine(linePtFix, false, textPtRadius), 9);
            }
            DbPt modIntersection1 = null;
            DbPt modIntersection2 = null;
            DbPt modIntersection = null;
            // Of the two possible crossings, the first non-null one is used.
            GMath.LineSegmentCircleCross(linePtMod, textCircle, out modIntersection1, out modIntersection2);      //绘制修正线段、虚拟圆的交点1,2
            if (modIntersection1 != null)
            {
                modIntersection = modIntersection1;
            }
            else if (modIntersection2 != null)
            {
                modIntersection = modIntersection2;
            }

            DbPt fixIntersection1 = null;
            DbPt fixIntersection2 = null;
            DbPt fixIntersection = null;
            GMath.LineSegmentCircleCross(linePtFix, textCircle, out fixIntersection1, out fixIntersection2);      //绘制固定线段、虚拟圆的交点1,2
            if (fixIntersection1 != null)
            {
                fixIntersection = fixIntersection1;
            }
            else if (fixIntersection2 != null)
            {
                fixIntersection = fixIntersection2;
            }

            // The dimension arc is built through both crossings and the text point, and is drawn
            // with style 16.
            DbLine pubLine = new DbLine(modIntersection, fixIntersection, ConPts[3], 16);
            Lines.Add(pubLine);


            // Extension line from the arc point to its crossing. Its drawn start lies min(length,
            // OffsetDim) along it, and it ends StretchDim past the crossing. Example: a length of
            // 300 with OffsetDim 100 uses 100; a length of 60 uses 60.
            DbLine divLinePtMod = new DbLine(ConPts[1], modIntersection, 9);
            double divLineLongPtMod = Math.Min(divLinePtMod.GetLong(), OffsetDim);                                   //偏离点到起点的距离

            Lines.Add(new DbLine(GMath.GetPtOnLine(divLinePtMod, false, divLineLongPtMod), GMath.GetPtOutLine(divLinePtMod, false, StretchDim), 16));

            // The same extension-line construction is repeated for the second arc point.
            DbLine divLinePtFix = new DbLine(ConPts[2], fixIntersection, 9);
            double divLineLongPtFix = Math.Min(divLinePtFix.GetLong(), OffsetDim);     //偏离点到起点的距离

            Lines.Add(new DbLine(GMath.GetPtOnLine(divLinePtFix, false, divLineLongPtFix), GMath.GetPtOutLine(divLinePtFix, false, StretchDim), 16));

            DbLine textDimLine = new DbLine(modIntersection, fixIntersection, 9);
            // The default text position is where the ray from the centre through the chord
            // midpoint meets the dimension arc, which is the middle of the arc.
            DbPt textCrossPt = GMath.LineArcCross(new DbLine(centerPt, textDimLine.ptMid, 9), pubLine);      //取得弧与线的交点为文字的插入点

            // The first activation appends the anchor point. Later activations replace it only
            // while it lies within 1 unit of the text point, so an anchor the user has dragged
            // elsewhere is kept.
            if (ConPts.Count == 4)
            {
                ConPts.Add(textCrossPt);
            }
            else
            {
                if (GMath.IfOverlap(ConPts[3], ConPts[4], 1))
                {
                    ConPts[4] = textCrossPt;
                }
            }
            // If no crossing was found, the anchor falls back to a copy of the text point.
            if (this.ConPts[4] == null)
            {
                ConPts[4] = new DbPt(ConPts[3].X, ConPts[3].Y);
            }

            DbLine tileLine = null;
            DbLine virTileLine = null;
            // Each tick is turned 45 degrees from its radial direction. Subtracting π when the
            // angle passes π leaves the same line, because a line's direction repeats every π.
            double modAngl = azimuthPtMod + 45 * Math.PI / 180;
            double fixAngl = azimuthPtFix + 45 * Math.PI / 180;
            if (modAngl > Math.PI)
            {
                modAngl -= Math.PI;
            }
            if (fixAngl > Math.PI)
            {
                fixAngl -= Math.PI;
            }

            // A tick within 0.002 rad of vertical is drawn as a plain vertical segment, where tan
            // would blow up.
            if (Math.Abs(modAngl - Math.PI / 2) < 0.002)
            {
                tileLine = new DbLine(new DbPt(modIntersection.X, modIntersection.Y + SeizeDim / 2), new DbPt(modIntersection.X, modIntersection.Y - SeizeDim / 2), 8);
                Lines.Add(tileLine);
            }
            else
            {
                // The tick's line is written as y = tan·x + disp through the crossing, and its
                // ends are ±cos·SeizeDim/2 away in X. Example: at 45° with SeizeDim 65, each end
                // is about 22.98 away in both X and Y, which gives a half-length of 32.5.
                double disp = modIntersection.Y - Math.Tan(modAngl) * modIntersection.X;
                DbPt p1 = new DbPt(modIntersection.X + Math.Cos(modAngl) * SeizeDim / 2, Math.Tan(modAngl) * (modIntersection.X + Math.Cos(modAngl) * SeizeDim / 2) + disp);
                DbPt p2 = new DbPt(modIntersection.X - Math.Cos(modAngl) * SeizeDim / 2, Math.Tan(modAngl) * (modIntersection.X - Math.Cos(modAngl) * SeizeDim / 2) + disp);
                tileLine = new DbLine(p1, p2, 8);
                Lines.Add(tileLine);
            }
            if (Math.Abs(fixAngl - Math.PI / 2) < 0.002)
            {
                virTileLine = new DbLine(new DbPt(fixIntersection.X, fixIntersection.Y + SeizeDim / 2), new DbPt(fixIntersection.X, fixIntersection.Y - SeizeDim / 2), 8);
                Lines.Add(virTileLine);
            }
            else
            {
                // The same tick construction is repeated at the second crossing.
                double disp = fixIntersection.Y - Math.Tan(fixAngl) * fixIntersection.X;
                DbPt p1 = new DbPt(fixIntersection.X + Math.Cos(fixAngl) * SeizeDim / 2, Math.Tan(fixAngl) * (fixIntersection.X + Math.Cos(fixAngl) * SeizeDim / 2) + disp);
                DbPt p2 = new DbPt(fixIntersection.X - Math.Cos(fixAngl) * SeizeDim / 2, Math.Tan(fixAngl) * (fixIntersection.X - Math.Cos(fixAngl) * SeizeDim / 2) + disp);
                virTileLine = new DbLine(p1, p2, 8);
                Lines.Add(virTileLine);
            }

            // The element's extent is the largest distance from the centre to any control point,
            // and later to any corner of the text box.
            double range = Math.Max(GMath.Distance(this.ConPts[0], this.ConPts[1]), GMath.Distance(this.ConPts[0], this.ConPts[2]));
            range = Math.Max(range, GMath.Distance(this.ConPts[0], this.ConPts[3]));
            // Arc length equals the swept angle in radians times Radius. Example: 1.5 rad with
            // Radius 1000 gives 1500, which is then formatted with the chosen decimals.
            double angl1 = arcAzimuth * Radius;
            string s = "f" + ((int)this.douPre).ToString();
            string string1 = angl1.ToString(s);
            bool isTag0 = false;
            // Replacement text wins over the measured value, and isTag0 is passed to DbText so the
            // drawn text records that it is a replacement.
            if (this.textStr != "xxxx")
            {
                string1 = this.textStr;
                isTag0 = true;
            }

            double textAngl = GMath.LineAzimuth(centerPt, this.ConPts[4]);
            // The text follows the tangent at the anchor: its angle is minus the radial azimuth in
            // degrees, less 90. Anchors with an azimuth below π are turned a further 180°.
            // Example: an azimuth of π/2 gives −180 + 180 = 0 degrees.
            double textAzimuth = -textAngl * 180 / Math.PI - 90;                                            //输出文本的方位角
            if (textAngl < Math.PI)
            {
                textAzimuth += 180;
            }
            DbText textDim = new DbText(ConPts[4], textAzimuth, 2, string1, 0, 2, isTag0, 0, false);        //输出的文本
            // The text box is measured here because the extent below uses its corners.
            textDim.CalOutRec(DbElement.graphics_font, TextScaleIndex);
            this.Texts.Add(textDim);

            range = Math.Max(range, GMath.Distance(this.ConPts[0], textDim.TextRec.Line_U.ptSt));
            range = Math.Max(range, GMath.Distance(this.ConPts[0], textDim.TextRec.Line_U.ptEnd));
            range = Math.Max(range, GMath.Distance(this.ConPts[0], textDim.TextRec.Line_D.ptSt));
            range = Math.Max(range, GMath.Distance(this.ConPts[0], textDim.TextRec.Line_D.ptEnd));

            // The extent is stored as a DbEleArea around the centre, with the distance truncated
            // to an int.
            EleArea = new DbEleArea(this.ConPts[0], (int)range);
        }


        /// <summary>
        /// 鼠标拖动捕捉单元过程中反映出来的中间状态（与BackDbEle函数一起使用，理论上所有的派生类都要实现）
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        public override void EleMove_s(double X, double Y)
        {
            // The centre is never moved by a drag; only points whose Status is 1 are shifted by
            // (X, Y).
            DbPt ptCenterInit = this.ConPts[0];                             //原始的圆弧圆心坐标
            DbPt ptModInit = this.ConPts[1].Status == 1 ? this.ConPts[1].Move(X, Y) : this.ConPts[1];              //原始的第一个捕捉点坐标
            DbPt ptFixInit = this.ConPts[2].Status == 1 ? this.ConPts[2].Move(X, Y) : this.ConPts[2];              //原始的固定点坐标
            DbPt ptTextInit = this.ConPts[3].Status == 1 ? this.ConPts[3].Move(X, Y) : this.ConPts[3];             //原始的文字的定位点坐标
            DbPt ptCrossInit = this.ConPts[4].Status == 1 ? this.ConPts[4].Move(X, Y) : this.ConPts[4];            //原始的斜线交点坐标

            DbPt ptFixFinish = null;
            DbPt ptModFinish = null;

            // A shifted arc point is pulled back along its own direction to exactly Radius from
            // the centre, so the arc's size cannot change during a drag.
            if (GMath.Distance(ptCenterInit, ptModInit) != this.Radius)
            {
                DbLine lineTmpInit = new DbLine(ptCenterInit, ptModInit, 9);
                lineTmpInit = new DbLine(ptCenterInit, GMath.GetPtOutLine(lineTmpInit, false, this.Radius), 9); //修正交点位置
                ptModFinish = GMath.GetPtOnLine(lineTmpInit, true, this.Radius);
            }
            else
            {
                ptModFinish = ptModInit;
            }
            if (GMath.Distance(ptCenterInit, ptFixInit) != this.Radius)
            {
                DbLine lineTmpFix = new DbLine(ptCenterInit, ptFixInit, 9);
                lineTmpFix = new DbLine(ptCenterInit, GMath.GetPtOutLine(lineTmpFix, false, Radius), 9); //修正交点位置
                ptFixFinish = GMath.GetPtOnLine(lineTmpFix, true, this.Radius);
            }
            else
            {
                ptFixFinish = ptFixInit;
            }

            // If both arc points would end up within 1 unit of each other, the drag is ignored and
            // the current points are kept, so the swept angle never collapses.
            if (GMath.IfOverlap(ptModFinish, ptFixFinish, 1))
            {
                ptModFinish = this.ConPts[1];
                ptFixFinish = this.ConPts[2];
            }

            // The text anchor is dropped unless ConPts[4] is the only point being dragged, so
            // Activate recomputes it from the new geometry. The point count here must be 5 at
            // entry.
            if (!(this.ConPts[0].Status != 1 && this.ConPts[1].Status != 1 && this.ConPts[2].Status != 1) || ConPts[3].Status == 1)
            {
                ConPts.RemoveAt(4);
            }

            this.ConPts[0] = ptCenterInit;
            this.ConPts[1] = ptModFinish;
            this.ConPts[2] = ptFixFinish;
            this.ConPts[3] = ptTextInit;

            // The anchor is written back only when it survived the removal above.
            if (this.ConPts.Count == 5)
            {
                this.ConPts[4] = ptCrossInit;
            }
            Activate();                                           //图形激活函数（即根据目前的点位，重新绘制）
        }

        /// <summary>
        /// 鼠标拖动捕捉单元过程中反映出来的最终状态，返回一个新的DbElement（与EleMove_s函数一起使用，理论上所有的派生类都要实现）
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // This follows the same move and pull-back rules as EleMove_s, but it builds a new
            // element instead of changing this one.
            DbPt ptCenter = this.ConPts[0];
            DbPt ptMod = this.ConPts[1].Status == 1 ? this.ConPts[1].Move(X, Y) : this.ConPts[1];
            DbPt ptFix = this.ConPts[2].Status == 1 ? this.ConPts[2].Move(X, Y) : this.ConPts[2];
            DbPt ptText = this.ConPts[3].Status == 1 ? this.ConPts[3].Move(X, Y) : this.ConPts[3];
            DbPt ptCross = this.ConPts[4].Status == 1 ? this.ConPts[4].Move(X, Y) : this.ConPts[4];


            if (GMath.Distance(ptCenter, ptMod) != this.Radius)        //按固定的圆心、半径修正两个捕捉点
            {
                DbLine lineTmp = new DbLine(ptCenter, ptMod, 9);
                lineTmp = new DbLine(ptCenter, GMath.GetPtOutLine(lineTmp, false, this.Radius), 9);
                ptMod = GMath.GetPtOnLine(lineTmp, true, this.Radius);
            }
            if (GMath.Distance(ptCenter, ptFix) != this.Radius)
            {
                DbLine lineTmp = new DbLine(ptCenter, ptFix, 9);
                lineTmp = new DbLine(ptCenter, GMath.GetPtOutLine(lineTmp, false, this.Radius), 9);
                ptFix = GMath.GetPtOnLine(lineTmp, true, this.Radius);
            }
            if (GMath.IfOverlap(ptMod, ptFix, 1))
            {
                ptMod = this.ConPts[1];
                ptFix = this.ConPts[2];
            }

            // The four-point constructor leaves Radius unset and takes scale 1, so both values are
            // copied from this element below.
            var backEle = new GuiDimArc(ptCenter, ptMod, ptFix, ptText, this.SeizeDim, this.StretchDim, this.OffsetDim, 1);
            // The anchor is passed on only when it was the dragged point; otherwise Activate
            // derives a fresh one.
            if (ConPts[4].Status == 1)
            {
                backEle.ConPts.Add(ptCross);
            }
            backEle.Radius = this.Radius;
            backEle.textStr = this.textStr;
            backEle.douPre = this.douPre;
            backEle.SeizeDim = this.SeizeDim;
            backEle.StretchDim = this.StretchDim;
            backEle.OffsetDim = this.OffsetDim;
            backEle.Scale = this.Scale;
            backEle.Activate();
            return backEle;
        }

        /// <summary>
        /// 按给定的坐标点和角度旋转操作图形（没有图形对象时返回null）
        /// </summary>
        /// <param name="pt">参考点坐标</param>
        /// <param name="ang">旋转角度</param>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            // Rotation turns all five points, including the centre. Activate keeps the rotated
            // anchor unless it lands within 1 unit of the text point.
            DbPt ptCenter = this.ConPts[0].Rotate(pt, ang);
            DbPt ptMod = this.ConPts[1].Rotate(pt, ang);
            DbPt ptFix = this.ConPts[2].Rotate(pt, ang);
            DbPt ptText = this.ConPts[3].Rotate(pt, ang);
            DbPt ptCross = this.ConPts[4].Rotate(pt, ang);
            var backEle = new GuiDimArc(ptCenter, ptMod, ptFix, ptText, this.SeizeDim, this.StretchDim, this.OffsetDim, 1);
            backEle.ConPts.Add(ptCross);
            backEle.textStr = this.textStr;
            backEle.douPre = this.douPre;
            backEle.Radius = this.Radius;
            backEle.SeizeDim = this.SeizeDim;
            backEle.StretchDim = this.StretchDim;
            backEle.OffsetDim = this.OffsetDim;
            backEle.Scale = this.Scale;
            backEle.Activate();
            return backEle;
        }

        /// <summary>
        /// 按给定的直线镜像操作图形（没有图形对象时返回null）
        /// </summary>
        /// <param name="line">镜像直线</param>
        public override DbElement BackDbEle_m(DbLine line)
        {
            // Mirroring reflects all five points, and the mirrored anchor is appended so that
            // Activate keeps it.
            DbPt ptCenter = this.ConPts[0].Mirror(line);
            DbPt ptMod = this.ConPts[1].Mirror(line);
            DbPt ptFix = this.ConPts[2].Mirror(line);
            DbPt ptText = this.ConPts[3].Mirror(line);
            DbPt ptCross = this.ConPts[4].Mirror(line);
            var backEle = new GuiDimArc(ptCenter, ptMod, ptFix, ptText, this.SeizeDim, this.StretchDim, this.OffsetDim, 1);
            backEle.ConPts.Add(ptCross);
            backEle.textStr = this.textStr;
            backEle.douPre = this.douPre;
            backEle.Radius = this.Radius;
            backEle.SeizeDim = this.SeizeDim;
            backEle.StretchDim = this.StretchDim;
            backEle.OffsetDim = this.OffsetDim;
            backEle.Scale = this.Scale;
            backEle.Activate();
            return backEle;
        }

        /// <summary>
        /// 文字编辑完成后的消息通知，若没有派生的话是不会通知的
        /// </summary>
        public override void EleTextBeEdit()
        {
            // Every text with Tag 0 writes back its edited string, and if there are several, the
            // last one wins. An empty edit restores the sentinel, so the measured length is shown
            // again.
            foreach (DbText dt in Texts)
            {
                if (dt.Tag == 0)      //文字的方位标志（0--正常文字 1--方位1文字 2--方位2文字）（0--编辑的主文字 1--编辑的副文字1 2--编辑的副文字2）
                {
                    if (dt.TextStr != "")
                    {
                        this.textStr = dt.TextStr;
                    }
                    else
                    {
                        this.textStr = "xxxx";
                    }
                }
            }
            Activate();
        }

        /// <summary>
        /// 返回在状态栏内显示的字符串
        /// </summary>
        public override void EleTips(out string str1, out string str2)
        {
            // The status bar shows a fixed label for this element, and there is no second string.
            str1 = "弧长标注";
            str2 = null;
        }
    }





}

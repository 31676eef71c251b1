/*
 * Models a beam's grouped reinforcement note as a drawing element: a stack of text lines anchored
 * at ConPts[0], plus a leader whose shape six boolean flags choose and whose size comes from the
 * double fields and the line count. Activate turns this state into text placement, Lines, Circles,
 * ConPts[1] and EleArea, and every property setter and most editing overrides end by calling it.
 * EleMove first re-fits the flags and lengths to the beams linked in ReleBeams and then redraws.
 * DataSave and DataLoad persist the same fields in one fixed order. The selection hooks pad and
 * trim placeholder lines, and deletion detaches reinforcement notes from the linked beams for the
 * active 2D view.
 */
using System;
using System.Collections.Generic;
using GuiDB;
using System.IO;
using System.Linq;
using SyteNix;

namespace GuiDB
{
    /// <summary>
    /// The geometry is fully derived: Activate clears Lines and Circles and overwrites ConPts[1],
    /// so any direct edit to those is replaced on the next redraw, and only the flags, lengths,
    /// Ang, texts and ConPts[0] carry state.
    /// </summary>
    [Serializable]
    public class FocusReinStr_B:DbElement
    {
        /// <summary>
        /// Every setter below stores its value and then calls Activate, so each single property
        /// change rebuilds the whole drawing. Activate indexes ConPts[0] and ConPts[1], which the
        /// four-argument constructor adds. In Activate this flag picks the text alignment: true
        /// gives every line HorAlign 2 and false gives HorAlign 1, both with VerAlign 1.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("左右反向:")]
        [System.ComponentModel.Description("描述集中标注是否左右反向")]
        [System.ComponentModel.ReadOnly(false)]
        public Boolean Bl0
        {
            get { return bl0; }
            set
            {
                bl0 = value;
                Activate();
            }
        }
        /// <summary>
        /// Chooses between the two leader families in Activate. True selects the shapes that use
        /// lineSpace * int0 to reach past the text block, except the bent shape with bl5 set.
        /// EleMove flips it when the anchor crosses to the other side of the linked beam during a
        /// move.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("上下反向:")]
        [System.ComponentModel.Description("描述集中标注是否上下反向")]
        [System.ComponentModel.ReadOnly(false)]
        public Boolean Bl1
        {
            get { return bl1; }
            set
            {
                bl1 = value;
                Activate();
            }
        }
        /// <summary>
        /// When true, Activate draws a bent leader of three segments whose side, offset and
        /// last-segment length come from bl3, dou1, dou2 and bl5; false draws a single straight
        /// segment. EleMove sets it when the anchor lies beyond either end of the linked beam run
        /// and clears it when the anchor projects onto a beam.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("引线弯折:")]
        [System.ComponentModel.Description("描述集中标注是否引线弯折")]
        [System.ComponentModel.ReadOnly(false)]
        public Boolean Bl2
        {
            get { return bl2; }
            set
            {
                bl2 = value;
                Activate();
            }
        }
        /// <summary>
        /// Side of the bend in Activate: false moves the sideways segment by -dou1 along the local
        /// x offset, true by +dou1. BackDbEle_m inverts it for a left-right mirror, and EleMove
        /// derives it from the azimuth from the run end to the foot point.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("弯折反向:")]
        [System.ComponentModel.Description("描述集中标注是否弯折反向")]
        [System.ComponentModel.ReadOnly(false)]
        public Boolean Bl3
        {
            get { return bl3; }
            set
            {
                bl3 = value;
                Activate();
            }
        }
        /// <summary>
        /// When true, Activate adds DbCircle(pt, 100, 36, true) at the point it also stores in
        /// ConPts[1]; the 100 stays fixed whatever ViewSc is.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("显示圆点:")]
        [System.ComponentModel.Description("描述集中标注是否显示圆点")]
        [System.ComponentModel.ReadOnly(false)]
        public Boolean Bl4
        {
            get { return bl4; }
            set
            {
                bl4 = value;
                Activate();
            }
        }
        /// <summary>
        /// Only read when bl2 is true. In the downward family, false drops (dou0 - dou2), bends,
        /// then drops dou2 more, so the total drop is dou0; true drops the full dou0, bends and
        /// then comes back by dou2. EleMove sets it when its computed dou2 comes out negative.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("同向弯折:")]
        [System.ComponentModel.Description("描述集中标注是否同向弯折")]
        [System.ComponentModel.ReadOnly(false)]
        public Boolean Bl5
        {
            get { return bl5; }
            set
            {
                bl5 = value;
                Activate();
            }
        }
        /// <summary>
        /// Leader length along the local y offset, before rotation by Ang. EleMove sets it to the
        /// anchor's distance from the beam line, plus leaderLen * int0 when bl1 is true. The upward
        /// shapes then add lineSpace * int0, which is negative, and so still end at that distance
        /// from the anchor.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("引线总长:")]
        [System.ComponentModel.Description("集中标注引线总长")]
        [System.ComponentModel.ReadOnly(false)]
        public double Dou0
        {
            get { return dou0; }
            set
            {
                dou0 = value;
                Activate();
            }
        }
        /// <summary>
        /// Sideways offset of the bend segment in Activate, before rotation. EleMove sets it to the
        /// distance between the run end point (firPt or lastPt) and the foot point on the end beam.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("弯折平段长:")]
        [System.ComponentModel.Description("集中标注引线弯折平段长")]
        [System.ComponentModel.ReadOnly(false)]
        public double Dou1
        {
            get { return dou1; }
            set
            {
                dou1 = value;
                Activate();
            }
        }
        /// <summary>
        /// Length of the last leader segment in the bent shapes; Bl5 sets its direction. In the
        /// downward shape without bl5 the first corner sits at -(dou0 - dou2), so a dou2 larger
        /// than dou0 puts the bend on the other side of the anchor.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("弯折下段长:")]
        [System.ComponentModel.Description("集中标注引线弯折下段长")]
        [System.ComponentModel.ReadOnly(false)]
        public double Dou2
        {
            get { return dou2; }
            set
            {
                dou2 = value;
                Activate();
            }
        }
        /// <summary>
        /// Written by DataSave, read by DataLoad and copied by the BackDbEle_ methods together with
        /// the other lengths.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("圆点直径:")]
        [System.ComponentModel.Description("集中标注圆点直径")]
        [System.ComponentModel.ReadOnly(false)]
        public double Dou3
        {
            get { return dou3; }
            set
            {
                dou3 = value;
                Activate();
            }
        }
        /// <summary>
        /// Number of text lines the leader must clear; Activate multiplies it by lineSpace. The
        /// constructor leaves it 0, EleBeUnSel sets it to Texts.Count after trimming placeholders,
        /// and EleMove uses leaderLen * int0 for the same offset.
        /// </summary>
        [System.ComponentModel.Category("几何数据")]
        [System.ComponentModel.DisplayName("文字行数:")]
        [System.ComponentModel.Description("集中标注的文字行数")]
        [System.ComponentModel.ReadOnly(false)]
        public int Int0
        {
            get { return int0; }
            set
            {
                int0 = value;
                Activate();
            }
        }
        //几何数据
        private Boolean bl0=false;
        private Boolean bl1=false;
        private Boolean bl2=false;
        private Boolean bl3=false;
        private Boolean bl4=false;
        private Boolean bl5 = false;
        private double dou0=0;
        private double dou1=0;
        private double dou2=0;
        private double dou3=0;
        private int int0=0;//给定文字行数
        //连接梁元素
        public List<ExtReleEle> ReleBeams = new List<ExtReleEle>();
        /// <summary>
        /// ReleBeamSpan is neither written by DataSave nor restored by DataLoad, unlike ReleBeams
        /// above it. EleBeCopy replaces both with new empty lists.
        /// </summary>
        public List<int> ReleBeamSpan = new List<int>();
        //0水平文件引线中线起点位置；
        //1最后一行箭头位置;
        //BL0左右反向;BL1上下反向
        public static double StanAng = 120.1;//指向由左往右为正,指向由丁右上往极左下为正
        //构造
        public FocusReinStr_B()
        { UniqueId = Guid.NewGuid().ToString(); }
        /// <summary>
        /// Builds a placed note: ConPts[0] is the text anchor and ConPts[1] a placeholder that
        /// Activate overwrites with the leader end. Null and empty strings are skipped, so Texts
        /// may hold fewer entries than textStr. int0 is left at 0 and Activate is not called here,
        /// so the caller sets the fields and then draws.
        /// </summary>
        public FocusReinStr_B(List<string> textStr, DbPt pt, double ang, int viewSc)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(pt);//左中间
            ConPts.Add(new DbPt());//连接梁箭头端

            Ang = ang;
            ViewSc = viewSc;
            
               
            // The int scale is cast to ViewScaleType before the lookup, so TextScaleIndex and
            // ViewSc come from the same input.
            TextScaleIndex = SyteNix.GFunc.GetViewScaleIndex((ViewScaleType)viewSc);
            foreach (string str in textStr)
            {
                if (str != null && str != "")
                {
                    DbText te = new DbText();
                    te.TextStr = str;
                    Texts.Add(te);
                }
            }
        }

        //保存
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Layout: type name string, version int 0, the base fields from PubSave, six booleans
            // bl0..bl5, four doubles dou0..dou3, int0, then the ReleBeams count followed by each
            // link's own DataSave. DataLoad reads in exactly this order, so any new field must be
            // added to both at the same position.
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(0);//BinaryVersion
            base.PubSave(binaryWriter);
            binaryWriter.Write(bl0);
            binaryWriter.Write(bl1);
            binaryWriter.Write(bl2);
            binaryWriter.Write(bl3);
            binaryWriter.Write(bl4);
            binaryWriter.Write(bl5);
            binaryWriter.Write(dou0);
            binaryWriter.Write(dou1);
            binaryWriter.Write(dou2);
            binaryWriter.Write(dou3);
            binaryWriter.Write(int0);
            binaryWriter.Write(ReleBeams.Count);
            foreach (var releBeam in ReleBeams)
            {
                releBeam.DataSave(binaryWriter);
            }
        }
        //读取
        public override void DataLoad(BinaryReader binaryReader)
        {
            // Reading starts at the version int; the type-name string that DataSave writes first
            // is not read here. PubLoad comes first to match where PubSave was written. Any
            // version other than 0 reads nothing further and leaves all fields as they were.
            int version = binaryReader.ReadInt32();
            if (version == 0)
            {
                base.PubLoad(binaryReader);
                bl0 = binaryReader.ReadBoolean();
                bl1 = binaryReader.ReadBoolean();
                bl2 = binaryReader.ReadBoolean();
                bl3 = binaryReader.ReadBoolean();
                bl4 = binaryReader.ReadBoolean();
                bl5 = binaryReader.ReadBoolean();
                dou0 = binaryReader.ReadDouble();
                dou1 = binaryReader.ReadDouble();
                dou2 = binaryReader.ReadDouble();
                dou3 = binaryReader.ReadDouble();
                int0 = binaryReader.ReadInt32();
                // Links are appended to ReleBeams rather than replacing it, so loading into an
                // instance that already holds links keeps the old ones as well.
                int releBeamCount = binaryReader.ReadInt32();
                for (int i = 0; i < releBeamCount; i++)
                {
                    ReleBeams.Add(new ExtReleEle(binaryReader));
                }
            }
        }

        //根据几何数据，绘制图形
        public override void Activate()
        {
            // Activate reads only ConPts[0], Ang, ViewSc, Texts and the private fields, and writes
            // the text placement, Lines, Circles, ConPts[1] and EleArea; it has to run again after
            // any of these inputs change. Every point is built as a Move offset from ptSt and then
            // rotated about ptSt by -Ang degrees, converted to radians.
            DbPt ptSt = ConPts[0];//左中间
            // The largest whole-number distance from ptSt to any text corner or leader point; it
            // is passed with ptSt to DbEleArea at the end.
            int width = 0;//文字最大宽度
            // Clearing first means repeated calls give one set of segments and circles, not an
            // accumulating copy.
            Lines.Clear();//清空文字线段
            Circles.Clear();
            //文字行间距
            double lineSpace = -300 *ViewSc / 100;
            //圆点直径
            double dotDia = -50* ViewSc / 100;
            // lineSpace and dotDia scale with ViewSc: at ViewSc 100 they are -300 and -50, and at
            // ViewSc 50 they are -150 and -25. Texts are stacked by their index i, so a null or
            // empty entry is skipped but still leaves its line gap. For example, at ViewSc 100 and
            // Ang 0 the third entry starts at ptSt.Move(0, -600).
            for (int i = 0; i < Texts.Count; ++i)
            {
                if (Texts[i].TextStr != "" && Texts[i].TextStr != null)
                {
                    //文字起点
                    DbPt iniPt = ptSt.Move(0, i * lineSpace);
                    // The line start is rotated about ptSt and the text also receives Ang, so the
                    // whole stack turns as one block around the anchor.
                    iniPt = CyvaZa.GMath.PtRotate(ptSt, iniPt, -Math.PI * Ang / 180);
                    //左右反向，右对齐，否则左对齐
                    if (bl0)
                    {
                        // The two branches differ only in HorAlign. CalOutRec runs after Pt, Ang
                        // and the alignment are set, so TextRec reflects this placement before
                        // width reads it.
                        Texts[i].Pt = iniPt;
                        Texts[i].Ang = Ang;
                        Texts[i].TypeIndex = 0;
                        Texts[i].HorAlign = 2;
                        Texts[i].VerAlign = 1;
                        Texts[i].CalOutRec(graphics_font, TextScaleIndex);
                    }
                    else
                    {
                        
                        Texts[i].Pt = iniPt;
                        Texts[i].Ang = Ang;
                        Texts[i].TypeIndex = 0;
                        Texts[i].HorAlign = 1;
                        Texts[i].VerAlign = 1;
                        Texts[i].CalOutRec(graphics_font, TextScaleIndex);
                    }
                    // Measuring both ends of the text rectangle's Line_U from ptSt captures how
                    // far the aligned text reaches on either side; each distance is truncated to
                    // int.
                    width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, Texts[i].TextRec.Line_U.ptSt));
                    width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, Texts[i].TextRec.Line_U.ptEnd));//以上对齐改变了各行的绘制起点
                }
            }

            // Six leader shapes follow, chosen by bl1, then bl2, then bl5, with bl3 giving the
            // side. Each appends its segments to Lines with 15 as the third DbLine argument,
            // optionally adds the dot, stores the leader end in ConPts[1] and widens width to
            // cover it.
            if (!bl1)//无弯折，最简单的水平线
            {
                if (!bl2)//无弯折，水平线,最简单的水平线
                {
                    //最简单的纯箭头
                    DbPt pt0 = ptSt;
                    // Straight shape: one segment from ptSt to ptSt.Move(0, -dou0), rotated. With
                    // dou0 800 and Ang 0 the end is ptSt.Move(0, -800); with Ang 90 that end is
                    // turned by -90 degrees about ptSt.
                    DbPt pt1 = ptSt.Move(0, -dou0);//正0度方向向上为正
                    pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                    Lines.Add(new DbLine(pt0, pt1, 15));
                    //显示圆点
                    if (bl4)
                    {
                        Circles.Add(new DbCircle(pt1, 100, 36,true));
                    }
                    ConPts[1] = new DbPt(pt1.X, pt1.Y);
                    width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                }
                else//有弯折，弯折平段水平，无下段
                {
                    // Bent shape without return: three segments with corners at local (0, -(dou0 -
                    // dou2)) and (∓dou1, -(dou0 - dou2)), ending at (∓dou1, -dou0). Example: dou0
                    // 800, dou1 500, dou2 200 and bl3 false give corners (0, -600) and (-500,
                    // -600) and the end (-500, -800), so the total drop equals dou0.
                    if (!bl5)//无下段，下段长度dou2为0
                    {
                        if (!bl3)//水平方向左边弯折
                        {
                            DbPt pt0 = ptSt;
                            DbPt pt1 = ptSt.Move(0, -(dou0 - dou2));
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(0, -(dou0 - dou2));
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(-dou1, -(dou0 - dou2));
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(-dou1, -(dou0 - dou2));
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(-dou1, -dou0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            //显示圆点
                            if (bl4)
                            {
                                Circles.Add(new DbCircle(pt1, 100, 36, true));
                            }
                            ConPts[1] = new DbPt(pt1.X, pt1.Y);//箭头位置
                            width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                        }
                        else//水平方向右边弯折
                        {
                            DbPt pt0 = ptSt;
                            DbPt pt1 = ptSt.Move(0, -(dou0 - dou2));
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(0, -(dou0 - dou2));
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(dou1, -(dou0 - dou2));
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(dou1, -(dou0 - dou2));
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(dou1, -dou0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            //显示圆点
                            if (bl4)
                            {
                                Circles.Add(new DbCircle(pt1, 100, 36, true));
                            }
                            ConPts[1] = new DbPt(pt1.X, pt1.Y);//箭头位置
                            width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                        }
                    }
                    else//有下段，下段长度大于0
                    {
                        // Bent shape with return: drop the full dou0, step ∓dou1 sideways, then
                        // come back by dou2, ending at (∓dou1, -dou0 + dou2). With dou0 650, dou1
                        // 500, dou2 250 and bl3 false the end is (-500, -400).
                        if (!bl3)//左边弯折
                        {
                            DbPt pt0 = ptSt;
                            DbPt pt1 = ptSt.Move(0, -dou0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(0, -dou0);
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(-dou1, -dou0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(-dou1, -dou0);
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(-dou1, -dou0 + dou2);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            //显示圆点
                            if (bl4)
                            {
                                Circles.Add(new DbCircle(pt1, 100, 36, true));
                            }
                            ConPts[1] = new DbPt(pt1.X, pt1.Y);//箭头位置
                            width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                        }
                        else//右边弯折
                        {
                            DbPt pt0 = ptSt;
                            DbPt pt1 = ptSt.Move(0, -dou0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(0, -dou0);
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(dou1, -dou0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(dou1, -dou0);
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(dou1, -dou0 + dou2);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            //显示圆点
                            if (bl4)
                            {
                                Circles.Add(new DbCircle(pt1, 100, 36, true));
                            }
                            ConPts[1] = new DbPt(pt1.X, pt1.Y);//箭头位置
                            width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                        }
                    }
                }
            }
            else
            {
                // Upward straight shape: the segment runs from (0, dou0 + lineSpace * int0) to (0,
                // lineSpace * int0 + dotDia), just past the last text line. At ViewSc 100, with
                // int0 3 and dou0 1700, it spans local y 800 to -950. Here pt0, not pt1, is the
                // far end, so the dot and ConPts[1] use pt0.
                if (!bl2)//无弯折
                {
                    DbPt pt0 = ptSt.Move(0, dou0 + lineSpace * int0);
                    pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                    DbPt pt1 = ptSt.Move(0, lineSpace * int0 + dotDia);
                    pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                    Lines.Add(new DbLine(pt0, pt1, 15));
                    //显示圆点
                    if (bl4)
                    {
                        Circles.Add(new DbCircle(pt0, 100, 36, true));
                    }
                    ConPts[1] = new DbPt(pt0.X, pt0.Y);//箭头位置
                    width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt0));
                    width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                }
                else//有弯折
                {
                    // Upward bent shape without return: a segment from ptSt past the text block to
                    // lineSpace * int0 + dotDia, a sideways segment of ∓dou1 at the anchor's
                    // height, then a segment from that corner to local y dou0 + lineSpace * int0,
                    // whose end is the leader end.
                    if (!bl5)
                    {
                        if (!bl3)//左边弯折
                        {
                            DbPt pt0 = ptSt;
                            DbPt pt1 = ptSt.Move(0, lineSpace * int0 + dotDia);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            // width is widened here too, because this segment's far end is not the
                            // leader end and can reach farther from ptSt than the final point.
                            width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                            pt0 = ptSt;
                            pt1 = ptSt.Move(-dou1, 0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(-dou1, 0);
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(-dou1, dou0 + lineSpace * int0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            //显示圆点
                            if (bl4)
                            {
                                Circles.Add(new DbCircle(pt1, 100, 36, true));
                            }
                            ConPts[1] = new DbPt(pt1.X, pt1.Y);//箭头位置
                            width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                        }
                        else
                        {
                            DbPt pt0 = ptSt;
                            DbPt pt1 = ptSt.Move(0, lineSpace * int0 + dotDia);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                            pt0 = ptSt;
                            pt1 = ptSt.Move(dou1, 0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(dou1, 0);
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(dou1, dou0 + lineSpace * int0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            //显示圆点
                            if (bl4)
                            {
                                Circles.Add(new DbCircle(pt1, 100, 36, true));
                            }
                            ConPts[1] = new DbPt(pt1.X, pt1.Y);//箭头位置
                            width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                        }
                    }
                    else
                    {
                        // Upward bent shape with return: a segment from ptSt to local (0, -dou0),
                        // a sideways segment of ∓dou1 at the anchor's height, and a segment from
                        // that corner to (∓dou1, -dou2). Unlike the other bl1 shapes it does not
                        // involve int0.
                        if (!bl3)
                        {
                            DbPt pt0 = ptSt;
                            DbPt pt1 = ptSt.Move(0, -dou0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt;
                            pt1 = ptSt.Move(-dou1, 0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(-dou1, 0);
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(-dou1, -dou2);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            //显示圆点
                            if (bl4)
                            {
                                Circles.Add(new DbCircle(pt1, 100, 36, true));
                            }
                            ConPts[1] = new DbPt(pt1.X, pt1.Y);//箭头位置
                            width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                        }
                        else
                        {
                            DbPt pt0 = ptSt;
                            DbPt pt1 = ptSt.Move(0, -dou0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt;
                            pt1 = ptSt.Move(dou1, 0);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            pt0 = ptSt.Move(dou1, 0);
                            pt0 = CyvaZa.GMath.PtRotate(ptSt, pt0, -Math.PI * Ang / 180);
                            pt1 = ptSt.Move(dou1, -dou2);
                            pt1 = CyvaZa.GMath.PtRotate(ptSt, pt1, -Math.PI * Ang / 180);
                            Lines.Add(new DbLine(pt0, pt1, 15));
                            //显示圆点
                            if (bl4)
                            {
                                Circles.Add(new DbCircle(pt1, 100, 36, true));
                            }
                            ConPts[1] = new DbPt(pt1.X, pt1.Y);//箭头位置
                            width = Math.Max(width, (int)CyvaZa.GMath.Distance(ptSt, pt1));
                        }
                    }
                }
            }
            // EleArea is rebuilt from ptSt and the accumulated width, so the element's area
            // follows the new text and leader extent.
            EleArea = new DbEleArea(ptSt, width);
        }

        //碰撞单元素处理函数
        public override void EleBeSel()
        {
            // While the element is selected, Texts is padded to five entries with "???"
            // placeholders; two lines, for example, get three placeholders. With five or more
            // lines need_add_num is zero or negative, the loop does not run and Activate is
            // skipped.
            int need_add_num = 5 - Texts.Count;
            for (int i = 0; i < need_add_num; ++i)
            {
                DbText ddbT = new DbText();
                ddbT.TextStr = "???";
                Texts.Add(ddbT);
            }
            if (need_add_num > 0)
                Activate();
        }
        public override void EleBeUnSel()
        {
            int delete_num = 0;
            // Strips placeholders and blank lines. After each RemoveAt the index steps back, so
            // the entry that slid into position i is checked too; for example, ["a", "???", "???"]
            // ends as ["a"].
            for (int i = 0; i < Texts.Count; ++i)
            {
                if (Texts[i].TextStr == "???" || Texts[i].TextStr == "" || Texts[i].TextStr == " ")
                {
                    Texts.RemoveAt(i);
                    --i;
                    ++delete_num;
                }
            }
            // A note left with no text is only flagged through ifBeDel here; it is not removed by
            // this method.
            if (Texts.Count == 0)
                ifBeDel = true;
            // When the line count has changed, int0 follows it and EleMove(0, 0) reruns the beam
            // fitting. That recomputes dou0 and the bend values for the new text height before
            // redrawing; with no linked beams it just calls Activate.
            if (int0 != Texts.Count)
            {
                int0 = Texts.Count;
                this.EleMove(0, 0);
            }
        }
        public override void EleBeDel()
        {
            // Deleting the note also detaches reinforcement from every linked beam for the active
            // 2D view. The beams go into a fresh GTempTrans, and the elements they held are
            // gathered in eltBox and then marked for deletion.
            GTempTrans = new GuiTrans();
            ElementBox eltBox = new ElementBox(false);
            foreach (var releBeam in ReleBeams)
            {
                // A single link carries one element in ReleEle, and a multi-section link carries
                // several in ReleEles; both branches do the same work for each beam. Elements that
                // are not a GuiBeam are skipped.
                if (!releBeam.ifMultSec)
                {
                    GuiBeam beamEle = releBeam.ReleEle as GuiBeam;
                    if (beamEle == null)
                        continue;
                    GTempTrans.Add(beamEle);//要删除它们
                    // Each access below calls GetBeamReleRein with the active view's UniqueId, so
                    // only the record for that view is read and reset.
                    beamEle.CatchShow(true);
                    /*
                     *如果在它外面加过梁筋，删掉，并将梁筋放入待删除临时图元组
                    */
                    eltBox.Add(beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ReleEle);
                    // Each slot's element is collected before the slot is replaced by an empty
                    // ExtReleEle. Reversing the two steps would collect the empty link's element
                    // instead of the real one.
                    beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle();
                    eltBox.Add(beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ReleEle);
                    beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle();
                    eltBox.Add(beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).MidReleRein.ReleEle);
                    beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).MidReleRein = new ExtReleEle();
                    eltBox.Add(beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).BotReleRein.ReleEle);
                    beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).BotReleRein = new ExtReleEle();
                    beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).FocusReleRein = new ExtReleEle();
                    // The sub and add lists are drained into eltBox and then replaced by new empty
                    // lists.
                    foreach (var item in beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).SubStrEles)
                    {
                        eltBox.Add(item.ReleEle);
                    }
                    beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).SubStrEles = new List<ExtReleEle>();
                    foreach (var item in beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).AddStrEles)
                    {
                        eltBox.Add(item.ReleEle);
                    }
                    beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).AddStrEles = new List<ExtReleEle>();
                }
                else
                {
                    foreach (var beam in releBeam.ReleEles)
                    {
                        GuiBeam beamEle = beam as GuiBeam;
                        if (beamEle == null)
                            continue;
                        GTempTrans.Add(beamEle);//要删除它们
                        beamEle.CatchShow(true);
                        /*
                        *如果在它外面加过梁筋，删掉，并将梁筋放入待删除临时图元组
                       */
                        eltBox.Add(beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ReleEle);
                        beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle();
                        eltBox.Add(beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ReleEle);
                        beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle();
                        eltBox.Add(beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).MidReleRein.ReleEle);
                        beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).MidReleRein = new ExtReleEle();
                        eltBox.Add(beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).BotReleRein.ReleEle);
                        beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).BotReleRein = new ExtReleEle();
                        beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).FocusReleRein = new ExtReleEle();
                        foreach (var item in beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).SubStrEles)
                        {
                            eltBox.Add(item.ReleEle);
                        }
                        beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).SubStrEles = new List<ExtReleEle>();
                        foreach (var item in beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).AddStrEles)
                        {
                            eltBox.Add(item.ReleEle);
                        }
                        beamEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).AddStrEles = new List<ExtReleEle>();
                    }
                }
            }
            // Everything collected goes into GTempTrans alongside the beams, and each element is
            // only flagged with ifBeDel.
            GTempTrans.Add(eltBox.Eles);
            //这里不delete元素，这防止loadForPaint函数中出现BUG
            foreach (var elt in eltBox.Eles)
                elt.ifBeDel = true;

        }
        /// <summary>
        /// Replacing both lists with new empty ones drops every beam link from this instance; any
        /// object that still holds the old lists keeps them unchanged.
        /// </summary>
        public override void EleBeCopy()
        {
            ReleBeams = new List<ExtReleEle>();
            ReleBeamSpan = new List<int>();
        }

        //通用元素平移
        public override void EleMove(double X, double Y)
        {
            //基本元素平移修改描述参数
            if (ReleBeams.Count == 0)
            {
                // Without linked beams a move is a plain translation of every control point
                // followed by a redraw; ConPts[1] moves too, but Activate recomputes it anyway.
                foreach (var pt in ConPts)
                {
                    pt.MoveSelf(X, Y);
                }
                Activate();
            }
            else
            {
                //水平指引线长度
                int leaderLen = (int)(300 * ViewSc / 100);
                // leaderLen and coinerLen are the integer magnitudes of lineSpace and dotDia in
                // Activate, for example 300 and 50 at ViewSc 100, so the fitted lengths match the
                // drawn text block.
                int coinerLen = (int)(50 * ViewSc / 100);
                //需要判别的梁元素
                List<ExtReleEle> releBeams = new List<ExtReleEle>();
                // Multi-section links are flattened into one link per non-null beam, so the code
                // below treats the run as an ordered list of beams; entries whose element is null
                // are dropped.
                foreach (var releBeam in ReleBeams)
                {
                    if (!releBeam.ifMultSec)
                    {
                        if (releBeam.ReleEle != null)
                            releBeams.Add(releBeam);
                    }
                    else
                    {
                        foreach (var beam in releBeam.ReleEles)
                        {
                            if (beam != null)
                            {
                                releBeams.Add(new ExtReleEle(beam, true));
                            }
                        }
                    }
                }
                // The previous anchor is kept in pt00 so the side tests can compare where the
                // anchor was with where it is now. Only ConPts[0] moves, since Activate rebuilds
                // ConPts[1].
                DbPt pt00 = new DbPt(ConPts[0].X, ConPts[0].Y);//保存左起点
                ConPts[0].MoveSelf(X, Y);//移动左起点
                DbPt firPt = null;
                DbPt lastPt = null;
                // firPt and lastPt mark the two outer ends of the run, each taken 150 along a cut
                // line. For several beams, the flag passed to GetPtOnLine for the first beam
                // depends on which end of its cut line is farther from the second beam's midpoint;
                // the last beam is tested the same way against the one before it.
                if (releBeams.Count > 1)
                {
                    DbPt mid = (releBeams[1].ReleEle as GuiBeam).cutLine.GetMid();
                    if (CyvaZa.GMath.Distance((releBeams[0].ReleEle as GuiBeam).cutLine.ptSt, mid) >
                        CyvaZa.GMath.Distance((releBeams[0].ReleEle as GuiBeam).cutLine.ptEnd, mid))
                    {
                        firPt = CyvaZa.GMath.GetPtOnLine((releBeams[0].ReleEle as GuiBeam).cutLine, true, 150);
                    }
                    else
                    {
                        firPt = CyvaZa.GMath.GetPtOnLine((releBeams[0].ReleEle as GuiBeam).cutLine, false, 150);
                    }
                    mid = (releBeams[releBeams.Count - 2].ReleEle as GuiBeam).cutLine.GetMid();
                    if (CyvaZa.GMath.Distance((releBeams.Last().ReleEle as GuiBeam).cutLine.ptSt, mid) >
                        CyvaZa.GMath.Distance((releBeams.Last().ReleEle as GuiBeam).cutLine.ptEnd, mid))
                    {
                        lastPt = CyvaZa.GMath.GetPtOnLine((releBeams.Last().ReleEle as GuiBeam).cutLine, true, 150);
                    }
                    else
                    {
                        lastPt = CyvaZa.GMath.GetPtOnLine((releBeams.Last().ReleEle as GuiBeam).cutLine, false, 150);
                    }
                }
                else if (releBeams.Count == 1)
                {
                    // A lone beam passes both flags to GetPtOnLine on its own cut line to get the
                    // two ends.
                    firPt = CyvaZa.GMath.GetPtOnLine((releBeams[0].ReleEle as GuiBeam).cutLine, true, 150);
                    lastPt = CyvaZa.GMath.GetPtOnLine((releBeams[0].ReleEle as GuiBeam).cutLine, false, 150);
                }

                bool ifFind = false;
                // First pass: does the new anchor project perpendicularly onto some beam's cut
                // line, straight or arc? If so, the note becomes a straight leader to that beam.
                // An exception anywhere in this pass is caught and ignored, and control continues
                // with ifFind as it stood.
                try
                {
                    //判断两端拐角区域是否在梁上
                    foreach (var releBeam in releBeams)
                    {
                        var elt = releBeam.ReleEle as GuiBeam;
                        DbPt footPt = null;
                        if(!elt.cutLine.ifArc)
                        {
                            footPt = CyvaZa.GMath.FootPt(elt.cutLine, ConPts[0]);
                            // A foot point is discarded unless it lies on the cut line within
                            // 0.01, so an anchor beyond a beam's end falls through to the later
                            // cases.
                            if (footPt == null || !CyvaZa.GMath.IfOn(elt.cutLine, footPt, 0.01))
                                footPt = null;
                        }
                        else
                        {
                            footPt = CyvaZa.GMath.ArcFootPt(elt.cutLine, ConPts[0]);
                            if (footPt == null || !CyvaZa.GMath.IfOnArc(elt.cutLine, footPt, 0.01))
                                footPt = null;
                        }
                        if (footPt != null)
                        {
                            double ang = 0;
                            if (!elt.cutLine.ifArc)
                            {
                                // The beam direction in degrees becomes the note's Ang by the
                                // StanAng rule: values from 0 to StanAng map to their negative,
                                // anything else to 180 minus it. For example, 30 gives -30, 150
                                // gives 30 and 200 gives -20. Arcs use the direction of the line
                                // GetArcLine returns at the foot; if that is null, ang stays 0.
                                ang = CyvaZa.GMath.LineAng(elt.cutLine.ptSt, elt.cutLine.ptEnd) * 180 / Math.PI;
                            }
                            else
                            {
                                DbLine subLine = CyvaZa.GMath.GetArcLine(elt.cutLine, footPt);
                                if (subLine != null)
                                    ang = CyvaZa.GMath.LineAng(subLine.ptSt, subLine.ptEnd) * 180 / Math.PI;
                            }
                            if ((ang >= 0 && ang <= StanAng)) ang = -ang;
                            else { ang = 180 - ang; }
                            this.Ang = ang;
                            dou0 = CyvaZa.GMath.Distance(ConPts[0], footPt);//引线长
                            //判断方向
                            double dis0 = 0;
                            double dis1 = 0;
                            if (!elt.cutLine.ifArc)
                            {
                                // Side test: the cut line is offset by 1 toward one side. A
                                // point's distance to the offset line minus its distance to the
                                // cut line comes out near -1 on that side and near +1 on the
                                // other; dis0 holds this value for the old anchor and dis1 for the
                                // new one.
                                DbLine line = CyvaZa.GMath.LineOffset(elt.cutLine, true, 1);
                                dis0 = CyvaZa.GMath.Distance(line, pt00) - CyvaZa.GMath.Distance(elt.cutLine, pt00);
                                dis1 = CyvaZa.GMath.Distance(line, ConPts[0]) - CyvaZa.GMath.Distance(elt.cutLine, ConPts[0]);
                            }
                            else
                            {
                                DbLine line = CyvaZa.GMath.ArcOffset(elt.cutLine, true, 1);
                                dis0 = CyvaZa.GMath.DistanceArc(line, pt00) - CyvaZa.GMath.DistanceArc(elt.cutLine, pt00);
                                dis1 = CyvaZa.GMath.DistanceArc(line, ConPts[0]) - CyvaZa.GMath.DistanceArc(elt.cutLine, ConPts[0]);
                            }
                            // A negative product means the anchor crossed the beam during this
                            // move, so bl1 flips and the leader switches family; on the same side
                            // bl1 keeps its value. When bl1 ends true, dou0 grows by leaderLen *
                            // int0, for example 800 + 300 * 3 = 1700 at ViewSc 100.
                            if (dis0 * dis1 < 0)
                                bl1 = !bl1;//上下反向变为反向1
                            if (bl1)
                            {
                                dou0 += leaderLen * int0;
                            }
                            // Attaching to a beam clears the bend flags. The dot is turned off
                            // only when the note had been bent; otherwise bl4 keeps its value.
                            if (bl2)
                            {
                                this.bl4 = false;
                            }
                            this.bl2 = false;
                            this.bl3 = false;
                            this.bl5 = false;
                            ifFind = true;
                            this.Activate();
                            break;
                        }
                    }
                }
                catch { }
                // No cut line took the anchor. With no usable beams the note just redraws at its
                // moved anchor; otherwise the anchor is tested against the chord from firPt to
                // lastPt.
                if (!ifFind && releBeams.Count == 0)
                    this.Activate();
                else if (!ifFind)
                {
                    //其它区域
                    DbLine firLine = new DbLine(firPt, lastPt, 9);
                    // A foot point outside the chord means the anchor lies beyond one end of the
                    // run; whichever of firPt and lastPt is nearer to that foot picks the end beam
                    // the bent leader hooks to.
                    DbPt footPt = CyvaZa.GMath.FootPt(firLine, ConPts[0]);
                    if (!CyvaZa.GMath.IfOn(firLine, footPt, 0.01))
                    {
                        if (CyvaZa.GMath.Distance(footPt, firPt) < CyvaZa.GMath.Distance(footPt, lastPt))
                        {
                            // End-beam fitting: the foot point on the first beam's cut line, or on
                            // the arc's line at its start, fixes Ang and dou0 as in the first
                            // pass, and the same side test may flip bl1.
                            GuiBeam elt = releBeams.First().ReleEle as GuiBeam;
                            DbPt foot1 = null;
                            if (!elt.cutLine.ifArc)
                            {
                                foot1 = CyvaZa.GMath.FootPt(elt.cutLine, ConPts[0]);
                            }
                            else
                            {
                                DbLine footLine = CyvaZa.GMath.GetArcLine(elt.cutLine, elt.cutLine.ptSt);
                                foot1 = CyvaZa.GMath.FootPt(footLine, ConPts[0]);
                            }
                            double ang1 = 0;
                            if (!elt.cutLine.ifArc)
                            {
                                ang1 = CyvaZa.GMath.LineAng(elt.cutLine.ptSt, elt.cutLine.ptEnd) * 180 / Math.PI;
                            }
                            else
                            {
                                DbLine subLine = CyvaZa.GMath.GetArcLine(elt.cutLine, elt.cutLine.ptSt);
                                ang1 = CyvaZa.GMath.LineAng(subLine.ptSt, subLine.ptEnd) * 180 / Math.PI;
                            }
                            if ((ang1 >= 0 && ang1 <= StanAng)) ang1 = -ang1;
                            else { ang1 = 180 - ang1; }
                            this.Ang = ang1;
                            dou0 = CyvaZa.GMath.Distance(ConPts[0], foot1);//引线长
                            //判断方向
                            double dis00 = 0;
                            double dis10 = 0;
                            if (!elt.cutLine.ifArc)
                            {
                                DbLine line = CyvaZa.GMath.LineOffset(elt.cutLine, true, 1);
                                dis00 = CyvaZa.GMath.Distance(line, pt00) - CyvaZa.GMath.Distance(elt.cutLine, pt00);
                                dis10 = CyvaZa.GMath.Distance(line, ConPts[0]) - CyvaZa.GMath.Distance(elt.cutLine, ConPts[0]);
                            }
                            else
                            {
                                DbLine line = CyvaZa.GMath.ArcOffset(elt.cutLine, true, 1);
                                dis00 = CyvaZa.GMath.DistanceArc(line, pt00) - CyvaZa.GMath.DistanceArc(elt.cutLine, pt00);
                                dis10 = CyvaZa.GMath.DistanceArc(line, ConPts[0]) - CyvaZa.GMath.DistanceArc(elt.cutLine, ConPts[0]);
                            }
                            if (dis00 * dis10 < 0)
                                bl1 = !bl1;//上下反向变为反向1
                            if (bl1)
                            {
                                dou0 += leaderLen * int0;
                            }
                            // dou1 is the sideways run from the run end to the foot point, and
                            // dou2 is what remains of dou0 after the text block and the corner
                            // allowance are taken off.
                            dou1 = CyvaZa.GMath.Distance(firPt, foot1);//起点指标弯折起点
                            dou2 = dou0 - leaderLen * int0 - coinerLen;
                            // A negative dou2 means the leader is too short to bend beyond the
                            // text block, so the return shape is used: dou2 takes the magnitude
                            // and dou0 is fixed at text block plus corner. Example at ViewSc 100
                            // with int0 2, bl1 false and a distance of 400: dou2 = 400 - 600 - 50
                            // = -250, so dou2 becomes 250, bl5 true and dou0 650.
                            if (dou2 < 0.0)
                            {
                                dou2 *=-1;
                                this.bl5 = true;
                                this.dou0 = leaderLen * int0 + coinerLen;
                            }
                            else
                            {
                                this.bl5 = false;
                            }
                            // The azimuth from the run end to the foot point sets the bend side.
                            // From 0 to StanAng, or between StanAng + 180 (300.1) and 360, it
                            // gives bl3 false; anything else gives bl3 true, so 45 gives false and
                            // 200 gives true. Both outcomes turn on bl2 and the dot.
                            double ang2 = CyvaZa.GMath.LineAzimuth(firPt, foot1) * 180 / Math.PI;
                            if ((ang2 >= 0 && ang2 <= StanAng) || (ang2 > StanAng + 180 && ang2 < 360))
                            {
                                this.bl2 = true;
                                this.bl3 = false;
                            }
                            else
                            {
                                this.bl2 = true;
                                this.bl3 = true;
                            }
                            this.bl4 = true;
                        }
                        else
                        {
                            // The same fitting for the last beam, using the arc's line at its end
                            // and measuring dou1 from lastPt. Here the azimuth test also accepts
                            // the boundary values StanAng + 180 and 360.
                            GuiBeam elt = releBeams.Last().ReleEle as GuiBeam;
                            DbPt foot1 = null;
                            if (!elt.cutLine.ifArc)
                            {
                                foot1 = CyvaZa.GMath.FootPt(elt.cutLine, ConPts[0]);
                            }
                            else
                            {
                                DbLine footLine = CyvaZa.GMath.GetArcLine(elt.cutLine, elt.cutLine.ptEnd);
                                foot1 = CyvaZa.GMath.FootPt(footLine, ConPts[0]);
                            }
                            double ang1 = 0;
                            if (!elt.cutLine.ifArc)
                            {
                                ang1 = CyvaZa.GMath.LineAng(elt.cutLine.ptSt, elt.cutLine.ptEnd) * 180 / Math.PI;
                            }
                            else
                            {
                                DbLine subLine = CyvaZa.GMath.GetArcLine(elt.cutLine, elt.cutLine.ptEnd);
                                if (subLine != null)
                                    ang1 = CyvaZa.GMath.LineAng(subLine.ptSt, subLine.ptEnd) * 180 / Math.PI;
                            }
                            if ((ang1 >= 0 && ang1 <= StanAng)) ang1 = -ang1;
                            else { ang1 = 180 - ang1; }
                            this.Ang = ang1;
                            dou0 = CyvaZa.GMath.Distance(ConPts[0], foot1);//引线长
                            //判断方向
                            double dis00 = 0;
                            double dis10 = 0;
                            if (!elt.cutLine.ifArc)
                            {
                                DbLine line = CyvaZa.GMath.LineOffset(elt.cutLine, true, 1);
                                dis00 = CyvaZa.GMath.Distance(line, pt00) - CyvaZa.GMath.Distance(elt.cutLine, pt00);
                                dis10 = CyvaZa.GMath.Distance(line, ConPts[0]) - CyvaZa.GMath.Distance(elt.cutLine, ConPts[0]);
                            }
                            else
                            {
                                DbLine line = CyvaZa.GMath.ArcOffset(elt.cutLine, true, 1);
                                dis00 = CyvaZa.GMath.DistanceArc(line, pt00) - CyvaZa.GMath.DistanceArc(elt.cutLine, pt00);
                                dis10 = CyvaZa.GMath.DistanceArc(line, ConPts[0]) - CyvaZa.GMath.DistanceArc(elt.cutLine, ConPts[0]);
                            }
                            if (dis00 * dis10 < 0)
                                bl1 = !bl1;//上下反向变为反向1
                            if (bl1)
                            {
                                dou0 += leaderLen * int0;
                            }
                            dou1 = CyvaZa.GMath.Distance(lastPt, foot1);
                            dou2 = dou0 - leaderLen * int0 - coinerLen;
                            if (dou2 < 0.0)
                            {
                                dou2 *= -1;
                                this.bl5 = true;
                                this.dou0 = leaderLen * int0 + coinerLen;
                            }
                            else
                            {
                                this.bl5 = false;
                            }
                            double ang2 = CyvaZa.GMath.LineAzimuth(lastPt, foot1) * 180 / Math.PI;
                            if ((ang2 >= 0 && ang2 <= StanAng) || (ang2 >= StanAng + 180 && ang2 <= 360))
                            {
                                this.bl2 = true;
                                this.bl3 = false;
                            }
                            else
                            {
                                this.bl2 = true;
                                this.bl3 = true;
                            }
                            this.bl4 = true;
                        }
                        // Both end cases redraw once here, after all flags and lengths are set.
                        this.Activate();
                    }
                    else
                    {
                        //水平线延长线上面
                        foreach (var releBeam in releBeams)
                        {
                            // The foot lies inside the chord but on no cut line, so the anchor is
                            // matched against each beam's axis line instead, and the first beam it
                            // projects onto gets a straight leader. The straight-or-arc choice for
                            // the foot uses cutLine.ifArc, the angle uses axisLine.ifArc, and the
                            // side test uses the cut line. Only a matching beam triggers Activate
                            // in this branch.
                            var elt = releBeam.ReleEle as GuiBeam;
                            DbPt footPt1 = null;
                            if (!elt.cutLine.ifArc)
                            {
                                footPt1 = CyvaZa.GMath.FootPt(elt.axisLine, ConPts[0]);
                                if (footPt1 == null || !CyvaZa.GMath.IfOn(elt.axisLine, footPt1, 0.01))
                                    footPt1 = null;
                            }
                            else
                            {
                                footPt1 = CyvaZa.GMath.ArcFootPt(elt.axisLine, ConPts[0]);
                                if (footPt1 == null || !CyvaZa.GMath.IfOnArc(elt.axisLine, footPt1, 0.01))
                                    footPt1 = null;
                            }
                            if (footPt1 != null)
                            {
                                double ang = 0;
                                if (!elt.axisLine.ifArc)
                                {
                                    ang = CyvaZa.GMath.LineAng(elt.axisLine.ptSt, elt.axisLine.ptEnd) * 180 / Math.PI;
                                }
                                else
                                {
                                    DbLine subLine = CyvaZa.GMath.GetArcLine(elt.axisLine, footPt1);
                                    if (subLine != null)
                                        ang = CyvaZa.GMath.LineAng(subLine.ptSt, subLine.ptEnd) * 180 / Math.PI;
                                }
                                if((ang >= 0 && ang <= StanAng))
                                    ang = -ang;
                                else { ang = 180 - ang; }
                                this.Ang = ang;
                                dou0 = CyvaZa.GMath.Distance(ConPts[0], footPt1);//引线长
                                //判断方向
                                double dis0 = 0;
                                double dis1 = 0;
                                if (!elt.cutLine.ifArc)
                                {
                                    DbLine line = CyvaZa.GMath.LineOffset(elt.cutLine, true, 1);
                                    dis0 = CyvaZa.GMath.Distance(line, pt00) - CyvaZa.GMath.Distance(elt.cutLine, pt00);
                                    dis1 = CyvaZa.GMath.Distance(line, ConPts[0]) - CyvaZa.GMath.Distance(elt.cutLine, ConPts[0]);
                                }
                                else
                                {
                                    DbLine line = CyvaZa.GMath.ArcOffset(elt.cutLine, true, 1);
                                    dis0 = CyvaZa.GMath.DistanceArc(line, pt00) - CyvaZa.GMath.DistanceArc(elt.cutLine, pt00);
                                    dis1 = CyvaZa.GMath.DistanceArc(line, ConPts[0]) - CyvaZa.GMath.DistanceArc(elt.cutLine, ConPts[0]);
                                }
                                if (dis0 * dis1 < 0)
                                    bl1 = !bl1;//上下反向变为反向1
                                if (bl1)
                                {
                                    dou0 += leaderLen * int0;
                                }
                                if (bl2)
                                {
                                    this.bl4 = false;
                                }
                                // Unlike the first pass, bl3 keeps its value here; bl2 and bl5 are
                                // cleared.
                                this.bl2 = false;
                                this.bl5 = false;
                                ifFind = true;
                                this.Activate();
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copy with offset: the new note gets the same texts, flags, lengths, Ang and ViewSc. Its
        /// beam links are not carried over, because the constructor starts with empty lists.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // The anchor is offset only when ConPts[0] has Selected status; otherwise the copy
            // keeps the original position.
            DbPt pt0 = (ConPts[0].Status == (int)DbPt.EStatus.Selected) ? ConPts[0].Move(X, Y) : new DbPt(ConPts[0].X, ConPts[0].Y);//有绑定坐标是单梁元素复制的，不应该平移
            List<string> vs = new List<string>();
            foreach(var tt in Texts)
            {
                vs.Add(tt.TextStr);
            }
            // The constructor skips null and empty strings, so blank entries in Texts are not
            // copied and later lines in the copy move up by one line gap each.
            FocusReinStr_B elt = new FocusReinStr_B(vs,pt0, Ang, ViewSc);
            elt.bl0 = this.bl0;
            elt.bl1 = this.bl1;
            elt.bl2 = this.bl2;
            elt.bl3 = this.bl3;
            elt.bl4 = this.bl4;
            elt.bl5 = this.bl5;
            elt.dou0 = this.dou0;
            elt.dou1 = this.dou1;
            elt.dou2 = this.dou2;
            elt.dou3 = this.dou3;
            elt.int0 = this.int0;
            // The fields are copied straight into the private fields, bypassing the setters, so
            // one Activate at the end draws the copy.
            elt.Activate();
            return elt;
        }
        /// <summary>
        /// Rotated copy: the anchor is rotated about pt by ang radians and Ang is reduced by ang in
        /// degrees. Because Activate rotates by -Ang, this adds ang to the rotation of every drawn
        /// point; for example, ang π/2 with Ang 0 gives Ang -90.
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)//ang为弧度正角逆时针为正
        {
            DbPt pt0 = ConPts[0].Rotate(pt, ang);
            List<string> vs = new List<string>();
            foreach (var tt in Texts)
            {
                vs.Add(tt.TextStr);
            }
            FocusReinStr_B elt = new FocusReinStr_B(vs, pt0, Ang - 180 * ang / Math.PI, ViewSc);
            elt.bl0 = this.bl0;
            elt.bl1 = this.bl1;
            elt.bl2 = this.bl2;
            elt.bl3 = this.bl3;
            elt.bl4 = this.bl4;
            elt.bl5 = this.bl5;
            elt.dou0 = this.dou0;
            elt.dou1 = this.dou1;
            elt.dou2 = this.dou2;
            elt.dou3 = this.dou3;
            elt.int0 = this.int0;
            elt.Activate();
            return elt;
        }
        /// <summary>
        /// Mirror copy: compares the mirror line's distances to both ends of the first drawn
        /// segment, Lines[0], so Activate must have run first. A difference under dou0 means the
        /// segment is near parallel to the line, the mirror counts as left-right, and bl0 and bl3
        /// flip; otherwise bl1 flips. For an 800-long leader, a parallel line gives 0 and so
        /// left-right; a line across it gives 800, which is not under 800, so up-down.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            //判断集中标注是否左右面上
            double dis0 = CyvaZa.GMath.Distance(line, Lines[0].ptSt);
            double dis1 = CyvaZa.GMath.Distance(line, Lines[0].ptEnd);
            if (Math.Abs(dis0 - dis1) < dou0)
            {
                //左右面上镜像
                DbPt pt0 = ConPts[0].Mirror(line);
                List<string> vs = new List<string>();
                foreach (var tt in Texts)
                {
                    vs.Add(tt.TextStr);
                }
                // Ang is passed unchanged; only the flags express the mirroring.
                FocusReinStr_B elt = new FocusReinStr_B(vs, pt0, Ang, ViewSc);
                elt.bl0 = !this.bl0;
                elt.bl1 = this.bl1;
                elt.bl2 = this.bl2;
                elt.bl3 = !this.bl3;
                elt.bl4 = this.bl4;
                elt.bl5 = this.bl5;
                elt.dou0 = this.dou0;
                elt.dou1 = this.dou1;
                elt.dou2 = this.dou2;
                elt.dou3 = this.dou3;
                elt.int0 = this.int0;
                elt.Activate();
                return elt;
            }
            else
            {
                //上下面上镜像
                DbPt pt0 = ConPts[0].Mirror(line);
                List<string> vs = new List<string>();
                foreach (var tt in Texts)
                {
                    vs.Add(tt.TextStr);
                }
                FocusReinStr_B elt = new FocusReinStr_B(vs, pt0, Ang, ViewSc);
                elt.bl0 = this.bl0;
                elt.bl1 = !this.bl1;
                elt.bl2 = this.bl2;
                elt.bl3 = this.bl3;
                elt.bl4 = this.bl4;
                elt.bl5 = this.bl5;
                elt.dou0 = this.dou0;
                elt.dou1 = this.dou1;
                elt.dou2 = this.dou2;
                elt.dou3 = this.dou3;
                elt.int0 = this.int0;
                elt.Activate();
                return elt;
            }
        }
        //新图元接口弹出元素描述框（自定义元素必须重写）
        public override void EleTips(out String str1, out String str2)
        {
            // Both out values are assigned on every call, with str2 always null.
            str1 = "梁" + "集中标注字符";
            str2 = null;
        }


        //自定义函数
        public void UpdateBeamComType(GuiView view)
        {
        }
        /// <summary>
        /// Returns a point from the end link of the beam run. With one link it calls GetBeamPt(bl)
        /// on it. With several, bl true uses the first link and false the last, and whether that
        /// link's GetBeamLink(true) is active decides between GetBeamPt(false) and GetBeamPt(true).
        /// It needs at least one link: with none, the else branch indexes ReleBeams[0] or calls
        /// Last(), and either throws.
        /// </summary>
        public DbPt GetBeamComPt(Boolean bl)
        {
            DbPt pt = null;
            if (ReleBeams.Count == 1)
            {
                pt = ReleBeams[0].GetBeamPt(bl);
            }
            else
            {
                if (bl)
                {
                    if (ReleBeams[0].GetBeamLink(true).ifActiv)
                    {
                        pt = ReleBeams[0].GetBeamPt(false);
                    }
                    else
                    {
                        pt = ReleBeams[0].GetBeamPt(true);
                    }
                }
                else
                {
                    if (ReleBeams.Last().GetBeamLink(true).ifActiv)
                    {
                        pt = ReleBeams.Last().GetBeamPt(false);
                    }
                    else
                    {
                        pt = ReleBeams.Last().GetBeamPt(true);
                    }
                }
            }
            return pt;
        }
        /// <summary>
        /// Picks the link the same way as GetBeamComPt but returns GetBeamTopReleRein for the
        /// active 2D view's UniqueId; with an empty ReleBeams it throws in the same way.
        /// </summary>
        public ExtReleEle GetBeamComTopReleEle(Boolean bl)
        {
            ExtReleEle beam = null;
            if (ReleBeams.Count == 1)
            {
                beam = ReleBeams[0].GetBeamTopReleRein(bl, EbDb.ActivView2D.GView.UniqueId);
            }
            else
            {
                if (bl)
                {
                    if (ReleBeams[0].GetBeamLink(true).ifActiv)
                    {
                        beam = ReleBeams[0].GetBeamTopReleRein(false, EbDb.ActivView2D.GView.UniqueId);
                    }
                    else
                    {
                        beam = ReleBeams[0].GetBeamTopReleRein(true, EbDb.ActivView2D.GView.UniqueId);
                    }
                }
                else
                {
                    if (ReleBeams.Last().GetBeamLink(true).ifActiv)
                    {
                        beam = ReleBeams.Last().GetBeamTopReleRein(false, EbDb.ActivView2D.GView.UniqueId);
                    }
                    else
                    {
                        beam = ReleBeams.Last().GetBeamTopReleRein(true, EbDb.ActivView2D.GView.UniqueId);
                    }
                }
            }
            return beam;
        }
    }
}

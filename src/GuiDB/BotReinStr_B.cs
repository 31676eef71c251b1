/*
 * Models a bottom-reinforcement annotation: a column of text lines hung below one anchor point,
 * which can be tied to one beam or to a run of same-named beam segments. The constructors only
 * store the strings, and Activate then lays out each line, builds the optional lead circle and
 * line, and sizes EleArea, so any change to the point, angle, alignment or lead must be followed
 * by Activate. EleMove moves the anchor and then works on ReleBeam. If a link exists, it decides
 * whether the text still sits on a linked beam, and shows the lead if it does not. If no link
 * exists, it scans the visible beams and links the text and the first suitable beam to each other.
 * Selecting pads the text to four lines with "???" placeholders, and deselecting strips them
 * again. DataSave and DataLoad keep the same field order under version 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using SyteNix;
using ShxReader;


namespace GuiDB
{
    [Serializable]
    /// <summary>
    /// 原位标注下部配筋值
    /// </summary>
    public class BotReinStr_B : DbElement
    {
        /// <summary>
        /// The setter calls Activate, so the lead circle and line appear or vanish at once. EleMove
        /// also writes showLead directly and then calls Activate itself.
        /// </summary>
        [Category("几何数据"), DisplayName("引线显示:"), Description("描述字符是否显示引线"), ReadOnly(false)]
        public bool ShowLead
        {
            get
            {
                return showLead;
            }

            set
            {
                showLead = value;
                Activate();
            }
        }


        /// <summary>
        /// The setter rebuilds the layout. Activate copies this value as an int into every text's
        /// HorAlign.
        /// </summary>
        [Category("几何数据"), DisplayName("文字对齐:"), Description("文字的对齐方式"), ReadOnly(false),
        TypeConverter(typeof(EnumTypeConverter))
        ]
        public HorAlignType TextAlign
        {
            get
            {
                return textAlign;
            }

            set
            {
                textAlign = value;
                Activate();
            }
        }


        /// <summary>
        /// Activate copies this colour to every text line. EleBeCopy sets it to 4, and it drops
        /// back to 0 once EleMove links the text to a beam.
        /// </summary>
        public int ColorIndex = 0;

        bool showLead = false;
        HorAlignType textAlign = HorAlignType.AlignCenter;

        // 所关联的梁构件
        public DbPt LeadPt = new DbPt();
        /// <summary>
        /// Link to the annotated beam. When ifMultSec is false, the target is ReleEle. When it is
        /// true, the targets are ReleEles and ReleUids, one per same-named segment. ifActiv tells
        /// whether any link is held.
        /// </summary>
        public ExtReleEle ReleBeam = new ExtReleEle();


        /// <summary>
        /// Only assigns a fresh id; DataLoad or the caller fills the rest.
        /// </summary>
        public BotReinStr_B()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Each non-null, non-empty string becomes one DbText, so three inputs with one empty give
        /// two text lines. Text positions stay unset until Activate runs, and horAli is cast to
        /// HorAlignType as given.
        /// </summary>
        public BotReinStr_B(List<string> textStr, DbPt pt, double ang, int viewSc, int horAli = 0, int cIndex = 0)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(pt);
            Ang = ang;
            ViewSc = viewSc;
            // The text scale index comes from the view scale, which is treated as a ViewScaleType
            // value.
            TextScaleIndex = SyteNix.GFunc.GetViewScaleIndex((ViewScaleType)viewSc);
            ColorIndex = cIndex;
            textAlign = (HorAlignType)horAli;
            showLead = false;

            foreach (var oneS in textStr)
            {
                if (oneS != null && oneS != "")
                {
                    DbText tx = new DbText();
                    tx.TextStr = oneS;
                    Texts.Add(tx);
                }
            }
        }

        /// <summary>
        /// Single-string form of the list constructor; a null or empty string leaves Texts empty.
        /// </summary>
        public BotReinStr_B(string textStr, DbPt pt, double ang, int viewSc, int horAli = 0, int cIndex = 0)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(pt);
            Ang = ang;
            ViewSc = viewSc;
            TextScaleIndex = SyteNix.GFunc.GetViewScaleIndex((ViewScaleType)viewSc);
            ColorIndex = cIndex;
            textAlign = (HorAlignType)horAli;
            showLead = false;

            if (textStr != null && textStr != "")
            {
                DbText tx = new DbText();
                tx.TextStr = textStr;
                Texts.Add(tx);
            }
        }

        /// <summary>
        /// Writes the type name, version 0 and the shared PubSave data, then the fields in exactly
        /// the order DataLoad reads them. A null LeadPt is written as a default point, so the byte
        /// layout never changes.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(0);
            this.PubSave(binaryWriter);

            binaryWriter.Write(ColorIndex);
            binaryWriter.Write(showLead);
            binaryWriter.Write((int)TextAlign);

            if (LeadPt != null)
                LeadPt.DataSave(binaryWriter);
            else
                (new DbPt()).DataSave(binaryWriter);

            ReleBeam.DataSave(binaryWriter);
        }

        /// <summary>
        /// Reading starts at the version number, so the type-name string written first by DataSave
        /// is not read here. Any version other than 0 leaves every field untouched.
        /// </summary>
        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();

            if (ver == 0)
            {
                this.PubLoad(binaryReader);

                ColorIndex = binaryReader.ReadInt32();
                showLead = binaryReader.ReadBoolean();
                textAlign = (HorAlignType)binaryReader.ReadInt32();
                LeadPt = new DbPt(binaryReader);
                ReleBeam = new ExtReleEle(binaryReader);
            }
        }

        /// <summary>
        /// Only circles and lines are cleared; the Texts list is kept and repositioned. ConPts[0]
        /// must exist.
        /// </summary>
        public override void Activate()
        {
            Circles.Clear();
            Lines.Clear();

            DbPt startPt = ConPts[0];

            int maxRecDis = 0;

            {
                // Row spacing is -300 per 100 of view scale, using integer division. ViewSc 100
                // gives -300, so rows sit at 0, -300, -600 below the anchor, and ViewSc 33 gives
                // -9900/100 = -99.
                int fixDis = (-300 * ViewSc) / 100;
                for (int i = 0; i < Texts.Count; i++)
                {
                    if (Texts[i].TextStr != "" && Texts[i].TextStr != null)
                    {
                        // The row offset uses the list index i, so a skipped empty line still
                        // leaves its slot blank instead of closing the gap.
                        DbPt dbPt = startPt.Move(0, i * fixDis);

                        // Ang is in degrees and the rows turn about the anchor by minus Ang in
                        // radians, matching the text angle set just below.
                        dbPt = CyvaZa.GMath.PtRotate(startPt, dbPt, -(Math.PI * Ang) / 180);

                        Texts[i].Pt = dbPt;
                        Texts[i].Ang = Ang;
                        Texts[i].ColorIndex = ColorIndex;
                        // Every alignment case sets TypeIndex 0, so the alignment difference
                        // reaches the text only through HorAlign.
                        if (textAlign == HorAlignType.AlignCenter)
                        {
                            Texts[i].TypeIndex = 0;
                        }
                        else if (textAlign == HorAlignType.AlignLeft)
                        {
                            Texts[i].TypeIndex = 0;
                        }
                        else if (textAlign == HorAlignType.AlignRight)
                        {
                            Texts[i].TypeIndex = 0;
                        }
                        Texts[i].HorAlign = (int)textAlign;
                        Texts[i].VerAlign = 1;
                        // The text box must be computed here, because the bounding radius below
                        // and the lead line both read TextRec.
                        Texts[i].CalOutRec(graphics_font, this.TextScaleIndex);

                        // maxRecDis ends up as the largest whole-number distance from the anchor
                        // to either end of any text's bottom edge, and the lead point when shown.
                        maxRecDis = Math.Max(maxRecDis, (int)CyvaZa.GMath.Distance(startPt, Texts[i].TextRec.Line_D.ptSt));
                        maxRecDis = Math.Max(maxRecDis, (int)CyvaZa.GMath.Distance(startPt, Texts[i].TextRec.Line_D.ptEnd));
                    }
                }
            }


            // The lead needs at least one text. It joins LeadPt to the top-edge midpoint of the
            // first text line.
            if (showLead && LeadPt != null && Texts.Count > 0)
            {
                Circles.Add(new DbCircle(LeadPt, 100, 36, true));
                Lines.Add(new DbLine(LeadPt, Texts[0].TextRec.Line_U.ptMid, 6));
                maxRecDis = Math.Max(maxRecDis, (int)CyvaZa.GMath.Distance(startPt, LeadPt));
            }


            // Example: text ends at most 800 from the anchor and a lead point 1200 away give an
            // element area of radius 1200.
            EleArea = new DbEleArea(startPt, maxRecDis);
        }

        /// <summary>
        /// Pads the text to four lines with "???" entries. With two lines, two are added and the
        /// layout is rebuilt. With four or more, addNum is zero or negative, and nothing is added
        /// or redrawn.
        /// </summary>
        public override void EleBeSel()
        {
            int addNum = 4 - Texts.Count;

            for (int i = 0; i < addNum; i++)
            {
                DbText tx = new DbText();
                tx.TextStr = "???";
                Texts.Add(tx);
            }

            if (addNum > 0)
                Activate();
        }

        // 由选中状态切换到非选中状态时需要处理的
        public override void EleBeUnSel()
        {
            // Removes "???", empty and single-space lines. The i-- after RemoveAt keeps the
            // element that shifted into slot i from being skipped, while null lines stay.
            int delNum = 0;
            for (int i = 0; i < Texts.Count; i++)
            {
                if (Texts[i].TextStr == "???" || Texts[i].TextStr == ""
                    || Texts[i].TextStr==" ")
                {
                    Texts.RemoveAt(i);
                    i--;
                    delNum++;
                }
            }

            // With no text left, the element marks itself deleted.
            if (Texts.Count == 0)
                ifBeDel = true;

            if (delNum > 0)
                Activate();
        }

        /// <summary>
        /// Clears the back-link from each linked beam that is not deleted, for the active view
        /// only. Each beam is added to GTempTrans before its BotReleRein is replaced.
        /// </summary>
        public override void EleBeDel()
        {
            GTempTrans = new GuiTrans();

            if (ReleBeam.ifActiv)
            {
                // 单一遗传
                if (!ReleBeam.ifMultSec)
                {
                    if (!ReleBeam.ReleEle.ifBeDel)
                    {
                        GuiBeam gBeam = ReleBeam.ReleEle as GuiBeam;
                        // In the single-link case, a target that is not a GuiBeam ends the method.
                        if (gBeam == null)
                            return;

                        GTempTrans.Add(gBeam);
                        gBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).BotReleRein = new ExtReleEle();
                    }

                }
                else // 多段同名的
                {
                    // The loop counts over ReleUids but indexes ReleEles, so both lists are
                    // expected to line up. Segments that are not GuiBeam are skipped.
                    for (int i = 0; i < ReleBeam.ReleUids.Count; i++)
                    {
                        if (!ReleBeam.ReleEles[i].ifBeDel)
                        {
                            GuiBeam gBeam = ReleBeam.ReleEles[i] as GuiBeam;
                            if (gBeam == null)
                                continue;

                            GTempTrans.Add(gBeam);
                            gBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).BotReleRein = new ExtReleEle();
                        }
                    }
                }

            }

        }

        /// <summary>
        /// A copy starts unlinked, without a lead point, and in colour 4.
        /// </summary>
        public override void EleBeCopy()
        {
            ReleBeam = new ExtReleEle();
            LeadPt = new DbPt();
            ColorIndex = 4;
        }

        /// <summary>
        /// After the anchor moves, the method either re-checks the existing link or searches for a
        /// new beam to link, and always ends with Activate.
        /// </summary>
        public override void EleMove(double X, double Y)
        {
            ConPts[0].MoveSelf(X, Y);

            // All cut lines of the linked beam or segments are gathered, and the beam width B is
            // taken from the single beam or from the first segment.
            if(ReleBeam.ifActiv)
            {
                List<DbLine> beamCutLines = new List<DbLine>();
                int beamCutWid = 0;
                if (!ReleBeam.ifMultSec)
                {
                    beamCutLines.Add((ReleBeam.ReleEle as GuiBeam).cutLine);
                    beamCutWid = (ReleBeam.ReleEle as GuiBeam).BeamType.B;
                }
                else
                {
                    foreach (var rele in ReleBeam.ReleEles)
                    {
                        beamCutLines.Add((rele as GuiBeam).cutLine);
                    }
                    beamCutWid = (ReleBeam.ReleEles[0] as GuiBeam).BeamType.B;
                }

                bool ifInBeam = false;
                foreach (var line in beamCutLines)
                {
                    // 确定对应哪根梁
                    DbPt footPt = null;
                    double disF = 0;
                    // The perpendicular foot counts only if it lies on the straight line within
                    // tolerance 5, or on the arc within tolerance 5 for arcs. Otherwise the anchor
                    // is treated as beside that line.
                    if (!line.ifArc)
                    {
                        footPt = CyvaZa.GMath.FootPt(line, this.ConPts[0]);
                        disF = CyvaZa.GMath.Distance(line, this.ConPts[0]);
                        if (!CyvaZa.GMath.IfOn(line, footPt, 5))
                            footPt = null;
                    }
                    else
                    {
                        footPt = CyvaZa.GMath.ArcFootPt(line, this.ConPts[0]);
                        disF = CyvaZa.GMath.DistanceArc(line, this.ConPts[0]);
                        if (footPt != null && !CyvaZa.GMath.IfOnArc(line, footPt, 5))
                            footPt = null;
                    }

                    // The anchor counts as on the beam when it is within 500 plus half the width,
                    // using integer division. B = 300 gives a limit of 650.
                    if(footPt!=null && disF < 500 + beamCutWid/2)//不能距离太远
                    {
                        ifInBeam = true;
                        showLead = false;

                        double stang = 0;
                        if (!line.ifArc)
                        { stang = CyvaZa.GMath.LineAng(line.ptSt, line.ptEnd)*180/Math.PI; }
                        else
                        {
                            DbLine arcDir = CyvaZa.GMath.GetArcLine(line, footPt);
                            if(arcDir!=null)
                            {
                                stang = CyvaZa.GMath.LineAng(arcDir.ptSt, arcDir.ptEnd) * 180 / Math.PI;
                            }
                        }

                        if (stang >= 0 && stang <= StanAng)
                            stang = -stang;
                        else
                        {
                            stang = 180 - stang;
                        }

                        break;
                    }
                }

                // If the anchor is on none of the cut lines, the lead is turned on and points at
                // the beam midpoint from GetBeamMid.
                if(!ifInBeam)
                {
                    showLead = true;
                    LeadPt = ReleBeam.GetBeamMid(StanAng, false);
                }
            }
            else
            {
                // The search radius scales with the view: 300 at ViewSc 100 and 600 at ViewSc 200.
                // Dividing by 100.0 avoids integer truncation.
                double disAll = 300;
                disAll *= ViewSc / 100.0;
                foreach (var ele in EbDb.ActivView2D.EleVisibles)
                {
                    if(ele is GuiBeam)
                    {
                        bool ifBreak = false;
                        GuiBeam gBeam = ele as GuiBeam;

                        // Beams whose shareStr5_2 and shareStr6_2 are both "xxxx" take the
                        // plain-beam path, and all others take the coupled-beam path further down.
                        if (gBeam.shareStr5_2 == "xxxx" && gBeam.shareStr6_2 == "xxxx")//梁
                        {
                            // The pick point is the centre of the first text's box, found by
                            // averaging the midpoints of its top and bottom edges. It is shifted
                            // by the move offset because Activate has not yet run at the new
                            // position.
                            DbPt pickPt = new DbPt((Texts[0].TextRec.Line_U.ptMid.X + Texts[0].TextRec.Line_D.ptMid.X) / 2,
                                (Texts[0].TextRec.Line_U.ptMid.Y + Texts[0].TextRec.Line_D.ptMid.Y) / 2);
                            pickPt.MoveSelf(X, Y);

                            DbLine l1 = null; DbLine l2 = null;
                            // The text links only when it is nearer to l2 than to l1, within
                            // disAll of l2, and its foot point lies on l2 within 0.01.
                            SyteNix.GFunc.GetBeamStrLine(gBeam, StanAng, out l1, out l2);

                            double dis1 = CyvaZa.GMath.Distance(l2, pickPt);
                            double dis2 = CyvaZa.GMath.Distance(l1, pickPt);
                            if(dis1<dis2 && dis1<disAll)
                            {
                                DbPt fPt = CyvaZa.GMath.FootPt(l2, pickPt);
                                if (CyvaZa.GMath.IfOn(l2, fPt, 0.01))
                                {
                                    // A beam that already has an active bottom link in this view
                                    // is left alone. Otherwise the link is set on both sides, and
                                    // the text's colour returns to 0.
                                    if (!gBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).BotReleRein.ifActiv)
                                    {
                                        gBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).BotReleRein
                                            = new ExtReleEle(this, true);

                                        ReleBeam = new ExtReleEle(gBeam, true);
                                        ColorIndex = 0;
                                        ifBreak = true;
                                    }
                                }
                            }
                        }
                        else//连梁
                        {
                            // A coupled beam is linked only through its focus annotation. The code
                            // searches that annotation's ReleBeams for the multi-segment entry
                            // whose ReleUids contains this beam's id.
                            if(gBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).FocusReleRein.ifActiv)
                            {
                                FocusReinStr_B fRei = gBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).FocusReleRein.ReleEle 
                                    as FocusReinStr_B;
                                ExtReleEle rBeam = null;
                                foreach (var rb in fRei.ReleBeams)
                                {
                                    if(rb.ifMultSec)
                                    {
                                        foreach (var uid in rb.ReleUids)
                                        {
                                            if(uid == gBeam.UniqueId)
                                            {
                                                rBeam = rb; break;
                                            }
                                        }
                                    }

                                    if (rBeam != null)
                                        break;
                                }

                                if(rBeam!=null)
                                {
                                    DbPt pickPt = new DbPt((Texts[0].TextRec.Line_U.ptMid.X + Texts[0].TextRec.Line_D.ptMid.X) / 2,
                                (Texts[0].TextRec.Line_U.ptMid.Y + Texts[0].TextRec.Line_D.ptMid.Y) / 2);
                                    pickPt.MoveSelf(X, Y);

                                    DbLine l1 = null; DbLine l2 = null;
                                    SyteNix.GFunc.GetBeamStrLine(gBeam, StanAng, out l1, out l2);

                                    double dis1 = CyvaZa.GMath.Distance(l2, pickPt);
                                    double dis2 = CyvaZa.GMath.Distance(l1, pickPt);
                                    if (dis1 < dis2 && dis1 < disAll)
                                    {
                                        DbPt fPt = CyvaZa.GMath.FootPt(l2, pickPt);
                                        if (CyvaZa.GMath.IfOn(l2, fPt, 0.01))
                                        {
                                            if (!gBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).BotReleRein.ifActiv)
                                            {
                                                // Every segment of the matched run receives the
                                                // back-link, and ReleBeam holds all of them as a
                                                // multi-segment link.
                                                foreach (var rbL in rBeam.ReleEles)
                                                {
                                                    GuiBeam gBL = rbL as GuiBeam;
                                                    if (gBL != null)
                                                        gBL.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).BotReleRein
                                                            = new ExtReleEle(this, true);
                                                }

                                                ReleBeam = new ExtReleEle(rBeam.ReleEles, true);

                                                ColorIndex = 0;
                                                ifBreak = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Scanning stops at the first beam that was linked.
                        if (ifBreak)
                            break;
                    }
                }
            }

            Activate();
        }

        /// <summary>
        /// Builds a stretched copy. The anchor moves only when its Status is 1. The copy keeps the
        /// strings, angle, scale and alignment, but not the colour, lead or beam link.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];

            List<string> texts = new List<string>();
            foreach (DbText text in Texts)
                texts.Add(text.TextStr);

            BotReinStr_B bReinStr = new BotReinStr_B(texts, pt1, Ang, ViewSc, (int)TextAlign, 0);

            bReinStr.Activate();

            return bReinStr;
        }

        /// <summary>
        /// The copy's angle drops by the rotation in degrees, because Activate turns text by minus
        /// Ang. Ang 0 rotated by π/2 gives -90.
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt1 = this.ConPts[0].Rotate(pt, ang);
            List<string> texts = new List<string>();
            foreach (DbText text in Texts)
                texts.Add(text.TextStr);

            BotReinStr_B bReinStr = new BotReinStr_B(texts, pt1, Ang - 180 * ang / Math.PI, ViewSc, (int)textAlign, 0);

            bReinStr.Activate();

            return bReinStr;
        }

        /// <summary>
        /// Only the anchor is mirrored; Ang is kept, so the text is not flipped.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = this.ConPts[0].Mirror(line);
            List<string> texts = new List<string>();
            foreach (DbText text in Texts)
                texts.Add(text.TextStr);

            BotReinStr_B bReinStr = new BotReinStr_B(texts, pt1, Ang, ViewSc, (int)TextAlign, 0);

            bReinStr.Activate();

            return bReinStr;
        }

        /// <summary>
        /// The first line that BeamSingleText5 parses with ifOk == 1 supplies the bar area, shown
        /// with two decimals. If no line parses, the failure message remains.
        /// </summary>
        public override void EleTips(out string str1, out string str2)
        {
            string otherInfo = "字符解析失败!";
            foreach (DbText text in Texts)
            {
                MyClass.BeamSingleText5 bst1 = new MyClass.BeamSingleText5(text.TextStr);
                if (bst1.ifOk == 1)
                {
                    otherInfo = "纵筋面积：" + bst1.Area.ToString("f2") + " mm²";
                    break;
                }
            }

            str1 = "梁下部配筋字符"; str2 = otherInfo;

        }


        /// <summary>
        /// Angle limit in degrees, passed to GetBeamMid and GetBeamStrLine. It is static, so every
        /// instance shares it.
        /// </summary>
        public static double StanAng = 120.1;

    }
}

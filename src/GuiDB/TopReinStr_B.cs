/*
 * Implements a beam rebar text annotation that is either a support string or a through string
 * (ifT), and keeps two-way links with beams. When moved, it attaches itself to a nearby beam by
 * writing an ExtReleEle that points back to itself into one of that beam's per-view relation
 * slots, and records the beam in ReleBeams. Support strings use the start or end slot and may
 * spread across the joint to the linked beam; through strings use the middle slot. EleBeDel
 * empties those slots again and, for a single support relation, passes the beam to the string on
 * the neighbouring beam. Activate rebuilds the drawn lead, circle and bounding circle, and runs
 * after either property setter and at the end of every move.
 */
using SyteNix;
using CyvaZa;
using GuiDB.MyClass;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using QuavomexBeam = GuiDB.GuiBeam;
using QuavomexTrans = GuiDB.GuiTrans;

namespace GuiDB
{
    /// <summary>
    /// 梁负筋/通长筋配筋标注
    /// </summary>
    [Serializable]
    public class TopReinStr_B : DbElement
    {
        /// <summary>
        /// 是否通长筋标识
        /// </summary>
        bool ifT = false;
        /// <summary>
        /// Toggling this flag changes how Activate styles the text (TypeIndex 1 instead of 0). It
        /// also changes which relation slot EleMove, EleBeDel and EleTips treat as the string's
        /// own: the middle slot when true, the start or end slots when false.
        /// </summary>
        [CategoryAttribute("几何数据"),
        DisplayName("是否通长:"),
        DescriptionAttribute("描述配筋字符是否为通长筋"),
        ReadOnly(false)]
        public bool IfT
        {
            get { return ifT; }
            // The setter calls Activate at once so the drawn style follows the flag. Activate does
            // not touch ReleBeams or any beam slot, so existing links stay as they were after the
            // flag flips.
            set { ifT = value;Activate(); }
        }

        /// <summary>
        /// EleMove sets this for through strings: it is cleared when the text sits beside one of
        /// its beams' cut lines, and set when it does not, in which case LeadPt is moved to the
        /// beam middle.
        /// </summary>
        bool showLead = false;
        [CategoryAttribute("几何数据"),
        DisplayName("引线显示:"),
        DescriptionAttribute("描述字符是否显示引线"),
        ReadOnly(false)]
        public bool ShowLead
        {
            get { return showLead; }
            // Calling Activate here adds or removes the lead line and circle; turning the flag on
            // draws nothing while LeadPt is null.
            set { showLead = value;Activate(); }
        }
        /// <summary>
        /// 颜色即种类标识(0:支座纵筋字符颜色/4:洞口补强筋字符颜色)
        /// </summary>
        public int ColorIndex = 0;



        /// <summary>
        /// Far end of the lead: Activate draws a circle here and a line from here to the text.
        /// DataSave writes a fresh default point in its place when it is null, so DataLoad always
        /// finds a point record to read.
        /// </summary>
        public DbPt LeadPt = new DbPt();

        /// <summary>
        /// Back-links to the beams this string is attached to. Each entry is either one beam or a
        /// multi-section group (ifMultSec). For support strings, RelePl tells whether the beam's
        /// start slot (true) or end slot (false) points back here. EleBeDel branches on the count,
        /// and other strings may append or remove entries when beams change hands.
        /// </summary>
        public List<ExtReleEle> ReleBeams = new List<ExtReleEle>();//关联构件

        /// <summary>
        /// Gives a fresh identifier and both flags off; no text or control point is added here, and
        /// EleMove indexes ConPts[0] and Texts[0], so both must be filled before a move.
        /// </summary>
        public TopReinStr_B()
        {
            UniqueId = Guid.NewGuid().ToString();

            this.ifT = false;
            this.showLead = false;
        }

        /// <summary>
        /// 构造函数，传入字符，位置点，角度信息，生成一个配筋标注
        /// </summary>
        /// <param name="textStr"></param>
        /// <param name="pt"></param>
        /// <param name="ang"></param>
        /// <param name="viewSc"></param>
        /// <param name="cIndex"></param>
        public TopReinStr_B(string textStr, DbPt pt, double ang, int viewSc, bool ifTc = false,int cIndex=0)
        {
            // Every instance, including the copies built by the BackDbEle methods, gets its own
            // new GUID, so a copy never shares an identity with its source.
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(pt);//获取第一个点，即基准点
            this.Ang = ang;
            this.ViewSc = viewSc;
            this.ColorIndex = cIndex;
            // The raw integer scale is cast to ViewScaleType to look up the scale index that
            // Activate later hands to CalOutRec to size the text rectangle.
            this.TextScaleIndex = GFunc.GetViewScaleIndex((ViewScaleType)viewSc);

            this.ifT = ifTc;
            showLead = false;
            // A null or empty string leaves Texts empty; Activate then skips the whole text block
            // and leaves the bounding centre unset.
            if (textStr != null && textStr != "")
            {
                DbText text = new DbText();//创建DText类标注
                text.TextStr = textStr;
                Texts.Add(text);
            }
        }

        /// <summary>
        /// Writes the type name, version 0, the shared base data, ColorIndex, ifT, showLead,
        /// LeadPt, the relation count and each relation, in that order. DataLoad reads the same
        /// fields in the same order after the type name, so a field added here must be added there
        /// at the same position, and a new layout needs a new version number to branch on.
        /// </summary>
        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The type name is the only field written here that DataLoad does not read back
            // itself.
            binaryWriter.Write(this.GetType().ToString());//1
            //versionFlag
            binaryWriter.Write(0);
            //DbTextPt
            this.PubSave(binaryWriter);
            //ColorIndex
            binaryWriter.Write(ColorIndex);
            //ifT
            binaryWriter.Write(ifT);
            //showLead
            binaryWriter.Write(showLead);
            //LeadPt
            if (LeadPt != null) LeadPt.DataSave(binaryWriter);
            else new DbPt().DataSave(binaryWriter);

            //ReleBeams
            binaryWriter.Write(ReleBeams.Count);
            // Relations are written in list order after their count, so DataLoad rebuilds exactly
            // this many entries in the same order.
            foreach (var tier in ReleBeams)
            {
                tier.DataSave(binaryWriter);
            }
        }

        /// <summary>
        /// Reading starts at the version flag, not at the type name that DataSave writes first. For
        /// any flag other than 0 nothing more is read, and every field keeps its current value.
        /// </summary>
        public override void DataLoad(BinaryReader binaryReader)
        {
            int versionFlag = binaryReader.ReadInt32();
            if (versionFlag == 0)
            {
                // PubLoad has to run first because PubSave was the first block written after the
                // version flag; every later read depends on the reader sitting right after that
                // block.
                this.PubLoad(binaryReader);
                //ColorIndex
                ColorIndex = binaryReader.ReadInt32();
                //ifT
                ifT = binaryReader.ReadBoolean();
                //showLead
                showLead = binaryReader.ReadBoolean();
                //LeadPt
                LeadPt = new DbPt(binaryReader);
                //ReleBeams
                int count = binaryReader.ReadInt32();
                // Entries are appended to whatever ReleBeams already holds, each built by the
                // ExtReleEle constructor that reads from the stream.
                for (int i = 0; i < count; i++)
                {
                    this.ReleBeams.Add(new ExtReleEle(binaryReader));
                }
            }
        }

        /// <summary>
        /// Rebuilds the display geometry from current state. It clears the drawn circles and lines,
        /// keeping the texts, then restyles the first text at the control point, measures it, adds
        /// the lead if asked, and sets EleArea to a circle around the control point large enough
        /// for the text and lead. EleMove and both property setters end here, so any state they
        /// change only shows once this has run.
        /// </summary>
        public override void Activate()
        {
            //清理
            Circles.Clear();
            // Circles and Lines are cleared on each call so that repeated activations do not stack
            // copies of the lead; Texts is kept because it holds the string itself.
            Lines.Clear();

            // Both stay null and 0 when there is no usable text, and EleArea is then built from a
            // null centre with radius 0.
            DbPt textInscrib = null;
            int textR = 0;
            // Only Texts[0] is styled and measured; further texts are left untouched. The block is
            // skipped when the string equals the "xxxx" literal or a single space, so that text is
            // neither repositioned nor measured.
            if (Texts.Count > 0)
            {
                //标注第一个文字
                if (Texts[0].TextStr != "xxxx"&& Texts[0].TextStr != " ")
                {
                    // Both branches set the same position, angle, alignments and colour; the only
                    // difference is TypeIndex, 0 for support strings and 1 for through strings.
                    if (!ifT)
                    {
                        Texts[0].Pt = ConPts[0];
                        Texts[0].Ang = this.Ang;
                        Texts[0].TypeIndex = 0;
                        Texts[0].HorAlign = 0;
                        Texts[0].VerAlign = 2;
                        Texts[0].ColorIndex = this.ColorIndex;
                    }
                    else
                    {
                        Texts[0].Pt = ConPts[0];
                        Texts[0].Ang = this.Ang;
                        Texts[0].TypeIndex = 1;
                        Texts[0].HorAlign = 0;
                        Texts[0].VerAlign = 2;
                        Texts[0].ColorIndex = this.ColorIndex;
                    }
              
                    // CalOutRec fills TextRec from the font and scale index. The lead below and
                    // EleMove both read the rectangle edges, so this has to run before either uses
                    // them.
                    Texts[0].CalOutRec(graphics_font, TextScaleIndex);

                    // The bounding circle is centred on the control point, not on the text
                    // rectangle.
                    textInscrib = ConPts[0];
                    // The radius is the full top-edge length cast to int, which truncates toward
                    // zero; for example, an edge of 1250.7 gives 1250.
                    textR = (int)Texts[0].TextRec.Line_U.GetLong();
                }
            }
            //是否建立引线
            if (showLead)
            {
                // The lead is added only when showLead is set and LeadPt exists. It reads
                // Texts[0].TextRec, so it depends on the text having been measured in this call or
                // an earlier one.
                if (LeadPt != null)
                {
                    // Marks the lead end with a circle of radius 100; 36 and true are passed on to
                    // DbCircle as given.
                    Circles.Add(new DbCircle(LeadPt, 100, 36, true));
                    // The lead runs from LeadPt to the midpoint of the text rectangle's bottom
                    // edge, the side given by Line_D.
                    Lines.Add(new DbLine(LeadPt, Texts[0].TextRec.Line_D.ptMid, 6));
                    // The radius grows to reach LeadPt: a text radius of 1250 with LeadPt 3000
                    // away from the control point gives 3000, while a LeadPt 800 away leaves 1250.
                    textR = Math.Max(textR, (int)(GMath.Distance(textInscrib, LeadPt)));
                }
            }

            //文字标注包围圆
            EleArea = new DbEleArea(textInscrib, textR);
        }

      

        /// <summary>
        /// Undoes this string's links when it is deleted. Each beam it touches is added to a new
        /// GTempTrans, and that beam's relation slot in the active view is replaced with an empty
        /// ExtReleEle. A support string with exactly one relation also hands its beam to the string
        /// on the linked neighbouring beam, if there is one; with two relations both sides are only
        /// cleared, and any other count changes nothing.
        /// </summary>
        public override void EleBeDel()
        {
            // A new transaction list is created on each call, so it collects just the beams
            // changed by this deletion; each beam is added before its slot is changed.
            GTempTrans = new QuavomexTrans();
            if (!ifT)
            {
                // With one relation, the beam's end is cleared first. Then, if the beam has an
                // active link at that same end, the beam is attached to the string held by the
                // linked beam.
                if (ReleBeams.Count == 1)
                {
                    // Single-beam relation: one beam is cleared; a relation whose element is not a
                    // beam ends the method with nothing changed.
                    if (!ReleBeams[0].ifMultSec)
                    {
                        QuavomexBeam beam = ReleBeams[0].ReleEle as QuavomexBeam;
                        if (beam == null) return;
                        GTempTrans.Add(beam);
                        // RelePl chooses the slot: true clears the start slot, false clears the
                        // end slot.
                        if (ReleBeams[0].RelePl)
                        {
                            // Relation slots are kept per view, keyed by the active 2D view's id,
                            // so only this view's links are cleared.
                            beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle();
                        }
                        else
                        {
                            beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle();
                        }

                        // The link read is the one at the same end as the slot just cleared, that
                        // is, the beam joined across that joint.
                        ExtReleEle tierRele = null;
                        if (ReleBeams[0].RelePl)
                        {
                            tierRele = beam.StLinkBeam;
                        }
                        else
                        {
                            tierRele = beam.EndLinkBeam;
                        }
                        // An inactive link ends the work with the slot cleared and no new owner
                        // for that beam end.
                        if (tierRele.ifActiv)
                        {
                            QuavomexBeam tierBeam = null;
                            // For a multi-section link, only its first member is consulted to find
                            // the neighbouring string.
                            if (!tierRele.ifMultSec)
                            {
                                tierBeam = tierRele.ReleEle as QuavomexBeam;
                            }
                            else
                            {
                                tierBeam = tierRele.ReleEles[0] as QuavomexBeam;
                            }
                            if (tierBeam == null) return;
                            GTempTrans.Add(tierBeam);
                            // The neighbouring string is the one referenced by the linked beam's
                            // top relation on the end that faces this joint (the link's RelePl).
                            // If that relation holds no TopReinStr_B, the method returns with the
                            // slot already cleared.
                            TopReinStr_B text = tierBeam.GetTopReleEle(tierRele.RelePl, EbDb.ActivView2D.GView.UniqueId).ReleEle as TopReinStr_B;
                            if (text == null) return;

                            // The same relation object is appended, so the neighbour now lists
                            // this beam with the same start/end flag. The beam's top relation for
                            // that end is then set to the neighbour's, which completes the
                            // hand-over in both directions.
                            text.ReleBeams.Add(ReleBeams[0]);
                            beam.SetTopReleEle(ReleBeams[0].RelePl, tierBeam.GetTopReleEle(tierRele.RelePl, EbDb.ActivView2D.GView.UniqueId), EbDb.ActivView2D.GView.UniqueId);
                        }
                    }
                    else
                    {
                        // Group relation: every member that is a beam has the same end slot
                        // cleared, and non-beam members are skipped.
                        foreach (var item in ReleBeams[0].ReleEles)
                        {
                            QuavomexBeam beam = item as QuavomexBeam;
                            if (beam == null) continue;

                            GTempTrans.Add(beam);
                            if (ReleBeams[0].RelePl)
                            {
                                beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle();
                            }
                            else
                            {
                                beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle();
                            }
                        }

                        // The group is treated as one unit at the joint, so only one link is
                        // followed for the whole group.
                        ExtReleEle tierRele = null;
                        if (ReleBeams[0].RelePl)
                        {
                            // The link is taken from the first group member only.
                            tierRele = (ReleBeams[0].ReleEles[0] as QuavomexBeam).StLinkBeam;
                        }
                        else
                        {
                            tierRele = (ReleBeams[0].ReleEles[0] as QuavomexBeam).EndLinkBeam;
                        }
                        // Same hand-over as for a single beam: inactive links stop here, and a
                        // missing neighbour string returns after the slots are cleared.
                        if (tierRele.ifActiv)
                        {
                            QuavomexBeam tierBeam = null;
                            if (!tierRele.ifMultSec)
                            {
                                tierBeam = tierRele.ReleEle as QuavomexBeam;
                            }
                            else
                            {
                                tierBeam = tierRele.ReleEles[0] as QuavomexBeam;
                            }
                            if (tierBeam == null) return;
                            GTempTrans.Add(tierBeam);
                            TopReinStr_B text = tierBeam.GetTopReleEle(tierRele.RelePl, EbDb.ActivView2D.GView.UniqueId).ReleEle as TopReinStr_B;
                            if (text == null) return;

                            text.ReleBeams.Add(ReleBeams[0]);
                            // After the group relation is appended to the neighbour, every
                            // member's top relation for that end is pointed at the neighbour's
                            // relation.
                            foreach (var item in ReleBeams[0].ReleEles)
                            {
                                QuavomexBeam beam = item as QuavomexBeam;
                                beam.SetTopReleEle(ReleBeams[0].RelePl, tierBeam.GetTopReleEle(tierRele.RelePl, EbDb.ActivView2D.GView.UniqueId), EbDb.ActivView2D.GView.UniqueId);
                            }
                        }
                    }
                }
                else if (ReleBeams.Count == 2)
                {
                    // Two relations: each is cleared on its own slot and no hand-over is tried. A
                    // single-beam entry that is not a beam returns at once and leaves later
                    // entries untouched; in a group, non-beam members are just skipped.
                    foreach (var tier in ReleBeams)
                    {
                        // Null single-beam elements are passed over without clearing anything for
                        // that entry.
                        if (!tier.ifMultSec)
                        {
                            if (tier.ReleEle != null)
                            {
                                QuavomexBeam beam = tier.ReleEle as QuavomexBeam;
                                if (beam == null) return;
                                GTempTrans.Add(beam);
                                if (tier.RelePl)
                                {
                                    beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle();
                                }
                                else
                                {
                                    beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle();
                                }
                            }
                        }
                        else
                        {
                            foreach (var item in tier.ReleEles)
                            {
                                if (item != null)
                                {
                                    QuavomexBeam beam = item as QuavomexBeam;
                                    if (beam == null) continue;
                                    GTempTrans.Add(beam);
                                    if (tier.RelePl)
                                    {
                                        beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle();
                                    }
                                    else
                                    {
                                        beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Through strings clear the middle slot of each related beam; RelePl is not read.
                // A single-beam entry that is not a beam ends the method early and leaves later
                // entries as they are.
                foreach (var tier in ReleBeams)
                {
                    if (!tier.ifMultSec)
                    {
                        QuavomexBeam beam = tier.ReleEle as QuavomexBeam;
                        if (beam == null) return;
                        GTempTrans.Add(beam);
                        beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).MidReleRein = new ExtReleEle();
                    }
                    else
                    {
                        // The loop bound comes from ReleUids while beams are read from ReleEles at
                        // the same index, so both lists must have matching counts.
                        for (int i = 0; i < tier.ReleUids.Count; i++)
                        {
                            QuavomexBeam beam = tier.ReleEles[i] as QuavomexBeam;
                            if (beam == null) continue;
                            GTempTrans.Add(beam);
                            beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).MidReleRein = new ExtReleEle();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A copied string starts unattached: relations are dropped, the lead point is reset, and
        /// colour 4 marks it until EleMove attaches it to a beam and sets ColorIndex to 0.
        /// </summary>
        public override void EleBeCopy()
        {
            // Clearing this list keeps the copy from claiming beams whose slots still point at the
            // source string.
            ReleBeams.Clear();

            LeadPt = new DbPt();
            ColorIndex = 4;
        }

        /// <summary>
        /// Moves the control point by (X, Y) and re-links the string. A support string that already
        /// has relations is handed to GFunc.GetBeamEnd; one with none searches the visible beams
        /// and attaches to the first that accepts it. A through string with relations decides
        /// whether it needs a lead; one with none looks for a free middle slot. Activate runs at
        /// the end in every case.
        /// </summary>
        public override void EleMove(double X, double Y)
        {
            // Only the control point moves now. TextRec still describes the old position until the
            // closing Activate, which is why the text centre below is shifted by the same offset.
            ConPts[0].MoveSelf(X, Y);
            // ifT false takes the support-string path, which works with start and end slots; the
            // else branch handles through strings and middle slots.
            if (!ifT)//支座
            {
                // An attached support string does not search again: the work is done in
                // GFunc.GetBeamEnd, which is passed this string and the shared StanAng.
                if (ReleBeams.Count > 0)
                {
                    GFunc.GetBeamEnd(this, StanAng);
                }
                else
                {
                    //判断所在的梁
                    double maxLenth = 500;
                    // Both thresholds scale with the view scale: at ViewSc 100 they stay 500 and
                    // 300, and at ViewSc 200 they become 1000 and 600.
                    double maxDis = 300;

                    maxLenth *= ViewSc / 100;
                    maxDis *= ViewSc / 100;

                    // Beams are tried in EleVisibles order, and the loop stops at the first beam
                    // that accepts the string, so when candidates overlap the earlier visible beam
                    // wins.
                    foreach (var ele in EbDb.ActivView2D.EleVisibles)
                    {
                        if (ele is QuavomexBeam)
                        {
                            // ifok is reset for each beam and set only when a slot is actually
                            // claimed.
                            bool ifok = false;
                            QuavomexBeam beam = ele as QuavomexBeam;
                            // Beams whose two shared strings both equal the "xxxx" literal take
                            // the plain start/end test. Beams where exactly one equals it take the
                            // focus-based test further down, and beams where neither does are not
                            // considered.
                            if (beam.shareStr5_2 == "xxxx" && beam.shareStr6_2 == "xxxx")
                            {
                                // The text centre is the average of the top-edge and bottom-edge
                                // midpoints. For example, midpoints (1000, 500) and (1000, 300)
                                // give (1000, 400), and a move of (200, 0) puts it at (1200, 400).
                                DbPt tierPt = new DbPt((Texts[0].TextRec.Line_U.ptMid.X + Texts[0].TextRec.Line_D.ptMid.X) / 2, (Texts[0].TextRec.Line_U.ptMid.Y + Texts[0].TextRec.Line_D.ptMid.Y) / 2);
                                tierPt.MoveSelf(X, Y);
                                // Half the text length is added to maxLenth, so longer text may
                                // sit further from the beam end: a 2000-long text at ViewSc 100
                                // allows 1000 + 500 = 1500.
                                double textLength = (Texts[0].TextRec.Line_U.GetLong()) / 2;
                                //取得梁边线
                                DbLine stLine = null;
                                DbLine endLine = null;
                                // stLine and endLine are the two side lines chosen by
                                // GetBeamStrLine for StanAng; only stLine is used for placement,
                                // endLine only for the nearer-side test.
                                GFunc.GetBeamStrLine(beam, StanAng, out stLine, out endLine);
                                // The start side line is split at its midpoint so the foot point
                                // can be told apart as lying toward the start or toward the end.
                                DbLine stLeftHalfL = new DbLine(stLine.ptSt, stLine.ptMid, 9);
                                DbLine stRightHalfL = new DbLine(stLine.ptMid, stLine.ptEnd, 9);
                                //取得与梁两边的距离
                                double dis1 = GMath.Distance(stLine, tierPt);
                                double dis2 = GMath.Distance(endLine, tierPt);
                                //如果小于某一值则认为属于该梁，数字按比例调整
                                if (dis1 < dis2 && dis1 < maxDis)
                                {
                                    //判断端部是否是左右满足范围
                                    DbPt tPt = GMath.FootPt(stLine, tierPt);
                                    // A foot point on the first half selects the start slot and
                                    // one on the second half selects the end slot; a foot point
                                    // off the line matches neither, and the beam is skipped.
                                    if (GMath.IfOn(stLeftHalfL, tPt, 0.01))
                                    {
                                        // Measured from the start point of the side line: at
                                        // ViewSc 100 with a 2000-long text, a foot point 1400 away
                                        // qualifies and one 1600 away does not.
                                        if (GMath.Distance(tPt, stLine.ptSt) < textLength + maxLenth)
                                        {
                                            // An occupied start slot is taken over only when its
                                            // current owner holds more than one relation and its
                                            // own control point projects outside this beam's side
                                            // line. Otherwise the beam keeps its owner and the
                                            // search moves on.
                                            if (beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ifActiv)
                                            {
                                                TopReinStr_B text = beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ReleEle as TopReinStr_B;
                                                if (text.ReleBeams.Count>1)
                                                {
                                                    // The owner's control point is projected onto this
                                                    // beam's side line; the 0.01 tolerance makes the
                                                    // on-line test almost exact.
                                                    DbPt tPtt = GMath.FootPt(stLine, text.ConPts[0]);
                                                    if (!GMath.IfOn(stLine, tPtt, 0.01))
                                                    {
                                                        // Take-over: the slot points here, the beam is
                                                        // recorded as a start relation, and the first
                                                        // single-beam entry for this beam is removed from
                                                        // the previous owner's list; the owner keeps its
                                                        // other relations.
                                                        beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);

                                                        ReleBeams.Add(new ExtReleEle(beam, true));

                                                        for (int j = 0; j < text.ReleBeams.Count; j++)
                                                        {
                                                            if (!text.ReleBeams[j].ifMultSec)
                                                            {
                                                                if (text.ReleBeams[j].ReleUid == beam.UniqueId)
                                                                {
                                                                    text.ReleBeams.RemoveAt(j);
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        // Attaching sets the colour back to 0 and sets ifok,
                                                        // so the beam search stops after this beam.
                                                        ColorIndex = 0;
                                                        ifok = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Free start slot: it is claimed and the beam
                                                // recorded as a start relation, then the string
                                                // tries to extend across the joint to the beam
                                                // linked at this start.
                                                beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                ReleBeams.Add(new ExtReleEle(beam, true));

                                                // The linked beam's slot is chosen by the link's
                                                // RelePl (start when true, end when false) and
                                                // claimed only if it is free, so an end already
                                                // owned by another string is never overwritten here;
                                                // the recorded flag follows the same choice.
                                                ExtReleEle tier = beam.StLinkBeam;
                                                if (tier.ifActiv)
                                                {
                                                    if (!tier.ifMultSec)
                                                    {
                                                        QuavomexBeam linkBeam = tier.ReleEle as QuavomexBeam;
                                                        if (tier.RelePl)
                                                        {
                                                            if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ifActiv)
                                                            {
                                                                linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                                ReleBeams.Add(new ExtReleEle(linkBeam, true));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ifActiv)
                                                            {
                                                                linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                                ReleBeams.Add(new ExtReleEle(linkBeam, false));
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // For a linked group, every free member slot is
                                                        // claimed, and one group relation is added if at
                                                        // least one was. semSeverity then equals the link's
                                                        // RelePl, because all members go through the same
                                                        // branch.
                                                        bool ifTureSet = false;
                                                        bool semSeverity = false;
                                                        foreach (var item in tier.ReleEles)
                                                        {
                                                            QuavomexBeam linkBeam = item as QuavomexBeam;
                                                            if (tier.RelePl)
                                                            {
                                                                if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ifActiv)
                                                                {
                                                                    linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                                    ifTureSet = true;
                                                                    semSeverity = true;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ifActiv)
                                                                {
                                                                    linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                                    ifTureSet = true;
                                                                    semSeverity = false;
                                                                }
                                                            }
                                                        }
                                                        if (ifTureSet)
                                                        {
                                                            ReleBeams.Add(new ExtReleEle(tier.ReleEles, semSeverity));
                                                        }
                                                    }
                                                }
                                                ColorIndex = 0;
                                                ifok = true;
                                            }
                                        }
                                    }
                                    else if (GMath.IfOn(stRightHalfL, tPt, 0.01))
                                    {
                                        // Mirror of the start logic for the end half: the distance
                                        // is measured from the side line's end point, and the end
                                        // slot and EndLinkBeam are used, with relations recorded
                                        // under the false flag.
                                        if (GMath.Distance(tPt, stLine.ptEnd) < textLength + maxLenth)
                                        {
                                            if (beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ifActiv)
                                            {
                                                TopReinStr_B text = beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ReleEle as TopReinStr_B;
                                                if (text.ReleBeams.Count > 1)
                                                {
                                                    DbPt tPtt = GMath.FootPt(stLine, text.ConPts[0]);
                                                    if (!GMath.IfOn(stLine, tPtt, 0.01))
                                                    {
                                                        beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);

                                                        ReleBeams.Add(new ExtReleEle(beam, false));

                                                        for (int j = 0; j < text.ReleBeams.Count; j++)
                                                        {
                                                            if (!text.ReleBeams[j].ifMultSec)
                                                            {
                                                                if (text.ReleBeams[j].ReleUid == beam.UniqueId)
                                                                {
                                                                    text.ReleBeams.RemoveAt(j);
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        ColorIndex = 0;
                                                        ifok = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                ReleBeams.Add(new ExtReleEle(beam, false));

                                                // The extension across the joint matches the start
                                                // case but follows EndLinkBeam.
                                                ExtReleEle tier = beam.EndLinkBeam;
                                                if (tier.ifActiv)
                                                {
                                                    if (!tier.ifMultSec)
                                                    {
                                                        QuavomexBeam linkBeam = tier.ReleEle as QuavomexBeam;
                                                        if (tier.RelePl)
                                                        {
                                                            if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ifActiv)
                                                            {
                                                                linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                                ReleBeams.Add(new ExtReleEle(linkBeam, true));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ifActiv)
                                                            {
                                                                linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                                ReleBeams.Add(new ExtReleEle(linkBeam, false));
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        bool ifTureSet = false;
                                                        bool semSeverity = false;
                                                        foreach (var item in tier.ReleEles)
                                                        {
                                                            QuavomexBeam linkBeam = item as QuavomexBeam;
                                                            if (tier.RelePl)
                                                            {
                                                                if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ifActiv)
                                                                {
                                                                    linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                                    ifTureSet = true;
                                                                    semSeverity = true;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ifActiv)
                                                                {
                                                                    linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                                    ifTureSet = true;
                                                                    semSeverity = false;
                                                                }
                                                            }
                                                        }
                                                        if (ifTureSet)
                                                        {
                                                            ReleBeams.Add(new ExtReleEle(tier.ReleEles, semSeverity));
                                                        }
                                                    }
                                                }
                                                ColorIndex = 0;
                                                ifok = true;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (beam.shareStr5_2 == "xxxx" || beam.shareStr6_2 == "xxxx")//洞口相关之梁
                            {
                                // Opening-related beams are considered only when their focus slot
                                // holds a string. That FocusReinStr_B's relations show which
                                // multi-section group the beam belongs to and whether it is the
                                // group's first or last member.
                                if (beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).FocusReleRein.ifActiv)
                                {
                                    FocusReinStr_B fText = beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).FocusReleRein.ReleEle as FocusReinStr_B;
                                    ExtReleEle tRele = null;
                                    bool ifSt=false;
                                    // Only multi-section relations are searched, and only their
                                    // first and last ids. A beam in the middle of a group, or in
                                    // no group, gives no tRele and is skipped.
                                    foreach (var item in fText.ReleBeams)
                                    {
                                        if (item.ifMultSec)
                                        {
                                            // ifSt is true when the beam is the group's first id
                                            // and false when it is the last; the first relation
                                            // that matches wins.
                                            if (beam.UniqueId == item.ReleUids.First())
                                            {
                                                tRele = item;
                                                ifSt = true;
                                                break;
                                            }
                                            else if (beam.UniqueId == item.ReleUids.Last())
                                            {
                                                tRele = item;
                                                ifSt = false;
                                                break;
                                            }
                                        }
                                    }
                                    //满足相关则进行判别
                                    if (tRele != null)
                                    {
                                        DbPt tierPt = new DbPt((Texts[0].TextRec.Line_U.ptMid.X + Texts[0].TextRec.Line_D.ptMid.X) / 2, (Texts[0].TextRec.Line_U.ptMid.Y + Texts[0].TextRec.Line_D.ptMid.Y) / 2);
                                        tierPt.MoveSelf(X, Y);
                                        double textLength = (Texts[0].TextRec.Line_U.GetLong()) / 2;
                                        //取得梁边线
                                        DbLine stLine = null;
                                        DbLine endLine = null;
                                        GFunc.GetBeamStrLine(beam, StanAng, out stLine, out endLine);
                                        double dis1 = GMath.Distance(stLine, tierPt);
                                        double dis2 = GMath.Distance(endLine, tierPt);
                                        // Unlike plain beams, the side line is not split into
                                        // halves: the foot point only has to lie on the whole side
                                        // line, and the end to measure from comes from the shared
                                        // strings.
                                        if (dis1 < dis2 && dis1 < maxDis)
                                        {
                                            DbPt tPt = GMath.FootPt(stLine, tierPt);
                                            if (GMath.IfOn(stLine, tPt, 0.01))
                                            {
                                                DbPt pt = null;
                                                // When shareStr5_2 equals the literal, distance is
                                                // measured from the side line's start; otherwise it
                                                // is measured from its end.
                                                if(beam.shareStr5_2 == "xxxx")
                                                {
                                                    pt = stLine.ptSt;
                                                }
                                                else
                                                {
                                                    pt = stLine.ptEnd;
                                                }
                                                //起始端
                                                if (ifSt)
                                                {
                                                    // Same length rule as for plain beams: the foot
                                                    // point must lie within half the text length plus
                                                    // maxLenth of the chosen end point.
                                                    if (GMath.Distance(tPt, pt) < textLength + maxLenth)
                                                    {
                                                        // Same take-over rule as for plain beams, except
                                                        // that the slot is set on every member of the group
                                                        // and one group relation is added.
                                                        if (beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ifActiv)
                                                        {
                                                            TopReinStr_B text = beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ReleEle as TopReinStr_B;
                                                            if (text.ReleBeams.Count>1)
                                                            {
                                                                DbPt tPtt = GMath.FootPt(stLine, text.ConPts[0]);
                                                                if (!GMath.IfOn(stLine, tPtt, 0.01))
                                                                {
                                                                    foreach (var item in tRele.ReleEles)
                                                                    {
                                                                        QuavomexBeam tBeam = item as QuavomexBeam;
                                                                        tBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                                    }

                                                                    ReleBeams.Add(new ExtReleEle(tRele.ReleEles, true));

                                                                    // Removal from the previous owner scans its
                                                                    // multi-section entries for any that contain this
                                                                    // beam's id, removes the first one found, then
                                                                    // stops.
                                                                    for (int j = 0; j < text.ReleBeams.Count; j++)
                                                                    {
                                                                        bool ifBreak = false;
                                                                        if (text.ReleBeams[j].ifMultSec)
                                                                        {
                                                                            foreach (var item in text.ReleBeams[j].ReleUids)
                                                                            {
                                                                                if (item == beam.UniqueId)
                                                                                {
                                                                                    text.ReleBeams.RemoveAt(j);
                                                                                    ifBreak = true;
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                        if (ifBreak) break;
                                                                    }

                                                                    ColorIndex = 0;
                                                                    ifok = true;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Free slot: every group member's start slot points
                                                            // here and one group relation is recorded. The joint
                                                            // extension then runs from this beam's StLinkBeam,
                                                            // just as for plain beams.
                                                            foreach (var item in tRele.ReleEles)
                                                            {
                                                                QuavomexBeam tBeam = item as QuavomexBeam;
                                                                tBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                            }
                                                            ReleBeams.Add(new ExtReleEle(tRele.ReleEles, true));

                                                            ExtReleEle tier = beam.StLinkBeam;
                                                            if (tier.ifActiv)
                                                            {
                                                                if (!tier.ifMultSec)
                                                                {
                                                                    QuavomexBeam linkBeam = tier.ReleEle as QuavomexBeam;
                                                                    if (tier.RelePl)
                                                                    {
                                                                        if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ifActiv)
                                                                        {
                                                                            linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                                            ReleBeams.Add(new ExtReleEle(linkBeam, true));
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ifActiv)
                                                                        {
                                                                            linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                                            ReleBeams.Add(new ExtReleEle(linkBeam, false));
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    bool ifTureSet = false;
                                                                    bool semSeverity = false;
                                                                    foreach (var item in tier.ReleEles)
                                                                    {
                                                                        QuavomexBeam linkBeam = item as QuavomexBeam;
                                                                        if (tier.RelePl)
                                                                        {
                                                                            if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ifActiv)
                                                                            {
                                                                                linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                                                ifTureSet = true;
                                                                                semSeverity = true;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ifActiv)
                                                                            {
                                                                                linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                                                ifTureSet = true;
                                                                                semSeverity = false;
                                                                            }
                                                                        }
                                                                    }
                                                                    if (ifTureSet)
                                                                    {
                                                                        ReleBeams.Add(new ExtReleEle(tier.ReleEles, semSeverity));
                                                                    }
                                                                }
                                                            }
                                                            ColorIndex = 0;
                                                            ifok = true;
                                                        }
                                                    }
                                                }
                                                else//  !st
                                                {
                                                    // Last-member case: same as the first-member case,
                                                    // but with the end slots, EndLinkBeam and the false
                                                    // flag on the recorded group.
                                                    if (GMath.Distance(tPt, pt) < textLength + maxLenth)
                                                    {
                                                        if (beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ifActiv)
                                                        {
                                                            TopReinStr_B text = beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ReleEle as TopReinStr_B;
                                                            if (text.ReleBeams.Count > 1)
                                                            {
                                                                DbPt tPtt = GMath.FootPt(stLine, text.ConPts[0]);
                                                                if (!GMath.IfOn(stLine, tPtt, 0.01))
                                                                {
                                                                    foreach (var item in tRele.ReleEles)
                                                                    {
                                                                        QuavomexBeam tBeam = item as QuavomexBeam;
                                                                        tBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                                    }

                                                                    ReleBeams.Add(new ExtReleEle(tRele.ReleEles, false));

                                                                    for (int j = 0; j < text.ReleBeams.Count; j++)
                                                                    {
                                                                        bool ifBreak = false;
                                                                        if (text.ReleBeams[j].ifMultSec)
                                                                        {
                                                                            foreach (var item in text.ReleBeams[j].ReleUids)
                                                                            {
                                                                                if (item == beam.UniqueId)
                                                                                {
                                                                                    text.ReleBeams.RemoveAt(j);
                                                                                    ifBreak = true;
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                        if (ifBreak) break;
                                                                    }

                                                                    ColorIndex = 0;
                                                                    ifok = true;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            foreach (var item in tRele.ReleEles)
                                                            {
                                                                QuavomexBeam tBeam = item as QuavomexBeam;
                                                                tBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                            }
                                                            ReleBeams.Add(new ExtReleEle(tRele.ReleEles, false));

                                                            ExtReleEle tier = beam.EndLinkBeam;
                                                            if (tier.ifActiv)
                                                            {
                                                                if (!tier.ifMultSec)
                                                                {
                                                                    QuavomexBeam linkBeam = tier.ReleEle as QuavomexBeam;
                                                                    if (tier.RelePl)
                                                                    {
                                                                        if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ifActiv)
                                                                        {
                                                                            linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                                            ReleBeams.Add(new ExtReleEle(linkBeam, true));
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ifActiv)
                                                                        {
                                                                            linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                                            ReleBeams.Add(new ExtReleEle(linkBeam, false));
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    bool ifTureSet = false;
                                                                    bool semSeverity = false;
                                                                    foreach (var item in tier.ReleEles)
                                                                    {
                                                                        QuavomexBeam linkBeam = item as QuavomexBeam;
                                                                        if (tier.RelePl)
                                                                        {
                                                                            if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein.ifActiv)
                                                                            {
                                                                                linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).StReleRein = new ExtReleEle(this, true);
                                                                                ifTureSet = true;
                                                                                semSeverity = true;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if (!linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein.ifActiv)
                                                                            {
                                                                                linkBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).EndReleRein = new ExtReleEle(this, true);
                                                                                ifTureSet = true;
                                                                                semSeverity = false;
                                                                            }
                                                                        }
                                                                    }
                                                                    if (ifTureSet)
                                                                    {
                                                                        ReleBeams.Add(new ExtReleEle(tier.ReleEles, semSeverity));
                                                                    }
                                                                }
                                                            }
                                                            ColorIndex = 0;
                                                            ifok = true;
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }

                                }
                            }

                            // ifok is set only when a slot was claimed, so a beam that was
                            // inspected but refused lets the search continue to the next visible
                            // beam.
                            if (ifok) break;
                        }
                    }
                }
            }
            else//跨中
            {
                // For a through string that has relations, no re-linking happens; the only
                // question is whether the text lies beside one of its beams or needs a lead back
                // to the beam middle.
                if (ReleBeams.Count > 0)
                {
                    List<DbLine> lines = new List<DbLine>();
                    int width = 0;
                    // A single relation gives one cut line; a group gives every member's cut line,
                    // and the width is taken from the first member.
                    if (!ReleBeams[0].ifMultSec)
                    {
                        lines.Add((ReleBeams[0].ReleEle as QuavomexBeam).cutLine);
                        width = (ReleBeams[0].ReleEle as QuavomexBeam).BeamType.B;
                    }
                    else
                    {
                        foreach (var item in ReleBeams[0].ReleEles)
                        {
                            lines.Add((item as QuavomexBeam).cutLine);
                        }
                        width = (ReleBeams[0].ReleEles[0] as QuavomexBeam).BeamType.B;
                    }
                    //判断是否靠近边线
                    bool ifOk = false;
                    // The first cut line that is close enough ends the test.
                    foreach (var line in lines)
                    {
                        DbPt retPt = null;
                        double retDis = 0;
                        // Straight lines accept foot points within a tolerance of 5 of the
                        // segment.
                        if (!line.ifArc)
                        {
                            retPt = GMath.FootPt(line, ConPts[0]);
                            retDis = GMath.Distance(line, ConPts[0]);
                            if (!GMath.IfOn(line, retPt, 5))
                            {
                                retPt = null;
                            }
                        }
                        else
                        {
                            // Arcs use the arc foot point and on-arc test with the same tolerance
                            // of 5; a null arc foot point counts as no match.
                            retPt = GMath.ArcFootPt(line, ConPts[0]);
                            retDis = GMath.DistanceArc(line, ConPts[0]);
                            if (retPt != null && !GMath.IfOnArc(line, retPt, 5))
                            {
                                retPt = null;
                            }
                        }

                        // The text must lie within 500 plus half the beam width of the cut line,
                        // not scaled by ViewSc. Width 300 gives 650, and width 301 also gives 650,
                        // because width is an int and the halving truncates.
                        if (retPt != null && retDis < 500 + width / 2)//满足边线条件
                        {
                            ifOk = true;
                            showLead = false;
                            double retDir = 0;
                            if (!line.ifArc)
                            {
                                retDir = GMath.LineAng(line.ptSt, line.ptEnd) * 180 / Math.PI;
                            }
                            else
                            {
                                DbLine tLine = GMath.GetArcLine(line, retPt);
                                if (tLine != null)
                                {
                                    retDir = GMath.LineAng(tLine.ptSt, tLine.ptEnd) * 180 / Math.PI;
                                }
                            }


                            if (retDir >= 0 && retDir <= StanAng)
                            {
                                retDir = -retDir;
                            }
                            else
                            {
                                retDir = 180 - retDir;
                            }
                            break;
                        }
                    }
                    //则该位置就是端点位置
                    if (!ifOk)
                    {
                        // Too far from every cut line: the lead is turned on and ends at the
                        // related beam's middle, which GetBeamMid works out with StanAng.
                        LeadPt = ReleBeams[0].GetBeamMid(StanAng, true);
                        showLead = true;
                    }
                }
                else
                {
                    //判断所在的梁
                    double maxDis = 300;

                    // Only the side distance is scaled here (300 at ViewSc 100, 600 at ViewSc
                    // 200); there is no end-distance check, since through strings use the middle
                    // slot rather than an end.
                    maxDis *= ViewSc / 100;

                    foreach (var ele in EbDb.ActivView2D.EleVisibles)
                    {
                        if (ele is QuavomexBeam)
                        {
                            bool ifok = false;
                            QuavomexBeam beam = ele as QuavomexBeam;
                            // Plain beams need the foot point on the whole start side line and a
                            // free middle slot; an occupied middle slot is never taken over.
                            if (beam.shareStr5_2 == "xxxx" && beam.shareStr6_2 == "xxxx")
                            {
                                DbPt tierPt = new DbPt((Texts[0].TextRec.Line_U.ptMid.X + Texts[0].TextRec.Line_D.ptMid.X) / 2, (Texts[0].TextRec.Line_U.ptMid.Y + Texts[0].TextRec.Line_D.ptMid.Y) / 2);
                                tierPt.MoveSelf(X, Y);
                                //取得梁边线
                                DbLine stLine = null;
                                DbLine endLine = null;
                                GFunc.GetBeamStrLine(beam, StanAng, out stLine, out endLine);
                                
                                //取得与梁两边的距离
                                double dis1 = GMath.Distance(stLine, tierPt);
                                double dis2 = GMath.Distance(endLine, tierPt);
                                //如果小于某一值则认为属于该梁，数字按比例调整
                                if (dis1 < dis2 && dis1 < maxDis)
                                {
                                    DbPt tPt = GMath.FootPt(stLine, tierPt);
                                    if (GMath.IfOn(stLine, tPt, 0.01))
                                    {
                                        // Claiming the middle slot records the beam with the true
                                        // flag and sets the colour to 0.
                                        if (!beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).MidReleRein.ifActiv)
                                        {
                                            beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).MidReleRein = new ExtReleEle(this, true);
                                            ReleBeams.Add(new ExtReleEle(beam, true));
                                            ColorIndex = 0;
                                            ifok = true;
                                        }
                                    }
                                }                           
                            }
                            else//洞口相关之梁
                            {
                                // Every other beam, meaning any beam whose two strings do not both
                                // equal the literal, is tried through its focus string. Here any
                                // multi-section relation containing the beam's id matches, not
                                // just the first or last member.
                                if (beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).FocusReleRein.ifActiv)
                                {
                                    FocusReinStr_B fText = beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).FocusReleRein.ReleEle as FocusReinStr_B;
                                    ExtReleEle tRele = null;
                                    foreach (var item in fText.ReleBeams)
                                    {
                                        if (item.ifMultSec)
                                        {
                                            foreach (var item1 in item.ReleUids)
                                            {
                                                if (item1 == beam.UniqueId)
                                                {
                                                    tRele = item;
                                                    break;
                                                }
                                            }
                                        }
                                        // The search stops at the first matching group across all
                                        // of the focus string's relations.
                                        if (tRele != null) break;
                                    }
                                    //满足相关则进行判别
                                    if (tRele != null)
                                    {
                                        DbPt tierPt = new DbPt((Texts[0].TextRec.Line_U.ptMid.X + Texts[0].TextRec.Line_D.ptMid.X) / 2, (Texts[0].TextRec.Line_U.ptMid.Y + Texts[0].TextRec.Line_D.ptMid.Y) / 2);
                                        tierPt.MoveSelf(X, Y);
                                        double textLength = (Texts[0].TextRec.Line_U.GetLong()) / 2;
                                        //取得梁边线
                                        DbLine stLine = null;
                                        DbLine endLine = null;
                                        GFunc.GetBeamStrLine(beam, StanAng, out stLine, out endLine);
                                      
                                        //取得与梁两边的距离
                                        double dis1 = GMath.Distance(stLine, tierPt);
                                        double dis2 = GMath.Distance(endLine, tierPt);
                                        if (dis1 < dis2 && dis1 < maxDis)
                                        {
                                            DbPt tPt = GMath.FootPt(stLine, tierPt);
                                            if (GMath.IfOn(stLine, tPt, 0.01))
                                            {
                                                // Only this beam's middle slot is checked, yet every
                                                // member of the group is then pointed here and one
                                                // group relation is recorded.
                                                if (!beam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).MidReleRein.ifActiv)
                                                {
                                                    foreach (var item in tRele.ReleEles)
                                                    {
                                                        QuavomexBeam tBeam = item as QuavomexBeam;
                                                        tBeam.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).MidReleRein = new ExtReleEle(this, true);
                                                    }

                                                    ReleBeams.Add(new ExtReleEle(tRele.ReleEles, true));

                                                    ColorIndex = 0;
                                                    ifok = true;
                                                }
                                            }
                                        }

                                    }
                                }
                            }

                            // Same early exit as in the support search: the first beam whose
                            // middle slot was claimed ends the scan.
                            if (ifok) break;
                        }
                    }
                }
            }
            // Runs on every path, placing the text at the moved control point and drawing or
            // dropping the lead according to the showLead and LeadPt values just set.
            this.Activate();    
        }



        /// <summary>
        /// Returns a new string built from this one for a stretch: the control point is moved only
        /// when its Status is 1. The result carries the text, angle, scale and ifT, but no
        /// relations, lead or colour index, so it starts at colour 0 and unattached.
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt tmpPt = null;
            if (this.ConPts[0].Status == 1)
            {
                tmpPt = this.ConPts[0].Move(X, Y);
            }
            else
            {
                // For any other Status, the existing control point object is passed to the new
                // string unmoved.
                tmpPt = this.ConPts[0];
            }
            TopReinStr_B newConline = new TopReinStr_B(Texts[0].TextStr, tmpPt, this.Ang, this.ViewSc,this.ifT);
            newConline.Activate();
            return newConline;
        }
        /// <summary>
        /// Rotates the point about pt by ang and lowers the text angle by ang converted from
        /// radians to degrees: a quarter turn of π/2 on a string at 30 gives -60.
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt tmpPt = this.ConPts[0].Rotate(pt, ang);
            TopReinStr_B newConline = new TopReinStr_B(Texts[0].TextStr, tmpPt, this.Ang - ang * 180 / Math.PI, this.ViewSc, this.ifT);
            newConline.Activate();
            return newConline;
        }
        /// <summary>
        /// Only the control point is mirrored; the text angle is carried over unchanged, and, like
        /// the other copies, the result has no relations or lead.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt tmpPt = (this.ConPts[0]).Mirror(line);

            //create new CD entity
            TopReinStr_B newCon = new TopReinStr_B(Texts[0].TextStr, tmpPt, this.Ang, this.ViewSc, this.ifT);
            newCon.Activate();
            return newCon;
        }


        /// <summary>
        /// Builds the two tip lines: str1 names the kind of string from ifT, and str2 shows the
        /// longitudinal bar area parsed from the first text, to two decimals.
        /// </summary>
        public override void EleTips(out string str1, out string str2)
        {
            string strTier = null;
            BeamSingleText4 beamSingleText = new BeamSingleText4(this.Texts[0].TextStr);
            // Any ifOk value other than 1 is treated as a parse failure, and the failure message
            // replaces the area.
            if (beamSingleText.ifOk == 1)
            {
                strTier = "纵筋面积：" + beamSingleText.Area.ToString("f2") + " mm²";
            }
            else
            {
                strTier = "字符解析失败!";
            }

            if (ifT)
            {
                str1 = "梁通长筋字符";
                str2 = strTier;
            }
            else
            {
                str1 = "梁支座负筋字符";
                str2 = strTier;
            }
        }


        /// <summary>
        /// One static value shared by all instances and passed to GetBeamEnd, GetBeamStrLine and
        /// GetBeamMid in this class, so changing it affects how every string is placed.
        /// </summary>
        public static double StanAng = 120.1;
    }
}

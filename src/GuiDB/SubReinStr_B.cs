/*
 * Draws a beam rebar segment annotation around one control point: a baseline, two end ticks of a
 * given height, a short slash at each end, and stacked text lines, all rotated by Ang degrees. The
 * three DoubleParams (left length, right length, height) and ConPts[0] drive Activate, which
 * rebuilds Lines, places Texts and sets EleArea. Selection pads Texts with "???" placeholders and
 * unselection strips them again. Move, rotate and mirror each build a fresh element through the
 * input constructor. Deleting the element removes its entry from the linked beams' SubStrEles
 * lists.
 */
using CyvaZa;
using System.Collections.Generic;

namespace GuiDB
{
    /// <summary>
    /// 钢筋分段标注元素
    /// </summary>
    [System.Serializable]
    public class SubReinStr_B : DbElement
    {

        #region  成员变量

        /// <summary>
        /// 三个参数, 分段左侧长、分段右侧长、分段标注高
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<DbDouble> DoubleParams = new System.Collections.ObjectModel.ObservableCollection<DbDouble>();

        /// <summary>
        /// 关联梁
        /// </summary>
        public ExtReleEle ReleBeam = new ExtReleEle();

        #endregion

        #region  初始化

        /// <summary>
        /// 元素新建模式下的构造函数    仅仅是初始化数据。
        /// </summary>
        public SubReinStr_B()
        {
            // Leaves DoubleParams and ConPts empty. Activate indexes DoubleParams[0..2] and
            // ConPts[0], so DataLoad must fill them before Activate is called.
            UniqueId = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 元素动态输入模式下的构造函数		pt-输入点     ang-输入角度
        /// </summary>
        public SubReinStr_B(List<string> textStr, DbPt pt, double ang, double subLongL, double subLongR, double subH, int viewSc)
        {
            UniqueId = System.Guid.NewGuid().ToString();
            ConPts.Add(pt);
            Ang = ang;
            // Order matters: index 0 is left length, 1 is right length and 2 is height, and every
            // method reads them by index.
            DoubleParams.Add(new DbDouble("分段左侧长", subLongL, this));
            DoubleParams.Add(new DbDouble("分段右侧长", subLongR, this));
            DoubleParams.Add(new DbDouble("分段标注高", subH, this));
            ViewSc = viewSc;
            TextScaleIndex = SyteNix.GFunc.GetViewScaleIndex((ViewScaleType)viewSc);
            foreach (var sText in textStr)
            {
                // Null and empty strings are dropped, so Texts can be shorter than textStr. A
                // single space is kept here, although EleBeUnSel removes it.
                if (sText != null && sText != "")
                {
                    DbText dbText = new DbText();
                    dbText.TextStr = sText;
                    Texts.Add(dbText);
                }
            }
        }
        #endregion

        #region  数据存取

        /// <summary>
        /// 元素类型名,数据长度以及数据的存储函数
        /// </summary>
        public override void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            // DataLoad starts by reading the version, so whatever calls it must already have
            // consumed this type-name string.
            binaryWriter.Write(GetType().ToString());   // 第一行存储类型名字
            binaryWriter.Write(0);                      // 第二行存储数据版本
                                                        //开始序列化流程-------------------------------------------------------
            PubSave(binaryWriter);
            // The count goes before the items so DataLoad knows how many DbDouble records to read.
            // The order PubSave, count, doubles, ReleBeam must match DataLoad exactly.
            binaryWriter.Write(DoubleParams.Count);
            foreach (var it in DoubleParams)
            {
                it.DataSave(binaryWriter);
            }
            ReleBeam.DataSave(binaryWriter);
            //序列化流程结束---------------------------------------------------------
        }

        /// <summary>
        /// 元素类型名,数据长度以及数据的提取函数
        /// </summary>
        public override void DataLoad(System.IO.BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            // For any version other than 0, nothing more is read and the element keeps its current
            // data.
            if (ver == 0)   //版本控制
            {
                PubLoad(binaryReader);
                // Cleared first so that loading into an existing element replaces its parameters
                // instead of appending to them.
                DoubleParams.Clear();
                int tNum = binaryReader.ReadInt32();
                for (int i = 0; i < tNum; i++)
                {
                    DoubleParams.Add(new DbDouble(binaryReader, this));
                }
                ReleBeam = new ExtReleEle(binaryReader);
            }
        }

        #endregion

        #region  重载

        /// <summary>
        /// 元素的激活函数 -必须实现此函数      激活后的元素处于新建状态
        /// </summary>
        public override void Activate()
        {
            DbPt pt0 = ConPts[0];
            #region  注释信息
            int ifullLenth = 0;
            Lines.Clear();
            // Integer arithmetic scaled by ViewSc/100, and the height is truncated to int. For
            // example, ViewSc=100 and height 600 give blankS=-400 and strH=-300, so text 0 sits at
            // local y -300 and text 1 at y -700.
            int blankS = -400 * ViewSc / 100;
            int strH = -(int)DoubleParams[2].Value + 300 * ViewSc / 100;
            for (int i = 0; i < Texts.Count; i++)
            {
                if (Texts[i].TextStr != "" && Texts[i].TextStr != null)
                {//文字区域的计算
                    // The position is computed in the unrotated local frame, then rotated about
                    // pt0 by -Ang degrees converted to radians. A skipped text still uses up its
                    // index i, so it leaves a gap in the stack.
                    DbPt tP = pt0.Move(0, strH + i * blankS);
                    tP = GMath.PtRotate(pt0, tP, -System.Math.PI * Ang / 180);
                    Texts[i].Pt = tP;
                    Texts[i].Ang = Ang;
                    Texts[i].TypeIndex = 0;
                    Texts[i].HorAlign = 0;
                    Texts[i].VerAlign = 2;
                    // Computes the text outline. Both endpoints of its Line_D side feed the extent
                    // measure.
                    Texts[i].CalOutRec(graphics_font, TextScaleIndex);
                    // ifullLenth keeps the largest integer-truncated distance from pt0 to any
                    // placed point, and it ends up as the size of EleArea.
                    ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, Texts[i].TextRec.Line_D.ptSt));
                    ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, Texts[i].TextRec.Line_D.ptEnd));
                }
            }
            #endregion
            #region 参照简图信息
            #region 竖直线信息
            // End ticks sit at x=-left and x=+right and run from local y -150 up to the height
            // value.
            DbPt pt1 = pt0.Move(-DoubleParams[0].Value, -150); pt1 = GMath.PtRotate(pt0, pt1, -System.Math.PI * Ang / 180);
            DbPt pt2 = pt0.Move(-DoubleParams[0].Value, DoubleParams[2].Value); pt2 = GMath.PtRotate(pt0, pt2, -System.Math.PI * Ang / 180);
            Lines.Add(new DbLine(pt1, pt2, 6));
            ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, pt1));
            ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, pt2));
            DbPt pt3 = pt0.Move(DoubleParams[1].Value, -150); pt3 = GMath.PtRotate(pt0, pt3, -System.Math.PI * Ang / 180);
            DbPt pt4 = pt0.Move(DoubleParams[1].Value, DoubleParams[2].Value); pt4 = GMath.PtRotate(pt0, pt4, -System.Math.PI * Ang / 180);
            Lines.Add(new DbLine(pt3, pt4, 6));
            ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, pt3));
            ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, pt4));
            #endregion
            #region 水平线信息
            // Baseline at local y 0, running from -left to +right.
            DbPt pt5 = pt0.Move(-DoubleParams[0].Value, 0); pt5 = GMath.PtRotate(pt0, pt5, -System.Math.PI * Ang / 180);
            DbPt pt6 = pt0.Move(DoubleParams[1].Value, 0); pt6 = GMath.PtRotate(pt0, pt6, -System.Math.PI * Ang / 180);
            Lines.Add(new DbLine(pt5, pt6, 6));
            ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, pt5));
            ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, pt6));
            #endregion
            #region 截断线信息
            // A 100-by-100 diagonal slash centred on each end of the baseline, drawn with line
            // type 8 instead of the 6 used above.
            DbPt pt15 = pt0.Move(-DoubleParams[0].Value - 50, -50); pt15 = GMath.PtRotate(pt0, pt15, -System.Math.PI * Ang / 180);
            DbPt pt16 = pt0.Move(-DoubleParams[0].Value + 50, 50); pt16 = GMath.PtRotate(pt0, pt16, -System.Math.PI * Ang / 180);
            Lines.Add(new DbLine(pt15, pt16, 8));
            ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, pt15));
            ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, pt16));
            DbPt pt17 = pt0.Move(DoubleParams[1].Value + 50, 50); pt17 = GMath.PtRotate(pt0, pt17, -System.Math.PI * Ang / 180);
            DbPt pt18 = pt0.Move(DoubleParams[1].Value - 50, -50); pt18 = GMath.PtRotate(pt0, pt18, -System.Math.PI * Ang / 180);
            Lines.Add(new DbLine(pt17, pt18, 8));
            ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, pt18));
            ifullLenth = System.Math.Max(ifullLenth, (int)GMath.Distance(pt0, pt17));
            #endregion
            #endregion
            // The area is built from pt0 and the largest distance found, so it covers every line
            // endpoint and text corner measured above.
            EleArea = new DbEleArea(pt0, ifullLenth);
        }

        /// <summary>
        /// 元素被选中的响应函数
        /// </summary>
        public override void EleBeSel()
        {
            // Pads Texts to three entries. With one text, two "???" entries are added. With three
            // or more texts, tcNum is zero or negative, nothing is added, and no re-layout
            // happens.
            int tcNum = 3 - Texts.Count;
            for (int i = 0; i < tcNum; i++)
            {
                DbText dbText = new DbText();
                dbText.TextStr = "???";
                Texts.Add(dbText);
            }
            if (tcNum > 0) Activate();
        }

        /// <summary>
        /// 元素被取消选中的响应函数
        /// </summary>
        public override void EleBeUnSel()
        {
            int ifDelNum = 0;
            for (int i = 0; i < Texts.Count; i++)
            {
                // Removes placeholders, empty strings and single spaces, but not null. The i--
                // keeps the loop on the entry that shifted into slot i after RemoveAt.
                if (Texts[i].TextStr == "???" || Texts[i].TextStr == "" || Texts[i].TextStr == " ")
                {
                    Texts.RemoveAt(i);
                    i--;
                    ifDelNum++;
                }
            }
            // When no text is left, the element flags itself as deleted.
            if (Texts.Count == 0) ifBeDel = true;
            if (ifDelNum > 0) Activate();
        }

        /// <summary>
        /// 元素被成功删除后的函数调用
        /// </summary>
        public override void EleBeDel()
        {
            // Every beam whose segment list is edited is collected into this new transaction.
            GTempTrans = new GuiTrans();
            #region  梁支座顶筋分段对象删除
            // Nothing is done unless the link is active. A single linked beam uses ReleEle, while
            // several use the ReleEles list.
            if (ReleBeam.ifActiv)
            {
                if (!ReleBeam.ifMultSec)
                {
                    if (!ReleBeam.ReleEle.ifBeDel)
                    {
                        DbElement el = ReleBeam.ReleEle;
                        GuiBeam releEle = el as GuiBeam;
                        // A non-beam link ends the method here, whereas the multi-beam branch
                        // skips to the next beam instead.
                        if (releEle == null) return;
                        GTempTrans.Add(releEle);
                        // The list is looked up for the active 2D view's UniqueId, and only the
                        // first entry whose ReleUid equals this element's UniqueId is removed.
                        List<ExtReleEle> eleRes = releEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).SubStrEles;
                        for (int i = 0; i < eleRes.Count; i++)
                        {
                            if (eleRes[i].ReleUid == UniqueId)
                            {
                                eleRes.RemoveAt(i); break;
                            }
                        }
                    }
                }
                else
                {
                    // The loop is bounded by ReleUids.Count but indexes ReleEles, so the two lists
                    // need matching lengths.
                    for (int i = 0; i < ReleBeam.ReleUids.Count; i++)
                    {
                        if (!ReleBeam.ReleEles[i].ifBeDel)
                        {
                            DbElement el = ReleBeam.ReleEles[i];
                            GuiBeam releEle = el as GuiBeam;
                            if (releEle == null) continue;
                            GTempTrans.Add(releEle);
                            List<ExtReleEle> eleRes = releEle.GetBeamReleRein(EbDb.ActivView2D.GView.UniqueId).SubStrEles;
                            for (int j = 0; j < eleRes.Count; j++)
                            {
                                if (eleRes[j].ReleUid == UniqueId)
                                {
                                    eleRes.RemoveAt(j); break;
                                }
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 元素被复制的响应函数
        /// </summary>
        public override void EleBeCopy()
        {
            // The copy gets an empty link, so it is not tied to the beam and deleting it leaves
            // the beam's lists alone.
            ReleBeam = new ExtReleEle();
        }

        /// <summary>
        /// 元素的偏移函数 -必须实现此函数
        /// </summary>
        public override DbElement BackDbEle_s(double X, double Y)
        {
            // The point moves only when it is in the Selected state. Otherwise the new element is
            // built at the same point.
            DbPt pt0 = ConPts[0].Status == (int)DbPt.EStatus.Selected ? ConPts[0].Move(X, Y) : ConPts[0];
            List<string> strs = new List<string>();
            foreach (var it in Texts)
            {
                strs.Add(it.TextStr);
            }
            // The constructor assigns a new UniqueId, drops null or empty texts and leaves
            // ReleBeam unlinked. The element is then activated so its lines and area exist.
            SubReinStr_B dbEle = new SubReinStr_B(strs, pt0, Ang, DoubleParams[0].Value, DoubleParams[1].Value, DoubleParams[2].Value, ViewSc);
            dbEle.Activate();
            return dbEle;
        }

        /// <summary>
        /// 元素的旋转函数 -必须实现此函数
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt0 = ConPts[0].Rotate(pt, ang);
            List<string> strs = new List<string>();
            foreach (var it in Texts)
            {
                strs.Add(it.TextStr);
            }
            // ang is in radians and is subtracted in degrees because Activate rotates by -Ang. For
            // example, Ang=30 and ang=π/2 give -60.
            SubReinStr_B dbEle = new SubReinStr_B(strs, pt0, Ang - ang * 180 / System.Math.PI, DoubleParams[0].Value, DoubleParams[1].Value, DoubleParams[2].Value, ViewSc);
            dbEle.Activate();
            return dbEle;
        }

        /// <summary>
        /// 元素的镜像函数 -必须实现此函数
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            // Only the control point is mirrored. Ang and the lengths stay the same, so the figure
            // is moved but not flipped.
            DbPt pt0 = ConPts[0].Mirror(line);
            List<string> strs = new List<string>();
            foreach (var it in Texts)
            {
                strs.Add(it.TextStr);
            }
            SubReinStr_B dbEle = new SubReinStr_B(strs, pt0, Ang, DoubleParams[0].Value, DoubleParams[1].Value, DoubleParams[2].Value, ViewSc);
            dbEle.Activate();
            return dbEle;
        }

        /// <summary>
        /// 元素鼠标悬浮时的属性提示  -str1为右侧提示,str2为下侧提示
        /// </summary>
        public override void EleTips(out string str1, out string str2)
        {
            // str2 is null, so there is no lower tip.
            str1 = "梁分段标注字符";
            str2 = null;
        }
        #endregion
    }
}

/*
 * Represents multi-line text placed between two control points on one horizontal baseline, where
 * the distance between the points sets how many width units fit on a line. Activate wraps each
 * paragraph into lines and stacks them downward. When a paragraph's final line reads "xxxx",
 * Activate records its position in TablePts instead of drawing it. DataSave and DataLoad persist
 * TextSize, the paragraphs and TablePts after the shared element data, in that order. The move,
 * rotate and mirror methods build a new Mtext from the transformed points and a copied paragraph
 * list, then activate it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CyvaZa;
using GuiDB;
using System.Linq;

namespace GuiDB
{
    [Serializable]
    public class Mtext : DbElement
    {
        public int TextSize = 300;
        public List<string> Paragraphs = new List<string>();
        /// <summary>
        /// Rebuilt by every Activate, so it holds only the points found by the most recent layout.
        /// </summary>
        public List<DbPt> TablePts = new List<DbPt>();

        public Mtext()
        {
            UniqueId = Guid.NewGuid().ToString();
        }
        public Mtext(DbPt pt1, DbPt pt2, List<string> paras, int tc = -1)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            // The second point takes pt1's Y, which keeps both control points on one baseline.
            ConPts.Add(new DbPt(pt2.X, pt1.Y));
            Paragraphs = paras;
            if (tc != -1)
            {
                TextScaleIndex = tc;
            }
        }
        public Mtext(DbPt pt1, DbPt pt2, string text, int tc = -1)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            ConPts.Add(new DbPt(pt2.X, pt1.Y));
            // Splits on both CR and LF and drops empty pieces, so blank lines vanish: a, CRLF,
            // CRLF, b gives the two paragraphs a and b.
            string[] paraArray = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Paragraphs = paraArray.ToList();
            if (tc != -1)
            {
                TextScaleIndex = tc;
            }
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write((Int32)0);
            PubSave(binaryWriter);

            binaryWriter.Write(this.TextSize);
            binaryWriter.Write(this.Paragraphs.Count);
            foreach (var item in this.Paragraphs)
            {
                binaryWriter.Write(item);
            }
            binaryWriter.Write(this.TablePts.Count);
            foreach (var item in this.TablePts)
            {
                item.DataSave(binaryWriter);
            }
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            // For version 0 both lists are cleared before reading, so a load replaces existing
            // content rather than appending to it; other versions read nothing further.
            Int32 tmpVersion = binaryReader.ReadInt32();
            if (tmpVersion == 0)
            {
                PubLoad(binaryReader);

                this.TextSize = binaryReader.ReadInt32();
                this.Paragraphs.Clear();
                Int32 count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string text = binaryReader.ReadString();
                    this.Paragraphs.Add(text);
                }
                this.TablePts.Clear();
                count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    this.TablePts.Add(new DbPt(binaryReader));
                }
            }
        }

        public override DbElement EleCopy(bool changeUid = false)
        {
            Mtext tmpEle = new Mtext();
            PubCopy(tmpEle);

            tmpEle.TextSize = this.TextSize;
            tmpEle.Paragraphs.Clear();
            int paraCount = this.Paragraphs.Count;
            for (int i = 0; i < paraCount; i++)
            {
                tmpEle.Paragraphs.Add(this.Paragraphs[i]);
            }
            tmpEle.TablePts.Clear();
            paraCount = this.TablePts.Count;
            for (int i = 0; i < paraCount; i++)
            {
                tmpEle.TablePts.Add(this.TablePts[i].EleCopy());
            }
            if (changeUid)
            {
                tmpEle.UniqueId = Guid.NewGuid().ToString();
            }
            return tmpEle;
        }

        public override void Activate()
        {
            this.Texts.Clear();
            this.Lines.Clear();
            this.TablePts.Clear();
            // Forces the end point onto the start's baseline and enforces a minimum width of 2000,
            // so the wrap width below is never smaller than that.
            this.ConPts[1].Y = this.ConPts[0].Y;
            if (this.ConPts[1].X < this.ConPts[0].X + 2000)
            {
                this.ConPts[1].X = this.ConPts[0].X + 2000;
            }
            double tmpTextScale = SyteNix.GFunc.TextScale(this.TextScaleIndex);
            DbLine tmpLine = new DbLine(this.ConPts[0], this.ConPts[1]);
            // TextSize * 8 / 5 is worked out in integers before scaling: 300 gives 480, the line
            // pitch at scale 1.
            int tmpSpace = (int)(this.TextSize * 8 / 5 * tmpTextScale);
            // Line capacity in width units: at TextSize 300 and scale 1 each unit is 1500 / 12 =
            // 125, so a 2000-wide box holds 16.
            int maxNum = (int)(tmpLine.GetLong() / ((this.TextSize * 5.0 * tmpTextScale) / 12));
            DbPt pt1 = this.ConPts[0];
            for (int i = 0; i < this.Paragraphs.Count; i++)
            {
                List<int> cutList = new List<int>();
                string paraStr = this.Paragraphs[i];
                char[] tmpStrChars = paraStr.ToCharArray();

                cutList.Add(0);
                // Keeps cutting while the rest of the paragraph, measured by StrLength, exceeds
                // maxNum; cutList holds each line's start index.
                while (SyteNix.GFunc.StrLength(paraStr.Substring(cutList[cutList.Count - 1], paraStr.Length - cutList[cutList.Count - 1])) > maxNum)
                {
                    int tmpLength = 0;
                    for (int cI = cutList[cutList.Count - 1]; cI < tmpStrChars.Length; cI++)
                    {
                        // Characters from U+4E00 to U+9FBB count as two width units, and all
                        // others count as one.
                        if (tmpStrChars[cI] >= (char)0x4e00 && tmpStrChars[cI] <= (char)0x9FBB)
                        {
                            tmpLength++;
                            tmpLength++;
                        }
                        else
                        {
                            tmpLength++;
                        }
                        if (tmpLength > maxNum)
                        {
                            // The cut goes one place before the character that overflowed: with
                            // maxNum 16 and plain ASCII, the count reaches 17 at index 16, so the
                            // next line starts at index 15.
                            cutList.Add(cI - 1);
                            break;
                        }
                    }
                }

                string subStr = "";
                for (int j = 0; j < cutList.Count; j++)
                {
                    if (j == cutList.Count - 1)
                    {
                        subStr = paraStr.Substring(cutList[j], paraStr.Length - cutList[j]);
                        // Only the paragraph's last line is checked for "xxxx"; earlier pieces are
                        // drawn as text.
                        if (subStr != "xxxx")
                        {
                            DbText newText = new DbText(pt1.Move(0, -tmpSpace * j), 0, 2, subStr, 1, 1, true);
                            this.Texts.Add(newText);
                        }
                        else
                        {
                            this.TablePts.Add(pt1.Move(0, -tmpSpace * j));
                        }
                    }
                    else
                    {
                        subStr = paraStr.Substring(cutList[j], cutList[j + 1] - cutList[j]);

                        DbText newText = new DbText(pt1.Move(0, -tmpSpace * j), 0, 2, subStr, 1, 1, true);
                        this.Texts.Add(newText);
                    }
                }

                // The next paragraph starts one pitch below this paragraph's last line, whether
                // that line became text or a TablePts entry.
                pt1 = pt1.Move(0, -tmpSpace * cutList.Count);
            }

            for (int i = 0; i < this.Texts.Count; i++)
            {
                this.Texts[i].CalOutRec(DbElement.graphics_font, this.TextScaleIndex);
            }

            // The area's lower edge follows the last text added, or the baseline when there is no
            // text, and its width is the span between the control points.
            DbPt pt2 = new DbPt(this.ConPts[1].X, this.Texts.Count > 0 ? this.Texts[this.Texts.Count - 1].Pt.Y : this.ConPts[0].Y);
            DbLine tmpLine2 = new DbLine(this.ConPts[0], pt2);
            this.EleArea = new DbEleArea(tmpLine2.ptMid, (int)(tmpLine2.GetLong() / 2));
        }

        public override DbElement BackDbEle_s(double X, double Y)
        {
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            // The end point shifts only in X, which keeps it on the baseline; Activate resets its
            // Y anyway.
            DbPt pt2 = ConPts[1].Status == 1 ? ConPts[1].Move(X, 0) : ConPts[1];
            // A new list is passed so the moved element does not share its paragraph list with
            // this one.
            Mtext mtext = new Mtext(pt1, pt2, new List<string>(this.Paragraphs), -1);
            mtext.TextScaleIndex = this.TextScaleIndex;
            mtext.TextSize = this.TextSize;
            mtext.Activate();
            return mtext;
        }

        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt1 = ConPts[0].Rotate(pt, 0);
            DbPt pt2 = ConPts[1].Rotate(pt, 0);
            Mtext mtext = new Mtext(pt1, pt2, new List<string>(this.Paragraphs), -1);
            mtext.TextScaleIndex = this.TextScaleIndex;
            mtext.TextSize = this.TextSize;
            mtext.Activate();
            return mtext;
        }

        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = ConPts[0].Mirror(line);
            DbPt pt2 = ConPts[1].Mirror(line);
            Mtext mtext = new Mtext(pt1, pt2, new List<string>(this.Paragraphs), -1);
            mtext.TextScaleIndex = this.TextScaleIndex;
            mtext.TextSize = this.TextSize;
            mtext.Activate();
            return mtext;
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "多行文字";
            str2 = null;
        }
    }
}

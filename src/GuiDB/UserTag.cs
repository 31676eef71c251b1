/*
 * Draws a tag as a leader from the marked point to the tag point, a horizontal line from the tag
 * point as long as the text, and an optional mark text at the marked point. Activate rebuilds all
 * of these from ConPts, TagStr and TagMark. Both Activate and DataSave first copy the current
 * Texts[0] string into TagStr, so edits to the drawn text are kept.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 标签：从标注点(ConPts[0])引线到标签点(ConPts[1])，标签点上方写文字(Texts[0])，
    /// 标记文字写在标注点上方。同一标注点的多条信息以";/**/"连在Texts[0]中（GuiView.AddUserTag）
    /// </summary>
    [Serializable]
    public class UserTag : DbElement
    {
        public string TagStr = "xxxx";
        public string TagMark = "xxxx";
        public int TagType = 0;

        public UserTag()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public UserTag(DbPt pt, DbPt tagPt, string textStr, string tMark, int tagType = 0)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(pt);
            ConPts.Add(tagPt);
            TagStr = textStr;
            TagMark = tMark;
            TagType = tagType;
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Syncs the shown text before writing, so the saved TagStr matches what is displayed.
            if (Texts.Count > 0) TagStr = Texts[0].TextStr;
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);
            PubSave(binaryWriter);
            binaryWriter.Write(TagStr);
            binaryWriter.Write(TagMark);
            binaryWriter.Write(TagType);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
                TagStr = binaryReader.ReadString();
                TagMark = binaryReader.ReadString();
                TagType = binaryReader.ReadInt32();
            }
        }

        public override void Activate()
        {
            //文字可能已被追加，以当前文字为准
            if (Texts.Count > 0) TagStr = Texts[0].TextStr;
            Lines.Clear();
            // Must follow the sync above, or the current text would be lost.
            Texts.Clear();

            DbText text = new DbText(ConPts[1].EleCopy(), 0, 0, TagStr, 1, 2);
            text.CalOutRec(graphics_font, TextScaleIndex);
            Texts.Add(text);
            Lines.Add(new DbLine(ConPts[0].EleCopy(), ConPts[1].EleCopy(), 9));
            // Uses the width measured by CalOutRec above, so the line matches the text length.
            Lines.Add(new DbLine(ConPts[1].EleCopy(), ConPts[1].Move(text.TextRec.Width, 0), 9));
            // Both an empty mark and the "xxxx" default mean no mark text.
            if (TagMark != "" && TagMark != "xxxx")
            {
                DbText mark = new DbText(ConPts[0].EleCopy(), 0, 0, TagMark, 0, 2);
                mark.CalOutRec(graphics_font, TextScaleIndex);
                Texts.Add(mark);
            }

            // The area is fitted to every line end and to the top and bottom edges of each text
            // box.
            List<DbPt> pts = new List<DbPt>();
            foreach (DbLine line in Lines)
            {
                pts.Add(line.ptSt);
                pts.Add(line.ptEnd);
            }
            foreach (DbText t in Texts)
            {
                pts.Add(t.TextRec.Line_U.ptSt);
                pts.Add(t.TextRec.Line_U.ptEnd);
                pts.Add(t.TextRec.Line_D.ptSt);
                pts.Add(t.TextRec.Line_D.ptEnd);
            }
            EleArea = SyteNix.GFunc.CalExactEleArea(pts);
        }
    }
}

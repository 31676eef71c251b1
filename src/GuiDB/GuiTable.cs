/*
 * Represents a table anchored at one control point, holding cell text as rows of strings whose
 * lengths may differ. DataSave writes the type name, version 0, the shared element data from
 * PubSave, then a row count and each row's cell count and strings; DataLoad reads the same
 * sequence after the type name. Activate turns Content into grid lines and cell texts below and to
 * the right of the anchor. The move, rotate and mirror methods build a new table at the
 * transformed anchor with the same Content array, then activate it.
 */
using System;
using System.IO;
using CyvaZa;
using GuiDB;

namespace GuiDB
{
    /// <summary>
    /// Gui表格
    /// </summary>
    [Serializable]
    public class GuiTable : DbElement
    {
        /// <summary>
        /// Rows of cell strings; starts as an empty array, so a new table lays out with no rows.
        /// </summary>
        string[][] Content = new string[0][];

        public GuiTable()
        {
            UniqueId = Guid.NewGuid().ToString();
        }
        public GuiTable(DbPt pt1, string[][] Cont, int tc = -1)
        {
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt1.X, pt1.Y));
            // Keeps the caller's array reference rather than a copy, so later edits to that array
            // appear here on the next Activate.
            Content = Cont;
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

            binaryWriter.Write(Content.Length);
            foreach (string[] rows in Content)
            {
                binaryWriter.Write(rows.Length);
                foreach (string st in rows)
                {
                    binaryWriter.Write(st);
                }
            }

        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            // Only version 0 is understood; any other version leaves the rest of the stream unread
            // and Content unchanged.
            Int32 tmpVersion = binaryReader.ReadInt32();
            if (tmpVersion == 0)
            {
                PubLoad(binaryReader);
                Int32 rows = binaryReader.ReadInt32();
                Content = new string[rows][];
                for (int i = 0; i < rows; i++)
                {
                    Int32 cols = binaryReader.ReadInt32();
                    Content[i] = new string[cols];
                    for (int j = 0; j < cols; j++)
                    {
                        Content[i][j] = binaryReader.ReadString();
                    }
                }
            }
        }

        public override DbElement EleCopy(bool changeUid = false)
        {
            GuiTable node = new GuiTable();
            PubCopy(node);

            // Each row goes into a new array so the copy's grid can change without touching this
            // table; the strings themselves are shared.
            int rows = Content.Length;
            node.Content = new string[rows][];
            for (int i = 0; i < rows; i++)
            {
                int cols = Content[i].Length;
                node.Content[i] = new string[cols];
                for (int j = 0; j < cols; j++)
                {
                    node.Content[i][j] = Content[i][j];
                }
            }

            if (changeUid)
            {
                node.UniqueId = Guid.NewGuid().ToString();
            }
            return node;
        }

        public override void Activate()
        {
            Texts.Clear();
            Lines.Clear();
            double tmpTextScale = SyteNix.GFunc.TextScale(this.TextScaleIndex);
            int rows = Content.Length;
            int maxCol = 0;
            for (int i = 0; i < rows; i++)
            {
                if (maxCol < Content[i].Length)
                {
                    maxCol = Content[i].Length;
                }
            }
            int[] LengthArray = new int[maxCol];
            // Row height: at text scale 1 this is (int)(300 * 1 * 8 / 5) = 480, and the table is
            // rows * 480 tall.
            int space = (int)(300 * tmpTextScale * 8.0 / 5.0);
            int ySpace = rows * space;
            int xSpace = 0;
            for (int i = 0; i < maxCol; i++)
            {
                for (int j = 0; j < rows; j++)
                {
                    // A row shorter than column i throws on Content[j][i], and the empty catch
                    // absorbs that, so such rows add nothing to the column width. At scale 1 a
                    // cell whose StrLength is 4 asks for 4 * 300 / 2 = 600.
                    try
                    {
                        string str = Content[j][i];
                        int strLength = SyteNix.GFunc.StrLength(str);
                        int tmpLength = (int)(strLength * 300 * tmpTextScale / 2.0);
                        if (LengthArray[i] < tmpLength)
                        {
                            LengthArray[i] = tmpLength;
                        }
                    }
                    catch { }
                }
                xSpace += LengthArray[i];
            }
            // rows + 1 horizontal rules, one above each row and one under the last, each spanning
            // the full width xSpace.
            for (int i = 0; i <= rows; i++)
            {
                DbLine tmpLine = new DbLine(ConPts[0].Move(0, -space * i), ConPts[0].Move(xSpace, -space * i));
                this.Lines.Add(tmpLine);
            }
            int tmpXSp = 0;
            int[] xSpArray = new int[maxCol + 1];
            // maxCol + 1 vertical rules at the running column edges; xSpArray keeps each column's
            // left edge for placing text, and the width is not added again after the final edge.
            for (int i = 0; i <= maxCol; i++)
            {
                xSpArray[i] = tmpXSp;
                DbLine tmpLine = new DbLine(ConPts[0].Move(tmpXSp, 0), ConPts[0].Move(tmpXSp, -ySpace));
                this.Lines.Add(tmpLine);
                if(i != maxCol)
                {
                    tmpXSp += LengthArray[i];
                }
            }
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < maxCol; j++)
                {
                    // Text starts at the column's left edge, 50 units below the row's top rule.
                    DbPt pt0= ConPts[0].Move(xSpArray[j], -i * space - 50);
                    string str0 = j < Content[i].Length ? Content[i][j] : null;
                    // Missing, null, empty and "xxxx" cells draw no text but still keep their grid
                    // cell.
                    if (str0 != "xxxx" && str0 != null && str0 != "")
                    {
                        DbText txt0 = new DbText(pt0, 0, 2, str0, 1, 1, true);
                        this.Texts.Add(txt0);
                    }
                }
            }
            for (int i = 0; i < this.Texts.Count; i++)
            {
                this.Texts[i].CalOutRec(DbElement.graphics_font, this.TextScaleIndex);
            }
            // The bounding area is a circle centred on the diagonal from the anchor to the far
            // corner, with half the diagonal as its radius.
            DbPt PT1 = ConPts[0].Move(xSpace, -ySpace);
            DbLine LINE1 = new DbLine(ConPts[0], PT1);
            this.EleArea = new DbEleArea(LINE1.ptMid, (int)(LINE1.GetLong() / 2));
        }

        public override DbElement BackDbEle_s(double X, double Y)
        {
            // The anchor moves only when its Status is 1; otherwise the new table stays where this
            // one is.
            DbPt pt1 = ConPts[0].Status == 1 ? ConPts[0].Move(X, Y) : ConPts[0];
            GuiTable gtb = new GuiTable(pt1, Content);
            gtb.TextScaleIndex = this.TextScaleIndex;
            gtb.Activate();
            return gtb;
        }

        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt pt1 = ConPts[0].Rotate(pt, 0);

            GuiTable gtb = new GuiTable(pt1, Content);
            gtb.TextScaleIndex = this.TextScaleIndex;
            gtb.Activate();
            return gtb;
        }

        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt pt1 = ConPts[0].Mirror(line);

            GuiTable gtb = new GuiTable(pt1, Content);
            gtb.TextScaleIndex = this.TextScaleIndex;
            gtb.Activate();
            return gtb;
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "表格";
            str2 = null;
        }
    }
}

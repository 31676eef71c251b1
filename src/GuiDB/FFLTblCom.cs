/*
 * Draws a floor-level table whose top-left corner is ConPts[0]. Activate places copies of the
 * caller's texts into cells by their Tag, adds the concrete-grade columns selected by Bools, and
 * sizes the columns from text length and the rows from stacked line count. It then emits the grid
 * lines and the positioned texts, with the header row on top and the floor rows below it in
 * reverse order. Title and note texts go beneath the grid. DataSave and DataLoad keep RowNum, the
 * texts, Bools and Grades after the shared element data, in the same order.
 */
using System;
using System.IO;
using System.Collections.Generic;

using SyteNix;

namespace GuiDB
{
    //结构层楼面标高、结构层高表（GFunc.FloorLevelTable生成），ConPts[0]为表格左上角
    //列：层号、楼面标高、层高，以及按Bools选择显示的混凝土等级列；行：表头及各楼层（屋面在上）
    [Serializable]
    public class FFLTblCom : DbElement
    {
        //楼层行数（自下而上，含最上的屋面行）
        public int RowNum = 0;
        //调用者给出的文字：Tag 0为表名及说明，1层号，2楼面标高，3层高；
        //每个Tag 1的文字开始新的一行，第一行为表头，其后为自下而上的各楼层
        public List<DbText> TblTexts = new List<DbText>();
        //各混凝土等级列是否显示
        public bool[] Bools = new bool[0];
        //各楼层（自下而上）的混凝土等级，顺序同构造函数参数
        public List<List<string>> Grades = new List<List<string>>();
        //混凝土等级列的表头（依FloorLevelTable取值的构件：柱、墙截面、墙构件、梁、楼板、板）
        public static readonly string[] GradeHeads = { "柱砼", "墙砼", "墙身砼", "梁砼", "楼板砼", "板砼" };

        public FFLTblCom()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public FFLTblCom(DbPt pt, int rowNum, List<DbText> texts, bool[] bools, List<string> memberC, List<string> memberG, List<string> slabG, List<string> beamC, List<string> beamG, List<string> slabC)
        {
            // The six lists are stored by position, so the k-th grade list is headed by
            // GradeHeads[k]. Only X and Y of pt are kept. TblTexts and Bools hold the caller's
            // objects, not copies.
            UniqueId = Guid.NewGuid().ToString();
            ConPts.Add(new DbPt(pt.X, pt.Y));
            RowNum = rowNum;
            TblTexts = texts;
            Bools = bools;
            Grades.Add(memberC);
            Grades.Add(memberG);
            Grades.Add(slabG);
            Grades.Add(beamC);
            Grades.Add(beamG);
            Grades.Add(slabC);
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            // The type name is written before the version, but DataLoad starts at the version, so
            // it expects the stream to be already past the name.
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);
            PubSave(binaryWriter);
            binaryWriter.Write(RowNum);
            binaryWriter.Write(TblTexts.Count);
            foreach (DbText text in TblTexts)
            {
                text.DataSave(binaryWriter);
            }
            binaryWriter.Write(Bools.Length);
            foreach (bool b in Bools)
            {
                binaryWriter.Write(b);
            }
            binaryWriter.Write(Grades.Count);
            foreach (List<string> grades in Grades)
            {
                binaryWriter.Write(grades.Count);
                foreach (string str in grades)
                {
                    binaryWriter.Write(str);
                }
            }
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
                RowNum = binaryReader.ReadInt32();
                TblTexts = new List<DbText>();
                int n = binaryReader.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    TblTexts.Add(new DbText(binaryReader));
                }
                Bools = new bool[binaryReader.ReadInt32()];
                for (int i = 0; i < Bools.Length; i++)
                {
                    Bools[i] = binaryReader.ReadBoolean();
                }
                Grades = new List<List<string>>();
                n = binaryReader.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    List<string> grades = new List<string>();
                    int m = binaryReader.ReadInt32();
                    for (int j = 0; j < m; j++)
                    {
                        grades.Add(binaryReader.ReadString());
                    }
                    Grades.Add(grades);
                }
            }
        }

        public override void Activate()
        {
            Lines.Clear();
            Texts.Clear();
            // Text height and line pitch drive every size below; for example, with size 500 each
            // line is 1000 tall.
            double size = 500 * GFunc.TextScale(TextScaleIndex);//字高
            double lineH = 2 * size;//单行文字的行高

            List<int> gradeCols = new List<int>();
            // Only indexes present in both Grades and Bools count; Bools {true,false,true} gives
            // grade columns 0 and 2, so colNum is 5.
            for (int k = 0; k < Grades.Count && k < Bools.Length; k++)
            {
                if (Bools[k]) gradeCols.Add(k);
            }
            int colNum = 3 + gradeCols.Count;

            //单元格文字，行0为表头，行i+1为自下而上第i层
            List<List<DbText>[]> cells = new List<List<DbText>[]>();
            while (cells.Count <= RowNum) cells.Add(new List<DbText>[colNum]);
            // The cell list already holds the header row plus RowNum floor rows. Texts whose Tag
            // is outside 1 to 3 become titles.
            List<DbText> titles = new List<DbText>();
            int row = 0;
            bool first = true;
            foreach (DbText text in TblTexts)
            {
                // Copies are laid out so that the stored TblTexts keep their own positions.
                DbText t = text.EleCopy();
                if (t.Tag < 1 || t.Tag > 3)
                {
                    titles.Add(t);
                    continue;
                }
                if (t.Tag == 1)
                {
                    // The first Tag-1 text stays on row 0 as the header, and each later one starts
                    // the next floor row. Tag 2 and 3 texts join the current row in column Tag-1.
                    if (!first) row++;
                    first = false;
                }
                while (cells.Count <= row) cells.Add(new List<DbText>[colNum]);
                if (cells[row][t.Tag - 1] == null) cells[row][t.Tag - 1] = new List<DbText>();
                cells[row][t.Tag - 1].Add(t);
            }
            for (int c = 0; c < gradeCols.Count; c++)
            {
                int k = gradeCols[c];
                cells[0][3 + c] = new List<DbText> { new DbText(ConPts[0], 0, 3, GradeHeads[k], 0, 0, true) };
                // This needs at least Grades[k].Count + 1 rows, because rows are indexed here
                // without being added.
                for (int i = 0; i < Grades[k].Count; i++)
                {
                    cells[i + 1][3 + c] = new List<DbText> { new DbText(ConPts[0], 0, 3, Grades[k][i], 0, 0, true) };
                }
            }

            //列宽、行高
            double[] colW = new double[colNum];
            double[] rowH = new double[cells.Count];
            for (int r = 0; r < cells.Count; r++)
            {
                rowH[r] = lineH;
                for (int c = 0; c < colNum; c++)
                {
                    if (cells[r][c] == null) continue;
                    // A cell stacking three texts needs a height of 3 * lineH; width is StrLength
                    // * size / 2 + size, so length 6 at size 500 gives 2000.
                    rowH[r] = Math.Max(rowH[r], cells[r][c].Count * lineH);
                    foreach (DbText t in cells[r][c])
                    {
                        colW[c] = Math.Max(colW[c], GFunc.StrLength(t.TextStr) * size / 2 + size);
                    }
                }
            }
            double[] colX = new double[colNum + 1];
            for (int c = 0; c < colNum; c++)
            {
                // Every column is at least 2 * size wide. colX holds the running left edges, so
                // widths 2000 and 1500 give 0, 2000 and 3500.
                colW[c] = Math.Max(colW[c], 2 * size);
                colX[c + 1] = colX[c] + colW[c];
            }
            double totalW = colX[colNum];

            //表头在上，其下由屋面至底层
            List<int> order = new List<int> { 0 };
            // The header row comes first, then rows from the last added down to row 1, so the
            // topmost floor is drawn just under the header.
            for (int r = cells.Count - 1; r >= 1; r--) order.Add(r);
            double y = 0;
            // Top border; one more horizontal line is added under each row as y falls.
            Lines.Add(new DbLine(ConPts[0].Move(0, 0), ConPts[0].Move(totalW, 0), 9));
            foreach (int r in order)
            {
                for (int c = 0; c < colNum; c++)
                {
                    if (cells[r][c] == null) continue;
                    int n = cells[r][c].Count;
                    for (int j = 0; j < n; j++)
                    {
                        DbText t = cells[r][c][j];
                        // Stacked texts are centred on the cell; with n = 2, j = 0 sits half a
                        // line above the middle and j = 1 half a line below.
                        t.Pt = ConPts[0].Move(colX[c] + colW[c] / 2, y - rowH[r] / 2 + ((n - 1) / 2.0 - j) * lineH);
                        t.HorAlign = 0;
                        t.VerAlign = 0;
                        Texts.Add(t);
                    }
                }
                y -= rowH[r];
                Lines.Add(new DbLine(ConPts[0].Move(0, y), ConPts[0].Move(totalW, y), 9));
            }
            for (int c = 0; c <= colNum; c++)
            {
                // Vertical lines run from the top edge to the final y, one at each of the colNum +
                // 1 column edges.
                Lines.Add(new DbLine(ConPts[0].Move(colX[c], 0), ConPts[0].Move(colX[c], y), 9));
            }

            //表名及说明置于表下
            for (int i = 0; i < titles.Count; i++)
            {
                // The i-th title is centred under the grid, (i + 0.5) lines below its bottom.
                titles[i].Pt = ConPts[0].Move(totalW / 2, y - (i + 0.5) * lineH);
                titles[i].HorAlign = 0;
                titles[i].VerAlign = 0;
                Texts.Add(titles[i]);
            }
            for (int i = 0; i < Texts.Count; i++)
            {
                // Outline rectangles are computed only after every text has its final position.
                Texts[i].CalOutRec(DbElement.graphics_font, TextScaleIndex);
            }

            // The area runs from the top-left corner to the grid's right edge at the bottom of the
            // last title line.
            List<DbPt> pts = new List<DbPt> { ConPts[0], ConPts[0].Move(totalW, y - titles.Count * lineH) };
            EleArea = GFunc.CalExactEleArea(pts);
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "层高表";
            str2 = null;
        }
    }
}

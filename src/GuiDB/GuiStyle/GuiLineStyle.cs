/*
 * Keeps the drawing's line styles and saves or loads them as a binary file; each style is a color,
 * a width and an optional dash pattern, plus a pair of pens built from them. Add gives a style the
 * count of a pen table the caller owns as its Index and appends the style's pen list to that
 * table. The file holds an int version 0, the number of enabled styles and one record per style.
 * Loading appends the records and rebuilds each style's pens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;

namespace GuiDB
{
    /// <summary>
    /// 线型管理
    /// </summary>
    public class GuiLineStyleManage
    {
        /// <summary>
        /// 图纸线型表
        /// </summary>
        public ObservableCollection<GuiLineStyle> LineStyleInfoList = new ObservableCollection<GuiLineStyle>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public GuiLineStyleManage()
        {
        }
        /// <summary>
        /// Adopts the given collection itself rather than copying it, so a change made through
        /// either reference is seen through both.
        /// </summary>
        public GuiLineStyleManage(ObservableCollection<GuiLineStyle> lineStyleInfoList)
        {
            LineStyleInfoList = lineStyleInfoList;
        }

        /// <summary>
        /// 添加一个线型
        /// </summary>
        /// <param name="GPens"></param>
        /// <param name="lineStyleInfo"></param>
        public  void Add(List<List<Pen>> GPens, GuiLineStyle lineStyleInfo)
        {
            // With two entries in GPens, the style gets Index 2 and its pen list becomes GPens[2].
            // A style made with the parameterless constructor adds an empty list unless SetPen has
            // run first.
            lineStyleInfo.Index = GPens.Count;
            LineStyleInfoList.Add(lineStyleInfo);
            GPens.Add(lineStyleInfo.pen);
        }


        /// <summary>
        /// 获取启用的线型
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<GuiLineStyle> GetUseLineStyleList()
        {
            ObservableCollection<GuiLineStyle> datas = new ObservableCollection<GuiLineStyle>();
            foreach(GuiLineStyle g in LineStyleInfoList)
            {
                if(g.ifUse)
                {
                    datas.Add(g);
                }
            }
            return datas;
        }

        /// <summary>
        /// 保存线型
        /// </summary>
        /// <param name="softPath"></param>
        /// <param name="name"></param>
        public void LineStyleSave(string softPath, string name)
        {
            // Writes only styles with ifUse true, to softPath joined by a backslash to name,
            // replacing any file already there.
            FileStream fs = File.Create(softPath + "\\" + name);
            BinaryWriter binaryWriter = new BinaryWriter(fs);
            binaryWriter.Write(0);
            ObservableCollection<GuiLineStyle> data = GetUseLineStyleList();
            binaryWriter.Write(data.Count);
            foreach (GuiLineStyle s in data)
            {
                s.DataSave(binaryWriter);
            }
            binaryWriter.Flush();
            binaryWriter.Close();
            fs.Close();
        }

        /// <summary>
        /// 载入线型
        /// </summary>
        /// <param name="softPath"></param>
        /// <param name="name"></param>
        public void LineStyleLoad(string softPath, string name)
        {
            // A missing file or a header other than 0 changes nothing. Otherwise the styles are
            // appended to the current list without clearing it and without touching any pen table.
            if (File.Exists(softPath + "\\" + name))
            {
                FileStream fs = new FileStream(softPath + "\\" + name, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(fs);
                int bin = 0;
                bin = binaryReader.ReadInt32();
                if (bin == 0)
                {
                    int count = 0;
                    count = binaryReader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        GuiLineStyle s = new GuiLineStyle();
                        s.DataLoad(binaryReader);
                        LineStyleInfoList.Add(s);
                    }
                }
                binaryReader.Close();
                fs.Close();
            }
        }
    }

    /// <summary>
    /// 线型：颜色、线宽、虚线样式；pen 为同一线型按线长取用的 2 支画笔（见 GFunc.GetPIndex）
    /// </summary>
    public class GuiLineStyle
    {
        public int Index = 0;
        public string Name = "";
        public bool ifUse = true;
        public Color color = Color.Black;
        public float width = 1;
        public float[] dash = null;
        public List<Pen> pen = new List<Pen>();

        public GuiLineStyle()
        {
        }
        public GuiLineStyle(string name, Color col, float wid, float[] dashPattern = null)
        {
            Name = name;
            color = col;
            width = wid;
            dash = dashPattern;
            SetPen();
        }

        /// <summary>
        /// 生成画笔：短线用原虚线样式，长线的虚线段长为 4 倍
        /// </summary>
        public void SetPen()
        {
            // A new list replaces the old one, so a list already put into GPens by Add keeps the
            // earlier pens.
            pen = new List<Pen>();
            for (int i = 0; i < 2; i++)
            {
                Pen p = new Pen(color, width);
                // A null pattern, or one with fewer than two entries, leaves both pens solid. The
                // pattern {2, 1} gives {2, 1} for pen[0] and {8, 4} for pen[1].
                if (dash != null && dash.Length > 1)
                {
                    p.DashPattern = dash.Select(d => d * (i == 0 ? 1 : 4)).ToArray();
                }
                pen.Add(p);
            }
        }

        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(Index);
            binaryWriter.Write(Name);
            binaryWriter.Write(ifUse);
            binaryWriter.Write(color.ToArgb());
            binaryWriter.Write(width);
            // The dash count is written even when dash is null, as 0, so the reader knows how many
            // floats follow.
            binaryWriter.Write(dash == null ? 0 : dash.Length);
            if (dash != null)
            {
                foreach (float d in dash) binaryWriter.Write(d);
            }
        }

        public void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                Index = binaryReader.ReadInt32();
                Name = binaryReader.ReadString();
                ifUse = binaryReader.ReadBoolean();
                // The color is rebuilt from its ARGB int, so only its channel values are kept.
                color = Color.FromArgb(binaryReader.ReadInt32());
                width = binaryReader.ReadSingle();
                int n = binaryReader.ReadInt32();
                // A count of 0 restores dash as null, so an empty array that was saved loads back
                // as null.
                dash = n == 0 ? null : new float[n];
                for (int i = 0; i < n; i++) dash[i] = binaryReader.ReadSingle();
                // Pens are not stored in the file; they are rebuilt here from color, width and
                // dash.
                SetPen();
            }
        }
    }
}

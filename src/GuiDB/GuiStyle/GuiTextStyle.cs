/*
 * Keeps the drawing's text styles in groups, one observable collection per group, and saves or
 * loads them as a binary file. Add records a style's group and its position in a font list the
 * caller owns, then puts the style into its group and its font into that list. The file holds an
 * int version 0 and the number of groups, then for each group the count of enabled styles followed
 * by their records. Loading rebuilds the whole group array from the file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 文字样式管理
    /// </summary>
    public class GuiTextStyleManage
    {
        /// <summary>
        /// 图纸的文字样式
        /// </summary>
        public ObservableCollection<GuiTextStyle>[] TextStyleInfoList = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        public GuiTextStyleManage()
        {
        }

        /// <summary>
        /// 新增一个文字样式
        /// </summary>
        /// <param name="GFonts"></param>
        /// <param name="TextStyleInfo"></param>
        /// <param name="Sc"></param>
        /// <param name="gIndex"></param>
        public void Add(List<Font> GFonts, GuiTextStyle TextStyleInfo, double Sc,int gIndex)
        {
            // Index is the font's position in GFonts: with five fonts already there, the style
            // gets Index 5 and its font becomes GFonts[5]. gIndex must name an existing group.
            TextStyleInfo.Index = GFonts.Count;
            TextStyleInfo.groupIndex = gIndex;
            TextStyleInfoList[gIndex].Add(TextStyleInfo);
            GFonts.Add(TextStyleInfo.font);
        }

        /// <summary>
        /// 获取启用的文字样式
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ObservableCollection<GuiTextStyle> GetUseTextStyleList(int index)
        {
            // Builds a new collection holding the same style objects, keeping only those in group
            // index whose ifUse is true.
            ObservableCollection<GuiTextStyle> datas = new ObservableCollection<GuiTextStyle>();
            foreach (GuiTextStyle g in TextStyleInfoList[index])
            {
                if (g.ifUse)
                {
                    datas.Add(g);
                }
            }
            return datas;
        }

        /// <summary>
        /// 保存文字样式
        /// </summary>
        /// <param name="softPath"></param>
        /// <param name="name"></param>
        public void TextStyleSave(string softPath, string name)
        {
            FileStream fs = File.Create(softPath + "\\" + name);
            BinaryWriter binaryWriter = new BinaryWriter(fs);
            binaryWriter.Write(0);
            // Every group is written, including empty ones, so the group count matches on reload.
            // For example, two groups of 3 and 1 styles, with one of the 3 disabled, are written
            // with counts 2 and 1.
            binaryWriter.Write(TextStyleInfoList.Length);
            for(int i=0;i<TextStyleInfoList.Length;i++)
            {
                ObservableCollection<GuiTextStyle> datas = GetUseTextStyleList(i);
                binaryWriter.Write(datas.Count);
                foreach (GuiTextStyle s in datas)
                {
                    s.DataSave(binaryWriter);
                }
            }
            binaryWriter.Flush();
            binaryWriter.Close();
            fs.Close();
        }

        /// <summary>
        /// 载入文字样式
        /// </summary>
        /// <param name="softPath"></param>
        /// <param name="name"></param>
        public void TextStyleLoad(string softPath, string name)
        {
            // Unlike the dimension and line style loads, a version 0 file replaces the whole array
            // rather than appending to it. A missing file or another header leaves the array
            // unchanged.
            if (File.Exists(softPath + "\\" + name))
            {
                FileStream fs = new FileStream(softPath + "\\" + name, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(fs);
                int bin = 0;
                bin = binaryReader.ReadInt32();
                if (bin == 0)
                {
                    int length = binaryReader.ReadInt32();
                    TextStyleInfoList = new ObservableCollection<GuiTextStyle>[length];
                    for (int i = 0; i < length; i++)
                    {
                        TextStyleInfoList[i] = new ObservableCollection<GuiTextStyle>();
                        int count = 0;
                        count = binaryReader.ReadInt32();
                        for (int j = 0; j < count; j++)
                        {
                            GuiTextStyle s = new GuiTextStyle();
                            s.DataLoad(binaryReader);
                            TextStyleInfoList[i].Add(s);
                        }
                    }
                }
                binaryReader.Close();
                fs.Close();
            }
        }
    }

    /// <summary>
    /// 文字样式：字体；groupIndex 为所属的字体组（DbElement.GFonts 的组）
    /// </summary>
    public class GuiTextStyle
    {
        public int Index = 0;
        public int groupIndex = 0;
        public string Name = "";
        public bool ifUse = true;
        public Font font = SystemFonts.DefaultFont;

        public GuiTextStyle()
        {
        }
        public GuiTextStyle(string name, Font f)
        {
            Name = name;
            font = f;
        }

        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(Index);
            binaryWriter.Write(groupIndex);
            binaryWriter.Write(Name);
            binaryWriter.Write(ifUse);
            // The font is stored as its family name, its size, and its style and unit as ints; no
            // other font setting is kept.
            binaryWriter.Write(font.FontFamily.Name);
            binaryWriter.Write(font.Size);
            binaryWriter.Write((int)font.Style);
            binaryWriter.Write((int)font.Unit);
        }

        public void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            // Only version 0 records are read; otherwise the fields keep their defaults, including
            // SystemFonts.DefaultFont.
            if (ver == 0)
            {
                Index = binaryReader.ReadInt32();
                groupIndex = binaryReader.ReadInt32();
                Name = binaryReader.ReadString();
                ifUse = binaryReader.ReadBoolean();
                string family = binaryReader.ReadString();
                float size = binaryReader.ReadSingle();
                FontStyle style = (FontStyle)binaryReader.ReadInt32();
                // The unit is read inside the constructor call, after size and style, which
                // matches the write order.
                font = new Font(family, size, style, (GraphicsUnit)binaryReader.ReadInt32());
            }
        }
    }
}

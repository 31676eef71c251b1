/*
 * Keeps the drawing's dimension styles in an observable list and saves or loads them as a binary
 * file. Add numbers each style by the count of a list the caller owns and puts the style into both
 * lists, so the two stay in step only while every style goes through Add. Saving writes an int
 * version 0, the number of enabled styles and one record per style. Loading reads the same layout
 * back and appends the styles to the existing list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 尺寸样式管理
    /// </summary>
    public class GuiDimStyleManage
    {
        
        /// <summary>
        /// 图纸尺寸样式列表
        /// </summary>
        public ObservableCollection<GuiDimStyle> DimStyleInfoList = new ObservableCollection<GuiDimStyle>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public GuiDimStyleManage()
        {
        }

        /// <summary>
        /// 添加一个尺寸样式
        /// </summary>
        /// <param name="GDims"></param>
        /// <param name="DimStyleInfo"></param>
        public void Add(List<GuiDimStyle> GDims, GuiDimStyle DimStyleInfo)
        {
            // Index is the style's position in GDims, not in DimStyleInfoList: with three entries
            // already in GDims, the new style gets Index 3.
            DimStyleInfo.Index = GDims.Count;
            DimStyleInfoList.Add(DimStyleInfo);
            GDims.Add(DimStyleInfo);
        }

        /// <summary>
        /// 获取启用的尺寸样式
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<GuiDimStyle> GetUseDimStyleList()
        {
            // Returns a new collection holding the same style objects. Edits to those items show
            // in DimStyleInfoList, but adding to or removing from the returned collection does
            // not.
            ObservableCollection<GuiDimStyle> datas = new ObservableCollection<GuiDimStyle>();
            foreach (GuiDimStyle g in DimStyleInfoList)
            {
                if (g.ifUse)
                {
                    datas.Add(g);
                }
            }
            return datas;
        }


        /// <summary>
        /// 保存尺寸样式
        /// </summary>
        /// <param name="softPath"></param>
        /// <param name="name"></param>
        public void DimStyleSave(string softPath, string name)
        {
            // The file is created or overwritten at softPath joined by a backslash to name. Styles
            // with ifUse false are left out, and each saved Index keeps its value rather than
            // being renumbered.
            FileStream fs = File.Create(softPath + "\\" + name);
            BinaryWriter binaryWriter = new BinaryWriter(fs);
            binaryWriter.Write(0);
            ObservableCollection<GuiDimStyle> data = GetUseDimStyleList();
            binaryWriter.Write(data.Count);
            foreach (GuiDimStyle s in data)
            {
                s.DataSave(binaryWriter);
            }
            binaryWriter.Flush();
            binaryWriter.Close();
            fs.Close();
        }

        /// <summary>
        /// 载入尺寸样式
        /// </summary>
        /// <param name="softPath"></param>
        /// <param name="name"></param>
        public void DimStyleLoad(string softPath, string name)
        {
            // A missing file or a header other than 0 leaves the list as it is. Nothing is cleared
            // before loading, so loading twice gives each style twice, and GDims is not touched.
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
                        GuiDimStyle s = new GuiDimStyle();
                        s.DataLoad(binaryReader);
                        DimStyleInfoList.Add(s);
                    }

                }
                binaryReader.Close();
                fs.Close();
            }
        }
    }

    /// <summary>
    /// 尺寸样式
    /// </summary>
    public class GuiDimStyle
    {
        public int Index = 0;
        public string Name = "";
        public bool ifUse = true;

        public GuiDimStyle()
        {
        }
        public GuiDimStyle(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The record layout is an int version 0, an int Index, a length-prefixed string Name and a
        /// bool ifUse, and DataLoad reads them in the same order.
        /// </summary>
        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(Index);
            binaryWriter.Write(Name);
            binaryWriter.Write(ifUse);
        }

        public void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            // Only version 0 records are read; for any other value the fields keep their defaults.
            if (ver == 0)
            {
                Index = binaryReader.ReadInt32();
                Name = binaryReader.ReadString();
                ifUse = binaryReader.ReadBoolean();
            }
        }
    }
}

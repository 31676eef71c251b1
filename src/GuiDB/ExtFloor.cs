using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 导出到Revit的楼层标注信息：每层的楼层UniqueId、标高名称与标高(mm)，三个列表一一对应
    /// </summary>
    [Serializable]
    public class ExtFloor
    {
        public List<string> FloorUids = new List<string>();
        public List<string> LevelNames = new List<string>();
        public List<int> Levels = new List<int>();

        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(FloorUids.Count);
            for (int i = 0; i < FloorUids.Count; i++)
            {
                binaryWriter.Write(FloorUids[i]);
                binaryWriter.Write(LevelNames[i]);
                binaryWriter.Write(Levels[i]);
            }
        }

        public void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                int num = binaryReader.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    FloorUids.Add(binaryReader.ReadString());
                    LevelNames.Add(binaryReader.ReadString());
                    Levels.Add(binaryReader.ReadInt32());
                }
            }
        }
    }
}

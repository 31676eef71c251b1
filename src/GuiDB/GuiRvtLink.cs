/*
 * Saves and loads a Revit link as a version, an id, a floor count and then each floor record in
 * turn.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// Revit链接文件：随项目保存，含该文件的各楼层
    /// </summary>
    [Serializable]
    public class GuiRvtLink
    {
        public string UniqueId = "xxxx";
        public List<GuiRvtFloor> GRvtFloors = new List<GuiRvtFloor>();

        public GuiRvtLink()
        {
            // Each new link gets a fresh GUID; DataLoad overwrites it with the stored one.
            UniqueId = Guid.NewGuid().ToString();
        }

        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(UniqueId);
            // The count precedes the floors so DataLoad knows how many GuiRvtFloor records to
            // read.
            binaryWriter.Write(GRvtFloors.Count);
            foreach (GuiRvtFloor floor in GRvtFloors)
            {
                floor.DataSave(binaryWriter);
            }
        }

        public void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                UniqueId = binaryReader.ReadString();
                int num = binaryReader.ReadInt32();
                // Floors are appended to any already in the list.
                for (int i = 0; i < num; i++)
                {
                    GuiRvtFloor floor = new GuiRvtFloor();
                    floor.DataLoad(binaryReader);
                    GRvtFloors.Add(floor);
                }
            }
        }
    }
}

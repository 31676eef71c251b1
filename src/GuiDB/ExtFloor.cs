/*
 * Writes and reads only a version number of 0, and DataLoad reads that number and keeps nothing
 * from it.
 */
using System;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 导出到Revit的楼层信息（GuiProject.ExportToRvt），随项目保存
    /// </summary>
    [Serializable]
    public class ExtFloor
    {
        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
        }

        public void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
        }
    }
}

/*
 * Writes one integer field to a binary stream after a leading version number, and reads it back
 * only when that version is zero.
 */
using System;
using System.IO;
using System.Security.Policy;
//加到db中
namespace GuiDB
{
    [Serializable]
    public class GuiTotalInfo
    {
        public int BaseNum = 0;

        public void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);//表示版本为0（以后调整数据的话可能需要更改版本）
            binaryWriter.Write(BaseNum);
        }
        public void DataLoad(System.IO.BinaryReader binaryReader)
        {
            int Version = binaryReader.ReadInt32();
            // Any other version leaves BaseNum at its current value, and only the version integer
            // is consumed from the stream.
            if (Version == 0)
            {
                BaseNum = binaryReader.ReadInt32();
            }
        }
    }
}

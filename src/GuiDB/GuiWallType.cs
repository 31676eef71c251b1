/*
 * Describes a wall type by its width B, saved as a version-0 record of id and width, and compared
 * with other wall types by width alone.
 */
using System;
using System.IO;

namespace GuiDB
{
    [Serializable]//使实例化的类可以传输
    public class GuiWallType : DbElementType
    {
        public int B;//墙宽度

        public GuiWallType() { }
        /// <summary>
        /// Only this constructor assigns a new GUID.
        /// </summary>
        public GuiWallType(int b)
        {
            UniqueId = System.Guid.NewGuid().ToString();
            B = b;
        }
        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);// 先写入一个标示，以示版本不同。
            binaryWriter.Write(UniqueId);
            binaryWriter.Write(B);
        }
        public  void DataLoad(BinaryReader binaryReader)
        {
            int key = binaryReader.ReadInt32();// 读入一个标示。
            if (key == 0)
            {
                UniqueId = binaryReader.ReadString();
                B = binaryReader.ReadInt32();
            }

        }
        // 判断是否相同
        public bool IfSame(GuiWallType wType)
        {
            if (B == wType.B) return true;
            else return false;
        }
    }
}

/*
 * Describes a plate type by one integer, B, plus a GUID-string UniqueId. It round-trips through a
 * binary stream as a tag 0, then the id, then B. IfSame treats two types as equal when their B
 * values match, whatever their ids.
 */
using System;
using CyvaZa;

namespace GuiDB
{
    [Serializable]
    public class GuiPlateType:DbElementType
    {
        public int B;//板厚
        /// <summary>
        /// 构造函数
        /// </summary>
        public GuiPlateType()
        {
            UniqueId = System.Guid.NewGuid().ToString();
        }
        /// <summary>
        /// 构造函数，给定参数
        /// </summary>
        public GuiPlateType(int b)
        {
            UniqueId = System.Guid.NewGuid().ToString();
            B = b;
        }
        /// <summary>
        /// 数据存储
        /// </summary>
        public override void DataSave(System.IO.BinaryWriter binaryWriter)
        {
            // The leading 0 is the layout tag that DataLoad checks, and the id and B must follow
            // in this order for it to read them back.
            binaryWriter.Write(0);
            binaryWriter.Write(UniqueId);
            binaryWriter.Write(B); 
        }
        /// <summary>
        /// 数据载入
        /// </summary>
        public void DataLoad(System.IO.BinaryReader binaryReader)
        {
            int B0 = binaryReader.ReadInt32();
            // With any other tag nothing more is read, and UniqueId and B keep their current
            // values.
            if (B0 == 0)
            {
                UniqueId = binaryReader.ReadString();
                B = binaryReader.ReadInt32();
            }
        }

        /// <summary>
        /// 判断类型是否相同
        /// </summary>
        /// <param name="pType"></param>
        /// <returns></returns>
        public bool IfSame(GuiPlateType pType)
        {
            // Only B is compared, so two types built separately with equal B match even though
            // their GUIDs differ.
            if (B == pType.B)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

}

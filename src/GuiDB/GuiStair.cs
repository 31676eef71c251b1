/*
 * Stores a stair as common element data only; Activate expects Lines to be filled already and
 * derives the area and solid from them.
 */
using System;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 楼梯：楼层构件，随楼层保存（GuiFloor.DataSave不写类型名）
    /// Lines为平面线，其中Lines[2]与最后一条为梯段线
    /// </summary>
    [Serializable]
    public class GuiStair : DbElement
    {
        public GuiStair()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 按平面线计算图元范围及体素
        /// </summary>
        public override void Activate()
        {
            EleArea = new DbEleArea(Lines);
            CalSolid();
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Unlike the other elements here, no type name precedes the version.
            binaryWriter.Write(0);
            PubSave(binaryWriter);
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
            }
        }
    }
}

/*
 * Stores one floor of a Revit link as an id followed by its elements, written and read through the
 * GuiDwgLink element helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// Revit链接中的一个楼层：Revit下发的楼层图元，视图按UniqueId(GRvtLinkUid)绑定
    /// </summary>
    [Serializable]
    public class GuiRvtFloor
    {
        /// <summary>
        /// No GUID is made here; the value stays "xxxx" until it is set or loaded.
        /// </summary>
        public string UniqueId = "xxxx";
        public List<DbElement> GElements = new List<DbElement>();
        /// <summary>
        /// 当前可视的图元（不保存）
        /// </summary>
        public List<DbElement> EleVisibles = new List<DbElement>();

        public void DataSave(BinaryWriter binaryWriter)
        {
            // Stream order is version, UniqueId, then the element block; DataLoad reads in the
            // same order.
            binaryWriter.Write(0);
            binaryWriter.Write(UniqueId);
            GuiDwgLink.SaveElements(binaryWriter, GElements);
        }

        public void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                UniqueId = binaryReader.ReadString();
                GuiDwgLink.LoadElements(binaryReader, GElements);
            }
        }
    }
}

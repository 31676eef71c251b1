/*
 * Holds a view's DWG underlay elements and defines a shared element-list format. SaveElements
 * writes a count of undeleted elements and then each of them. LoadElements reverses this by
 * reading each type name, creating that type and letting the instance read its own fields.
 * GuiRvtFloor reuses both helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 视图的DWG衬图：随视图保存
    /// </summary>
    [Serializable]
    public class GuiDwgLink
    {
        public bool IfShow = true;
        /// <summary>
        /// 衬图图元
        /// </summary>
        public List<DbElement> GElements = new List<DbElement>();
        /// <summary>
        /// 当前可视的衬图图元（不保存）
        /// </summary>
        public List<DbElement> EleVisibles = new List<DbElement>();

        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);
            binaryWriter.Write(IfShow);
            SaveElements(binaryWriter, GElements);
        }

        public void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                IfShow = binaryReader.ReadBoolean();
                LoadElements(binaryReader, GElements);
            }
        }

        /// <summary>
        /// 与视图的GElements相同的存法：未删除图元数，再逐个图元（图元先写类型名）
        /// </summary>
        internal static void SaveElements(BinaryWriter binaryWriter, List<DbElement> eles)
        {
            // Counted first so the written count matches exactly the records that follow; deleted
            // elements are dropped from the stream.
            int count = 0;
            foreach (DbElement ele in eles)
            {
                if (!ele.ifBeDel) count++;
            }
            binaryWriter.Write(count);
            foreach (DbElement ele in eles)
            {
                if (!ele.ifBeDel) ele.DataSave(binaryWriter);
            }
        }

        /// <summary>
        /// 读类型名，按名称创建图元（只接受DbElement的派生类型）并读入数据
        /// </summary>
        internal static void LoadElements(BinaryReader binaryReader, List<DbElement> eles)
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            int count = binaryReader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string typeName = binaryReader.ReadString();
                Type type = asm.GetType(typeName);
                // Unknown, abstract or unrelated type names stop the load with
                // InvalidDataException carrying the name; the matched type also needs a public
                // parameterless constructor for Activator.
                if (type == null || type.IsAbstract || !typeof(DbElement).IsAssignableFrom(type))
                    throw new InvalidDataException(typeName);
                DbElement ele = (DbElement)Activator.CreateInstance(type);
                // The element's DataLoad begins after the type name, which has just been read
                // here.
                ele.DataLoad(binaryReader);
                // Appended without clearing, so loading into a non-empty list keeps its old
                // entries.
                eles.Add(ele);
            }
        }
    }
}

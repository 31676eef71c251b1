/*
 * Stores the reinforcement groups attached to one beam view, identified by ViewId, as five single
 * ExtReleEle slots plus two variable-length lists. DataSave and the BinaryReader constructor form
 * a matched pair: a leading int tag 0, then the id string, then the five slots in a fixed order,
 * then each list as a count followed by its items. EleCopy builds a separate instance with fresh
 * lists.
 */
using EBCore;
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    [Serializable]
    public class BeamReleRein
    {
        public string ViewId = "xxxx";
        public ExtReleEle StReleRein = new ExtReleEle();//左
        public ExtReleEle EndReleRein = new ExtReleEle();//右
        public ExtReleEle MidReleRein = new ExtReleEle();//跨中
        public ExtReleEle BotReleRein = new ExtReleEle();//下
        public ExtReleEle FocusReleRein = new ExtReleEle();//也就是水平方向的筋
        public List<ExtReleEle> SubStrEles = new List<ExtReleEle>();//左端附加钢筋
        public List<ExtReleEle> AddStrEles = new List<ExtReleEle>();//右端附加钢筋
        public BeamReleRein(string vId)
        {
            ViewId = vId;
        }
        public BeamReleRein(BinaryReader binaryReader)
        {
            // Only tag 0 is read; any other value leaves every field at its initializer default
            // and reads nothing further from the stream.
            int ww = binaryReader.ReadInt32();
            if (ww == 0)
            {
                ViewId = binaryReader.ReadString();
                StReleRein = new ExtReleEle(binaryReader);
                EndReleRein = new ExtReleEle(binaryReader);
                MidReleRein = new ExtReleEle(binaryReader);
                BotReleRein = new ExtReleEle(binaryReader);
                FocusReleRein = new ExtReleEle(binaryReader);
                // Each list is count-prefixed, and a count of 0 leaves the list empty.
                int subc = binaryReader.ReadInt32();
                for (int iw = 0; iw < subc; iw++)
                {
                    SubStrEles.Add(new ExtReleEle(binaryReader));
                }
                subc = binaryReader.ReadInt32();
                for (int iw = 0; iw < subc; iw++)
                {
                    AddStrEles.Add(new ExtReleEle(binaryReader));
                }
            }
        }
        public void DataSave(BinaryWriter binaryWriter)
        {
            // The order of writes here must stay identical to the reading constructor, or loading
            // will put data into the wrong slots.
            binaryWriter.Write(0);
            binaryWriter.Write(ViewId);
            StReleRein.DataSave(binaryWriter);
            EndReleRein.DataSave(binaryWriter);
            MidReleRein.DataSave(binaryWriter);
            BotReleRein.DataSave(binaryWriter);
            FocusReleRein.DataSave(binaryWriter);
            binaryWriter.Write(SubStrEles.Count);
            foreach (var vv in SubStrEles)
            {
                vv.DataSave(binaryWriter);
            }
            binaryWriter.Write(AddStrEles.Count);
            foreach (var vv in AddStrEles)
            {
                vv.DataSave(binaryWriter);
            }
        }
        /// <summary>
        /// The copy gets its own lists, filled with each element's EleCopy result, so adding or
        /// removing items on the copy does not change this instance's lists.
        /// </summary>
        public BeamReleRein EleCopy()
        {
            BeamReleRein copy = new BeamReleRein(ViewId);
            copy.StReleRein = StReleRein.EleCopy();
            copy.EndReleRein = EndReleRein.EleCopy();
            copy.MidReleRein = MidReleRein.EleCopy();
            copy.BotReleRein = BotReleRein.EleCopy();
            copy.FocusReleRein = FocusReleRein.EleCopy();
            foreach (var vv in SubStrEles)
            {
                copy.SubStrEles.Add(vv.EleCopy());
            }
            foreach (var vv in AddStrEles)
            {
                copy.AddStrEles.Add(vv.EleCopy());
            }
            return copy;
        }
    }
}

/*
 * A closed section outline built from ConPts. Activate links each corner to the next and the last
 * back to the first, and sets the area from the corners. Deleting or moving a unit calls
 * GFunc.CutDetSecUnitAndOthers, and a move calls it for both the new and the old position.
 */
using System;
using System.IO;
using System.Collections.Generic;

using SyteNix;

namespace GuiDB
{
    //大样截面单元：平面上的一个闭合截面轮廓，ConPts为轮廓角点
    //相互重叠的单元由GFunc.CutDetSecUnit(AndOthers)裁切Lines
    [Serializable]
    public class GuiDetSecUnit : DbElement
    {
        public GuiDetSecUnit()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());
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

        //未裁切的闭合轮廓
        public override void Activate()
        {
            Lines.Clear();
            for (int i = 0; i < ConPts.Count; i++)
            {
                // The modulo closes the loop, so four corners give edges 0-1, 1-2, 2-3 and 3-0;
                // copied points keep Lines separate from ConPts.
                Lines.Add(new DbLine(ConPts[i].EleCopy(), ConPts[(i + 1) % ConPts.Count].EleCopy(), 9));
            }
            EleArea = GFunc.CalExactEleArea(ConPts);
        }

        public override void EleBeDel()
        {
            GFunc.CutDetSecUnitAndOthers(EbDb, this);
        }
        public override void EleMove(double X, double Y)
        {
            // The copy keeps the footprint from before the move so that units overlapping it are
            // cut again.
            GuiDetSecUnit beforeMove = EleCopy(true) as GuiDetSecUnit;

            for (int i = 0; i < ConPts.Count; i++)
            {
                ConPts[i].MoveSelf(X, Y);
            }

            this.Activate();
            GFunc.CutDetSecUnitAndOthers(EbDb, this);
            GFunc.CutDetSecUnitAndOthers(EbDb, beforeMove);
        }
    }
}

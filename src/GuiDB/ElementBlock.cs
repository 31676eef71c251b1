/*
 * Groups elements into one block that moves, rotates and mirrors with them. Each transform is
 * applied to every member first, then to the block itself. Activate gathers the member lists and
 * extents into the block's own Lines, Texts, Circles, Hatchs and EleArea, so it must run after the
 * members are activated. Block names are checked against the project's shared GBlockNames list.
 * Saving writes only undeleted members, each starting with its own type name, and loading
 * re-creates them by that name.
 */
using CyvaZa;
using System;
using System.Collections.Generic;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 图块：一组图元作为一个整体。块内图元按块当前所在的位置存放（与视图同一坐标），
    /// ConPts[0] 为插入点，Ang 为块的转角（度），ifMirror 为块是否镜像（相对于块定义：先绕插入点的竖直轴镜像，再绕插入点转 Ang）。
    /// 移动、旋转、镜像块时块内图元随之变换。
    /// </summary>
    [Serializable]
    public class ElementBlock : DbElement
    {
        private string name = "xxxx";
        public bool ifAllowSameName = false;                       //为真时允许取工程中已有的块名（重建同一个块）
        public bool ifMirror = false;
        public List<DbElement> ElesOfBlock = new List<DbElement>();

        /// <summary>
        /// 块名：工程内唯一（登记在 GProject.GBlockNames），重名且不允许同名时不改名
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                // A free name is taken and registered. A taken name is ignored unless
                // ifAllowSameName is set, in which case it is taken without being registered
                // again. The previous name stays in the list.
                bool used = GProject.GBlockNames.Contains(value);
                if (used && !ifAllowSameName) return;
                name = value;
                if (!used) GProject.GBlockNames.Add(value);
            }
        }

        public ElementBlock()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public ElementBlock(DbPt pt, List<DbElement> eles)
        {
            UniqueId = Guid.NewGuid().ToString();
            // The insertion point is copied, so later edits to pt do not move the block; the
            // member elements themselves are shared.
            ConPts.Add(new DbPt(pt.X, pt.Y));
            ElesOfBlock.AddRange(eles);
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(GetType().ToString());
            binaryWriter.Write(0);     //版本
            PubSave(binaryWriter);
            binaryWriter.Write(name);
            binaryWriter.Write(ifMirror);
            // Deleted members are left out, so after a reload they are gone and the count matches
            // the members written.
            List<DbElement> eles = ElesOfBlock.FindAll(ele => !ele.ifBeDel);
            binaryWriter.Write(eles.Count);
            foreach (DbElement ele in eles)
            {
                ele.DataSave(binaryWriter);                     //图元先存类型名
            }
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                PubLoad(binaryReader);
                name = binaryReader.ReadString();
                ifMirror = binaryReader.ReadBoolean();
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                int count = binaryReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // The type must exist in this assembly, or GetType throws, and it needs a
                    // parameterless constructor.
                    DbElement ele = (DbElement)Activator.CreateInstance(asm.GetType(binaryReader.ReadString(), true));   //按类型名创建图元
                    ele.DataLoad(binaryReader);
                    ElesOfBlock.Add(ele);
                }
            }
        }

        /// <summary>
        /// 块的图形即块内各图元的图形
        /// </summary>
        public override void Activate()
        {
            Lines.Clear();
            Texts.Clear();
            Circles.Clear();
            Hatchs.Clear();
            // The insertion point always counts toward the extents, even for a block whose members
            // are all deleted.
            List<DbPt> pts = new List<DbPt> { new DbPt(ConPts[0].X, ConPts[0].Y) };
            foreach (DbElement ele in ElesOfBlock)
            {
                if (ele.ifBeDel) continue;
                // The member objects themselves are added, not copies, so the block draws whatever
                // the members currently hold.
                Lines.AddRange(ele.Lines);
                Texts.AddRange(ele.Texts);
                Circles.AddRange(ele.Circles);
                Hatchs.AddRange(ele.Hatchs);
                pts.Add(new DbPt(ele.EleArea.minX, ele.EleArea.minY));
                pts.Add(new DbPt(ele.EleArea.maxX, ele.EleArea.maxY));
            }
            EleArea = new DbEleArea(pts);
        }

        public override void EleMove(double X, double Y)
        {
            foreach (DbElement ele in ElesOfBlock)
            {
                ele.EleMove(X, Y);
            }
            base.EleMove(X, Y);
        }

        /// <summary>
        /// 拖动插入点时整块移动
        /// </summary>
        public override void EleMove_s(double X, double Y)
        {
            // Only a drag of the insertion point, marked by Status 1, moves the block; other
            // control points are ignored.
            if (ConPts[0].Status == 1)
            {
                EleMove(X, Y);
            }
        }

        public override void EleMove_r(DbPt Pt, double ang)
        {
            foreach (DbElement ele in ElesOfBlock)
            {
                ele.EleMove_r(Pt, ang);
            }
            base.EleMove_r(Pt, ang);
        }

        /// <summary>
        /// 镜像：块内图元镜像，镜像标志取反，转角变为 2×镜像线方位角 - Ang + 180
        /// </summary>
        public override void EleMove_m(DbLine line)
        {
            foreach (DbElement ele in ElesOfBlock)
            {
                ele.EleMove_m(line);
            }
            ifMirror = !ifMirror;
            // For example, a mirror line along +X with Ang 30 gives 150, and with Ang 270 it gives
            // -90, which the double modulo turns into 270.
            Ang = ((2 * GMath.LineAzimuth(line.ptSt, line.ptEnd) * 180 / Math.PI - Ang + 180) % 360 + 360) % 360;
            base.EleMove_m(line);
        }

        public override void EleTips(out string str1, out string str2)
        {
            str1 = "图块";
            str2 = name;
        }
    }
}

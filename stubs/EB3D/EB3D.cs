// Stand-in for the outside EB3D 3D renderer (EB3DDB.Solid, EB3DFunction.TDFunc.To3D): builds a plain Solid record of an element, renders nothing.
using System.Collections.Generic;
using GuiDB;

namespace EB3DDB
{
    /// <summary>
    /// 构件体素记录：平面轮廓线与底、顶标高
    /// </summary>
    public class Solid
    {
        public int idType;
        public string id = "xxxx";
        public string floorId = "xxxx";
        public bool IfDrawLine = true;
        public float Alpha = 1f;
        public double Bottom;
        public double Top;
        public List<DbLine> Lines = new List<DbLine>();
    }
}

namespace EB3DFunction
{
    public static class TDFunc
    {
        static EB3DDB.Solid Make(DbElement ele, double top, double height, float alpha = 1f)
        {
            EB3DDB.Solid solid = new EB3DDB.Solid { Top = top, Bottom = top - height, Alpha = alpha };
            foreach (DbLine line in ele.Lines)
            {
                solid.Lines.Add(line.EleCopy());
            }
            return solid;
        }

        /// <summary>梁：顶面在楼层标高，向下梁高</summary>
        public static EB3DDB.Solid To3D(GuiBeam beam, double level) => Make(beam, level, beam.BeamType.H);

        /// <summary>板：顶面在楼层标高，向下板厚，alpha为透明度</summary>
        public static EB3DDB.Solid To3D(GuiPlate plate, double level, float alpha) => Make(plate, level, plate.PlateType.B, alpha);

        /// <summary>柱：从楼层标高向下一个层高</summary>
        public static EB3DDB.Solid To3D(GuiColumn column, double level, double height) => Make(column, level, height);

        /// <summary>墙：从楼层标高向下一个层高</summary>
        public static EB3DDB.Solid To3D(GuiWall wall, double level, double height) => Make(wall, level, height);

        public static EB3DDB.Solid To3D(GuiStair stair, double level) => Make(stair, level, 0);

        public static EB3DDB.Solid To3D(GuiDetail detail, double level) => Make(detail, level, 0);
    }
}

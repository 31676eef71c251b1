/*
 * A copy of a point's X, Y and Z, tagged with a sort distance and the order in which it was added.
 */
using System;

namespace GuiDB
{
    /// <summary>
    /// 带排序距离的点：Dist为到线起点的距离，index为加入时的序号
    /// </summary>
    [Serializable]
    public class ExtPt : DbPt
    {
        public double Dist;
        public int Index;

        public ExtPt(DbPt pt, double Dist, int index) : base(pt.X, pt.Y, pt.Z)
        {
            this.Dist = Dist;
            Index = index;
        }
    }
}

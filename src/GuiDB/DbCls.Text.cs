/*
 * CadText is a DbText that also stores a second point, pt2.
 */
using SharpDX;

namespace GuiDB
{
    [System.Serializable]
    public class CadText : DbText
    {
        public DbPt pt2;
        public CadText()
        {
        }
    }
}

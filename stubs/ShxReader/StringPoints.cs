// Stand-in for the outside SHX font reader (ShxReader.StringPoints): it has no .shx fonts, so each
// character is drawn as the outline of its cell (height CharHeight, width 0.7 x height by the caller's factor).
using System;
using System.Collections.Generic;
using GuiDB;

namespace ShxReader
{
    public class StringPoints
    {
        public double CharHeight = 300;

        /// <summary>
        /// The strokes of the string placed at pt (hor 0 centre, 1 left, 2 right; ver 2 above pt, 1 below, else centred),
        /// rotated by ang degrees; rec gets the text's outline.
        /// </summary>
        public List<List<DbPt>> GetDrawablePoint(string str, DbPt pt, ref DbRec rec, int hor, int ver, double widthFactor, double ang)
        {
            double w = CharHeight * widthFactor, len = w * str.Length;
            double x0 = hor == 1 ? 0 : hor == 2 ? -len : -len / 2;
            double y0 = ver == 2 ? 0 : ver == 1 ? -CharHeight : -CharHeight / 2;
            double a = ang * Math.PI / 180;
            Func<double, double, DbPt> at = (x, y) => new DbPt(pt.X + x * Math.Cos(a) - y * Math.Sin(a), pt.Y + x * Math.Sin(a) + y * Math.Cos(a));
            List<List<DbPt>> strokes = new List<List<DbPt>>();
            for (int i = 0; i < str.Length; i++)
            {
                if (char.IsWhiteSpace(str[i])) continue;
                double cx = x0 + i * w;
                strokes.Add(new List<DbPt> { at(cx + w * 0.1, y0), at(cx + w * 0.9, y0), at(cx + w * 0.9, y0 + CharHeight), at(cx + w * 0.1, y0 + CharHeight), at(cx + w * 0.1, y0) });
            }
            rec.Line_D = new DbLine(at(x0, y0), at(x0 + len, y0));
            rec.Line_R = new DbLine(at(x0 + len, y0), at(x0 + len, y0 + CharHeight));
            rec.Line_U = new DbLine(at(x0, y0 + CharHeight), at(x0 + len, y0 + CharHeight));
            rec.Line_L = new DbLine(at(x0, y0), at(x0, y0 + CharHeight));
            return strokes;
        }
    }
}

/*
 * Implements selection filters. Each filter class answers AllowEle by testing the element's
 * runtime type, and answers IfSame by testing whether the other filter is of its own class. Both
 * tests use the is operator, so instances of derived classes also match, and a null argument gives
 * false. GuiArcFilter is the only filter here that also reads a field: it accepts a GuiLine only
 * when its ifArc flag is set.
 */
namespace GuiDB
{
    public class SlabBarFilter : ISeleFilter
    {
        /// <summary>
        /// Accepts both top and bottom slab bars; SlabTopBarFilter and SlabBotBarFilter below each
        /// accept only one of the two.
        /// </summary>
        public bool AllowEle(DbElement ele)
        {
            if (ele is SlabTopBar
            || ele is SlabBotBar)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Lets callers treat filters as equal by kind rather than by reference, so any two
        /// SlabBarFilter instances count as the same.
        /// </summary>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is SlabBarFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class SlabTopBarFilter : ISeleFilter
    {
        public bool AllowEle(DbElement ele)
        {
            if (ele is SlabTopBar)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is SlabTopBarFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class SlabBotBarFilter : ISeleFilter
    {
        public bool AllowEle(DbElement ele)
        {
            if (ele is SlabBotBar)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is SlabBotBarFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class BeamOrWallFilter : ISeleFilter
    {
        /// <summary>
        /// Accepts beams and walls only; BCWSFilter below also accepts columns and plates.
        /// </summary>
        public bool AllowEle(DbElement ele)
        {
            if (ele is GuiBeam || ele is GuiWall)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is BeamOrWallFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class BCWSFilter : ISeleFilter
    {
        public bool AllowEle(DbElement ele)
        {
            // Accepts the four structural kinds: beams, walls, columns and plates.
            if (ele is GuiBeam || ele is GuiWall || ele is GuiColumn || ele is GuiPlate)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is BCWSFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class PlineOrRecFilter : ISeleFilter
    {
        public bool AllowEle(DbElement ele)
        {
            // Accepts polylines and rectangles.
            if (ele is GuiPLine || ele is GuiRec)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is PlineOrRecFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class GuiCircleFilter : ISeleFilter
    {
        public bool AllowEle(DbElement ele)
        {
            // Accepts circles only. Arcs are GuiLine objects flagged with ifArc and are handled by
            // GuiArcFilter.
            if (ele is GuiCircle)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiCircleFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class GuiArcFilter : ISeleFilter
    {
        public bool AllowEle(DbElement ele)
        {
            // An element that is not a GuiLine, including null, fails at this test. A GuiLine then
            // passes only when ifArc is true, so straight lines are rejected.
            if (ele is GuiLine)
            {
                GuiLine l0 = ele as GuiLine;
                if (l0.ifArc)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiArcFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class GuiCutFilter : ISeleFilter
    {
        public bool AllowEle(DbElement ele)
        {
            // Accepts every GuiLine, arcs included, since no ifArc check is made here, along with
            // circles, rectangles and polylines.
            if (ele is GuiCircle || ele is GuiLine
            || ele is GuiRec || ele is GuiPLine)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiCutFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class GuiExtendFilter : ISeleFilter
    {
        public bool AllowEle(DbElement ele)
        {
            // Accepts lines, straight or arc, and polylines; unlike GuiCutFilter, it rejects
            // circles and rectangles.
            if (ele is GuiLine
            || ele is GuiPLine)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiExtendFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class SlabAnnoFilter : ISeleFilter
    {
        public bool AllowEle(DbElement ele)
        {
            // Accepts only SlabRebarAnno annotations.
            if (ele is SlabRebarAnno)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is SlabAnnoFilter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

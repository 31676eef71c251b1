/*
 * Defines stateless selection filters that implement ISeleFilter with two checks. AllowEle decides
 * from a runtime type test alone whether a DbElement may be picked, and IfSame reports whether
 * another filter belongs to the same filter class. No filter holds fields, so one instance can be
 * reused and its answers depend only on the type of the object passed in. Ten of the eleven
 * filters admit one element type or a short list of types. EleOfBlockFilter works the other way:
 * it admits everything except a list of structural types. An empty serializable element class ends
 * the file.
 */
using System;

namespace GuiDB
{
    #region
    /// <summary>
    /// 复制替换筛选器
    /// </summary>
    public class ReplaceEleTypeFilter : ISeleFilter
    {
        /// <summary>
        /// 只过滤允许复制替换的图元类型
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Accepts beams, columns, walls, plates and details, including their subclasses, since
            // `is` matches derived types. Any other element, or null, returns false because every
            // `is` test fails. GuiStair is not in this list, so stairs are rejected here even
            // though they are also excluded by EleOfBlockFilter.
            if (ele is GuiBeam || ele is GuiColumn || ele is GuiWall || ele is GuiPlate || ele is GuiDetail)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断是否为同类型筛选器
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            // The `is` test also matches classes derived from this filter, so a subclass counts as
            // the same filter. Passing null yields false. The same pattern recurs in every IfSame
            // below.
            if (filter is ReplaceEleTypeFilter)
                return true;
            else
                return false;
        }
    }
    /// <summary>
    /// 底板筛选器
    /// </summary>
    public class GuiBasePlateFilter : ISeleFilter
    {
        /// <summary>
        /// 是否允许被选中
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Only GuiBasePlate instances or subclasses pass; null and every other element type
            // return false.
            if (ele is GuiBasePlate)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断过滤器是否为同类型
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiBasePlateFilter)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// 详图筛选器
    /// </summary>
    public class GuiDetailFilter : ISeleFilter
    {
        /// <summary>
        /// 是否允许被选中
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Admits details only, a subset of what ReplaceEleTypeFilter admits.
            if (ele is GuiDetail)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断过滤器是否为同类型
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiDetailFilter)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// 切线筛选器
    /// </summary>
    public class GuiCutlineFilter : ISeleFilter
    {
        /// <summary>
        /// 是否允许被选中
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Only GuiCutline instances or subclasses pass.
            if (ele is GuiCutline)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断过滤器是否为同类型
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiCutlineFilter)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// 块筛选器
    /// </summary>
    public class BlockFilter : ISeleFilter
    {
        /// <summary>
        /// 是否允许被选中
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Tests the element itself for ElementBlock; this says nothing about what the block
            // contains.
            if (ele is ElementBlock)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断过滤器是否为同类型
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is BlockFilter)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// 块内图元筛选器
    /// </summary>
    public class EleOfBlockFilter : ISeleFilter
    {
        /// <summary>
        /// 是否允许被选中
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Negated test: every element passes except beams, columns, walls, plates, stairs and
            // details. For example, a GuiText returns true and a GuiBeam returns false. Because
            // null matches none of these types, a null element also returns true here, unlike
            // every other filter in this file.
            if (!(ele is GuiBeam || ele is GuiColumn || ele is GuiWall || ele is GuiPlate || ele is GuiStair || ele is GuiDetail))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断过滤器是否为同类型
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is EleOfBlockFilter)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// 定位线筛选器
    /// </summary>
    public class GuiAxisFilter : ISeleFilter
    {
        /// <summary>
        /// 是否允许被选中
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Only GuiAxis instances or subclasses pass.
            if (ele is GuiAxis)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断过滤器是否为同类型
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiAxisFilter)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// 线条筛选器（包含定位线、切线）
    /// </summary>
    public class GuiLineAllFilter : ISeleFilter
    {
        /// <summary>
        /// 是否允许被选中
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Tests for GuiLine and any subclass of it. The summary's coverage of axis and cut
            // lines holds only if those types derive from GuiLine.
            if (ele is GuiLine)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断过滤器是否为同类型
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiLineAllFilter)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// 直线或圆筛选器
    /// </summary>
    public class GuiLineOrCirFilter : ISeleFilter
    {
        /// <summary>
        /// 是否允许被选中
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Either of two unrelated types passes. For example, a GuiText or GuiHatch element
            // returns false.
            if (ele is GuiLine || ele is GuiCircle)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断过滤器是否为同类型
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiLineOrCirFilter)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// 文字筛选器
    /// </summary>
    public class GuiTextFilter : ISeleFilter
    {
        /// <summary>
        /// 是否允许被选中
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Only GuiText instances or subclasses pass.
            if (ele is GuiText)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断过滤器是否为同类型
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiTextFilter)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// 剖面填充筛选器
    /// </summary>
    public class GuiHatchFilter : ISeleFilter
    {
        /// <summary>
        /// 是否允许被选中
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool AllowEle(DbElement ele)
        {
            // Only GuiHatch instances or subclasses pass.
            if (ele is GuiHatch)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断过滤器是否为同类型
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool IfSame(ISeleFilter filter)
        {
            if (filter is GuiHatchFilter)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// SerializableAttribute is not inherited in .NET, so a DbElement subclass must carry it itself
    /// to be serializable. This class adds no members of its own to DbElement.
    /// </summary>
    [Serializable]
    public class test33 : DbElement
    {

    }

    #endregion
}

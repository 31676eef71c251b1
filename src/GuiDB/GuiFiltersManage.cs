/*
 * Keeps a deduplicated set of selection filters and decides whether a DbElement passes them. While
 * IfFilter is true, an element passes if any stored filter allows it; while it is false, every
 * element passes. Duplicates are found with the stored filter's IfSame. The concrete filters below
 * match on runtime type, exact class name or line pen index.
 */
using EBCore;
using System.Collections.Generic;

namespace GuiDB
{
    public class GuiFiltersManage
	{
		/// <summary>
		/// Add sets this true even when nothing new is stored, so Add with an empty list turns
		/// filtering on with no filters, and EleFilter then rejects every element.
		/// </summary>
		public bool IfFilter = false;
		public List<ISeleFilter> EleSeleFilters = new List<ISeleFilter>();
		public void Add(ISeleFilter EleFilter)
		{
			// The stored filters are asked, so adding GuiLineFilter(3) when one with pen 3 is
			// already present is skipped.
			bool Have = false;
			foreach (ISeleFilter vv in EleSeleFilters)
			{
				if (vv.IfSame(EleFilter))
				{
					Have = true;
					break;
				}
			}
			if (!Have)
			{
				EleSeleFilters.Add(EleFilter);
			}
			IfFilter = true;
		}
		/// <summary>
		/// Incoming filters are also compared against entries added earlier in this same call, so
		/// repeats inside the list collapse to one.
		/// </summary>
		public void Add(List<ISeleFilter> EleFilters)
		{
			foreach (ISeleFilter vv in EleFilters)
			{
				bool Have = false;
				foreach (ISeleFilter oo in EleSeleFilters)
				{
					if (oo.IfSame(vv))
					{
						Have = true;
						break;
					}
				}
				if (!Have)
				{
					EleSeleFilters.Add(vv);
				}
			}
			IfFilter = true;
		}
		/// <summary>
		/// Removes only the first match. Filtering is switched off only when the list becomes
		/// empty, and a filter with no match changes nothing.
		/// </summary>
		public void Reduce(ISeleFilter EleFilter)
		{
			for (int i = 0; i < EleSeleFilters.Count; i++)
			{
				if (EleSeleFilters[i].IfSame(EleFilter))
				{
					EleSeleFilters.RemoveAt(i);
					if (EleSeleFilters.Count == 0)
					{
						IfFilter = false;
					}
					return;
				}
			}
		}
		public void Clear()
		{
			EleSeleFilters.Clear();
			IfFilter = false;
		}
		public bool EleFilter(DbElement Ele)
		{
			// Filters combine as OR: with beam and column filters stored, a GuiBeam returns true
			// at its first match and a GuiWall falls through to false.
			if (IfFilter)
			{
				foreach (ISeleFilter vv in EleSeleFilters)
				{
					if (vv.AllowEle(Ele))
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				return true;
			}
		}
	}
	public class GuiBeamFilter : ISeleFilter
	{
		public bool AllowEle(DbElement ele)
		{
			// The is test also accepts subclasses of GuiBeam.
			if (ele is GuiBeam)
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
			if (filter is GuiBeamFilter)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	public class GuiBOrPFilter : ISeleFilter
	{
		public bool AllowEle(DbElement ele)
		{
			if (ele is GuiBeam || ele is GuiPlate)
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
			if (filter is GuiBOrPFilter)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	public class GuiColumnFilter : ISeleFilter
	{
		public bool AllowEle(DbElement ele)
		{
			if (ele is GuiColumn)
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
			if (filter is GuiColumnFilter)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	public class GuiWallFilter : ISeleFilter
	{
		public bool AllowEle(DbElement ele)
		{
			if (ele is GuiWall)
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
			if (filter is GuiWallFilter)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	public class GuiPlateFilter : ISeleFilter
	{
		public bool AllowEle(DbElement ele)
		{
			if (ele is GuiPlate)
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
			if (filter is GuiPlateFilter)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	public class GuiDimFilter : ISeleFilter
	{
		public bool AllowEle(DbElement ele)
		{
			if (ele is GuiDim)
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
			if (filter is GuiDimFilter)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	public class GuiEleFilter : ISeleFilter
	{
		string ClassName = null;
		public GuiEleFilter(string className)
		{
			ClassName = className;
		}
		public bool AllowEle(DbElement ele)
		{
			// Compares only the exact runtime type's short name, so, unlike the is-based filters,
			// a subclass does not match.
			if(ele.GetType().Name == ClassName)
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
			if(filter is GuiEleFilter)
            {
				GuiEleFilter gu = filter as GuiEleFilter;
				if(gu.ClassName == ClassName)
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
	}
	public class GuiLineFilter : ISeleFilter
	{
		int penIndex = 0;
		public GuiLineFilter(int pIndex)
        {
			penIndex = pIndex;
        }
		public bool AllowEle(DbElement ele)
		{
			if (ele is GuiLine)
			{
				GuiLine gLine = ele as GuiLine;
				// Only lines drawn with this pen index pass. IfSame treats different indexes as
				// distinct filters, so several can be stored together.
				if (gLine.penIndex == penIndex)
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
			if (filter is GuiLineFilter)
			{
				GuiLineFilter gLine = filter as GuiLineFilter;
				if (gLine.penIndex == penIndex)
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
	}
    /// <summary>
    /// Accepts every element, and its IfSame answers true for any filter. Once it is stored, Add
    /// treats every later filter as a duplicate, and Reduce with any filter removes it if it comes
    /// first.
    /// </summary>
    public class GuiNullFilter : ISeleFilter
    {
        public bool AllowEle(DbElement ele)
        {
            return true;
        }

        public bool IfSame(ISeleFilter filter)
        {
            return true;
        }
    }
}

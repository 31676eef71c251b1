/*
 * Declares the selection filter contract: element acceptance and filter equivalence.
 */
using CyvaZa;

namespace GuiDB
{
    public interface ISeleFilter
    {
        bool AllowEle(DbElement ele);//过滤函数 需要过滤的基类
        bool IfSame(ISeleFilter filter);
    }
}

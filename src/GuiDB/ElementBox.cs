/*
 * Collects elements into a list, skipping null ones and, unless IfRepeat is set, skipping any
 * element that List.Contains already finds in the list.
 */
using System.Collections.Generic;

namespace GuiDB
{
    /// <summary>
    /// 图元收集盒: 收集待处理的图元, 空图元不收
    /// </summary>
    public class ElementBox
    {
        /// <summary>
        /// 是否允许同一图元重复收入
        /// </summary>
        public bool IfRepeat = false;
        public List<DbElement> Eles = new List<DbElement>();

        public ElementBox(bool ifRepeat)
        {
            IfRepeat = ifRepeat;
        }

        public void Add(DbElement ele)
        {
            if (ele == null || (!IfRepeat && Eles.Contains(ele))) return;
            Eles.Add(ele);
        }
    }
}

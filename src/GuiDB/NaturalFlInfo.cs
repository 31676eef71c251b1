/*
 * Plain record for one natural floor; FlHeight and FlBotLev start at 0 and are set after
 * construction.
 */
using System;

namespace GuiDB
{
    /// <summary>
    /// 自然层信息：自然层号、对应的标准层号、视图名、层高与层底标高(mm)
    /// </summary>
    [Serializable]
    public class NaturalFlInfo
    {
        public int FlNum;
        public int StNum;
        public string viewName = "xxxx";
        public int FlHeight = 0;
        public int FlBotLev = 0;

        public NaturalFlInfo(int FlNum, int StNum, string viewName)
        {
            // Parameters share the field names, so this. is needed.
            this.FlNum = FlNum;
            this.StNum = StNum;
            this.viewName = viewName;
        }
    }
}

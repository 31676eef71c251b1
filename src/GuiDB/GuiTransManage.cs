/*
 * Keeps a view's undo steps in operation order; each AddChangeEle call wraps its elements in one
 * new GuiTrans and appends it.
 */
using System;
using System.Collections.Generic;

namespace GuiDB
{
    /// <summary>
    /// 视图的撤消记录管理，按操作先后保存GuiTrans
    /// </summary>
    [Serializable]
    public class GuiTransManage
    {
        public List<GuiTrans> Trans = new List<GuiTrans>();

        public void AddTrans(GuiTrans trans)
        {
            Trans.Add(trans);
        }

        /// <summary>
        /// 记录一个将被修改的图元
        /// </summary>
        public void AddChangeEle(DbElement ele)
        {
            GuiTrans trans = new GuiTrans();
            trans.Add(ele);
            AddTrans(trans);
        }

        /// <summary>
        /// 记录一组将被修改的图元（梁、柱、墙、板、楼梯、大样或通用图元列表），作为一次操作
        /// </summary>
        public void AddChangeEle<T>(List<T> eles) where T : DbElement
        {
            // Generic, so a list of a derived element type can be passed directly; an empty list
            // still adds an empty step.
            GuiTrans trans = new GuiTrans();
            foreach (T ele in eles)
            {
                trans.Add(ele);
            }
            AddTrans(trans);
        }
    }
}

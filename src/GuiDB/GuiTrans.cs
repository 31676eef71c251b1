/*
 * Records an undo step as element references paired with EleCopy results taken when each element
 * is added.
 */
using System;
using System.Collections.Generic;

namespace GuiDB
{
    /// <summary>
    /// 撤消记录：一次操作所涉及的图元，以及调用时图元状态的副本
    /// 调用方在添加前后切换ifBeDel，所以副本必须在调用时复制
    /// </summary>
    [Serializable]
    public class GuiTrans
    {
        /// <summary>
        /// 被修改的图元（原对象）
        /// </summary>
        public List<DbElement> Eles = new List<DbElement>();
        /// <summary>
        /// 调用时图元的副本，与Eles一一对应
        /// </summary>
        public List<DbElement> EleCopys = new List<DbElement>();

        public void Add(DbElement ele)
        {
            Eles.Add(ele);
            // Both lists grow together here, keeping index i aligned.
            EleCopys.Add(ele.EleCopy());
        }

        public void Add(List<DbElement> eles)
        {
            foreach (DbElement ele in eles)
            {
                // Adding the same element twice stores two entries and two copies.
                Add(ele);
            }
        }
    }
}

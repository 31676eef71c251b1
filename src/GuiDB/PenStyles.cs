namespace GuiDB
{
    /// <summary>
    /// 画笔样式：值为图元的画笔序号 penIndex
    /// </summary>
    public enum EPenStyle
    {
        //轴线(辅助线)
        Play_Axis = 9,
        //实线
        SolidLine = 26,
    }

    /// <summary>
    /// 图元信息：值为该类图元的画笔序号 penIndex
    /// </summary>
    public enum ElementInfo
    {
        //钢筋(纵筋圆点)
        筋 = 27,
    }
}

/*
 * Lists seven beam categories, with implicit values 0 through 6 from KL.
 */
namespace GuiDB
{
    /// <summary>
    /// 梁类别（框架梁、屋面框架梁、次梁、框支梁、连梁、悬挑梁、开洞连梁），值为梁座标记的画笔号
    /// </summary>
    public enum BeamType
    {
        KL,
        WKL,
        L,
        KZL,
        LL,
        XL,
        LLK
    }
}

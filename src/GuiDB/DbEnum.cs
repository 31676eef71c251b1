/*
 * Defines the enumerations shared across the GUI database, and each member carries a
 * DescriptionAttribute holding its display label. Members without explicit values are numbered
 * from 0 in declaration order, so inserting or reordering members shifts the integer value of
 * every member after them. ElementType, ViewScaleType and ColumnStirrupType assign some values
 * explicitly, and their numbers must be read from the code rather than from the member's position.
 */
using System.ComponentModel;

namespace GuiDB
{
    // 前处理查询信息接口
    public enum CalInf
    {
        /// <summary>
        /// Numbered 0 to 4 in declaration order, from Gen through StFlInfo.
        /// </summary>
        [Description("通用接口")]
        Gen,
        [Description("柱接口")]
        Col,
        [Description("梁接口")]
        Beam,
        [Description("前处理接口")]
        Pre,
        [Description("标准层信息")]
        StFlInfo,
    }
    // 图元类型
    public enum ElementType
    {
        /// <summary>
        /// Null is -1 so the element kinds start at 0. Element, at 4, is the ordinary non-system
        /// kind and sits between Wall (3) and Stair (5).
        /// </summary>
        [Description("未标识")]
        Null = -1,
        [Description("系统图元-梁")]
        Beam = 0,
        [Description("系统图元-板")]
        Plate = 1,
        [Description("系统图元-柱")]
        Column = 2,
        [Description("系统图元-墙")]
        Wall = 3,
        [Description("普通图元")]
        Element = 4,
        [Description("系统图元-楼梯")]
        Stair = 5,
        [Description("系统图元-墙身节点")]
        Detail = 6,
    }

    // 材料
    public enum EleMaterial
    {
        /// <summary>
        /// Other is 0, so a default EleMaterial value means Other rather than Concrete.
        /// </summary>
        [Description("其他")]
        Other,
        [Description("混凝土")]
        Concrete,
        [Description("钢材")]
        Steel,
    }

    // 梁线性图元绑定（调整图元）
    public enum EleLinkType
    {
        /// <summary>
        /// NULL (0) is the default and means no link; Splice is hinged and Rigid is fixed.
        /// </summary>
        [Description("无连接")]
        NULL,
        [Description("铰接")]
        Splice,
        [Description("刚接")]
        Rigid,
    }

    // 单比值编辑
    public enum DoublePre
    {
        /// <summary>
        /// Each NumN stands for N digits, so casting a member to int gives its digit count: Num2 is
        /// 2.
        /// </summary>
        [Description("0位")]
        Num0,
        [Description("1位")]
        Num1,
        [Description("2位")]
        Num2,
        [Description("3位")]
        Num3,
        [Description("4位")]
        Num4,
        [Description("5位")]
        Num5,
    }

    // 视图类型 控制集合的变化
    public enum ViewSort
    {
        /// <summary>
        /// View (0) is the general view; StanView and NatuView are the standard-floor and
        /// natural-floor views.
        /// </summary>
        [Description("通用视图")]
        View,
        [Description("标准层视图")]
        StanView,
        [Description("自然层视图")]
        NatuView,
    }
    // 弧线型双轮廓
    public enum ArcSti
    {
        /// <summary>
        /// Num0 is a full circle, Num1 is left and right arcs, and Num2 is upper and lower arcs.
        /// </summary>
        [Description("满圆")]
        Num0,
        [Description("左右弧")]
        Num1,
        [Description("上下弧")]
        Num2,
    }
    // 墙身大样类型
    public enum WallDetailType
    {
        /// <summary>
        /// Num0 is the wall detail itself, Num1 a plan fill and Num2 rebar lofting.
        /// </summary>
        [Description("墙体大样")]
        Num0,
        [Description("平面填充")]
        Num1,
        [Description("钢筋放样")]
        Num2,
    }
    // 柱身大样类型
    public enum ColDetailType
    {
        /// <summary>
        /// Num1 means rebar lofting here, whereas the same value means plan fill in WallDetailType.
        /// </summary>
        [Description("柱大样")]
        Num0,
        [Description("钢筋放样")]
        Num1,
    }

    // 墙身钢筋放样方位
    public enum WallRebarLoftType
    {
        /// <summary>
        /// Num0 keeps the original position. Num1 to Num8 go clockwise round the eight neighbours
        /// from lower-left: lower-left, left, upper-left, up, upper-right, right, lower-right,
        /// down.
        /// </summary>
        [Description("原位")]
        Num0,
        [Description("左下")]
        Num1,
        [Description("正左")]
        Num2,
        [Description("左上")]
        Num3,
        [Description("正上")]
        Num4,
        [Description("右上")]
        Num5,
        [Description("正右")]
        Num6,
        [Description("右下")]
        Num7,
        [Description("正下")]
        Num8,

    }

    // 对齐方式
    public enum AlignType
    {
        /// <summary>
        /// AlignBot is 0 here, while HorAlignType and VerAlignType put AlignCenter at 0, so integer
        /// values do not carry over between these enums.
        /// </summary>
        [Description("底对齐")]
        AlignBot,
        [Description("顶对齐")]
        AlignTop,
        [Description("中心对齐")]
        AlignCenter
    }

    // 横向对齐
    public enum HorAlignType
    {
        [Description("中心对齐")]
        AlignCenter,
        [Description("左对齐")]
        AlignLeft,
        [Description("右对齐")]
        AlignRight
    }
    // 纵向对齐
    public enum VerAlignType
    {
        /// <summary>
        /// AlignTop is 1 and AlignBot is 2 here, which is the reverse of their order in AlignType.
        /// </summary>
        [Description("中心对齐")]
        AlignCenter,
        [Description("顶对齐")]
        AlignTop,
        [Description("底对齐")]
        AlignBot
    }

    // FFL 封闭空间模式
    public enum FFLCloseType
    {
        /// <summary>
        /// Num0 is open, Num1 fully closed and Num2 half closed.
        /// </summary>
        [Description("开放")]
        Num0,
        [Description("全封闭")]
        Num1,
        [Description("半封闭")]
        Num2,
    }
    // 填充边界
    public enum HatchBorderType
    {
        /// <summary>
        /// None (0) draws no border; Solid and Dash draw solid and dashed borders.
        /// </summary>
        [Description("无边界")]
        None,
        [Description("实线边界")]
        Solid,
        [Description("虚线边界")]
        Dash
    }
    // 图案填充样式
    public enum HatchType
    {
        /// <summary>
        /// HType0 to HType12 map one-to-one onto the values 0 to 12, matching the number in each
        /// label.
        /// </summary>
        [Description("填充样式0")]
        HType0,
        [Description("填充样式1")]
        HType1,
        [Description("填充样式2")]
        HType2,
        [Description("填充样式3")]
        HType3,
        [Description("填充样式4")]
        HType4,
        [Description("填充样式5")]
        HType5,
        [Description("填充样式6")]
        HType6,
        [Description("填充样式7")]
        HType7,
        [Description("填充样式8")]
        HType8,
        [Description("填充样式9")]
        HType9,
        [Description("填充样式10")]
        HType10,
        [Description("填充样式11")]
        HType11,
        [Description("填充样式12")]
        HType12,
    }
    // 抗震等级
    public enum AseisGrade
    {
        /// <summary>
        /// Values rise from the special first grade (Num0) through grades one to four, up to
        /// non-seismic at Num5.
        /// </summary>
        [Description("特一级")]
        Num0,
        [Description("一级")]
        Num1,
        [Description("二级")]
        Num2,
        [Description("三级")]
        Num3,
        [Description("四级")]
        Num4,
        [Description("非抗震")]
        Num5,
    }
    //场地类别
    [System.Serializable]
    public enum SiteCategory
    {
        /// <summary>
        /// Values 0 to 4 follow the site classes from Ⅰ0 through Ⅳ in label order.
        /// </summary>
        [Description("Ⅰ0")]
        Num0,
        [Description("Ⅰ1")]
        Num1,
        [Description("Ⅱ")]
        Num2,
        [Description("Ⅲ")]
        Num3,
        [Description("Ⅳ")]
        Num4,
    }
    //结构体系
    public enum StructuralSystem
    {
        /// <summary>
        /// Nineteen systems, Num0 to Num18, numbered in the order of their labels.
        /// </summary>
        [Description("框架结构")]
        Num0,
        [Description("框剪结构")]
        Num1,
        [Description("框筒结构")]
        Num2,
        [Description("筒中筒结构")]
        Num3,
        [Description("剪力墙结构")]
        Num4,
        [Description("部分框支剪力墙结构")]
        Num5,
        [Description("板柱-剪力墙结构")]
        Num6,
        [Description("异形柱框架结构")]
        Num7,
        [Description("异形柱框减结构")]
        Num8,
        [Description("配筋砌块砌体结构")]
        Num9,
        [Description("砌体结构")]
        Num10,
        [Description("底框结构")]
        Num11,
        [Description("钢框架-中心支撑结构")]
        Num12,
        [Description("钢框架-偏心支撑结构")]
        Num13,
        [Description("单层工业厂房")]
        Num14,
        [Description("多层钢结构厂房")]
        Num15,
        [Description("竖向框排架")]
        Num16,
        [Description("变电构架结构")]
        Num17,
        [Description("温室结构")]
        Num18,
    }

    // 设计基本地震加速度
    public enum DesignIntensity
    {
        /// <summary>
        /// Each member pairs an intensity with an acceleration. Intensities 7 and 8 each appear
        /// twice, so the intensity alone does not pick a member.
        /// </summary>
        [Description("6(0.05g)")]
        Num0,
        [Description("7(0.1g)")]
        Num1,
        [Description("7(0.15g)")]
        Num2,
        [Description("8(0.2g)")]
        Num3,
        [Description("8(0.3g)")]
        Num4,
        [Description("9(0.4g)")]
        Num5,
    }

    // 钢筋等级
    public enum SteelGrade
    {
        /// <summary>
        /// Num0 to Num3 follow the grades from HPB300 up to HRB500.
        /// </summary>
        [Description("HPB300")]
        Num0,
        [Description("HRB335")]
        Num1,
        [Description("HRB400")]
        Num2,
        [Description("HRB500")]
        Num3,
    }

    // 提示级别
    public enum AlertLevel
    {
        /// <summary>
        /// Error is 0 and Others is 3, so values rise as severity falls through warning and tip.
        /// </summary>
        [Description("错误")]
        Error,
        [Description("警告")]
        Warning,
        [Description("提示")]
        Tips,
        [Description("其他")]
        Others,
    }
    // 编号
    public enum IntroNum
    {
        /// <summary>
        /// Num0 is general numbering and Num1 is column numbering.
        /// </summary>
        [Description("通用")]
        Num0,
        [Description("柱编号")]
        Num1,
    }
    // 标准视图比例尺
    public enum ViewScaleType
    {
        /// <summary>
        /// Each value equals the scale denominator, so Scale100 is 100 for 1:100 and a member can
        /// be cast straight to that number.
        /// </summary>
        [Description("1:10")]
        Scale10 = 10,
        [Description("1:25")]
        Scale25 = 25,
        [Description("1:50")]
        Scale50 = 50,
        [Description("1:100")]
        Scale100 = 100,
        [Description("1:125")]
        Scale125 = 125,
        [Description("1:150")]
        Scale150 = 150,
        [Description("1:200")]
        Scale200 = 200,
        [Description("1:250")]
        Scale250 = 250,
    }
    // 钢筋弯钩
    public enum StiHook
    {
        [Description("形式一")]
        Num0,
        [Description("形式二")]
        Num1,
        [Description("形式三")]
        Num2,
    }

    // 柱配箍类型
    public enum ColumnStirrupType
    {
        /// <summary>
        /// Type1 is fixed at 0, so TypeN has the value N-1; Type5 is the option with no stirrups or
        /// ties.
        /// </summary>
        [Description("满布（一）")]
        Type1 = 0,
        [Description("满布（二")]
        Type2,
        [Description("隔一拉一（一）")]
        Type3,
        [Description("隔一拉一（二)")]
        Type4,
        [Description("不布置箍筋或拉筋")]
        Type5,
    }
    // 计算软件
    public enum CalSoft
    {
        /// <summary>
        /// YJK is 0 and PKPM is 1.
        /// </summary>
        [Description("YJK")]
        YJK,
        [Description("PKPM")]
        PKPM,
    }

}

/*
 * Holds the host's document state (the current project, the active View2D and the command and
 * progress state) and stands in for the UI callbacks by printing to the console. The selection and
 * text-colour tables are shared statics of DbElement, reached through EBDB. View2D wraps one
 * GuiView; its visible list stays empty until EleVisibleRegen is called. UIReDraw and UIReDrawAll
 * call that method when ifRegen is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GuiDB;

namespace EBCore
{
    /// <summary>
    /// 主程序文档：当前项目、激活的二维视图及界面回调（界面窗口不在本库中，回调输出到控制台）
    /// </summary>
    public class EBDB
    {
        /// <summary>
        /// 软件所在路径（不带末尾分隔符）
        /// </summary>
        public static string SoftPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        /// <summary>
        /// 软件版本
        /// </summary>
        public static string Version = typeof(EBDB).Assembly.GetName().Version.ToString();

        /// <summary>
        /// 当前项目
        /// </summary>
        public GuiProject GProject = new GuiProject();
        /// <summary>
        /// 当前激活的二维视图，无激活视图时为null
        /// </summary>
        public View2D ActivView2D = null;
        /// <summary>
        /// 上一个命令的名称
        /// </summary>
        public string KeyName = "xxxx";
        /// <summary>
        /// 当前正在执行中的命令
        /// </summary>
        public string cmdActiv = "xxxx";
        /// <summary>
        /// 用户ID
        /// </summary>
        public string userID = "xxxx";
        /// <summary>
        /// 进度条是否显示
        /// </summary>
        public bool ProgressBarOn = false;

        /// <summary>
        /// 用户选中的图元（即DbElement.EleUserSels）
        /// </summary>
        public List<DbElement> EleUserSels => DbElement.EleUserSels;
        /// <summary>
        /// 文字颜色表（即DbElement.GTextColor），文字的ColorIndex为其序号
        /// </summary>
        public List<SolidBrush> GTextColor => DbElement.GTextColor;

        /// <summary>
        /// 取得文字颜色的序号，颜色表中没有时加入颜色表并记入项目的文字颜色
        /// </summary>
        public int SetTextColor(byte r, byte g, byte b)
        {
            // The search compares only R, G and B, so a colour that differs from an entry only in
            // alpha reuses that entry.
            for (int i = 0; i < GTextColor.Count; i++)
            {
                Color c = GTextColor[i].Color;
                if (c.R == r && c.G == g && c.B == b)
                    return i;
            }
            Color color = Color.FromArgb(r, g, b);
            // A new colour goes into both the shared brush table and the project's list. If the
            // table held 3 colours, the new one gets index 3.
            GTextColor.Add(new SolidBrush(color));
            GProject.GTextColors.Add(color);
            return GTextColor.Count - 1;
        }

        /// <summary>
        /// 刷新三维视图
        /// </summary>
        public void Refresh3D()
        {
            Console.WriteLine("Refresh3D");
        }
        /// <summary>
        /// 重绘当前视图，ifRegen时重新计算可见图元
        /// </summary>
        public void UIReDraw(bool ifRegen)
        {
            // With no active view nothing is regenerated or printed.
            if (ActivView2D == null) return;
            if (ifRegen) ActivView2D.EleVisibleRegen();
            Console.WriteLine("ReDraw " + ActivView2D.GView.ViewName + ": " + ActivView2D.EleVisibles.Count + " visible");
        }
        /// <summary>
        /// 重绘全部视图，ifRegen时重新计算可见图元
        /// </summary>
        public void UIReDrawAll(bool ifRegen)
        {
            // Only the active view is regenerated; other views keep their visible lists.
            if (ifRegen && ActivView2D != null) ActivView2D.EleVisibleRegen();
            Console.WriteLine("ReDrawAll");
        }
        /// <summary>
        /// 命令行提示：str [关键字1/关键字2] &lt;默认值&gt;
        /// </summary>
        public void UICmdLine(string str, List<string> keyWords, string defWord)
        {
            string line = str;
            // For example ("指定点", ["A","B"], "A") prints "指定点 [A/B] <A>". A null or empty keyword
            // list drops the brackets and a null default drops the angle brackets.
            if (keyWords != null && keyWords.Count > 0) line += " [" + string.Join("/", keyWords) + "]";
            if (defWord != null) line += " <" + defWord + ">";
            Console.WriteLine(line);
        }
        /// <summary>
        /// 打开/关闭进度条
        /// </summary>
        public void UIProgressBarOnOff()
        {
            // Each call flips the flag, so two calls in a row leave the bar as it was.
            ProgressBarOn = !ProgressBarOn;
            Console.WriteLine(ProgressBarOn ? "Progress: on" : "Progress: off");
        }
        /// <summary>
        /// 设置进度（百分比）
        /// </summary>
        public void UIProgressBarSet(int value)
        {
            Console.WriteLine("Progress: " + value + "%");
        }
        /// <summary>
        /// 关闭进度条
        /// </summary>
        public void UIProgressBarOff()
        {
            // Unlike the toggle, this always ends with the bar off.
            ProgressBarOn = false;
            Console.WriteLine("Progress: off");
        }
    }

    /// <summary>
    /// 二维视图：显示的GuiView、绘图状态、鼠标位置及可见图元
    /// </summary>
    public class View2D
    {
        /// <summary>
        /// 显示的视图
        /// </summary>
        public GuiView GView;
        /// <summary>
        /// 当前视图的绘图状态
        /// </summary>
        public string ViewStatus = "xxxx";
        /// <summary>
        /// 鼠标在当前视图中的坐标（界面坐标）
        /// </summary>
        public System.Windows.Point ViewCurPt = new System.Windows.Point();
        /// <summary>
        /// 视图中的可见图元
        /// </summary>
        public List<DbElement> EleVisibles = new List<DbElement>();

        public View2D(GuiView gView)
        {
            GView = gView;
        }
        /// <summary>
        /// 按图纸范围重新计算可见图元
        /// </summary>
        public void EleVisibleRegen()
        {
            // GetViewZoom runs first so that MinX..MaxY hold the current extents before the
            // rectangle is built.
            GView.GetViewZoom();
            // The rectangle runs from the top-left corner (MinX, MaxY) to the bottom-right corner
            // (MaxX, MinY), and EleVisibles is passed in to be filled.
            GView.EleVisible(new DbRec(new DbPt(GView.MinX, GView.MaxY), new DbPt(GView.MaxX, GView.MinY)), EleVisibles);
        }
    }
}

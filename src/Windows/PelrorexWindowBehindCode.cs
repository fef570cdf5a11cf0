/*
 * Base for borderless windows, with a starting size and background and text brushes taken from the
 * theme resources.
 */
using System.Windows;

namespace CollectorPro.Windows
{
    /// <summary>
    /// 无边框窗口：标题栏按钮和拖动由主窗口自己处理
    /// </summary>
    public class PelrorexWindowBehindCode : Window
    {
        public PelrorexWindowBehindCode()
        {
            WindowStyle = WindowStyle.None;
            //最大化和全屏按钮用 Height 计算视频高度，所以要有起始尺寸
            Width = 1200;
            Height = 800;
            //跟随主题
            SetResourceReference(BackgroundProperty, "HomeColor");
            SetResourceReference(ForegroundProperty, "FontNormalColor");
        }
    }
}

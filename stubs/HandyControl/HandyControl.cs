// Stand-in for the HandyControl library, which the package registry does not serve: only the members
// that CollectorPro calls. A Growl is a small borderless notice that closes itself after WaitTime seconds.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using HandyControl.Data;

namespace HandyControl.Data
{
    public class GrowlInfo
    {
        public string Message { get; set; }

        public int WaitTime { get; set; }

        public bool ShowDateTime { get; set; }
    }
}

namespace HandyControl.Controls
{
    /// <summary>
    /// Adds nothing to the WPF ScrollViewer, unlike HandyControl's, which adds its own scrolling
    /// features.
    /// </summary>
    public class ScrollViewer : System.Windows.Controls.ScrollViewer
    {
    }

    public static class Growl
    {
        public static void Success(GrowlInfo info)
        {
            Show(info, Brushes.SeaGreen);
        }

        public static void Warning(GrowlInfo info)
        {
            Show(info, Brushes.DarkOrange);
        }

        private static void Show(GrowlInfo info, Brush background)
        {
            // Each notice here is its own top-most window; HandyControl's Growl.Success instead
            // puts it in the panel marked as growl parent.
            var notice = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
                Background = background,
                Content = new System.Windows.Controls.TextBlock
                {
                    Text = info.ShowDateTime ? DateTime.Now.ToString("HH:mm:ss ") + info.Message : info.Message,
                    Foreground = Brushes.White,
                    Margin = new Thickness(15, 8, 15, 8),
                },
            };
            notice.Show();
            notice.Left = SystemParameters.WorkArea.Right - notice.ActualWidth - 10;
            notice.Top = SystemParameters.WorkArea.Top + 10;
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(info.WaitTime) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                notice.Close();
            };
            timer.Start();
        }
    }
}

/*
 * Shows the running app's version in a badge and wires the About page's buttons. One button checks
 * for updates through the shared main window's update object, two open web pages in the default
 * browser, and two toggle overlay grids. Failures and the "already up to date" case are reported
 * through a single Message instance.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using CollectorPro.Code;

namespace CollectorPro
{
    /// <summary>
    /// AboutPage.xaml 的交互逻辑
    /// </summary>
    public partial class AboutPage : UserControl
    {
        private Message message = new Message();

        public AboutPage()
        {
            InitializeComponent();
            badge1.Text = "v " + GetCurrentVersionNumberStr();
        }

        // 获取当前安装的版本
        public static string GetCurrentVersionNumberStr()
        {
            //现在版本
            return Application.ResourceAssembly.GetName().Version.ToString();
        }

        // 更新
        private void Update_button_Click(object sender, RoutedEventArgs e)
        {
            var mainWindow = MainWindow.Instance;
            // UpdateVersion runs first so that NewVersion is filled in before it is compared with
            // the running version below.
            mainWindow.update.UpdateVersion();
            string appVersion = Application.ResourceAssembly.GetName().Version.ToString();
            // The message appears only when CompareVersion returns false. The true branch does
            // nothing on this page.
            if (!Update.CompareVersion(mainWindow.update.NewVersion, appVersion))
            {
                message.ShowMessage("已是最新版本，无需升级！");
            }
        }

        // 官网
        private void guanwang_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start with a URL hands it to the shell's default browser. Any exception it
            // throws is reported as a browser failure.
            try
            {
                Process.Start("http://www.product-site.example/collector.html");
            }
            catch
            {
                message.ShowMessage("打开浏览器失败！");
            }
        }

        // 反馈
        private void fankui_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("https://support.qq.com/product/PRODUCT_ID");
            }
            catch
            {
                message.ShowMessage("打开浏览器失败！");
            }
        }

        private void X3_Click(object sender, RoutedEventArgs e)
        {
            SponsorGrid.Visibility = Visibility.Hidden;
        }

        private void X4_Click(object sender, RoutedEventArgs e)
        {
            GzhGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 赞助我
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Zanzhu_Click(object sender, RoutedEventArgs e)
        {
            // Hidden becomes Visible, while Visible or Collapsed becomes Hidden. The close button
            // on the grid only ever sets Hidden.
            SponsorGrid.Visibility = SponsorGrid.Visibility != Visibility.Hidden ? Visibility.Hidden : Visibility.Visible;
        }

        private void Gzh_Click(object sender, RoutedEventArgs e)
        {
            GzhGrid.Visibility = GzhGrid.Visibility != Visibility.Hidden ? Visibility.Hidden : Visibility.Visible;
        }
    }
}

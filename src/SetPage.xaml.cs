/*
 * Settings page whose library path is simply PathText's text, so what is typed or picked there is
 * what Config saves. Its buttons pick a folder and clear the cache.
 */
using System.Windows;
using System.Windows.Controls;
using CollectorPro.Code;

namespace CollectorPro
{
    /// <summary>
    /// SetPage.xaml 的交互逻辑
    /// </summary>
    public partial class SetPage : UserControl
    {
        public SetPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 素材库路径，设置后以 \ 结尾，未设置时为 ""
        /// </summary>
        public string CurrentPath
        {
            get { return PathText.Text; }
            set { PathText.Text = value; }
        }

        //选择素材库
        private void SelectPath_Click(object sender, RoutedEventArgs e)
        {
            string path = new Folderhandle().OpenFileDialog(CurrentPath);
            //取消时保留原路径
            if (path == "") return;
            CurrentPath = path;
        }

        //清理缓存
        private void Clear_Button_Click(object sender, RoutedEventArgs e)
        {
            //SetPage 先于 MainWindow.Instance 创建，所以 Folderhandle 在点击时才创建
            Folderhandle folder = new Folderhandle();
            folder.DeleteFolder(MainWindow.Instance.CachePath);
            folder.DelTimers();
        }
    }
}

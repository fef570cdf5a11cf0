/*
 * Plays the media of the selected list row and, on a right click, shows that row's media details
 * in the main window's popup. Both use the row index as the row of MainWindow.MediaInfoSave, so
 * the list must stay in the same order as that array.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CollectorPro.Code;

namespace CollectorPro
{
    /// <summary>
    /// MediaListPage.xaml 的交互逻辑
    /// </summary>
    public partial class MediaListPage : UserControl
    {
        public MediaListPage()
        {
            InitializeComponent();
        }

        //选中即播放
        private void MediaList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = MediaList.SelectedIndex;
            //清空列表时为 -1
            if (index < 0) return;
            MainWindow main = MainWindow.Instance;
            main.MediaPlayer(main.MediaInfoSave[index, 0]);
        }

        //右键显示媒体信息
        private void MediaList_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Finds the row under the pointer; a click outside any row gives null and shows
            // nothing.
            var item = ItemsControl.ContainerFromElement(MediaList, e.OriginalSource as DependencyObject);
            if (item == null) return;
            MainWindow main = MainWindow.Instance;
            int index = MediaList.ItemContainerGenerator.IndexFromContainer(item);
            main.MediaInfo2.Text = new EveryCode().GetMediaInfo(main.MediaInfoSave[index, 0]);
            main.mediaInfo.IsOpen = true;
        }
    }
}

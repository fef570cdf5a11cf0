/*
 * Runs the main window of a media library: it turns the category folders into radio-button cards,
 * fills a list page with each card's files or template folders, imports dropped files into cards,
 * and drives a VLC-based player. Selecting a tree item sets CurrentSelectTree; CardAddTagPan then
 * rebuilds the card buttons from the folders under SetPage.CurrentPath plus that category, and
 * SetSelectCardID re-checks the remembered card. A card click runs TagButton_Click, which calls
 * MediaToList to fill MediaPage and the shared MediaInfoSave rows that MediaPlayer and the drag
 * code read later. Drops go from GetDrop to ImportFile, which copies or moves the file into the
 * card named by CopyCardName and unpacks archives for templates. Refresh_Click reruns the same
 * listing path. Window_Loaded reads the configuration and builds the first listing once, and
 * Close_Click writes the configuration before the process ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CollectorPro.Code;
using Microsoft.WindowsAPICodePack.Dialogs;
using WPFSoundVisualizationLib;
using System.Diagnostics.Eventing.Reader;
using System.Text.RegularExpressions;
using Panuon.UI.Silver;
using System.Windows.Controls.Primitives;
using System.Web.UI;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using Selranix.Code;
using Newtonsoft.Json;
using System.Management;
using System.Security.AccessControl;
using System.Windows.Interop;
using CollectorPro.Windows;
using Vlc.DotNet.Core;
using Vlc.DotNet.Wpf;
using SharpCompress.Readers;

namespace CollectorPro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Folder beside the executable that holds the VLC libraries; InitVLCPlayer passes it to
        /// the control's source provider.
        /// </summary>
        private string VLCPath = AppDomain.CurrentDomain.BaseDirectory + @"vlc";
        /// <summary>
        /// Set by InitVLCPlayer in the constructor. The seek, volume, mute and snapshot handlers
        /// use it directly, without going through vlcControlx.
        /// </summary>
        public VlcMediaPlayer Player;
        public Message message = new Message();
        public MediaListPage MediaPage = new MediaListPage();
        public SetPage SetPage = new SetPage();
        public AboutPage AboutPage = new AboutPage();
        public Update update = new Update();
        private System.Timers.Timer Playtimer = new System.Timers.Timer();
        public TransformType transformType = new TransformType();
        public FormatConverter FormatConverter = new FormatConverter();
        EveryCode EveryCode = new EveryCode();
        public InputBox InputBox = new InputBox();
        public Config Config = new Config();
        Folderhandle folder = new Folderhandle();
        /// <summary>
        /// Ten slots, copied from the selected row of MediaInfoSave each time MediaPlayer opens a
        /// file.
        /// </summary>
        public string[] PlayingInfo = new string[10];
        public VlcControlx vlcControlx;
        NAudioEngine soundEngine;
        /// <summary>
        /// Rows of ten columns, rebuilt by MediaToList for each listing. For files: 0 full path, 1
        /// name, 2 folder, 3 size text from GetMB, 4 to 6 creation, access and write times. For
        /// template folders, column 0 holds the preview video path, 2 the folder path, and 3 stays
        /// null. Rows are filled in the order items pass the filters, so rows left unused at the
        /// end stay null.
        /// </summary>
        public string[,] MediaInfoSave;
        /// <summary>
        /// Volume remembered by the mute button, so that unmuting can put the slider back where it
        /// was.
        /// </summary>
        private double VolumeValue;
        /// <summary>
        /// Window bounds saved just before Maximize_Click fills the work area, and used to restore
        /// them.
        /// </summary>
        private Rect rcnormal;
        /// <summary>
        /// Card buttons indexed by their slot, which equals their position in TagPan. CardAddTagPan
        /// reallocates it with CardMaxCount slots, and slots without a card stay null.
        /// </summary>
        public RadioButton[] CardRadio;
        /// <summary>
        /// True while Button_Click_5 lets the video control use the full window height instead of a
        /// third of it.
        /// </summary>
        private bool isFull;
        /// <summary>
        /// Capacity of CardRadio, so only this many cards per category have a slot.
        /// </summary>
        private int CardMaxCount = 500;
        /// <summary>
        /// Root of the thumbnail cache. Frames go to VideoImage or EffectImage subfolders, one
        /// folder per card name.
        /// </summary>
        public string CachePath = AppDomain.CurrentDomain.BaseDirectory + @"/Cache/";
        public string ConfigName = AppDomain.CurrentDomain.BaseDirectory + @"Configs.json";
        /// <summary>
        /// Path of the last file opened by MediaPlayer. It stays empty until then, and
        /// Button_Click_4 checks for that before taking a snapshot.
        /// </summary>
        public string CurrentSourcePath = "";
        /// <summary>
        /// Tag of the selected tree item. It serves both as the switch key for the category and as
        /// the folder name appended to SetPage.CurrentPath.
        /// </summary>
        public string CurrentSelectTree = "";
        /// <summary>
        /// Card that a drop goes into. Tag_DragOver sets it to the hovered card,
        /// ContentCont_DragEnter to the selected card, and TagButton_Click to the clicked card.
        /// </summary>
        public string CopyCardName = "";
        /// <summary>
        /// Remembered card index for each category, one slot per category name in the order used by
        /// SaveCardID and SetSelectCardID.
        /// </summary>
        public int[] CurrentCardID = new int[5] { 0, 0, 0, 0, 0 };

        public MainWindow()
        {
            // The sound engine singleton is registered with the waveform timeline before the VLC
            // player is created, so Player is ready once the constructor returns.
            InitializeComponent();
            soundEngine = NAudioEngine.Instance;
            waveformTimeline.RegisterSoundPlayer(soundEngine);
            InitVLCPlayer();
        }

        // 初始化VLC播放器
        private void InitVLCPlayer()
        {
            // 创建 VLC 播放器实例（指定 VLC 库路径）
            vlcControl.SourceProvider.CreatePlayer(new DirectoryInfo(VLCPath));
            // Player is the media player that the source provider has just created for that
            // library folder.
            Player = vlcControl.SourceProvider.MediaPlayer;
        }

        /// <summary>
        /// Set once in Window_Loaded; while it is non-null, later Loaded events return at once.
        /// </summary>
        public static MainWindow Instance { get; set; }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 防止重复执行初始化逻辑
            if (Instance != null) return;
            Instance = this;
            // Created here rather than in the constructor, so MediaPlayer and the play buttons
            // only work after Loaded has run.
            vlcControlx = new VlcControlx();
            // The configuration is read before the first listing is built, and it is written back
            // once the statistics and update calls have returned.
            Config.ReadConfigJson();
            LoadMediaList();
            UserStatistics statistics = new UserStatistics();
            statistics.StartRegister();
            update.UpdateVersion();
            Config.WriteConfigJson();
        }
        /// <summary>
        /// Opens a file through vlcControlx and copies the matching list row into PlayingInfo. A
        /// missing file shows a message and refreshes the listing instead, which drops files that
        /// were deleted on disk.
        /// </summary>
        public void MediaPlayer(string source)
        {
            if (!File.Exists(source))
            {
                message.ShowMessage("媒体不存在！", 1);
                Refresh_Click(null, null);
                return;
            }

            CurrentSourcePath = source;
            vlcControlx.OpenSource(source);
            // The list's selected index is used as the MediaInfoSave row. MediaToList appends rows
            // and items in the same filtered order, so the two line up.
            int SelectId = MediaPage.MediaList.SelectedIndex;
            for (int i = 0; i < 10; i++)
            {
                PlayingInfo[i] = MediaInfoSave[SelectId, i];
            }
        }

        private void Player_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void 进度条_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing on the progress bar pauses the player; releasing it seeks and resumes.
            进度条_ButtonDown();
        }

        private void 进度条_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            进度条_ButtonUp();
        }

        public void 进度条_ButtonDown()
        {
            // Pauses for the length of a drag, so the seek in 进度条_ButtonUp starts from a still
            // player. Any error from Pause is ignored.
            try
            {
                Player.Pause();
            }
            catch
            {

            }
        }

        public void 进度条_ButtonUp()
        {
            // Prog.Value is cast straight to Player.Time, which VLC counts in milliseconds. A
            // value of 90000.7 therefore seeks to 1:30.000.
            Player.Time = (long)Prog.Value;
            Player.Play();
        }

        private void Play_B_Click(object sender, RoutedEventArgs e)
        {
            // Click播放按钮
            vlcControlx.StartPlay();


        }

        /// <summary>
        /// 音量调节
        /// </summary>
        private void Volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider can raise ValueChanged while InitializeComponent is still running, before
            // Player is assigned, so both are checked first.
            if (Volume == null || Player == null) return;
            try
            {
                Player.Audio.Volume = (int)Volume.Value;
            }
            catch
            {

            }
        }
        /// <summary>
        /// 鼠标滚动改变音量
        /// </summary>
        private void 播放器_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is 120 per wheel notch, so one notch adds or removes 6. The slider limits the
            // value to its own range before it is passed to VLC.
            double VolumeAdd = e.Delta / 20d;
            Volume.Value += VolumeAdd;
            Player.Audio.Volume = (int)Volume.Value;
        }

        private void B_Copy6_Click(object sender, RoutedEventArgs e)
        {
            // If VLC is muted, the slider gets the remembered volume back; otherwise the current
            // volume is saved and the slider set to 0. Setting the slider also runs
            // Volume_ValueChanged. vlcControlx.Muted is called afterwards in both cases.
            if (Player.Audio.IsMute)
            {
                Volume.Value = VolumeValue;
            }
            else
            {
                VolumeValue = Volume.Value;
                Volume.Value = 0;
            }
            vlcControlx.Muted();
        }

        private void Play_B_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (VideoExpander.IsExpanded)
            {
                VideoExpander.IsExpanded = false;
            }
            else
            {
                VideoExpander.IsExpanded = true;
            }
        }

        public void ShowPicture()
        {
        }

        private void OnCompleted(object sender, RoutedEventArgs e)
        {
            AnimationHelper.RemoveCompletedHandler(sender as Grid, OnCompleted);
        }
        #region 窗体相关
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Environment.Exit ends the process at once, so the configuration has to be written
            // first.
            Config.WriteConfigJson();
            Environment.Exit(0);
        }

        private void Maximize_Click(object sender, RoutedEventArgs e)
        {
            // The window counts as maximized only when its bounds match the work area exactly.
            // That area leaves out the taskbar, unlike WindowState.Maximized.
            Rect rcwork = SystemParameters.WorkArea;

            if (rcwork.Width != Width || rcwork.Height != Height ||
                rcwork.Top != Top || rcwork.Left != Left)
            {
                // Bounds are saved only when leaving the normal size, so a restore always returns
                // to the last size the user had set.
                rcnormal = new Rect(this.Left, this.Top, Width, Height);

                Maximize.Content = "\uE843";
                Maximize.FontSize = 16;

                this.Left = rcwork.Left;
                this.Top = rcwork.Top;
                this.Width = rcwork.Width;
                this.Height = rcwork.Height;
            }
            else
            {
                Maximize.Content = "\uE601";
                Maximize.FontSize = 20;

                Left = rcnormal.Left;
                Top = rcnormal.Top;
                Width = rcnormal.Width;
                Height = rcnormal.Height;
            }

            // Unless the video is in full mode, the player is held to a third of the new height; a
            // work area 900 high gives a MaxHeight of 300.
            if (!isFull)
            {
                vlcControl.MaxHeight = this.Height / 3;
            }
        }
        /// <summary>
        /// 窗口最小化
        /// </summary>
        private void Minimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }


        private void ToMost_Click(object sender, RoutedEventArgs e)
        {
            // Both brushes are looked up each time, so they come from whichever theme dictionary
            // is currently merged.
            var FontNormalColor = this.FindResource("FontNormalColor") as SolidColorBrush;
            var ThemeColor = this.FindResource("ThemeColor") as SolidColorBrush;
            // The pin button takes the theme colour while the window is on top, and the normal
            // font colour otherwise.
            if (this.Topmost == false)
            {
                this.Topmost = true;
                ToMost.Foreground = ThemeColor;
                ToMost.ToolTip = "点击取消置顶";
            }
            else
            {
                this.Topmost = false;
                ToMost.Foreground = FontNormalColor;
                ToMost.ToolTip = "将窗口置于最顶端";
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer pressed, so any error is
                // ignored.
                DragMove();
            }
            catch
            {

            }
        }

        private void 菜单栏_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        #endregion
        #region 主题切换
        /// <summary>
        /// 1 selects the Night dictionary and any other value selects Light. Each choice also plays
        /// its own sound and changes the lamp button's text.
        /// </summary>
        public void Theme(int i)
        {
            string color;
            if (i == 1)
            {
                color = "Night";
                PlaySound("off.mp3");
                lamp.Content = "开灯";
            }
            else
            {
                color = "Light";
                PlaySound("on.mp3");
                lamp.Content = "熄灯";
            }
            // Loads ./Theme/Night.xaml or ./Theme/Light.xaml as a resource relative to the
            // application.
            ResourceDictionary resourceDictionary = Application.LoadComponent(new Uri("./Theme/" + color + ".xaml", UriKind.Relative)) as ResourceDictionary;
            var md = this.Resources.MergedDictionaries;
            // The merged dictionaries are cleared first, so only one theme's resources are present
            // at a time.
            md.Clear();
            md.Add(resourceDictionary);
            // The pin button's Foreground was assigned as a brush object rather than a resource
            // reference, so it is set again from the new theme.
            var ThemeColor = this.FindResource("ThemeColor") as SolidColorBrush;
            if (this.Topmost == true)
            {
                ToMost.Foreground = ThemeColor;
            }
        }
        #endregion
        /// <summary>
        /// Plays a file from Resources/Sound under the base folder through the Sound element.
        /// Nothing plays when the option is off in SetPage or the element does not exist. Any error
        /// is ignored.
        /// </summary>
        public void PlaySound(String Source)
        {
            try
            {
                if (SetPage.isOpenSound.IsChecked == false || Sound == null) return;
                Sound.Source = new Uri(AppDomain.CurrentDomain.BaseDirectory + "/Resources/Sound/" + Source, UriKind.Absolute);
                Sound.Play();
            }
            catch
            {
            }
        }

        private void IsDownPic_Checked(object sender, RoutedEventArgs e)
        {
            // Checked gives the Light theme, and unchecked gives the Night theme.
            Theme(0);
        }

        private void IsDownPic_Unchecked(object sender, RoutedEventArgs e)
        {
            Theme(1);
        }


        private void ContentCont_Drop(object sender, DragEventArgs e)
        {

            // A drop needs a library path and at least one card. Without a path it hands over to
            // Config.DefaultRoot. With no cards it first asks for a card name and creates that
            // card, and an empty name cancels. The import then refreshes the list.
            try
            {
                if (SetPage.CurrentPath == "")
                {
                    ShowTip.Visibility = Visibility.Hidden;
                    message.ShowMessage("还没有素材库，先新建一个素材库吧");
                    Config.DefaultRoot();
                    return;
                }
                if (TagPan.Children.Count == 0)
                {
                    ShowTip.Visibility = Visibility.Hidden;
                    var outname = InputShow("为这首歌创建第一个卡片夹吧", "新标签");
                    if (outname == "")
                        return;
                    AddNewTag(outname);
                }
                GetDrop(e, true);
            }
            catch (Exception ex)
            {
                message.ShowPopup(ex.Message);
            }
        }

        private void ContentCont_MouseMove(object sender, MouseEventArgs e)
        {
            // The settings and about pages are shown in another grid, so no file is dragged from
            // them.
            if (SetTree.IsSelected == true || AboutTree.IsSelected == true)
            {
                return;
            }
            // Holding the left button over the list starts a file drag of the selected item. The
            // item can then be dropped on another card or outside the application.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var SelectIndex = MediaPage.MediaList.SelectedIndex;
                if (SelectIndex < 0) return;
                string MediaFullName;
                MediaFullName = MediaInfoSave[SelectIndex, 0];
                if (string.IsNullOrEmpty(MediaFullName))
                    return;
                var DirName = CurrentSelectCardPath();
                var file = new FileInfo(MediaFullName);
                // CurrentSelectCardPath ends with a separator, so one is added to DirectoryName
                // before comparing. An item that already lies in the selected card hides the drop
                // hint.
                if (file.DirectoryName + "\\" == DirName)
                {
                    ShowTip.Visibility = Visibility.Hidden;
                }
                string[] dragText = { MediaFullName };
                DataObject obj = new DataObject(DataFormats.FileDrop, dragText);
                // DoDragDrop returns only when the drag ends, so the pause option below acts after
                // the drop, not when the drag starts.
                DragDrop.DoDragDrop(ContentCont, obj, DragDropEffects.Copy);

                if (SetPage.isDragPause.IsChecked == true && Player.IsPlaying())
                {
                    Player.Pause();
                }
            }
        }
        public void CardDrag_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Builds library path + category + \ + card + \. With CurrentPath Lib\, category X and
        /// card Y this gives Lib\X\Y\. CurrentPath must end with a separator. The trailing one is
        /// kept because callers compare the result with a DirectoryName plus \.
        /// </summary>
        public string CurrentSelectCardPath()
        {
            string name = SelectCardName.Text;
            return SetPage.CurrentPath + CurrentSelectTree + "\\" + name + "\\";
        }

        /// <summary>
        /// Same shape as CurrentSelectCardPath, but for the card under the drag rather than the
        /// selected card.
        /// </summary>
        public string CurrentCopyCardPath()
        {
            return SetPage.CurrentPath + CurrentSelectTree + "\\" + CopyCardName + "\\";
        }

        private void TreeView_SelectChange(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tree item's Tag becomes CurrentSelectTree. Any error, such as a null Tag, is
                // ignored by the catch below.
                var treeitem = sender as TreeViewItem;
                CurrentSelectTree = treeitem.Tag.ToString();
                switch (CurrentSelectTree)
                {
                    case "设置":
                        SetContentGrid.Visibility = Visibility.Visible;
                        SetContentCont.Content = SetPage;
                        folder.showSize();
                        break;
                    case "关于":
                        SetContentGrid.Visibility = Visibility.Visible;
                        SetContentCont.Content = AboutPage;
                        break;
                    // Any other tag is a category folder. The list is emptied, the card buttons
                    // are rebuilt from disk, and the remembered card is checked again.
                    default:
                        ContentCont.Content = MediaPage;
                        MediaPage.MediaList.Items.Clear();
                        CountBadge.Text = "";
                        CardAddTagPan();
                        SetSelectCardID();
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the list page for one card and rebuilds MediaInfoSave to match. In the template
        /// category each subfolder is one item, with a thumbnail taken from a preview video. In the
        /// other categories each file with a supported extension is one item. A non-empty search
        /// box keeps only names that contain its text, with case-sensitive ordinal matching.
        /// </summary>
        public void MediaToList(string CardName)
        {
            try
            {
                // An empty name leaves the list and MediaInfoSave as they were.
                if (CardName == "")
                {
                    return;
                }
                bool isSearch = false;
                if (SearchBox.Text != "")
                    isSearch = true;
                ScrollViewer.SetHorizontalScrollBarVisibility(MediaPage.MediaList, ScrollBarVisibility.Disabled);
                MediaPage.MediaList.Items.Clear();
                CountBadge.Text = "";
                // Card folder without a trailing separator: library + category + \ + card.
                string PathN = SetPage.CurrentPath + CurrentSelectTree + "\\" + CardName;
                // Written here so SelectCardName stays in step with the list; the queued callbacks
                // and CurrentSelectCardPath both read it.
                SelectCardName.Text = CardName;
                DirectoryInfo TheFolder = new DirectoryInfo(PathN);
                if (TheFolder.Exists)
                {
                    if (CurrentSelectTree == "特效模板")
                    {
                        var Folders = TheFolder.GetDirectories();
                        var directoryComparer = new EffectDirectoryComparer();
                        Array.Sort(Folders, directoryComparer);
                        int FolderMax = Folders.Length;//文件夹数量
                        int n = 0;
                        // Rows are sized for every folder, so folders skipped by the search or
                        // deleted as empty leave null rows at the end.
                        MediaInfoSave = new string[FolderMax, 10];
                        foreach (DirectoryInfo FileFolder in Folders)
                        {
                            if (isSearch && !FileFolder.Name.Contains(SearchBox.Text)) continue;
                            var PicPath = 模板预览(FileFolder.FullName);
                            // Empty template folders are deleted from disk during the listing and
                            // get neither a row nor an item.
                            if (FileFolder.GetFiles().Length + FileFolder.GetDirectories().Length == 0)
                            {
                                //删除空文件夹
                                FileFolder.Delete();
                                continue;
                            }
                            MediaInfoSave[n, 0] = PicPath;
                            MediaInfoSave[n, 1] = FileFolder.Name;
                            MediaInfoSave[n, 2] = FileFolder.FullName;
                            MediaInfoSave[n, 4] = FileFolder.CreationTime.ToString();
                            MediaInfoSave[n, 5] = FileFolder.LastAccessTime.ToString();
                            MediaInfoSave[n, 6] = FileFolder.LastWriteTime.ToString();
                            // Fallback icon for templates without a preview video, resolved
                            // against the current working directory.
                            var logo = Environment.CurrentDirectory + "\\Resources\\Image\\LOGO-256 (2).ico";
                            if (PicPath != null)
                            {
                                // Thumbnails are cached per card as <template name>.jpg, so later
                                // visits reuse the frame without running ffmpeg again.
                                string ImageCachePath = CachePath + "EffectImage/" + SelectCardName.Text + "/";
                                var CatchPath = ImageCachePath + MediaInfoSave[n, 1] + ".jpg";
                                if (!System.IO.Directory.Exists(ImageCachePath))
                                {
                                    System.IO.Directory.CreateDirectory(ImageCachePath);
                                }
                                try
                                {
                                    if (!System.IO.File.Exists(CatchPath))
                                    {
                                        // CatchImg waits for ffmpeg, so on a first visit the jpg
                                        // exists, if ffmpeg could make it, when the loop below runs.
                                        CatchImg(PicPath, CatchPath);
                                    }
                                    // logo points at the cache path even when ffmpeg produced
                                    // nothing. In that case the File.Exists loop below does not
                                    // run and the item has no picture.
                                    logo = CatchPath;
                                }
                                catch
                                {

                                }
                            }
                            MediaPage.MediaList.ItemTemplate = this.FindResource("VideoDataTemplate") as DataTemplate;
                            BitmapImage BitImg = null;
                            // An image file that is missing or does not decode leaves the item
                            // without a picture. Reading the bytes into memory with OnLoad caching
                            // keeps the file unlocked after decoding, so it can later be replaced
                            // or deleted.
                            while (System.IO.File.Exists(logo))
                            {
                                if (System.IO.File.Exists(logo))
                                {
                                    BitImg = new BitmapImage();
                                    BitImg.BeginInit();
                                    BitImg.CacheOption = BitmapCacheOption.OnLoad;
                                    try
                                    {
                                        using (Stream sm = new MemoryStream(File.ReadAllBytes(logo)))
                                        {
                                            BitImg.StreamSource = sm;
                                            BitImg.EndInit();
                                            BitImg.Freeze();
                                        }
                                        break;
                                    }
                                    catch
                                    {
                                        BitImg = null;
                                        break;
                                    }
                                }
                            }
                            // ID is the item's one-based position in the list.
                            MediaPage.MediaList.Items.Add(new MusicCardInfo()
                            {
                                ID = MediaPage.MediaList.Items.Count + 1,
                                Pic = BitImg,
                                Name = FileFolder.Name,
                            });

                            n++;
                        }
                        // The badge stays blank rather than showing 0 when nothing matched.
                        int MediaCount = MediaPage.MediaList.Items.Count;
                        if (MediaCount == 0)
                            CountBadge.Text = "";
                        else
                            CountBadge.Text = MediaCount.ToString();
                    }
                    else
                    {
                        var file = TheFolder.GetFiles();
                        var fileComparer = new FileComparer();
                        // FileComparer sets the order of the files, and so the order of both rows
                        // and list items.
                        Array.Sort(file, fileComparer);
                        int filesCount = file.Length;
                        int n = 0;
                        MediaInfoSave = new string[filesCount, 10];
                        // Captured separately for each call, so every queued callback knows which
                        // listing's array it was made for.
                        var Rows = MediaInfoSave;
                        foreach (FileInfo FSys in file)
                        {
                            if (isSearch && !FSys.Name.Contains(SearchBox.Text)) continue;

                            string FileFormat = FSys.Extension;
                            // MediaConExt filters by extension. Unsupported files get neither a
                            // row nor an item, and they do not advance n.
                            if (!FormatConverter.MediaConExt(FileFormat)) continue;
                            MediaInfoSave[n, 0] = FSys.FullName;
                            MediaInfoSave[n, 1] = FSys.Name;
                            MediaInfoSave[n, 2] = FSys.DirectoryName;
                            MediaInfoSave[n, 3] = EveryCode.GetMB(FSys.Length);
                            MediaInfoSave[n, 4] = FSys.CreationTime.ToString();
                            MediaInfoSave[n, 5] = FSys.LastAccessTime.ToString();
                            MediaInfoSave[n, 6] = FSys.LastWriteTime.ToString();
                            n++;
                            string picpath = "";
                            // Each item is queued at Background priority, after input and
                            // rendering. MediaToList therefore returns with all rows filled while
                            // the items are still arriving, and each callback updates the count
                            // badge itself.
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                            {
                                // Another card, a refresh or a category without cards has replaced
                                // this listing before the callback ran, so its item is not added.
                                if (Rows != MediaInfoSave || SelectCardName.Text != CardName) return;
                                // The item template and item type depend on the category. A
                                // category not listed here adds nothing but still updates the
                                // badge.
                                switch (CurrentSelectTree)
                                {
                                    case "视频素材":
                                        MediaPage.MediaList.ItemTemplate = this.FindResource("VideoDataTemplate") as DataTemplate;
                                        string source = FSys.FullName;
                                        // Video thumbnails are cached per card under the full file
                                        // name plus .jpg, so clip.mp4 becomes clip.mp4.jpg.
                                        string ImageCachePath = CachePath + "VideoImage/" + SelectCardName.Text + "/";
                                        var CatchPath = ImageCachePath + FSys.Name + ".jpg";
                                        if (!Directory.Exists(ImageCachePath))
                                        {
                                            Directory.CreateDirectory(ImageCachePath);
                                        }
                                        try
                                        {
                                            if (!File.Exists(CatchPath))
                                            {
                                                // CatchImg starts ffmpeg and waits for it on the UI
                                                // thread, once for each video that has no cached
                                                // frame yet.
                                                CatchImg(source, CatchPath);
                                            }
                                            picpath = CatchPath;
                                        }
                                        catch
                                        {
                                            picpath = "pack://application:,,,/Resources/Images/test.png";
                                        }
                                        BitmapImage BitImg = null;
                                        while (File.Exists(picpath))
                                        {
                                            if (File.Exists(picpath))
                                            {
                                                BitImg = new BitmapImage();
                                                BitImg.BeginInit();
                                                BitImg.CacheOption = BitmapCacheOption.OnLoad;
                                                try
                                                {
                                                    using (Stream sm = new MemoryStream(File.ReadAllBytes(picpath)))
                                                    {
                                                        BitImg.StreamSource = sm;
                                                        BitImg.EndInit();
                                                        BitImg.Freeze();
                                                    }
                                                }
                                                catch
                                                {
                                                    BitImg = null;
                                                }
                                                break;
                                            }
                                        }
                                        MediaPage.MediaList.Items.Add(new MusicCardInfo()
                                        {
                                            ID = MediaPage.MediaList.Items.Count + 1,
                                            Pic = BitImg,
                                            Name = FSys.Name
                                        });
                                        break;
                                    case "平面设计":
                                        MediaPage.MediaList.ItemTemplate = this.FindResource("PictureDataTemplate") as DataTemplate;
                                        // Picture items are decoded at full size straight from the
                                        // original file; no thumbnail is cached for them.
                                        MediaPage.MediaList.Items.Add(new PTInfo
                                        {
                                            Pic = GetImage(FSys.FullName) ?? GetImage("pack://application:,,,/Resources/Images/test.png"),
                                        });
                                        break;
                                    case "背景音乐":
                                        // Background music and sound effects share the music
                                        // template and show only a position and a name.
                                        MediaPage.MediaList.ItemTemplate = this.FindResource("MusicDataTemplate") as DataTemplate;
                                        MediaPage.MediaList.Items.Add(new MusicCardInfo()
                                        {
                                            ID = MediaPage.MediaList.Items.Count + 1,
                                            Name = FSys.Name
                                        });
                                        break;
                                    case "音效设计":
                                        MediaPage.MediaList.ItemTemplate = this.FindResource("MusicDataTemplate") as DataTemplate;
                                        MediaPage.MediaList.Items.Add(new MusicCardInfo()
                                        {
                                            ID = MediaPage.MediaList.Items.Count + 1,
                                            Name = FSys.Name
                                        });
                                        break;
                                }

                                int MediaCount = MediaPage.MediaList.Items.Count;
                                if (MediaCount == 0)
                                    CountBadge.Text = "";
                                else
                                    CountBadge.Text = MediaCount.ToString();
                            }));
                        }
                    }
                }
                // MediaInfoSave.Length counts every allocated cell (rows times 10). A card with
                // three files that are all filtered out still gives 30, so the empty hint appears
                // only for a folder with no entries of the listed kind. If the card folder does
                // not exist, the previous array is the one tested.
                if (MediaInfoSave.Length == 0)
                {
                    nulist.Visibility = Visibility.Visible;
                }
                else
                {
                    nulist.Visibility = Visibility.Hidden;
                }
            }
            catch
            {
                message.ShowPopup("遇到一些错误...");
            }
        }

        /// <summary>
        /// 获得图片
        /// </summary>
        /// <param name="imagePath">图片地址</param>
        public static BitmapImage GetImage(string imagePath)
        {
            BitmapImage BitImg = new BitmapImage();
            try
            {
                if (File.Exists(imagePath))
                {
                    BitImg.BeginInit();
                    BitImg.CacheOption = BitmapCacheOption.OnLoad;
                    using (Stream sm = new MemoryStream(File.ReadAllBytes(imagePath)))
                    {
                        BitImg.StreamSource = sm;
                        BitImg.EndInit();
                        BitImg.Freeze();
                    }
                }
            }
            catch
            {
            }
            return BitImg;
        }

        /// <summary>
        /// Runs ffmpeg.exe from the application folder with a hidden window and blocks until it
        /// exits. A failure to start it is swallowed and leaves no jpg behind.
        /// </summary>
        public void CatchImg(string fileName, string imgFile)
        {
            try
            {
                var video = "\"" + fileName + "\"";
                var ffmpeg = AppDomain.CurrentDomain.BaseDirectory + "ffmpeg.exe";
                var img = "\"" + imgFile + "\"";
                var timepoint = "00:00:00.00";
                ProcessStartInfo startInfo = new ProcessStartInfo(ffmpeg);
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // ffmpeg writes one image2 frame taken at time zero, with -t 0.001. -y overwrites
                // an existing jpg. Both paths are wrapped in quotes so paths containing spaces
                // survive. Once ffmpeg has exited the jpg is complete, or will not come.
                startInfo.Arguments = "   -i   " + video + "  -y  -f  image2   -ss " + timepoint + " -t 0.001 " + img + "";
                using (Process p = Process.Start(startInfo))
                {
                    p.WaitForExit();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the card panel and the selected card name, then adds one radio button per
        /// subfolder of the category folder, in DirectoryComparer order. If the category folder is
        /// missing, the panel stays empty.
        /// </summary>
        public void CardAddTagPan()
        {
            SetContentGrid.Visibility = Visibility.Hidden;
            // A new array drops the old buttons, so slot numbers start at zero again.
            CardRadio = new RadioButton[CardMaxCount];
            // badge is emptied before the loop because AddTagButton reads it as the slot for the
            // next button.
            badge.Text = "";
            SelectCardName.Text = "";
            TagPan.Children.Clear();
            var PathN = SetPage.CurrentPath + CurrentSelectTree;
            message.DebugOut(PathN);
            if (!Directory.Exists(PathN)) return;
            DirectoryInfo TheFolder = new DirectoryInfo(PathN);
            try
            {
                if (TheFolder.Exists)
                {
                    var Folders = TheFolder.GetDirectories();

                    var directoryComparer = new DirectoryComparer();
                    Array.Sort(Folders, directoryComparer);
                    foreach (DirectoryInfo NextFolder in Folders)
                    {
                        AddTagButton(NextFolder.Name);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Stores the new button in CardRadio at the count shown in badge, which MusicExpanderCount
        /// keeps equal to TagPan's child count; its Tag holds the same count. With three cards the
        /// badge reads 3, so the fourth button goes to CardRadio[3] with Tag 3. An empty badge
        /// means slot 0.
        /// </summary>
        public void AddTagButton(string content)
        {
            int number = TagPan.Children.Count;
            int num = 0;
            if (badge.Text != "")
                num = Convert.ToInt32(badge.Text);
            CardRadio[num] = EveryCode.AddTagButton(content);
            CardRadio[num].Tag = number;
            TagPan.Children.Add(CardRadio[num]);
            MusicExpander.IsExpanded = true;
            MusicExpanderCount();
        }

        public void MusicExpanderCount()
        {
            // Shows blank text instead of 0 when there are no cards, and AddTagButton relies on
            // that to start at slot 0.
            int allMusicCount = TagPan.Children.Count;
            if (allMusicCount == 0)
                badge.Text = "";
            else
                badge.Text = allMusicCount.ToString();
        }

        public void TagButton_MouseLeftButtonDown(object sender, RoutedEventArgs e)//标签左键按下
        {
            // Tag is the button's slot in CardRadio, so pressing the button checks it.
            int id = (int)(sender as RadioButton).Tag;
            CardRadio[id].IsChecked = true;
        }

        public void TagButton_Click(object sender, RoutedEventArgs e)
        {
            // Lists the clicked card and makes it the drop target. Its slot goes into
            // SelectCardName.Tag and into the memory for the current category.
            RadioButton tagbut = sender as RadioButton;
            string content = tagbut.Content.ToString();
            MediaToList(content);
            CopyCardName = content;
            SelectCardName.Tag = tagbut.Tag;
            SaveCardID();
        }

        public void tag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //鼠标左键按下标签
                RadioButton but = (RadioButton)sender;
                var tag = (int)but.Tag;

                CardRadio[tag].IsChecked = true;
                string name = but.Content.ToString();
                // A double click opens the rename prompt. Any exception from the rename, such as
                // Directory.Move failing on a folder in use, shows the in-use message.
                if (e.ClickCount == 2)
                {
                    ReName(tag, name);
                }
            }
            catch
            {
                message.ShowMessage("文件夹下有媒体还在使用，无法重命名", 1);
            }
        }

        /// <summary>
        /// The old path comes from SelectCardName and the new one from the entered name; an empty
        /// or unchanged name cancels. Directory.Move throws if a card with the new name exists, and
        /// the exception goes up to the caller.
        /// </summary>
        public void ReName(int button, string cardname)
        {
            //强制重命名卡片夹
            var result = InputShow("为卡片夹重命名", cardname);
            if (result == "" || result == cardname) return;
            var PathOld = CurrentSelectCardPath();
            if (Directory.Exists(PathOld))
            {
                string PathNew = SetPage.CurrentPath + CurrentSelectTree + "\\" + result + "\\";
                Directory.Move(PathOld, PathNew);
                Refresh_Click(null, null);
                // The refresh rebuilds the buttons in sorted order, so the renamed card is found by
                // its new name, not by its old index.
                foreach (RadioButton card in CardRadio)
                {
                    if (card != null && card.Content.ToString() == result) card.IsChecked = true;
                }
            }
        }

        public void Tag_Drop(object sender, DragEventArgs e)
        {
            try
            {
                RadioButton tagbut = sender as RadioButton;
                var HoverColor = this.FindResource("HoverColor") as SolidColorBrush;
                // Restores the hover colour and closes the target popup before deciding whether to
                // import.
                CardRadio[(int)tagbut.Tag].Background = HoverColor;
                pop.IsOpen = false;
                // Both Tags are boxed ints compared as objects, so this is true only when both are
                // the Tag of the same button. That happens when the drop lands on the selected
                // card, whose files are already listed.
                if (tagbut.Tag == CardRadio[(int)SelectCardName.Tag].Tag)
                {
                    return;
                }
                // The list is not refreshed, because it shows the selected card and not the card
                // the files went into.
                GetDrop(e, false);
            }
            catch (Exception thing)
            {
                message.ShowPopup(thing.Message);
            }
        }

        public void GetDrop(DragEventArgs e, bool isRefreshList)//拖入获取列对话框
        {
            try
            {
                // Only file-list drops are handled. An import is started for each dropped path, in
                // order.
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    var PathCount = ((System.Array)e.Data.GetData(DataFormats.FileDrop)).Length;
                    for (var i = 0; i < PathCount; i++)
                    {
                        var DropFullName = ((System.Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(i).ToString();
                        ShowTip.Visibility = Visibility.Hidden;
                        ImportFile(DropFullName, isRefreshList);
                    }
                }
            }
            catch (Exception thing)
            {
                message.ShowMessage(thing.Message, 1);
            }
        }

        /// <summary>
        /// This is async void, so GetDrop starts the imports for all dropped paths without waiting
        /// for any of them. Exceptions thrown after the first await are not caught by GetDrop's try
        /// block, so the copy, move and unpack report their own.
        /// </summary>
        public async void ImportFile(string DropFullName, bool isRefreshList)
        {
            // A dropped folder is accepted only in the template category, where it is copied whole
            // as one template. In other categories a folder is neither imported nor reported.
            if (Directory.Exists(DropFullName) && CurrentSelectTree == "特效模板")
            {
                message.ShowPopup(DropFullName);
                message.ShowPopup(CurrentSelectCardPath() + "\\");
                // Dropping a folder that is already the target card does nothing.
                if (DropFullName + "\\" == CurrentCopyCardPath())
                {
                    return;
                }

                await ToEffectList(DropFullName);
            }
            else if (File.Exists(DropFullName))
            {
                var CurrentFile = new FileInfo(DropFullName);

                // A file that already sits in the target card is ignored.
                if (CurrentFile.DirectoryName + "\\" == CurrentCopyCardPath())
                {
                    return;
                }
                var FileName = CurrentFile.Name;
                //过滤特殊字符
                Regex re = new Regex(",\\:|\\;|\\/|\\\\|\\||\\,|\\*|\\?|\\\"|\\<|\\>");
                FileName = re.Replace(FileName, "");
                string CardName = CopyCardName;
                // The target name also loses a fixed suffix. If a file with that name already
                // exists in the card, the import stops with a message.
                var SaveFullName = SetPage.CurrentPath + CurrentSelectTree + "\\" + CardName + "\\" + FileName.Replace("_爱给网_aigei_com", "");  //拼接新文件路径

                if (File.Exists(SaveFullName))
                {
                    message.ShowMessage("文件已存在！", 1);
                    return;
                }
                // The target folder is the card under the drag, CopyCardName, which the file is
                // saved in and an archive is unpacked in; it can differ from the selected card.
                var CurrentDirectory = new DirectoryInfo(CurrentCopyCardPath());
                if (!CurrentDirectory.Exists)
                {
                    CurrentDirectory.Create();
                }

                var Extension = CurrentFile.Extension;
                // Each category accepts only its own extensions through FormatConverter. Any other
                // category accepts every file.
                switch (CurrentSelectTree)
                {
                    case "特效模板":
                        if (!FormatConverter.PackConExt(Extension))
                        {
                            message.ShowMessage("不支持的压缩格式！", 1);
                            return;
                        }
                        break;

                    case "视频素材":
                        if (!FormatConverter.VideoConExt(Extension))
                        {
                            message.ShowMessage("不支持的视频格式！", 1);
                            return;
                        }
                        break;

                    case "背景音乐":
                        if (!FormatConverter.MusicConExt(Extension))
                        {
                            message.ShowMessage("不支持的音频格式！", 1);
                            return;
                        }
                        break;
                    case "音效设计":
                        if (!FormatConverter.MusicConExt(Extension))
                        {
                            message.ShowMessage("不支持的音频格式！", 1);
                            return;
                        }
                        break;
                    case "平面设计":
                        if (!FormatConverter.PictureConExt(Extension))
                        {
                            message.ShowMessage("不支持的图片格式！", 1);
                            return;
                        }
                        break;
                }

                // Compares the grandparent folders of the source and the target. When moving
                // Lib\Music\A\x.mp3 to card B, both give Lib\Music, so the Inside setting applies;
                // a file from elsewhere uses Outside. Index 0 means move, any other index copy.
                var ToDir = Directory.GetParent(CurrentFile.DirectoryName).FullName;
                var ToDir2 = Directory.GetParent(new FileInfo(SaveFullName).DirectoryName).FullName;
                string InsideOutside = "";
                if (ToDir == ToDir2)
                {
                    if (SetPage.Inside.SelectedIndex == 0)
                    {
                        InsideOutside = "move";
                    }
                    else
                    {
                        InsideOutside = "copy";
                    }
                }
                else
                {
                    if (SetPage.Outside.SelectedIndex == 0)
                    {
                        InsideOutside = "move";
                    }
                    else
                    {
                        InsideOutside = "copy";
                    }
                }
                try
                {
                    switch (InsideOutside)
                    {
                        case "copy":
                            {
                                CopyProg.Visibility = Visibility.Visible;
                                // The file operation runs on a pool thread. Execution resumes on
                                // the UI thread after the await, so CopyProg can be hidden
                                // directly.
                                await Task.Run(() =>
                                {
                                    CurrentFile.CopyTo(SaveFullName);
                                });
                                CopyProg.Visibility = Visibility.Hidden;
                            }
                            break;
                        case "move":
                            {
                                CopyProg.Visibility = Visibility.Visible;
                                await Task.Run(() =>
                                {
                                    CurrentFile.MoveTo(SaveFullName);
                                });
                                CopyProg.Visibility = Visibility.Hidden;
                            }
                            break;
                    }
                    // Templates arrive as archives. After the copy or move, the archive is
                    // unpacked into a folder named after the file without its extension, and then
                    // deleted from the card.
                    if (CurrentSelectTree == "特效模板")
                    {
                        // Replace removes every occurrence of the extension text, so pack.zip
                        // gives the folder pack.
                        string UnpackPath = CurrentDirectory.FullName + "\\" + FileName.Replace(Extension, "");
                        CopyProg.Visibility = Visibility.Visible;
                        await Task.Run(() =>//解压
                        {
                            UnpackFile(SaveFullName, UnpackPath);
                        });
                        File.Delete(SaveFullName);
                        CopyProg.Visibility = Visibility.Hidden;
                    }
                }
                catch (Exception thing)
                {
                    // A locked file, a target that appeared meanwhile or an archive that cannot be
                    // read stops the import; an archive that was not unpacked stays in the card.
                    CopyProg.Visibility = Visibility.Hidden;
                    message.ShowMessage(thing.Message, 1);
                }
            }
            // The refresh happens only after this path's import has finished; an early return
            // skips it.
            if (isRefreshList)
            {
                Refresh_Click(null, null);
            }
        }

        /// <summary>
        /// Copies a dropped template folder into the target card as a subfolder of the same name. A
        /// template of that name that already exists, or an empty folder, is skipped.
        /// </summary>
        public async Task ToEffectList(string DropFullName)
        {
            DirectoryInfo dir = new DirectoryInfo(DropFullName);
            string srcdir = dir.FullName;

            // The name is checked against the folders of the card that the template is dropped on.
            if (Directory.Exists(CurrentCopyCardPath() + dir.Name))
            {
                message.ShowMessage("模板已存在...", 1);
                return;
            }
            // The target card path ends with a separator, so CopyDirectory appends the folder name
            // without adding another one.
            string desdir = CurrentCopyCardPath();
            if (dir.GetFiles().Length + dir.GetDirectories().Length == 0)
            {
                return;
            }
            CopyProg.Visibility = Visibility.Visible;
            try
            {
                await Task.Run(() =>
                {
                    //方法调用   
                    CopyDirectory(srcdir, desdir);
                });
            }
            catch (Exception thing)
            {
                // A locked file or one that already stands in the card stops the copy.
                message.ShowMessage(thing.Message, 1);
            }
            CopyProg.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 判断条目是否重复
        /// </summary>
        public bool MediaEx(string name)
        {
            int MediaCount = MediaPage.MediaList.Items.Count;
            for (var i = 0; i < MediaCount; i++)
            {
                if (name == MediaInfoSave[i, 1])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the archive entry by entry with SharpCompress, writing each file under UnpackPath
        /// with its full path kept and existing files overwritten. Directory entries are skipped,
        /// since ExtractFullPath creates the folders a file needs.
        /// </summary>
        public void UnpackFile(string path, string UnpackPath)
        {
            // The root is given a trailing separator so that a sibling folder such as pack2 does
            // not pass the StartsWith test meant for pack.
            string root = Path.GetFullPath(UnpackPath);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            using (var stream = File.OpenRead(path))
            {
                var reader = SharpCompress.Readers.ReaderFactory.Open(stream);
                while (reader.MoveToNextEntry())
                {
                    if (!reader.Entry.IsDirectory)
                    {
                        // Each entry key is resolved against the root first. Entries that would
                        // land outside it, such as ..\x, are skipped.
                        string target = Path.GetFullPath(Path.Combine(root, reader.Entry.Key));
                        if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        reader.WriteEntryToDirectory(UnpackPath, new SharpCompress.Common.ExtractionOptions { ExtractFullPath = true, Overwrite = true });
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first mp4 found anywhere in the template folder. File names containing
        /// preview are preferred, then 预览, then any mp4. Returns null when there is none.
        /// </summary>
        public string 模板预览(string PathN)
        {
            var files = Directory.GetFiles(PathN, "*preview*.mp4", SearchOption.AllDirectories);
            if (files.Length < 1)
            {
                files = Directory.GetFiles(PathN, "*预览*.mp4", SearchOption.AllDirectories);
                if (files.Length < 1)
                {
                    files = Directory.GetFiles(PathN, "*.mp4", SearchOption.AllDirectories);
                }
            }
            if (files.Length > 0)
            {
                return files[0];
            }
            return null;
        }

        /// <summary>
        /// 复制文件夹到其他位置
        /// </summary>
        /// <param name="srcdir">需要复制的文件夹路径</param>
        /// <param name="desdir">复制到的位置</param>
        private void CopyDirectory(string srcdir, string desdir)
        {
            string folderName = srcdir.Substring(srcdir.LastIndexOf("\\") + 1);

            string desfolderdir = desdir + "\\" + folderName;

            // No separator is added when desdir already ends with one: Lib\X\Card\ plus tpl gives
            // Lib\X\Card\tpl.
            if (desdir.LastIndexOf("\\") == (desdir.Length - 1))
            {
                desfolderdir = desdir + folderName;
            }
            string[] filenames = Directory.GetFileSystemEntries(srcdir);

            foreach (string file in filenames)// 遍历所有的文件和目录
            {
                if (Directory.Exists(file))// 先当作目录处理如果存在这个目录就递归Copy该目录下面的文件
                {
                    string currentdir = desfolderdir + "\\" + file.Substring(file.LastIndexOf("\\") + 1);
                    if (!Directory.Exists(currentdir))
                    {
                        Directory.CreateDirectory(currentdir);
                    }
                    // The recursion passes desfolderdir as the parent, so each subfolder's
                    // contents go into the copy created just above.
                    CopyDirectory(file, desfolderdir);
                }
                else // 否则直接Copy文件
                {
                    string srcfileName = file.Substring(file.LastIndexOf("\\") + 1);
                    srcfileName = desfolderdir + "\\" + srcfileName;
                    // The target folder is created when its first file arrives, so a source folder
                    // containing only files still gets its copy.
                    if (!Directory.Exists(desfolderdir))
                    {
                        Directory.CreateDirectory(desfolderdir);
                    }
                    File.Copy(file, srcfileName);
                }
            }//foreach
        }//function end

        public void Tag_DragOver(object sender, DragEventArgs e)
        {
            // Highlights the hovered card and makes it the drop target. The popup naming the
            // target appears only for a card other than the selected one.
            var ThemeColor2 = this.FindResource("ThemeColor2") as SolidColorBrush;
            RadioButton tagbut = sender as RadioButton;
            CardRadio[(int)tagbut.Tag].Background = ThemeColor2;
            CopyCardName = tagbut.Content.ToString();
            if (SelectCardName.Text == CopyCardName) return;
            pop.IsOpen = true;
            TT.Content = ("拖拽素材到：" + CopyCardName);
        }

        public void Tag_DragLeave(object sender, DragEventArgs e)
        {
            // Restores the hover colour and clears the popup when the drag leaves a card.
            RadioButton tagbut = sender as RadioButton;
            var HoverColor = this.FindResource("HoverColor") as SolidColorBrush;
            CardRadio[(int)tagbut.Tag].Background = HoverColor;
            pop.IsOpen = false;
            TT.Content = "";
        }

        private void ContentCont_DragEnter(object sender, DragEventArgs e)
        {
            // Dragging over the list targets the selected card, and the hint shows that card's
            // name.
            CopyCardName = SelectCardName.Text;
            ShowTip.Visibility = Visibility.Visible;
            ShowTipName.Content = "添加素材到：" + CopyCardName;
        }

        private void ContentCont_DragLeave(object sender, DragEventArgs e)
        {
            ShowTip.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Stores the selected card's slot for the current category, so the selection survives a
        /// switch to another category. Unknown categories are ignored.
        /// </summary>
        public void SaveCardID()
        {
            //保存卡片ID
            switch (CurrentSelectTree)
            {
                case "特效模板":
                    CurrentCardID[0] = (int)SelectCardName.Tag;
                    break;
                case "视频素材":
                    CurrentCardID[1] = (int)SelectCardName.Tag;
                    break;
                case "背景音乐":
                    CurrentCardID[2] = (int)SelectCardName.Tag;
                    break;
                case "音效设计":
                    CurrentCardID[3] = (int)SelectCardName.Tag;
                    break;
                case "平面设计":
                    CurrentCardID[4] = (int)SelectCardName.Tag;
                    break;
            }
        }

        /// <summary>
        /// Checks the remembered card again after the buttons have been rebuilt. A remembered slot
        /// with no button holds null, and the resulting exception shows the selection-error popup.
        /// </summary>
        public void SetSelectCardID()
        {
            //设置选择的ID的卡片
            if (!System.IO.Directory.Exists(SetPage.CurrentPath + CurrentSelectTree))
                return;
            if (CardRadio == null)
                return;
            if (TagPan.Children.Count == 0)
                return;
            try
            {
                switch (CurrentSelectTree)
                {

                    case "特效模板":
                        CardRadio[CurrentCardID[0]].IsChecked = true;
                        break;
                    case "视频素材":
                        CardRadio[CurrentCardID[1]].IsChecked = true;
                        break;
                    case "背景音乐":
                        CardRadio[CurrentCardID[2]].IsChecked = true;
                        break;
                    case "音效设计":
                        CardRadio[CurrentCardID[3]].IsChecked = true;
                        break;
                    case "平面设计":
                        CardRadio[CurrentCardID[4]].IsChecked = true;
                        break;
                }
            }
            catch
            {
                message.ShowPopup("卡片夹选择错误");
            }
        }

        /// <summary>
        /// Toggles the card panel and switches the toggle button's glyph to match.
        /// </summary>
        private void Expand()
        {
            if (MusicExpander.IsExpanded)
            {
                MusicExpander.IsExpanded = false;
                ExoandButton.Content = "\uE610";
            }
            else
            {
                MusicExpander.IsExpanded = true;
                ExoandButton.Content = "\uE604";
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            Expand();
        }

        private void MusicExpander_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Expand();
        }

        public void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // When the box held text, clearing it runs SearchBox_TextChanged, which calls
            // Refresh_Click once more with an empty box. The reload and the popup then run again
            // after that nested call returns.
            SearchBox.Text = "";
            MediaPage.MediaList.Items.Clear();
            LoadMediaList();
            message.ShowPopup("已刷新");
        }

        /// <summary>
        /// CardAddTagPan empties SelectCardName, so MediaToList receives an empty name and leaves
        /// the list as it is. SetSelectCardID then checks the remembered card.
        /// </summary>
        private void LoadMediaList()
        {
            CardAddTagPan();
            MediaToList(SelectCardName.Text);
            SetSelectCardID();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // An empty name is refused with an error. Otherwise the card is created and a sound
            // plays.
            var result = InputShow("给你的卡片夹取一个名字吧", "新卡片夹");
            if (result == "")
            {
                message.ShowError("卡片夹名字不能为空");
                return;
            }

            AddNewTag(result);
            PlaySound("添加卡片夹.mp3");
        }

        /// <summary>
        /// Creates the card folder and its button, then checks the new button. If the folder
        /// already exists, only a message is shown.
        /// </summary>
        public void AddNewTag(string name)
        {
            string PathN;
            PathN = SetPage.CurrentPath + CurrentSelectTree + "\\" + name + "\\";
            if (Directory.Exists(PathN)) { message.ShowMessage("\"" + name + "\"" + "卡片夹已存在", 1); return; }
            Directory.CreateDirectory(PathN);
            AddTagButton(name);
            message.ShowPopup("\"" + name + "\"" + "卡片夹添加成功");
            // The new button is the last child, and its slot equals that index because slots
            // follow the child count.
            int id = TagPan.Children.Count - 1;
            CardRadio[id].IsChecked = true;
        }

        /// <summary>
        /// Fills the shared InputBox with a prompt and a default text, shows it modally, and
        /// returns its InputStr once it closes.
        /// </summary>
        public string InputShow(string info, string input)
        {
            InputBox.Info.Text = info;
            InputBox.inputBox.Text = input;
            InputBox.ShowDialog();
            return InputBox.InputStr;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            // Opens Explorer at the selected card's folder.
            Process.Start("ExpLorer", CurrentSelectCardPath());
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            //menu Rename
            string name = CardRadio[(int)SelectCardName.Tag].Content.ToString();
            // Renames the selected card through the same prompt used by a double click, with its
            // current name filled in.
            ReName((int)SelectCardName.Tag, name);
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            //删除卡片
            try
            {
                // Deletes the selected card folder only after confirmation. The trailing separator
                // is cut off before the path goes to DeleteFolder. The buttons are then rebuilt
                // and the first remaining card is checked; with no cards left, the whole listing
                // is refreshed.
                if (message.ShowMessage("确定要删除此卡片夹和卡片夹下的文件吗？", 2) == false) return;
                Folderhandle folderhandle = new Folderhandle();
                folderhandle.DeleteFolder(CurrentSelectCardPath().Substring(0, CurrentSelectCardPath().Length - 1));
                CardAddTagPan();
                if (CardRadio[0] != null)//如果当前的卡片夹还有其它的，就跳到第一个去
                    CardRadio[0].IsChecked = true;
                else
                    Refresh_Click(null, null);
            }
            catch (Exception e1)
            {
                message.ShowMessage(e1.Message, 1);
            }
        }
        private void SearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing only shows the clear button; the filter applies on Enter or the search
            // button. Clearing the box reloads the full listing.
            if (SearchBox.Text != "")
            {
                SearchClose.Visibility = Visibility.Visible;
            }
            else
            {
                SearchClose.Visibility = Visibility.Collapsed;
                Refresh_Click(null, null);
            }
        }

        private void SearchClose_Click(object sender, RoutedEventArgs e)
        {
            SearchBox.Text = "";
            Refresh_Click(null, null);
        }

        public void LocalSearch()
        {
            // Lists the selected card again with the search filter and scrolls to the first item.
            // For categories whose items are queued, Count may still be 0 at this point.
            MediaToList(SelectCardName.Text);
            if (MediaPage.MediaList.Items.Count == 0) return;
            MediaPage.MediaList.ScrollIntoView(MediaPage.MediaList.Items[0]);
        }

        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            LocalSearch();
        }

        private void SearchBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Marking the key handled stops Enter from going any further before the search
                // runs.
                e.Handled = true;
                SearchButton_Click(null, null);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The VLC control is disposed when the window closes.
            vlcControl?.Dispose();
        }

        private void ToMost1_Click(object sender, RoutedEventArgs e)
        {
            // Plays a picked file directly in VLC, bypassing MediaPlayer, so CurrentSourcePath and
            // PlayingInfo keep their previous values.
            var finame = new CommonOpenFileDialog();
            finame.IsFolderPicker = false;
            if (finame.ShowDialog() == CommonFileDialogResult.Cancel) return;

            string sourceFilePath = finame.FileName;
            if (!string.IsNullOrWhiteSpace(sourceFilePath))
            {
                // 播放指定路径的文件
                vlcControl.SourceProvider.MediaPlayer.Play(new Uri(sourceFilePath));
            }
        }

        private void vlcControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Click播放按钮
            vlcControlx.StartPlay();
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            VideoExpander.IsExpanded = false;
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            // Before any media has been opened there is nothing to take a snapshot of.
            if (CurrentSourcePath == "") return;
            // The suggested name is a fixed prefix plus the media name with its extension swapped
            // for .jpg. Replace changes every occurrence of the extension text, so clip.mp4 gives
            // the prefix plus clip.jpg.
            var FileInf = new FileInfo(CurrentSourcePath);
            var UI = new CommonOpenFileDialog();
            UI.IsFolderPicker = false;
            UI.DefaultExtension = "jpg";
            UI.DefaultFileName = "Selranix_" + FileInf.Name.Replace(FileInf.Extension, ".jpg");
            UI.Title = "选择截图保存位置";
            if (UI.ShowDialog() == CommonFileDialogResult.Cancel) return;
            FileInfo Finame = new FileInfo(UI.FileName);
            // VLC writes the frame currently shown to the chosen file.
            Player.TakeSnapshot(Finame);
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            // Switches the video between the full window height and a third of the window's
            // height, and records the mode in isFull for Maximize_Click.
            if (!isFull)
            {
                vlcControl.MaxHeight = this.ActualHeight;
                isFull = true;
            }
            else
            {
                vlcControl.MaxHeight = this.Height / 3;
                isFull = false;
            }
        }
    }
}

/*
 * Links the main window's VLC media player to the main window's controls. The constructor
 * subscribes to the player events, which arrive off the UI thread, so each handler marshals its
 * changes through Dispatcher.Invoke. Play, Pause, StartPlay, OpenSource and Muted drive the player
 * and switch the pause overlay. OpenSource also opens the same file in NAudioEngine. The field
 * initializers dereference MainWindow.Instance and its vlcControl, so both must exist before an
 * instance is created.
 */
using System;
using System.IO;
using System.Windows;
using Vlc.DotNet.Core;
using CollectorPro;
using CollectorPro.Code;
using Vlc.DotNet.Core.Interops.Signatures;

namespace Selranix.Code
{
    public class VlcControlx
    {
        private MainWindow main = MainWindow.Instance;
        private VlcMediaPlayer Player = MainWindow.Instance.vlcControl.SourceProvider.MediaPlayer;
        /// <summary>
        /// These are the button glyphs written into Play_B. The pause glyph is shown while playing,
        /// and the play glyph is shown when paused or stopped.
        /// </summary>
        string pause_ui = "\uE6D7";
        string play_ui = "\uE6DD";
        bool isPlayed;

        public VlcControlx()
        {
            //打开事件
            Player.Opening += MediaPlayer_Opening;
            //开始播放事件
            Player.Playing += MediaPlayer_Playing;
            //暂停事件
            Player.Paused += MediaPlayer_Paused;
            //停止事件
            Player.Stopped += Player_Stopped;
            //播放源更改事件
            Player.MediaChanged += Player_MediaChanged;
            //获取时长
            Player.LengthChanged += Player_LengthChanged;
            //进度
            Player.TimeChanged += Player_TimeChanged;
        }

        private void Player_MediaChanged(object sender, VlcMediaPlayerMediaChangedEventArgs e)
        {
        }

        //播放
        public void Play()
        {
            // Once the media has ended, it is reopened from the main window's current path before
            // Play is called.
            if (Player.State == MediaStates.Ended) OpenSource(main.CurrentSourcePath);
            //播放
            Player.Play();
            //切换播放labl文本播放图片
            main.pasue_ui.Visibility = Visibility.Collapsed;
        }

        //暂停
        public void Pause()
        {
            Player.Pause();

            //切换播放labl文本播放图片
            main.pasue_ui.Visibility = Visibility.Visible;
        }

        public void OpenSource(string url)
        {
            // Null, empty or whitespace paths open nothing, but the memory flush at the end still
            // runs.
            if (!string.IsNullOrWhiteSpace(url))
            {
                // 判断是否是需要展开的格式
                var converter = new  FormatConverter();
                // The extension includes the dot, so "D:\v\clip.mp4" passes ".mp4". The
                // converter's answer decides whether the video expander opens.
                if (converter.VideoConExt(new FileInfo(url).Extension))
                {
                    main.VideoExpander.IsExpanded = true;
                }
                else
                {
                    main.VideoExpander.IsExpanded = false;
                }

                //切换播放labl文本播放图片
                main.pasue_ui.Visibility = Visibility.Collapsed;
                var file = new FileInfo(url);
                // This starts playback of the file. The null means no extra VLC options are
                // passed.
                Player.Play(file, null);
                NAudioEngine.Instance.OpenFile(url);
            }

            new EveryCode().FlushMemory();
        }

        /// <summary>
        /// 开始播放
        /// </summary>
        public void StartPlay()
        {
            try
            {
                // Toggles playback based on the player's current state. Any exception is
                // swallowed, leaving the UI unchanged.
                if (Player.IsPlaying())
                {
                    Pause();
                }
                else
                {
                    Play();
                }
            }
            catch
            {
            }
        }

        //静音
        public void Muted()
        {
            // Flips the mute flag each call, so two calls restore the original state.
            main.vlcControl.SourceProvider.MediaPlayer.Audio.IsMute = !main.vlcControl.SourceProvider.MediaPlayer.Audio.IsMute;
        }

        /// <summary>
        /// 更改进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Player_TimeChanged(object sender, VlcMediaPlayerTimeChangedEventArgs e)
        {
            //系统时间比较快大约一秒钟播放器才解析完
            main.Dispatcher.Invoke(new Action((() =>
            {
                // VLC time is in milliseconds, which matches the Maximum set from Length in
                // Player_LengthChanged. Invoke is synchronous, so the player thread waits until
                // the UI has updated.
                main.Prog.Value = Player.Time;
                    //当前时间
                    // 获取当前搜索时间
                    main.TimeShow1.Text = FormatConverter.RevertToTime(Player.Time);
            })));
        }

        /// <summary>
        /// 获取总时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Player_LengthChanged(object sender, VlcMediaPlayerLengthChangedEventArgs e)
        {
            //系统时间比较快大约一秒钟播放器才解析完
            main.Dispatcher.Invoke(new Action((() =>
            {
                // Sets the slider range to the full media length so that the Time values fit
                // between 0 and Maximum.
                main.Prog.Maximum = Player.Length;
                //当前时间
                // 获取当前搜索时间
                main.TimeShow.Text = FormatConverter.RevertToTime(Player.Length);
            })));
        }

        /// <summary>
        /// 播放结束处发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Player_Stopped(object sender, VlcMediaPlayerStoppedEventArgs e)
        {
            main.Dispatcher.Invoke(new Action((() =>
            {
                // The play glyph is restored when playback stops.
                main.Play_B.Content = play_ui;
            })));
        }

        /// <summary>
        /// 暂停时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MediaPlayer_Paused(object sender, VlcMediaPlayerPausedEventArgs e)
        {
            main.Dispatcher.Invoke(new Action((() =>
            {
                main.Play_B.Content = play_ui;
            })));
        }

        private void MediaPlayer_Playing(object sender, VlcMediaPlayerPlayingEventArgs e)
        {
            main.Dispatcher.Invoke(new Action((() =>
            {
                // While playing, the button shows the pause glyph, which is what the next click
                // will do.
                main.Play_B.Content = pause_ui;
            })));
        }

        /// <summary>
        /// 播放加载中事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MediaPlayer_Opening(object sender, VlcMediaPlayerOpeningEventArgs e)
        {
        }
    }
}

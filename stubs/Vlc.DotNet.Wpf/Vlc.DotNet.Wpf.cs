// Stand-in for Vlc.DotNet.Wpf and Vlc.DotNet.Core, which the package registry does not serve. It is not a player:
// it plays nothing and draws no video. It keeps the player's state and raises the events that its calls imply
// (opening a file: MediaChanged, Opening, Playing; Pause: Paused), so that the code built on the player runs.
using System;
using System.IO;
using System.Windows.Controls;
using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Interops.Signatures;

namespace Vlc.DotNet.Core.Interops.Signatures
{
    public enum MediaStates
    {
        NothingSpecial,
        Opening,
        Playing,
        Paused,
        Ended,
    }
}

namespace Vlc.DotNet.Core
{
    public class VlcMediaPlayerOpeningEventArgs : EventArgs { }
    public class VlcMediaPlayerPlayingEventArgs : EventArgs { }
    public class VlcMediaPlayerPausedEventArgs : EventArgs { }
    public class VlcMediaPlayerStoppedEventArgs : EventArgs { }
    public class VlcMediaPlayerMediaChangedEventArgs : EventArgs { }
    public class VlcMediaPlayerLengthChangedEventArgs : EventArgs { }
    public class VlcMediaPlayerTimeChangedEventArgs : EventArgs { }

    public class VlcAudio
    {
        public bool IsMute { get; set; }

        public int Volume { get; set; } = 100;
    }

    public class VlcMediaPlayer
    {
        private long time;

        public event EventHandler<VlcMediaPlayerOpeningEventArgs> Opening;
        public event EventHandler<VlcMediaPlayerPlayingEventArgs> Playing;
        public event EventHandler<VlcMediaPlayerPausedEventArgs> Paused;
        public event EventHandler<VlcMediaPlayerStoppedEventArgs> Stopped;
        public event EventHandler<VlcMediaPlayerMediaChangedEventArgs> MediaChanged;
        public event EventHandler<VlcMediaPlayerLengthChangedEventArgs> LengthChanged;
        public event EventHandler<VlcMediaPlayerTimeChangedEventArgs> TimeChanged;

        public VlcAudio Audio { get; } = new VlcAudio();

        public MediaStates State { get; private set; } = MediaStates.NothingSpecial;

        /// <summary>
        /// 媒体时长（毫秒）：替身不解码媒体，所以为 0
        /// </summary>
        public long Length { get; }

        public long Time
        {
            get { return time; }
            set
            {
                time = value;
                TimeChanged?.Invoke(this, new VlcMediaPlayerTimeChangedEventArgs());
            }
        }

        public bool IsPlaying()
        {
            return State == MediaStates.Playing;
        }

        public void Play()
        {
            if (State == MediaStates.NothingSpecial) return;
            State = MediaStates.Playing;
            Playing?.Invoke(this, new VlcMediaPlayerPlayingEventArgs());
        }

        /// <summary>
        /// The file and options are ignored and only the state and events change, where Vlc.DotNet
        /// would play the media.
        /// </summary>
        public void Play(FileInfo file, params string[] options)
        {
            Open();
        }

        public void Play(Uri uri, params string[] options)
        {
            Open();
        }

        public void Pause()
        {
            if (State != MediaStates.Playing) return;
            State = MediaStates.Paused;
            Paused?.Invoke(this, new VlcMediaPlayerPausedEventArgs());
        }

        /// <summary>
        /// Writes nothing and returns false; Vlc.DotNet saves the current frame to the file.
        /// </summary>
        public bool TakeSnapshot(FileInfo file)
        {
            return false;
        }

        /// <summary>
        /// Events fire at once on the calling thread and Time never moves by itself; Vlc.DotNet
        /// raises them from libvlc's threads during playback.
        /// </summary>
        private void Open()
        {
            MediaChanged?.Invoke(this, new VlcMediaPlayerMediaChangedEventArgs());
            State = MediaStates.Opening;
            Opening?.Invoke(this, new VlcMediaPlayerOpeningEventArgs());
            time = 0;
            LengthChanged?.Invoke(this, new VlcMediaPlayerLengthChangedEventArgs());
            Play();
        }
    }
}

namespace Vlc.DotNet.Wpf
{
    public class VlcVideoSourceProvider
    {
        public VlcMediaPlayer MediaPlayer { get; private set; }

        /// <summary>
        /// The folder is ignored; Vlc.DotNet loads libvlc from it.
        /// </summary>
        public void CreatePlayer(DirectoryInfo vlcLibDirectory)
        {
            MediaPlayer = new VlcMediaPlayer();
        }
    }

    public class VlcControl : Control, IDisposable
    {
        public VlcVideoSourceProvider SourceProvider { get; } = new VlcVideoSourceProvider();

        /// <summary>
        /// 替身没有打开任何本地库，无需释放
        /// </summary>
        public void Dispose()
        {
        }
    }
}

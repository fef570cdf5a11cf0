// Stand-in for WPFSoundVisualizationLib, which the package registry does not serve: the waveform timeline
// under the player and the player interface that it reads. The timeline draws each peak as a plain bar.
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace WPFSoundVisualizationLib
{
    /// <summary>
    /// 向波形时间轴提供数据的播放器；数据变化时发出 PropertyChanged
    /// </summary>
    public interface IWaveformPlayer : INotifyPropertyChanged
    {
        /// <summary>
        /// 波形：每一段的峰值（0 到 1）
        /// </summary>
        float[] WaveformData { get; }

        /// <summary>
        /// 时长（秒）
        /// </summary>
        double ChannelLength { get; }
    }

    public class WaveformTimeline : FrameworkElement
    {
        private IWaveformPlayer soundPlayer;

        public void RegisterSoundPlayer(IWaveformPlayer soundPlayer)
        {
            this.soundPlayer = soundPlayer;
            soundPlayer.PropertyChanged += (sender, e) => Dispatcher.BeginInvoke(new System.Action(InvalidateVisual));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var data = soundPlayer?.WaveformData;
            if (data == null || data.Length == 0) return;
            var brush = Brushes.Gray;
            double width = ActualWidth / data.Length;
            double middle = ActualHeight / 2;
            for (int i = 0; i < data.Length; i++)
            {
                double height = data[i] * middle;
                drawingContext.DrawRectangle(brush, null, new Rect(i * width, middle - height, width, height * 2));
            }
        }
    }
}

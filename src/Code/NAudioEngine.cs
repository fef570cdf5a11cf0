/*
 * Opens one media file at a time with NAudio and reads it through once. This yields its peak
 * values, about WaveformPoints of them, and its length in seconds; the reader is then rewound and
 * kept open. The single shared Instance is what a WaveformTimeline reads through IWaveformPlayer.
 * The PropertyChanged raised at the end of every OpenFile, whether the file opened or not, is its
 * signal to redraw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NAudio.Wave;
using WPFSoundVisualizationLib;

namespace CollectorPro.Code
{
    /// <summary>
    /// 用 NAudio 打开当前媒体，给波形时间轴提供波形
    /// </summary>
    public class NAudioEngine : IWaveformPlayer
    {
        //波形的段数
        private const int WaveformPoints = 1000;
        /// <summary>
        /// Owned here and disposed at the start of the next OpenFile, so the last file opened stays
        /// locked until then.
        /// </summary>
        private AudioFileReader reader;

        public static NAudioEngine Instance { get; } = new NAudioEngine();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 每一段的峰值
        /// </summary>
        public float[] WaveformData { get; private set; } = new float[0];

        /// <summary>
        /// 时长（秒）
        /// </summary>
        public double ChannelLength { get; private set; }

        /// <summary>
        /// 打开文件并读出波形，文件一直打开到下一个文件
        /// </summary>
        public void OpenFile(string path)
        {
            // Cleared before trying, so a file that fails to open leaves empty data and zero
            // length, not the previous file's values.
            reader?.Dispose();
            reader = null;
            WaveformData = new float[0];
            ChannelLength = 0;
            try
            {
                reader = new AudioFileReader(path);
                WaveformData = ReadPeaks(reader);
                ChannelLength = reader.TotalTime.TotalSeconds;
                reader.Position = 0;
            }
            catch
            {
                //NAudio 读不了的文件（图片、已不存在的文件）没有波形
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(WaveformData)));
        }

        //把音频等分成 WaveformPoints 段，取每段的峰值
        private static float[] ReadPeaks(AudioFileReader file)
        {
            int channels = file.WaveFormat.Channels;
            long frames = file.Length / file.WaveFormat.BlockAlign;
            //整帧读取，各声道一起算
            int size = (int)Math.Max(1, (frames + WaveformPoints - 1) / WaveformPoints) * channels;
            var buffer = new float[size];
            var peaks = new List<float>();
            int read;
            while ((read = file.Read(buffer, 0, size)) > 0)
            {
                float peak = 0;
                for (int i = 0; i < read; i++)
                {
                    peak = Math.Max(peak, Math.Abs(buffer[i]));
                }
                peaks.Add(peak);
            }
            return peaks.ToArray();
        }
    }
}

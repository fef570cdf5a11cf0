/*
 * Writes a known two-second wave to a fresh temp folder for each test. It checks the length and
 * peaks that NAudioEngine.Instance reads, and that a non-audio file leaves no data.
 */
using System;
using System.IO;
using System.Linq;
using CollectorPro.Code;
using NAudio.Wave;
using Xunit;

namespace CollectorPro.Tests
{
    public class NAudioEngineTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // Opening "" fails after disposing the last file's reader, so the folder can be
            // deleted and the shared instance is left empty for the next test.
            NAudioEngine.Instance.OpenFile("");
            Directory.Delete(folder, true);
        }

        //两秒单声道：前一秒无声，后一秒是幅度 0.5 的方波
        private string WriteWave()
        {
            string path = Path.Combine(folder, "half.wav");
            var samples = new float[16000];
            for (int i = 8000; i < samples.Length; i++)
            {
                // Switches sign every 4 samples, so each 16-sample segment of the second half
                // peaks near 0.5 after 16-bit rounding.
                samples[i] = i / 4 % 2 == 0 ? 0.5f : -0.5f;
            }
            using (var writer = new WaveFileWriter(path, new WaveFormat(8000, 16, 1)))
            {
                writer.WriteSamples(samples, 0, samples.Length);
            }
            return path;
        }

        [Fact]
        public void OpenFile_GivesLengthAndPeaksOfEachHalf()
        {
            var engine = NAudioEngine.Instance;
            engine.OpenFile(WriteWave());

            Assert.Equal(2.0, engine.ChannelLength, 2);
            float[] data = engine.WaveformData;
            Assert.NotEmpty(data);
            // At 8000 Hz each segment is 16 samples, giving 1000 segments, and segment 500 starts
            // at sample 8000, so the first half is exactly the silent second.
            Assert.All(data.Take(data.Length / 2), peak => Assert.True(peak < 0.01f, peak.ToString()));
            Assert.All(data.Skip(data.Length / 2), peak => Assert.InRange(peak, 0.45f, 0.55f));
        }

        [Fact]
        public void OpenFile_OfAFileThatIsNotAudio_LeavesEmptyData()
        {
            var engine = NAudioEngine.Instance;
            engine.OpenFile(WriteWave());
            string picture = Path.Combine(folder, "cover.wav");
            File.WriteAllText(picture, "not audio");

            engine.OpenFile(picture);

            Assert.Empty(engine.WaveformData);
            Assert.Equal(0, engine.ChannelLength);
        }
    }
}

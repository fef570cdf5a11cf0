/*
 * Checks FormatConverter's extension test, in mixed case and for refused extensions, and its
 * conversion of milliseconds to mm:ss text.
 */
using CollectorPro.Code;
using Xunit;

namespace CollectorPro.Tests
{
    public class FormatConverterTests
    {
        [Fact]
        public void MediaConExt_AcceptsEachGroupInAnyCase_AndRefusesOthers()
        {
            var converter = new FormatConverter();
            foreach (var ext in new[] { ".MP3", ".Wav", ".m4a", ".MP4", ".Mov", ".wmv", ".JPG", ".psd", ".Zip", ".7z" })
            {
                Assert.True(converter.MediaConExt(ext), ext);
            }
            // ".mp" is a prefix of ".mp3" and ".mp4" and must still be refused.
            foreach (var ext in new[] { ".txt", ".exe", ".mp", "" })
            {
                Assert.False(converter.MediaConExt(ext), ext);
            }
        }

        [Theory]
        [InlineData(9000, "00:09")]
        [InlineData(125000, "02:05")]
        [InlineData(671000, "11:11")]
        public void RevertToTime_ShowsMinutesAndSeconds(double milliSeconds, string expected)
        {
            // For example 125000 ms is 125 s, that is 2 minutes and 5 seconds, so "02:05".
            Assert.Equal(expected, FormatConverter.RevertToTime(milliSeconds));
        }
    }
}

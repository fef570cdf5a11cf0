/*
 * Shows that MD5Encoding hashes the password with the salt appended, while a null salt hashes the
 * password alone, as lowercase hex.
 */
using CollectorPro.Code;
using Xunit;

namespace CollectorPro.Tests
{
    public class TransformTypeTests
    {
        //"abc" 的 MD5
        private const string Abc = "900150983cd24fb0d6963f7d28e17f72";

        [Fact]
        public void MD5Encoding_AppendsTheSalt_AndWithoutOneHashesThePasswordAlone()
        {
            var transform = new TransformType();
            Assert.Equal(Abc, transform.MD5Encoding("ab", "c"));
            Assert.Equal(Abc, transform.MD5Encoding("abc", null));
        }
    }
}

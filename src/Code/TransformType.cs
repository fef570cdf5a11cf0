/*
 * Converts between seconds, clock strings and Unix timestamps, and produces lowercase hexadecimal
 * MD5 digests of strings, with an optional salt appended.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace CollectorPro.Code
{
    public class TransformType
    {
        #region 时间相关
        /// <summary>
        /// 将秒速转为00：00 格式可以直接输出
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public string ToDateTime(int s)
        {
            TimeSpan t = new TimeSpan(0, 0, s);
            // Minutes are not wrapped into hours: 125 gives "02:05" and 3725 gives "62:05".
            return ((int)t.TotalMinutes).ToString().PadLeft(2, '0') + ":" + t.Seconds.ToString().PadLeft(2, '0');
        }

        /// <summary>
        ///将datetime格式的类型转为秒数
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public double ToSecond(DateTime time)
        {
            // Counts only the time of day and ignores the date and milliseconds, so 01:02:03 gives
            // 3723.
            return time.Second + time.Minute * 60 + time.Hour * 60 * 60;
        }

        public DateTime TimeSpanToDateTime(long span)
        {
            // The Unix epoch is converted to local time first and span seconds are added after, so
            // the result is in local time.
            return TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).AddSeconds(span);
        }
        #endregion

        #region MD5加密
        /// <summary>
        /// MD5加密字符串+Salt
        /// </summary>
        /// <param name="rawPass">需要加密的字符串</param>
        /// <param name="salt">传入盐</param>
        /// <returns></returns>
        public string MD5Encoding(string rawPass, object salt)
        {
            // A null salt hashes rawPass alone. Otherwise salt.ToString() is appended before
            // hashing: "abc" with salt 42 hashes "abc42".
            if (salt == null)
            {
                return MD5Encoding(rawPass);
            }

           return MD5Encoding(rawPass + salt.ToString());
        }

        /// <summary>
        /// MD5加密字符串
        /// </summary>
        /// <param name="rawPass">需要加密的字符串</param>
        /// <returns></returns>
        public string MD5Encoding(string rawPass)
        {
            var md5 = MD5.Create();

            var bytes = Encoding.UTF8.GetBytes(rawPass);

            var by = md5.ComputeHash(bytes);

            StringBuilder sb = new StringBuilder();
            foreach (var item in by)
            {
                // "x2" writes two lowercase hex digits per byte, giving 32 characters for the
                // 16-byte digest.
                sb.Append(item.ToString("x2"));
            }

            return sb.ToString();
        }
        #endregion
    }

}

/*
 * Helpers for media files: reading a duration from the Windows Shell item details, formatting
 * milliseconds as minutes and seconds, and sorting file extensions into music, video, picture and
 * archive groups.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Shell32;

namespace CollectorPro.Code
{
    public class FormatConverter
    {
        #region 获取时长
        /// <summary>
        /// 获取音频时长
        /// </summary>
        /// <param name="SongPath"></param>
        /// <returns></returns>
        public static string GetMediaTimes(string SongPath)
        {
            // The Shell namespace needs the folder and the file name separately.
            string dir = Path.GetDirectoryName(SongPath);
            string file = Path.GetFileName(SongPath);

            Shell shellObj = new Shell();          //引用COM
            Shell32.Folder Fl = shellObj.NameSpace(dir);    //将COM下的文件夹实例化
            Shell32.FolderItem Fi = Fl.ParseName(file); //工具要解析的文件
            // Column -1 of GetDetailsOf gives the item's info-tip text. The regex takes the first
            // h:mm:ss with a one-digit hour and returns "" when none appears.
            string time = Regex.Match(Fl.GetDetailsOf(Fi, -1), @"\d:\d{2}:\d{2}").Value;
            return time;
        }

        /// <summary>
        /// 将时间戳转为年月日
        /// </summary>
        /// <param name="milliSeconds"></param>
        /// <returns></returns>
        public static string RevertToTime(double milliSeconds)
        {
            // 125500 ms becomes 2 minutes and floor(125.5 − 120) = 5 seconds, giving "02:05"; 9400
            // gives "00:09". Minutes are not capped, so 6,000,000 gives "100:00".
            double seconds = milliSeconds / 1000;
            double minutes = Math.Floor(seconds / 60);
            string tempMinutes = string.Empty;
            string tempSeconds = string.Empty;
            string finalTime = string.Empty;
            if (minutes >= 1)
            {
                tempMinutes = minutes >= 10 ? string.Format("{0}", minutes) : string.Format("0{0}", minutes);
                double temp = minutes * 60;
                double result = Math.Floor(seconds - temp);
                tempSeconds = result >= 10 ? $"{(int)result}" : "0" + $"{(int)result}";
                finalTime = tempMinutes + ":" + tempSeconds;
            }
            else
            {
                tempSeconds = seconds >= 10 ? $"{(int)seconds}" : "0" + $"{(int)seconds}";
                finalTime = "00:" + tempSeconds;
            }
            return finalTime;
        }
        #endregion

        #region 检查后缀名

        /// <summary>
        /// The extension must include its leading dot. Matching ignores case because each check
        /// lowers its input, and the method returns true as soon as any group matches.
        /// </summary>
        public bool MediaConExt(string ex)
        {
            ex = ex.ToLower();
            if (MusicConExt(ex))
            {
                return true;
            }
            if (VideoConExt(ex))
            {
                return true;
            }
            if (PictureConExt(ex))
            {
                return true;
            }
            if (PackConExt(ex))
            {
                return true;
            }
            return false;
        }

        public bool VideoConExt(string ex)
        {
            ex = ex.ToLower();
            if (ex == ".mp4" || ex == ".mov" || ex == ".avi" || ex == ".mpg" || ex == ".wmv")
            {
                return true;
            }
            return false;
        }

        public bool MusicConExt(string ex)
        {
            ex = ex.ToLower();
            if (ex == ".mp3" || ex == ".wav" || ex == ".m4a")
            {
                return true;
            }
            return false;
        }

        public bool PictureConExt(string ex)
        {
            ex = ex.ToLower();
            if (ex == ".jpg" || ex == ".png" || ex == ".gif" || ex == ".psd" || ex == ".ico")
            {
                return true;
            }
            return false;
        }

        public bool PackConExt(string ex)
        {
            ex = ex.ToLower();
            if (ex == ".zip" || ex == ".rar" || ex == ".7z")
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}

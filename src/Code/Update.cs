/*
 * Reads the newest UpdateInfo row and compares its version with this assembly's version. When it
 * is newer and the message is confirmed, it opens the download link.
 */
using System;
using System.Diagnostics;

namespace CollectorPro.Code
{
    public class Update
    {
        private Message message = new Message();

        /// <summary>
        /// 最新版本号，没有读到时为 ""
        /// </summary>
        public string NewVersion = "";

        /// <summary>
        /// 读取最新版本，比当前版本新时提示下载
        /// </summary>
        public void UpdateVersion()
        {
            Struct.UpdateInfo info = new MySQL().SelectUpdateInfo("SELECT * FROM UpdateInfo ORDER BY ID DESC LIMIT 1");
            NewVersion = info.Version ?? "";
            //现在版本
            string appVersion = typeof(Update).Assembly.GetName().Version.ToString();
            if (!CompareVersion(NewVersion, appVersion)) return;
            if (message.ShowMessage(info.Info, 2, "发现新版本 v" + NewVersion) == false) return;
            try
            {
                // A failure to start the link is shown as a message instead of being thrown.
                Process.Start(info.DownUrl);
            }
            catch
            {
                message.ShowMessage("打开浏览器失败！");
            }
        }

        /// <summary>
        /// 新版本号比当前版本号大时为 true；空的或读不出的版本号为 false
        /// </summary>
        public static bool CompareVersion(string newVersion, string currentVersion)
        {
            Version next, current;
            if (!Version.TryParse(newVersion, out next) || !Version.TryParse(currentVersion, out current)) return false;
            return next > current;
        }
    }
}

/*
 * Manages the cache folder shown on the settings page. DeleteFolder removes a directory tree
 * recursively and raises the delok flag. DelTimers starts a one-second DispatcherTimer that waits
 * for that flag and then refreshes the Clear_Button caption through showSize. Sizes come from
 * recursively summing file lengths: GetLength reports decimal megabytes, and GetDirectoryLength
 * reports bytes, which GetMB turns into whole mebibytes. OpenFileDialog asks for a folder and
 * returns it with a trailing backslash.
 */
using System;
using System.IO;
using System.Windows.Threading;
using CollectorPro;
using Microsoft.WindowsAPICodePack.Dialogs;
using Panuon.UI.Silver;

namespace CollectorPro.Code
{
    class Folderhandle
    {
        //界面变量
        MainWindow main = MainWindow.Instance;

        #region 删除文件
        private DispatcherTimer DelTimer;//检查文件计时器
        /// <summary>
        /// Shared between DeleteFolder and the timer: it is 0 while a deletion runs and 1 once the
        /// deletion finishes or fails.
        /// </summary>
        private int delok;//删除状态
        //Get删除状态
        private void DelTimer_tick(object sender, EventArgs e)
        {
            // Polls until the deletion reports done, then stops, so the size is read only once.
            if (delok == 1)
            {
                DelTimer.Stop();
                showSize();//重新读取大小
            }
        }

        /// <summary>
        /// 显示 临时文件夹 大小
        /// </summary>
        public void showSize()
        {
            MainWindow main = MainWindow.Instance;
            string sourceDir = main.CachePath;
            // The caption shows the cache size in whole MiB: 52,428,800 bytes shows as 50.
            main.SetPage.Clear_Button.Content = "清理缓存 (" + GetMB(GetDirectoryLength(sourceDir)) + "Mb)";
        }
        #endregion

        #region  打开文件夹
        /// <summary>
        /// 显示工作目录
        /// </summary>
        public string OpenFileDialog(string selectPath)
        {
            var dialog = new CommonOpenFileDialog();
            dialog.IsFolderPicker = true;
            dialog.InitialDirectory = selectPath;
            // Only Cancel returns an empty string; any other result uses the chosen folder.
            if (dialog.ShowDialog() == CommonFileDialogResult.Cancel) return "";//判断是否打开的文件夹
            // 选择的文件夹的结果
            string select = dialog.FileName;
            //获取的路径添加"\\" 
            if (select.Substring(select.Length - 1, 1) != @"\")
            {
                // Adds a trailing backslash so callers can append file names directly: D:\Clips
                // becomes D:\Clips\.
                select += @"\";
            }
            return select;
        }

        /// <summary>
        /// 删除计时器
        /// </summary>
        public void DelTimers()
        {
            try
            {
                // Each call creates a new timer. A DispatcherTimer ticks on the dispatcher of the
                // thread that creates it, so this must run on the UI thread that owns the button.
                this.DelTimer = new DispatcherTimer();
                this.DelTimer.Interval = TimeSpan.FromSeconds(1d);
                this.DelTimer.Tick += this.DelTimer_tick;
                this.DelTimer.Start();
            }
            catch
            {
            }
        }

        #endregion


        #region  删除文件夹
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="file">文件夹路径</param>
        /// <returns></returns>
        public bool DeleteFolder(string file)
        {
            try
            {
                // The flag is reset before any work so the timer keeps waiting. Nested calls also
                // reset and raise it, but the outermost call raises it last.
                delok = 0;
                //去除文件夹和子文件的只读属性 
                //去除文件夹的只读属性 
                DirectoryInfo fileInfo = new DirectoryInfo(file);
                fileInfo.Attributes = FileAttributes.Normal & FileAttributes.Directory;

                //去除文件的只读属性 
                System.IO.File.SetAttributes(file, FileAttributes.Normal);

                //判断文件夹是否还存在 
                if (Directory.Exists(file))
                {
                    // Files are deleted directly and any other entry is recursed into as a
                    // subfolder, so the directory is empty by the time Directory.Delete runs.
                    foreach (string f in Directory.GetFileSystemEntries(file))
                    {
                        if (System.IO.File.Exists(f))
                        {

                            //如果有子文件删除文件 
                            System.IO.File.Delete(f);
                            Console.WriteLine(f);
                        }
                        else
                        {
                            //循环递归删除子文件夹 
                            DeleteFolder(f);
                        }
                    }

                    //删除空文件夹 
                    Directory.Delete(file);
                    delok = 1;
                }
                return true;
            }
            catch (Exception)
            {
                //删除失败也算结束，计时器停下并重新读取大小
                delok = 1;
                // Any exception, including a missing path, ends the deletion with false.
                return false;
            }
        }
        #endregion

        #region 获取文件夹大小MB
        // 输出此文件夹的大小（M为单位）
        public static double GetLength(string dirPath)
        {
            // A missing folder counts as 0.
            if (!Directory.Exists(dirPath))
                return 0;
            double len = 0;
            DirectoryInfo di = new DirectoryInfo(dirPath);
            foreach (FileInfo fi in di.GetFiles())
            {
                len += fi.Length;
            }
            DirectoryInfo[] dis = di.GetDirectories();
            if (dis.Length > 0)
            {
                for (int i = 0; i < dis.Length; i++)
                {
                    len += GetLength(dis[i].FullName);
                }
            }
            // Returns decimal megabytes: 3,500,000 bytes gives 3.5.
            return len / 1000 / 1000;
        }

        /// 在KB层面上，获取此文件夹大小（GetDirectoryLength(“路径名”) / 1024）
        public Int64 GetDirectoryLength(string dirPath)
        {
            if (!Directory.Exists(dirPath))
                return 0;
            Int64 len = 0;
            DirectoryInfo di = new DirectoryInfo(dirPath);
            foreach (FileInfo fi in di.GetFiles())
            {
                len += fi.Length;
            }
            DirectoryInfo[] dis = di.GetDirectories();
            if (dis.Length > 0)
            {
                for (int i = 0; i < dis.Length; i++)
                {
                    len += GetDirectoryLength(dis[i].FullName);
                }
            }
            // Returns the raw byte total of every file under the folder, summed in a 64-bit
            // integer.
            return len;
        }

        #endregion

        #region 换算大小MB
        public string GetMB(Int64 size)
        {
            // Two integer divisions by 1024 truncate the size to whole MiB.
            for (int i = 0; i < 2; i++)
            {
                size = size / 1024;
            }
            return size.ToString();
        }

        #endregion
    }

}

/*
 * Builds tag buttons wired to the main window, and reads media details by running ffmpeg.exe with
 * -i and cutting labelled fields out of its standard-error text. GetMediaInfo and GetDuration both
 * store that text in the Errorstr field and copy it to MediaInfo.txt in the current directory.
 * ParFind then slices Errorstr between two markers, so it only ever sees the output of the most
 * recent run. Whether a video or audio report is built depends on
 * MainWindow.Instance.CurrentSelectTree, and the markers depend on the file extension. Failures
 * are shown in a modal message box and produce an empty string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CollectorPro.Code;
using Panuon.UI.Silver;

namespace CollectorPro.Code
{
    /// <summary>
    /// Inherits Window, which lets AddTagButton call FindResource for its theme brushes.
    /// </summary>
    class EveryCode : Window
    {
        #region 释放内存
        /// <summary>
        /// FlushMemory passes -1 for both sizes, which asks Windows to trim the working set of the
        /// process.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        public static extern bool SetProcessWorkingSetSize(IntPtr proc, int min, int max);
        #endregion

        #region 创建标签
        /// <summary>
        /// Creates one styled tag button whose drag, drop, check and mouse handlers are methods on
        /// MainWindow.Instance, so the main window must already exist. The caller is responsible
        /// for placing the button in a panel.
        /// </summary>
        public RadioButton AddTagButton(string content)
        {
            // FindResource throws when a key cannot be found, so these theme keys must be defined
            // in window or application resources.
            SolidColorBrush ThemeColor = FindResource("ThemeColor") as SolidColorBrush;
            SolidColorBrush ThemeColor2 = Colors.White.ToBrush();
            SolidColorBrush FontNormalColor = FindResource("FontNormalColor4") as SolidColorBrush;
            SolidColorBrush HomeColor = FindResource("HomeColor") as SolidColorBrush;
            SolidColorBrush HoverColor = FindResource("HoverColor") as SolidColorBrush;
            //按钮的点击事件写在主窗口里
            MainWindow main = MainWindow.Instance;


            // Margin, padding, height and font size are fixed here. The colours come from the
            // brushes looked up above, with HoverColor as the unchecked background.
            RadioButton tagName = new RadioButton
            {
                Margin = new Thickness(5,5,5,5),
                Padding = new Thickness(15,2,15,2),
                Background = HoverColor,
                Height = 26,
                Foreground = FontNormalColor,
                FontSize = 12,
                AllowDrop = true,
                Content = content,
            };
            // Drop, DragOver and DragLeave only fire because AllowDrop is set to true above.
            tagName.Drop += main.Tag_Drop;
            tagName.DragOver += main.Tag_DragOver;
            tagName.DragLeave += main.Tag_DragLeave;
            // Checked is used rather than Click, so the handler also runs when IsChecked is set
            // from code.
            tagName.Checked += main.TagButton_Click;
            tagName.PreviewMouseMove += main.CardDrag_MouseMove;
            tagName.PreviewMouseLeftButtonDown += main.tag_MouseLeftButtonDown;
            // A right-button release goes to RightMenu below, which checks the matching card
            // radio.
            tagName.PreviewMouseRightButtonUp += RightMenu;

            // Panuon attached properties draw the radio button as a button with 3-pixel corners,
            // filled with the theme colour and a white glyph when checked.
            Panuon.UI.Silver.RadioButtonHelper.SetRadioButtonStyle(tagName, Panuon.UI.Silver.RadioButtonStyle.Button);
            Panuon.UI.Silver.RadioButtonHelper.SetCornerRadius(tagName, 3);
            Panuon.UI.Silver.RadioButtonHelper.SetCheckedBackground(tagName, ThemeColor);
            Panuon.UI.Silver.RadioButtonHelper.SetCheckedGlyphBrush(tagName,ThemeColor2);

            // A resource reference is used instead of a one-time lookup, so replacing the
            // CardRightMenu resource later updates every tag button.
            tagName.SetResourceReference(RadioButton.ContextMenuProperty, "CardRightMenu");//此方式为动态绑定


            return tagName;
        }

        //右键选中卡片
        public void RightMenu(object sender, MouseButtonEventArgs e) 
        {
            // The sender's Tag must hold an int index into main.CardRadio. AddTagButton does not
            // set it, so the caller must, or the unboxing cast throws.
            MainWindow main = MainWindow.Instance;
            var rb = sender as RadioButton;
            int tag = (int)rb.Tag;
            main.CardRadio[tag].IsChecked = true;
        }
        #endregion

        #region 创建随机十六进制颜色
        public SolidColorBrush GetRandomColor(byte a)
        {
            // The upper bound of Random.Next is exclusive, so red, green and blue each fall
            // between 0 and 254. The alpha is passed through unchanged; for example, a = 128 gives
            // a half-transparent colour.
            SolidColorBrush bursh = new SolidColorBrush(Color.FromArgb(a, (byte)random.Next(0, 255), (byte)random.Next(0, 255), (byte)random.Next(0, 255)));
            return bursh;
        }

        #endregion

        #region 换算大小MB
        /// <summary>
        /// Converts bytes to whole mebibytes by two integer divisions: 5,000,000 becomes 4,882,
        /// then 4, and is returned as "4". Any size below 1,048,576 gives "0".
        /// </summary>
        public string GetMB(long size)
        {
            for (int i = 0; i < 2; i++)
            {
                size = size / 1024;
            }
            return size.ToString();
        }
        #endregion


        #region 释放内存
        public void FlushMemory()
        {
            GC.Collect();//垃圾回收
            // Waiting for finalizers after the collection lets their cleanup finish before the
            // working set is trimmed.
            GC.WaitForPendingFinalizers();
            // The kernel32 call exists only on NT-family Windows, so other platforms skip the
            // trim.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                //释放内存
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
            }
        }
        #endregion

        #region  获取媒体信息
        /// <summary>
        /// Shared state: message reports failures, random feeds GetRandomColor, and Errorstr holds
        /// the last ffmpeg standard-error text, which ParFind reads.
        /// </summary>
        private Message message = new Message();
        Random random = new Random();
        string Errorstr = "";
        /// <summary>
        /// Built from the current directory when the object is created; each ffmpeg run overwrites
        /// this file with the captured output.
        /// </summary>
        private string MediaInfoPath = Environment.CurrentDirectory + "/MediaInfo.txt";

        /// <summary>
        /// Returns a multi-line description of source. Video categories report size, duration,
        /// frame rate, resolution, bitrates and audio channel details. Audio categories report
        /// duration, size, channels, bitrate and sample rate. Any other category still runs ffmpeg
        /// but returns an empty string.
        /// </summary>
        public string GetMediaInfo(string source)
        {
            MainWindow main = MainWindow.Instance;

            string toold = "";
            string media = "";
            string tag = main.CurrentSelectTree;
            // Maps the selected category name to the video or audio label; any other selection
            // leaves media empty, and neither branch below runs.
            switch (tag)
            {
                case "特效模板":
                    media = "视频";
                    break;
                case "视频素材":
                    media = "视频";
                    break;
                case "背景音乐":
                    media = "音频";
                    break;
                case "音效设计":
                    media = "音频";
                    break;
                case "平面设计":
                default:
                    break;
            }
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "ffmpeg.exe";
                // The path is wrapped in quotes so that spaces survive. With only -i and no output
                // file, ffmpeg writes the input description to standard error, which is the stream
                // redirected here.
                string args = "\"" + source + "\"";
                p.StartInfo.Arguments = " -i " + args;
                string str = "";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardError = true;
                p.Start();
                // All of standard error is read before WaitForExit, so the child never blocks on a
                // full pipe buffer.
                Errorstr = p.StandardError.ReadToEnd();  //命令执行后的全部信息
                p.WaitForExit();
                // FileMode.Create overwrites any existing MediaInfo.txt.
                FileStream Tingfs = new FileStream(MediaInfoPath, FileMode.Create, FileAccess.Write);
                StreamWriter Tingsw = new StreamWriter(Tingfs);
                Tingsw.Write(Errorstr);
                Tingsw.Close();
                Tingfs.Close();
                FileInfo myFileInfo = new FileInfo(source);
                #region  判断文件格式
                if (media == "视频")
                {
                    string Mbr;
                    string str2;
                    string rese;
                    string sizes;
                    // For .avi, .mpg and .wmv, the Duration slice ends at "tbc" and the audio
                    // slice at "At least". For every other extension, both slices end at
                    // "Metadata:".
                    if (myFileInfo.Extension.ToLower() == ".avi" || myFileInfo.Extension.ToLower() == ".mpg" || myFileInfo.Extension.ToLower() == ".wmv")
                    {
                        Mbr = "tbc";
                        str2 = "At least";
                    }
                    else
                    {
                        Mbr = "Metadata:";
                        str2 = "Metadata:";
                    }


                    #region 大小
                    // Size in mebibytes with one decimal: 15,728,640 bytes gives "15.0 Mb".
                    sizes = ((double)myFileInfo.Length / 1024 / 1024).ToString("f1") + " Mb";
                    #endregion
                    #region 时间换算
                    // rese is the text after "Duration: " up to the end marker, and every regex
                    // below searches only that slice.
                    rese = ParFind("Duration: ", Mbr);
                    // Picks the first timestamp such as 00:01:02.50, since the dot in the pattern
                    // matches any character and the fraction may have one to three digits. No
                    // match gives an empty string.
                    str = Regex.Match(rese, @"\d{2}:\d{2}:\d{2}.\d{1,3}").Groups[0].Value;


                    #endregion
                    #region  视频frame(s)
                    // At each position the integer form is tried first; on "29.97 fps" it fails at
                    // the dot, so the decimal form matches the whole "29.97 fps".
                    Match fpsRegex = Regex.Match(rese, @"\d+\sfps|\d+.\d+\sfps");
                    #endregion
                    #region 分辨率
                    Match ResolutionRegex = Regex.Match(rese, @"\d{2,4}x\d{2,4}");
                    #endregion
                    #region 总比特率
                    // The total bitrate must be followed by whitespace and the data rate by a
                    // comma, so the two patterns pick different kb/s values from the slice.
                    Match KbsRegex = Regex.Match(rese, @"\d+\skb/s\s");
                    #endregion
                    #region 数据速率
                    Match tbrRegex = Regex.Match(rese, @"\d+\skb/s,");
                    #endregion


                    #region 获取音频相关信息
                    //Audio
                    string audio = ParFind("Audio: ", str2);
                    //频道
                    Match audioRegex = Regex.Match(audio, @"stereo|mono");//正则表达式-c:audios左右    
                    // The channel label becomes the stereo label when the audio slice mentions
                    // stereo, the mono label when it mentions mono, and empty otherwise; the
                    // initial value is always replaced.
                    string aduioIS = "立体声";
                    if (Regex.Match(audioRegex.Groups[0].Value, @"stereo").Success)
                    {
                        aduioIS = "立体声";
                    }
                    else
                    {
                        if (Regex.Match(audioRegex.Groups[0].Value, @"mono").Success)
                        {
                            aduioIS = "单声道";
                        }
                        else
                        {
                            aduioIS = "";
                        }
                    }
                    //采样率
                    Match soundRegex = Regex.Match(audio, @"\d+\sHz");
                    //比特率
                    Match tbnRegex = Regex.Match(audio, @"\d+\skb/s");

                    #endregion



                    #region   返回视频信息    
                    // A field whose regex failed shows as empty text, because Groups[0].Value of a
                    // failed match is empty. Commas are stripped from the data-rate value.
                    toold = $"视频：{myFileInfo.Name}\n-大小：{sizes}\n-时长：{str}\n-帧率：{fpsRegex.Groups[0].Value}\n-分辨率：{ResolutionRegex.Groups[0].Value}\n-总比特率：{KbsRegex.Groups[0].Value}\n-数据数率：{tbrRegex.Groups[0].Value.Replace(",", "")}\n音频\n-频道：{aduioIS}\n-采样率：{soundRegex.Groups[0].Value}\n-比特率：{tbnRegex.Groups[0].Value}";
                    #endregion
                }
                #endregion
                #region 判断文件格式
                if (media == "音频")
                {


                    #region 获取文件总体信息


                    #region 时间换算

                    // The audio duration ends at the first "." after "Duration: ", which drops
                    // fractional seconds: "00:03:25.43, start" gives "00:03:25".
                    string rese = ParFind("Duration: ", ".");
                    str = rese;
                    #endregion

                    #region 大小

                    // No unit is added here; the format string below appends " Mb".
                    string sizes = ((double)myFileInfo.Length / 1024 / 1024).ToString("f1");
                    #endregion

                    #endregion

                    #region 获取音频相关信息

                    //头部分
                    string strtou = Errorstr.Remove(0, Errorstr.IndexOf("Audio: ") + ("Audio").Length);
                    //Audio
                    string audios = strtou.Substring(0, strtou.IndexOf(" kb/s"));
                    // The cut above skips only the word Audio, so the colon and the codec stay in
                    // the first field. For a header ": mp3, 44100 Hz, stereo, fltp, 128", the
                    // split gives five fields: stemp[1] is " 44100 Hz" and stemp[4] is " 128".
                    // Fewer than five fields throws, and the catch returns an empty string.
                    string[] stemp = audios.Trim().Split(',');

                    //频道
                    string aduioIS = "立体声";
                    if (Regex.Match(audios, @"stereo").Success)
                    {
                        aduioIS = "立体声";
                    }
                    else
                    {
                        if (Regex.Match(audios, @"mono").Success)
                        {
                            aduioIS = "单声道";
                        }
                        else
                        {
                            aduioIS = "";
                        }
                    }
                    #endregion


                    #region   返回音频信息    
                    // The arguments are not in placeholder order: {1} is duration, {5} size, {2}
                    // channels, {4} bitrate and {3} sample rate.
                    toold = String.Format("音频：{0} \n -时长：{1} \n -大小：{5} Mb \n -频道：{2} \n -比特率：{4} kb/s \n -采样率：{3} ", myFileInfo.Name, rese, aduioIS, stemp[1], stemp[4], sizes);
                    #endregion
                }
                #endregion
                // Releases the Process resources; the child has already exited by this point.
                p.Close();
                return toold;
            }
            catch (Exception ex)
            {
                // Any exception, including a missing ffmpeg.exe or an end marker that never
                // appears, is shown in a one-button box, and an empty string is returned.
                message.ShowMessage(ex.Message, 1);
                return "";
            }

        }
        #endregion

        #region 获取媒体时长
        /// <summary>
        /// Runs the same ffmpeg probe and returns only the duration timestamp, or an empty string
        /// when the probe or parsing fails. It also overwrites Errorstr and MediaInfo.txt.
        /// </summary>
        public string GetDuration(string source)
        {
            string str = "";
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "ffmpeg.exe";
                string args = "\"" + source + "\"";
                p.StartInfo.Arguments = " -i " + args;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardError = true;
                p.Start();
                Errorstr = p.StandardError.ReadToEnd();  //命令执行后的全部信息
                p.WaitForExit();
                FileStream Tingfs = new FileStream(MediaInfoPath, FileMode.Create, FileAccess.Write);
                StreamWriter Tingsw = new StreamWriter(Tingfs);
                Tingsw.Write(Errorstr);
                Tingsw.Close();
                Tingfs.Close();

                #region  判断文件格式
                FileInfo myFileInfo = new FileInfo(source);
                string Mbr;
                if (myFileInfo.Extension.ToLower() == ".avi" || myFileInfo.Extension.ToLower() == ".mpg" || myFileInfo.Extension.ToLower() == ".wmv")
                {
                    Mbr = "tbc";
                }
                else
                {
                    Mbr = "Metadata:";
                }
                #endregion

                #region 时间换算

                string rese = ParFind("Duration: ", Mbr);
                str = Regex.Match(rese, @"\d{2}:\d{2}:\d{2}.\d{1,3}").Groups[0].Value;
                #endregion

                p.Close();
            }
            catch (Exception ex)
            {
                message.ShowMessage(ex.Message, 1);
                return "";
            }
            return str;
        }
        #endregion

        #region 字符串处理

        /// <summary>
        /// Returns the trimmed text between the first ss1 in Errorstr and the first ss2 after it.
        /// With Errorstr "Duration: 00:01:02.50, start" and markers "Duration: " and ",", the
        /// result is "00:01:02.50". If ss2 does not follow, Substring receives -1 and throws, and
        /// the callers catch it.
        /// </summary>
        public string ParFind(string ss1, string ss2)
        {
            string temp = this.Errorstr.Remove(0, this.Errorstr.IndexOf(ss1) + ss1.Length);
            return temp.Substring(0, temp.IndexOf(ss2)).Trim();
        }
        #endregion
    }
}

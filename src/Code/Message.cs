/*
 * Wraps two kinds of notification: HandyControl Growl toasts that close after three seconds, and
 * the modal ShowMessageBox window. For the modal window, the text, title and which button is
 * visible are set before ShowDialog blocks, and its Resul value is returned to the caller.
 */
using HandyControl.Data;
using HandyControl.Controls;
using Panuon.UI.Silver;

namespace CollectorPro.Code
{
    public class Message
    {
        public void ShowPopup(string text)
        {

            // Success-style toast without a timestamp.
            Growl.Success(new GrowlInfo
            {
                Message = text,
                WaitTime = 3,
                ShowDateTime = false
            });
        }

        public void ShowError(string text)
        {
            // Same toast settings, but in the warning style.
            Growl.Warning(new GrowlInfo
            {
                Message = text,
                WaitTime = 3,
                ShowDateTime = false
            });
        }

        public bool ShowMessage(string text)
        {
            // A new window is created for each call. ShowDialog blocks until it closes, and only
            // then is Resul read.
            ShowMessageBox main = new ShowMessageBox();
            main.text.Text = text;
            main.Info.Text = "提示一下";
            main.Button1.Visibility = System.Windows.Visibility.Visible;
            main.ShowDialog();
            return main.Resul;
        }

        /// <summary>
        /// 带有两个按钮的弹出框
        /// </summary>
        /// <param name="text">弹出来的主要内容,一般为较短的字符</param>
        /// <param name="button">默认为1表示按钮1,其他为2,为2时表示按钮2</param>
        public bool ShowMessage(string text, int button)
        {
            ShowMessageBox main = new ShowMessageBox();
            main.text.Text = text;
            main.Info.Text = "提示一下";
            // A value of 2 shows Button2; any other value, including 0, shows Button1.
            if (button == 2)
            {
                main.Button2.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                main.Button1.Visibility = System.Windows.Visibility.Visible;
            }
            main.ShowDialog();
            return main.Resul;
        }

        /// <summary>
        /// 带有两个按钮的弹出框
        /// </summary>
        /// <param name="text">弹出来的主要内容,一般为较短的字符</param>
        /// <param name="button">默认为1表示按钮1,其他为2,为2时表示按钮2</param>
        /// <param name="info">提示标题</param>
        public bool ShowMessage(string text, int button, string info)
        {
            ShowMessageBox main = new ShowMessageBox();
            main.text.Text = text;
            // The caller's title replaces the default one used by the other overloads.
            main.Info.Text = info;
            if (button == 2)
            {
                main.Button2.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                main.Button1.Visibility = System.Windows.Visibility.Visible;
            }
            main.ShowDialog();
            return main.Resul;
        }

        #region  调试输出
        //调试输出信息
        public void DebugOut(string t)
        {
        }
        #endregion

    }
}

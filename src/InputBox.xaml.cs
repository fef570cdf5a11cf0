/*
 * A small text prompt window that hides itself instead of closing, so the same instance can be
 * shown again. Callers read InputStr after it hides: it holds the typed text after OK or Enter,
 * and an empty string after cancel.
 */
using System.Windows;
using System.Windows.Input;

namespace CollectorPro
{
    /// <summary>
    /// InputBox.xaml 的交互逻辑
    /// </summary>
    public partial class InputBox : Window
    {
        /// <summary>
        /// 输入值
        /// </summary>
        public string InputStr = "";

        public InputBox()
        {
            InitializeComponent();
        }

        private void B_Copy1_Click(object sender, RoutedEventArgs e)
        {
            // Cancel clears the result, so a caller cannot tell a cancel apart from OK on an empty
            // box.
            InputStr = "";
            Visibility = Visibility.Hidden;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            InputStr = inputBox.Text;
            Visibility = Visibility.Hidden;
        }

        private void SearchBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true; //不把当前按下的键向子元素传递
                // Passing nulls works because Ok_Click never reads its arguments.
                Ok_Click(null, null);
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is not pressed, and that exception is
                // swallowed here.
                DragMove();
            }
            catch
            {
            }
        }

        private void InputBox_Loaded(object sender, RoutedEventArgs e)
        {
            inputBox.Focus(); // 让文本框拥有焦点
        }

        /// <summary>
        /// This runs on both show and hide. Selecting everything means that reopening the window
        /// lets new typing replace the previous text.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            inputBox.Focus(); // 让文本框拥有焦点
            inputBox.SelectAll(); // 文本框选中全部
        }
    }
}

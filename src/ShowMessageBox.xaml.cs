/*
 * Borderless confirm dialog: the caller shows it and then reads Resul, which stays false unless OK
 * was clicked. Dragging anywhere moves it.
 */
using System.Windows;
using System.Windows.Input;

namespace CollectorPro
{
    /// <summary>
    /// ShowMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class ShowMessageBox : Window
    {
        /// <summary>
        /// 点了确定为 true，取消或关闭为 false
        /// </summary>
        public bool Resul;

        public ShowMessageBox()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Resul = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Resul = false;
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer down, so that case is ignored.
                DragMove();
            }
            catch
            {
            }
        }
    }
}

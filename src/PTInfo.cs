/*
 * One picture per list entry, with no change notices.
 */
using System.Windows.Media.Imaging;

namespace CollectorPro
{
    /// <summary>
    /// 图片列表项
    /// </summary>
    public class PTInfo
    {
        public BitmapImage Pic { get; set; }
    }
}

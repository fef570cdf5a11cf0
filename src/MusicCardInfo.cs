/*
 * Plain data for one list entry; setting a property later does not update the shown item.
 */
using System.Windows.Media.Imaging;

namespace CollectorPro
{
    /// <summary>
    /// 列表项：序号、缩略图、名称
    /// </summary>
    public class MusicCardInfo
    {
        public int ID { get; set; }

        public BitmapImage Pic { get; set; }

        public string Name { get; set; }
    }
}

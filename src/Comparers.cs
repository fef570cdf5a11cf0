/*
 * Orders card folders, template folders and files by Name with string.Compare, which follows the
 * current culture; template folders use exactly the card folder order.
 */
using System.Collections.Generic;
using System.IO;

namespace CollectorPro
{
    /// <summary>
    /// 卡片夹按名称排序
    /// </summary>
    public class DirectoryComparer : IComparer<DirectoryInfo>
    {
        public int Compare(DirectoryInfo x, DirectoryInfo y)
        {
            // A null argument throws when its Name is read.
            return string.Compare(x.Name, y.Name);
        }
    }

    /// <summary>
    /// 模板文件夹按名称排序
    /// </summary>
    public class EffectDirectoryComparer : DirectoryComparer
    {
    }

    /// <summary>
    /// 文件按名称排序
    /// </summary>
    public class FileComparer : IComparer<FileInfo>
    {
        public int Compare(FileInfo x, FileInfo y)
        {
            return string.Compare(x.Name, y.Name);
        }
    }
}

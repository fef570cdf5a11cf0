// Stand-in for the Windows shell's COM library (Shell32), which only Windows has: a plain stand-in with the members
// that FormatConverter.GetMediaTimes calls. It reads no media details, so GetDetailsOf answers with an empty string.
namespace Shell32
{
    public class Shell
    {
        public Folder NameSpace(object dir)
        {
            return new Folder();
        }
    }

    public class Folder
    {
        public FolderItem ParseName(string name)
        {
            return new FolderItem();
        }

        public string GetDetailsOf(object item, int column)
        {
            return "";
        }
    }

    public class FolderItem
    {
    }
}

/*
 * Reads and writes key/value pairs in an INI file through the Windows profile-string API. The file
 * path is fixed relative to the working directory when the object is constructed.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CollectorPro.Code
{
    public class IniHelper
    {
        private string sPath;  //声明读写INI文件的变量，  

        //声明INI文件的写操作函数 WritePrivateProfileString()  
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section,
            string key, string val, string filePath);

        //声明INI文件的读操作函数 GetPrivateProfileString()   
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section,
                 string key, string def, StringBuilder retVal,
            int size, string filePath);

        public IniHelper(string path)
        {
            // The path is resolved once, so later working-directory changes do not move the file.
            sPath = Directory.GetCurrentDirectory() + "/" + path;
        }

        /// <summary>  
        /// 写INI文件  
        /// </summary>  
        /// <param name="section">节点名称如[TypeName]</param>  
        /// <param name="key">键</param>  
        /// <param name="value">相应键的值</param>  
        public void WriteValue(string section, string key, string value)
        {
            // The API creates the file and the section if they do not exist yet.
            WritePrivateProfileString(section, key, value, sPath);
        }
        /// <summary>  
        /// 读取INI文件  
        /// </summary>  
        /// <param name="section">在INI文件中要读的节点名称</param>  
        /// <param name="key">在INI文件中要读的节点名称对应的键词名</param>  
        /// <returns>返回值为键的值，若没读到则返回空字符串</returns>  
        public string ReadValue(string section, string key)
        {
            // The buffer holds 255 characters including the terminator, so longer values come back
            // truncated. A missing key gives "".
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", temp, 255, sPath);
            return temp.ToString();
        }

    }
}

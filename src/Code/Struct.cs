/*
 * Holds UpdateInfo, the values Update.UpdateVersion gets from MySQL.SelectUpdateInfo; a null
 * Version is read there as "".
 */
namespace CollectorPro.Code
{
    public class Struct
    {
        /// <summary>
        /// 更新信息
        /// </summary>
        public struct UpdateInfo
        {
            public string DownUrl;
            public bool Necessary;
            public string Version;
            public string Data;
            public string Info;
        }
    }
}

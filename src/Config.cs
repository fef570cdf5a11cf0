/*
 * Moves the settings page's state to and from the JSON file at MainWindow.ConfigName, always
 * through MainWindow.Instance, which must exist first. DefaultRoot sets the library folder under
 * Documents, creates it and saves at once.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CollectorPro
{
    /// <summary>
    /// 设置页的配置，保存在 Configs.json
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 读取配置；文件不存在或读不出时保留设置页的默认值
        /// </summary>
        public void ReadConfigJson()
        {
            MainWindow main = MainWindow.Instance;
            if (!File.Exists(main.ConfigName)) return;
            try
            {
                JObject json = JObject.Parse(File.ReadAllText(main.ConfigName));
                // Keys are read in this order, and a missing bool or int key throws into the empty
                // catch. Settings read before it keep the file's values and the rest keep the
                // defaults, so a file without "Inside" still sets both check boxes.
                main.SetPage.isOpenSound.IsChecked = (bool)json["isOpenSound"];
                main.SetPage.isDragPause.IsChecked = (bool)json["isDragPause"];
                main.SetPage.Inside.SelectedIndex = (int)json["Inside"];
                main.SetPage.Outside.SelectedIndex = (int)json["Outside"];
                main.SetPage.CurrentPath = (string)json["CurrentPath"];
            }
            catch
            {
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public void WriteConfigJson()
        {
            MainWindow main = MainWindow.Instance;
            // Overwrites the whole file with all five keys, and an unset check box is saved as
            // false. Write errors are not caught here.
            File.WriteAllText(main.ConfigName, JsonConvert.SerializeObject(new
            {
                main.SetPage.CurrentPath,
                isOpenSound = main.SetPage.isOpenSound.IsChecked == true,
                isDragPause = main.SetPage.isDragPause.IsChecked == true,
                Inside = main.SetPage.Inside.SelectedIndex,
                Outside = main.SetPage.Outside.SelectedIndex,
            }, Formatting.Indented));
        }

        /// <summary>
        /// 在“文档”下新建默认素材库
        /// </summary>
        public void DefaultRoot()
        {
            MainWindow main = MainWindow.Instance;
            // Ends with \ as CurrentPath expects; CreateDirectory leaves an existing folder as it
            // is.
            main.SetPage.CurrentPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\素材库\\";
            Directory.CreateDirectory(main.SetPage.CurrentPath);
            WriteConfigJson();
        }
    }
}

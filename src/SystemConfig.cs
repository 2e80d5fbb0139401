/*
 * Holds the image save path plus the name, resolution and speed of two cameras as static strings,
 * and keeps them in step with an XML file under the application's startup folder. ReadConfig loads
 * that file into the fields. When the file or its folder is missing, it logs a warning and calls
 * WriteConfig, which saves the current field values so the next read finds a file. WriteConfig
 * rebuilds the whole document from the fields each time, so a caller changes a field and then
 * calls it to persist. Both methods replace the shared doc field.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ExpressScan
{
    public class SystemConfig
    {
        /// <summary>
        /// 图像存储路径
        /// </summary>
        public static string IMAGE_SAVE_PATH = "";

        /// <summary>
        /// 扫码相机
        /// </summary>
        /// 相机名称
        public static string SCAN_CAMERA = "";
        /// 相机分辨率
        public static string SCAN_RESOLUTION = "";
        /// 相机速度等级
        public static string SCAN_SPEED = "0";

        /// <summary>
        /// 纯人脸
        /// </summary>
        /// 相机名称
        public static string PERSON_CAMERA = "";
        /// 相机分辨率
        public static string PERSON_RESOLUTION = "";
        /// 相机速度等级
        public static string PERSON_SPEED = "0";

        /// <summary>
        /// 读取配置
        /// </summary>
        public static void ReadConfig()
        {
            doc = new XmlDocument();
            // Turning off external resolution stops the load from fetching any DTD or external
            // entity that the file names.
            doc.XmlResolver = null;
            try
            {
                doc.Load(CFG_FILE_PATH);
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
                string info = System.String.Format("未发现配置文件：{0}", CFG_FILE_PATH);
                SystemLog.WriteLog(SystemLog.LogType.Warning, "SystemConfig.cs:ReadConfig", info);

                // The fields still hold their initial values here, so the new file gets an empty
                // path, empty names and resolutions, and speed "0" for both cameras. ReadConfig
                // then returns with those same values.
                WriteConfig();
                return;
            }
            // Other load failures, such as malformed XML, are not caught and reach the caller.
            // Every element read below must exist: SelectSingleNode returns null for a missing
            // one, and the next member access then throws.
            XmlNode root = doc.SelectSingleNode("Configs");

            XmlNode node_path = root.SelectSingleNode("存盘路径");
            IMAGE_SAVE_PATH = node_path.InnerText;

            XmlNode node_scan = root.SelectSingleNode("扫码相机");
            SCAN_CAMERA = node_scan.SelectSingleNode("名称").InnerText;
            SCAN_RESOLUTION = node_scan.SelectSingleNode("分辨率").InnerText;
            SCAN_SPEED = node_scan.SelectSingleNode("速度").InnerText;

            XmlNode node_person = root.SelectSingleNode("人像相机");
            PERSON_CAMERA = node_person.SelectSingleNode("名称").InnerText;
            PERSON_RESOLUTION = node_person.SelectSingleNode("分辨率").InnerText;
            PERSON_SPEED = node_person.SelectSingleNode("速度").InnerText;

        }
        
        /// <summary>
        /// 写入配置
        /// </summary>
        public static void WriteConfig()
        {
            doc = new XmlDocument();
            XmlNode root = doc.CreateElement("Configs");
            // The first element appended to an empty document becomes its DocumentElement, which
            // is the node rootElt refers to.
            doc.AppendChild(root);
            XmlElement rootElt = doc.DocumentElement;

            // 存盘路径
            XmlElement node_path = doc.CreateElement("存盘路径");
            XmlText value_path = doc.CreateTextNode(SystemConfig.IMAGE_SAVE_PATH);
            node_path.AppendChild(value_path);
            rootElt.AppendChild(node_path);

            // 扫码相机
            XmlElement node_scan = doc.CreateElement("扫码相机");
            XmlElement name_scan = doc.CreateElement("名称");
            XmlText value_scan_name = doc.CreateTextNode(SystemConfig.SCAN_CAMERA);
            name_scan.AppendChild(value_scan_name);
            XmlElement reso_scan = doc.CreateElement("分辨率");
            XmlText value_scan_reso = doc.CreateTextNode(SystemConfig.SCAN_RESOLUTION);
            reso_scan.AppendChild(value_scan_reso);
            XmlElement speed_scan = doc.CreateElement("速度");
            XmlText value_scan_speed = doc.CreateTextNode(SystemConfig.SCAN_SPEED);
            speed_scan.AppendChild(value_scan_speed);
            // ReadConfig finds these children by name, so their order here only shapes the file
            // layout.
            node_scan.AppendChild(name_scan);
            node_scan.AppendChild(reso_scan);
            node_scan.AppendChild(speed_scan);
            rootElt.AppendChild(node_scan);

            // 人像相机
            XmlElement node_person = doc.CreateElement("人像相机");
            XmlElement name_person = doc.CreateElement("名称");
            XmlText value_person_name = doc.CreateTextNode(SystemConfig.PERSON_CAMERA);
            name_person.AppendChild(value_person_name);
            XmlElement reso_person = doc.CreateElement("分辨率");
            XmlText value_person_reso = doc.CreateTextNode(SystemConfig.PERSON_RESOLUTION);
            reso_person.AppendChild(value_person_reso);
            XmlElement speed_person = doc.CreateElement("速度");
            XmlText value_person_speed = doc.CreateTextNode(SystemConfig.PERSON_SPEED);
            speed_person.AppendChild(value_person_speed);
            node_person.AppendChild(name_person);
            node_person.AppendChild(reso_person);
            node_person.AppendChild(speed_person);
            rootElt.AppendChild(node_person);

            // CreateDirectory does nothing when the folder already exists. On a first run it makes
            // the config folder, so Save is not asked to write into a missing directory.
            Directory.CreateDirectory(Path.GetDirectoryName(CFG_FILE_PATH));
            doc.Save(CFG_FILE_PATH);
        }

        /// <summary>
        /// Built once from the startup folder: a program started from folder X reads and writes
        /// X\config\SystemConfig.xml.
        /// </summary>
        private static string CFG_FILE_PATH = System.Windows.Forms.Application.StartupPath + "\\config\\SystemConfig.xml";
        private static XmlDocument doc = null;
    }
}

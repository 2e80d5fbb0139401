/*
 * Records timestamped warning and error entries in an XML file beside the executable, newest
 * first. WriteLog keeps the loaded document in a static field and adds one log element holding the
 * time, type name, position and message. It saves the whole document after every entry.
 * SystemConfig calls it when its configuration file is missing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ExpressScan
{
    class SystemLog
    {
        /// <summary>
        /// 记录类型
        /// </summary>
        public enum LogType
        {
            Warning=0,
            /// <summary>
            /// Error takes the value 1. Entries store the member name, such as "Error", not the
            /// number.
            /// </summary>
            Error
        }


        /// <summary>
        /// 记录一条日志.
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="position">位置</param>
        /// <param name="info">附加信息</param>
        public static void WriteLog(LogType type, string position, string info)
        {
            // The file is loaded at the first entry, and again after a load that failed; later
            // entries go into the cached document.
            if(doc == null)
            {
                doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    doc.Load(LOG_FILE_PATH);
                }
                catch(FileNotFoundException)
                {
                    // A missing file starts a document with an empty logs root. The file itself is
                    // created by the Save at the end.
                    doc.AppendChild(doc.CreateElement("logs"));
                }
                catch
                {
                    // Clearing the cache makes the next call retry the load rather than write into
                    // a document whose load failed.
                    doc = null;
                    throw;
                }
            }

            XmlElement rootElt = doc.DocumentElement;
            XmlElement node = doc.CreateElement("log");
            XmlElement time = doc.CreateElement("time");
            XmlElement logType = doc.CreateElement("type");
            XmlElement postion = doc.CreateElement("postion");
            XmlElement message = doc.CreateElement("info");
            XmlText time_value = doc.CreateTextNode(DateTime.Now.ToString());
            XmlText type_value = doc.CreateTextNode(type.ToString());
            XmlText position_value = doc.CreateTextNode(position);
            XmlText info_value = doc.CreateTextNode(info);
            message.AppendChild(info_value);
            postion.AppendChild(position_value);
            logType.AppendChild(type_value);
            time.AppendChild(time_value);
            node.AppendChild(time);
            node.AppendChild(logType);
            node.AppendChild(postion);
            node.AppendChild(message);

            // Inserting before the first child puts the newest entry at the top. With no children,
            // FirstChild is null and the node is simply appended.
            rootElt.InsertBefore(node, rootElt.FirstChild);
            // The file is rewritten in full on each call, so each save grows with the number of
            // stored entries.
            doc.Save(LOG_FILE_PATH);
        }

        private static string LOG_FILE_PATH = System.Windows.Forms.Application.StartupPath + "\\SystemLogs.xml";
        private static XmlDocument doc = null;
    }
}

/*
 * Reads and writes FaceConfig.xml, a flat file whose root element holds one child element per
 * setting. Read compares child element names to the requested keys without regard to case and
 * groups their inner texts under the lower-cased key. Write removes the elements that match each
 * key and appends a fresh one, creating the file with a config root when it is absent.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace FaceRecognition.Common
{
    /// <summary>
    /// 刷脸支付设置文件 FaceConfig.xml（与本程序集同目录），根节点下每个设置一个元素
    /// </summary>
    public static class XmlFile
    {
        public static string FileName = Path.Combine(Path.GetDirectoryName(typeof(XmlFile).Assembly.Location), "FaceConfig.xml");

        /// <summary>
        /// 读取指定键的值，键名转为小写；同名元素出现多次时按出现顺序全部返回
        /// </summary>
        public static void Read(List<string> keys, out Dictionary<string, List<string>> values)
        {
            values = new Dictionary<string, List<string>>();
            List<string> lowerKeys = keys.ConvertAll(k => k.ToLower());
            // A missing file yields an empty dictionary instead of an error, so callers must treat
            // absent keys as unset.
            if (!File.Exists(FileName)) return;
            XmlDocument doc = new XmlDocument();
            doc.Load(FileName);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                string key = node.Name.ToLower();
                // Comments and text nodes are skipped; for example, keys ["FaceType"] with two
                // <facetype> elements give values["facetype"] holding both texts in file order.
                if (node.NodeType != XmlNodeType.Element || !lowerKeys.Contains(key)) continue;
                if (!values.ContainsKey(key)) values[key] = new List<string>();
                values[key].Add(node.InnerText);
            }
        }

        /// <summary>
        /// 写入各键的值（替换同名元素），其它设置保留
        /// </summary>
        public static void Write(Dictionary<string, string> keyValues)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(FileName)) doc.Load(FileName);
            else doc.AppendChild(doc.CreateElement("config"));
            foreach (KeyValuePair<string, string> kv in keyValues)
            {
                // The children are copied to a list first, because removing nodes from the live
                // ChildNodes collection while iterating it would disturb the iteration.
                foreach (XmlNode node in doc.DocumentElement.ChildNodes.Cast<XmlNode>().ToList())
                {
                    if (node.Name.ToLower() == kv.Key.ToLower()) doc.DocumentElement.RemoveChild(node);
                }
                // The new element keeps the key's original casing and goes at the end, so the
                // order of settings in the file can change.
                doc.DocumentElement.AppendChild(doc.CreateElement(kv.Key)).InnerText = kv.Value;
            }
            doc.Save(FileName);
        }
    }
}

/*
 * Loads an XML file, usually a Web.config, into an XmlDocument. It edits connection strings, app
 * settings, the forms-authentication name or any node chosen by XPath in memory, and writes
 * changes back only when Save is called. Each edit changes only nodes that already exist; missing
 * ones are skipped, not created.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace EvmeTor.Setup
{
    public class SIXmlHelper
    {
        private XmlDocument _xmlDoc;
        private XmlType _xmlType;
        public string XMLDocumentPath
        {
            get { return _xmlDocumentPath; }
            set
            {
                _xmlDocumentPath = value;
            }
        }

        public XmlDocument XMLDoc
        {
            get { return _xmlDoc; }
            set { _xmlDoc = value; }
        }
        private string _xmlDocumentPath = string.Empty;

        /// <summary>
        /// Leaves the document unloaded, so XMLDoc and XMLDocumentPath must be set before any other
        /// member is used.
        /// </summary>
        public SIXmlHelper()
        {
        }

        public SIXmlHelper(XmlType xmlType, string xmlPath)
        {
            _xmlType = xmlType;
            // For WebConfig, xmlPath is a folder and "Web.config" is appended to it. For any other
            // type it is the file path itself.
            if (xmlType == XmlType.WebConfig)
                _xmlDocumentPath = Path.Combine(xmlPath, "Web.config");
            else
                _xmlDocumentPath = xmlPath;
            Initialize();
        }

        private void Initialize()
        {
            _xmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            _xmlDoc.XmlResolver = null;
            _xmlDoc.Load(_xmlDocumentPath);
        }

        public string GetConnectionString(string strKeyName)
        {
            string xpath = string.Format("/configuration/connectionStrings/add[@name='{0}']", strKeyName);
            XmlNode node = _xmlDoc.SelectSingleNode(xpath);
            // A name that matches no entry gives an empty string, not null.
            if (node != null)
                return node.Attributes["connectionString"].InnerText;
            return string.Empty;
        }

        public void ModifyWebConfigConnectionString(string keyName, string strValue)
        {
            string xpath = "/configuration/connectionStrings/add[@name='" + keyName + "']";
            XmlNode node = _xmlDoc.SelectSingleNode(xpath);
            if (node != null)
            {
                node.Attributes["connectionString"].InnerText = strValue;
            }
        }

        public void ModifyWebConfigAuthentication(string port)
        {
            string xpath = "/configuration/system.web/authentication/forms";
            XmlAttribute node = _xmlDoc.SelectSingleNode(xpath).Attributes["name"];
            if (node != null)
            {
                // For example, port "8080" gives the forms name ".star_food_auth_8080". Nothing
                // changes when the forms element has no name attribute.
                node.Value = ".star_food_auth_" + port;
            } 
        }

        public void ModifyWebConfigAppSettings(IDictionary<string, string> keyValues)
        {
            string xpathTemplate = "/configuration/appSettings/add[@key='{0}']";
            // Each key is looked up separately, and keys absent from appSettings are ignored.
            foreach (KeyValuePair<string, string> pair in keyValues)
            {
                XmlNode node = _xmlDoc.SelectSingleNode(string.Format(xpathTemplate, pair.Key));
                if (node != null)
                {
                    node.Attributes["value"].InnerText = pair.Value;
                }
            }
        }

        public void ModifyWebConfigAppSettings(string key, string value)
        {
            string xpathTemplate = "/configuration/appSettings/add[@key='{0}']";
            XmlNode node = _xmlDoc.SelectSingleNode(string.Format(xpathTemplate, key));
            if (node != null)
                node.Attributes["value"].InnerText = value;
        }


        public void ModifyByXPath(string xpath, string value)
        {
            // Only the first match is changed, and setting InnerText replaces all of its children
            // with the text.
            XmlNode node = _xmlDoc.SelectSingleNode(xpath);
            if (node != null)
                node.InnerText = value;
        }

        public void Save()
        {
            // Overwrites the file the document was loaded from.
            _xmlDoc.Save(_xmlDocumentPath);
        }
    }
}

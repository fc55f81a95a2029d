/*
 * Converts objects of any type T to and from XML strings using the framework XmlSerializer, as the
 * save storage's ISerializer.
 */
using UnityEngine;
using System.Text;
using System.Xml;
using System.IO;

namespace MimeDex.SaveStorage
{
    public class XmlSerializer : ISerializer
    {
        /// <summary>
        /// Builds a new settings object on every access, so each serialization gets its own copy.
        /// </summary>
        protected XmlWriterSettings DefaultSettings
        {
            get
            {
                var settings = new XmlWriterSettings();
                //Encodingだけ自分で指定。デフォルトではUTF-8がBOM付き になる
                settings.Encoding = new UnicodeEncoding(false, false);
                //インデントするかどうか
                settings.Indent = false;
                //XML宣言を付けるかどうか
                settings.OmitXmlDeclaration = false;
                return settings;
            }
        }

        public T Deserialize<T>(string body)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            XmlReaderSettings settingsReader = new XmlReaderSettings();
            // With no resolver, the reader does not fetch external resources that the XML refers
            // to.
            settingsReader.XmlResolver = null;

            using (StringReader textReader = new StringReader(body))
            using (XmlReader xmlReader = XmlReader.Create(textReader, settingsReader))
            {
                // Both readers are disposed whether the deserialization succeeds or throws.
                return (T)serializer.Deserialize(xmlReader);
            }
        }

        public string Serialize<T>(T o)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            XmlWriterSettings settingsWriter = DefaultSettings;
            
            using (StringWriter stringWriter = new StringWriter())
            {
                // The XmlWriter is disposed before ToString so that all buffered output reaches
                // the StringWriter.
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, settingsWriter))
                {
                    serializer.Serialize(xmlWriter, o);
                }
                return stringWriter.ToString();
            }
        }
    }
}

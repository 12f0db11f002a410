/*
 * Converts a list of ObjectID/Key/Value triples to an indented XML string and parses such XML back
 * into a list. The writer nests one KeyValuePairs element per triple under a NewDataSet root and
 * raises a progress event on the store after each one. The reader walks the KeyValuePairs elements
 * in document order and drops pairs keyed IsAdHoc. Both sides share lazily created static reader
 * and writer settings and the same element-name constants, so the two stay format-compatible only
 * while those constants match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace TaltaBex
{
    #region DallaRexHelper
    static internal class DallaRexHelper
    {
        #region Constants
        /// <summary>
        /// Element names shared by the reader and the writer. The reader expects ObjectID, Key and
        /// Value in exactly that order inside each KeyValuePairs element.
        /// </summary>
        private const string NEWDATASET = "NewDataSet";
        private const string KEYVALUEPAIRS = "KeyValuePairs";
        private const string OBJECTID = "ObjectID";
        private const string KEY = "Key";
        private const string VALUE = "Value";
        /// <summary>
        /// Turns off the character checks of both the reader and the writer.
        /// </summary>
        private const bool CHECK_XML_CHARACTERS = false;
        #endregion

        #region Fields
        /// <summary>
        /// Both settings objects are created on first read of the properties below and then reused
        /// for every later call.
        /// </summary>
        private static XmlReaderSettings m_readerSettings;
        private static XmlWriterSettings m_writerSettings;
        #endregion

        #region Properties
        private static XmlReaderSettings ReaderSettings
        {
            get
            {
                if (m_readerSettings == null)
                {
                    m_readerSettings = new XmlReaderSettings
                    {
                        CheckCharacters = CHECK_XML_CHARACTERS
                    };
                }
                return m_readerSettings;
            }
        }

        private static XmlWriterSettings WriterSettings
        {
            get
            {
                if (m_writerSettings == null)
                {
                    // UTF8Encoding(false) writes no byte-order mark, so the string decoded at the
                    // end does not begin with a U+FEFF character. The two-space indenting puts
                    // whitespace nodes between elements, which the reader has to step over.
                    m_writerSettings = new XmlWriterSettings
                    {
                        CheckCharacters = CHECK_XML_CHARACTERS,
                        Encoding = new UTF8Encoding(false),
                        Indent = true,
                        IndentChars = "  ",
                        ConformanceLevel = ConformanceLevel.Document
                    };
                }
                return m_writerSettings;
            }
        }
        #endregion

        #region GetDocumentKeyValuePairsFromXml
        /// <summary>
        /// Returns an empty list when no KeyValuePairs element is found, for example for an empty
        /// NewDataSet. Otherwise it reads one triple per KeyValuePairs element.
        /// </summary>
        public static List<DocumentKeyValuePair> GetDocumentKeyValuePairsFromXml(string xmlContent)
        {
            List<DocumentKeyValuePair> kvpList = new List<DocumentKeyValuePair>();
            string objectID = string.Empty;
            string key = string.Empty; ;
            string value = string.Empty;
            using (XmlReader xmlReader = XmlReader.Create(new StringReader(xmlContent), ReaderSettings))
            {
                if (!xmlReader.ReadToFollowing(DallaRexHelper.KEYVALUEPAIRS))
                    return kvpList;
                do
                {
                    xmlReader.ReadToDescendant(DallaRexHelper.OBJECTID);
                    // ReadElementContentAsString leaves the reader on the node after the end tag.
                    // For indented input that node is whitespace; for unindented input it is the
                    // next element. That is why the sibling search runs only in the whitespace
                    // case.
                    objectID = xmlReader.ReadElementContentAsString();

                    if (xmlReader.NodeType == XmlNodeType.Whitespace)
                        xmlReader.ReadToNextSibling(DallaRexHelper.KEY);
                    key = xmlReader.ReadElementContentAsString();

                    if (xmlReader.NodeType == XmlNodeType.Whitespace)
                        xmlReader.ReadToNextSibling(DallaRexHelper.VALUE);
                    value = xmlReader.ReadElementContentAsString();

                    // Pairs keyed IsAdHoc are skipped, so writing a list and reading it back loses
                    // them.
                    if (key != "IsAdHoc")
                    {
                        kvpList.Add(
                            new DocumentKeyValuePair
                            {
                                ObjectID = objectID,
                                Key = key,
                                Value = value
                            });
                    }
                }
                while (xmlReader.ReadToFollowing(DallaRexHelper.KEYVALUEPAIRS));
            }
            return kvpList;
        }
        #endregion

        #region GetXmlFromDocumentKeyValuePairs
        /// <summary>
        /// Builds the document in memory. When noProgress is false it reports to store once per
        /// pair with the given progressType, so store is only needed when progress is on.
        /// </summary>
        public static string GetXmlFromDocumentKeyValuePairs(List<DocumentKeyValuePair> kvpList,
            RoyalStore store, ProgressTypes progressType, bool noProgress = false)
        {
            string xmlContent = string.Empty;

            using (var memStream = new MemoryStream())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(memStream, DallaRexHelper.WriterSettings))
                {
                    // Passing true writes standalone="yes" in the XML declaration.
                    xmlWriter.WriteStartDocument(true);
                    xmlWriter.WriteStartElement(DallaRexHelper.NEWDATASET);
                    // One event object is overwritten for every pair. With three pairs the store
                    // sees Progress 1, 2 and 3, each with ObjectCount 3 and a null RoyalObject.
                    var e = new RoyalEventArgs(null);
                    int progress = 0;
                    int objectCount = kvpList.Count;
                    foreach (var kvp in kvpList)
                    {
                        progress++;
                        xmlWriter.WriteStartElement(DallaRexHelper.KEYVALUEPAIRS);
                        xmlWriter.WriteElementString(DallaRexHelper.OBJECTID, kvp.ObjectID);
                        xmlWriter.WriteElementString(DallaRexHelper.KEY, kvp.Key);
                        xmlWriter.WriteElementString(DallaRexHelper.VALUE, kvp.Value);
                        xmlWriter.WriteEndElement();

                        if (!noProgress)
                        {
                            e.RoyalObject = null;
                            e.ObjectCount = objectCount;
                            e.Progress = progress;
                            e.ProgressType = progressType;
                            e.ProgressState = ProgressStates.Progress;
                            store.RaiseDocumentProgress(e);
                        }
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                    xmlWriter.Flush();
                }
                // The writer is disposed by this point, so all of its output is already in the
                // stream before the bytes are decoded.
                xmlContent = Encoding.UTF8.GetString(memStream.ToArray(), 0, memStream.ToArray().Length);
            }
            return xmlContent;
        }
        #endregion

    }
    #endregion

    /// <summary>
    /// Plain holder for one triple. The reader fills all three strings; the writer writes them as
    /// given.
    /// </summary>
    internal class DocumentKeyValuePair
    {
        public string ObjectID { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}

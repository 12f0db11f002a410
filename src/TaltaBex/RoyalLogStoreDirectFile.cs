/*
 * Appends each accepted entry straight to a file as one line of XML, and rebuilds the entries by
 * reading that file back line by line. Newlines inside the serialized XML are swapped for a marker
 * before writing and restored on reading, which keeps exactly one entry per line. SavedEntries
 * rereads the whole file on every get, and Clear deletes the file. Write failures are swallowed
 * inside WriteToFile, so Add still returns true and raises the event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TaltaBex
{
    public class RoyalLogStoreDirectFile : RoyalLogStoreBase
    {
        /// <summary>
        /// Stands in for every line break in an entry's XML so one entry occupies one text line.
        /// </summary>
        private const string NEW_LINE_MARKER = "$$$NEWLINE$$$";

        public string LogFileName { get; set; }

        public string LogFilePath { get; set; }

        public override List<RoyalLogEntry> SavedEntries
        {
            get
            {
                // Reads the file afresh on each access; File.ReadAllLines sits outside any try in
                // ReadFromFile, so a missing file throws to the caller.
                return ReadFromFile();
            }
        }




        public RoyalLogStoreDirectFile()
        {
            // With an empty path, Path.Combine returns the name alone, so the file is resolved
            // against the current working directory.
            LogFileName = "RoyalTSLog.rtsl";
            LogFilePath = string.Empty;
        }

        public override bool Add(RoyalLogEntry logEntry)
        {
            if (!base.Add(logEntry)) { return false; }

            // WriteToFile catches its own exceptions, so reaching this line does not mean the
            // entry is on disk.
            WriteToFile(logEntry);

            RaiseLogEntryAdded(logEntry);

            return true;
        }

        public override void Clear()
        {
            if (File.Exists(LogFileFullName))
            {
                File.Delete(LogFileFullName);
            }
        }











        #region Write/Read
        private static T Deserialize<T>(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new System.IO.StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        private static string Serialize<T>(T obj)
        {
            using (MemoryStream memStm = new MemoryStream())
            {
                Encoding encoding;
                using (XmlWriter writer = XmlWriter.Create(memStm))
                {
                    if (writer == null)
                        throw new InvalidOperationException("writer is null");
                    // The writer's encoding is captured so the bytes it produced can be decoded
                    // with the same encoding below.
                    encoding = writer.Settings.Encoding;
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(writer, obj);
                }

                // Rewinds the stream, which the writer left at its end, so the reader starts at
                // the first byte; true lets it skip a byte order mark.
                memStm.Position = 0;
                using (StreamReader reader = new StreamReader(memStm, encoding, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }
        #endregion


        private string LogFileFullName
        {
            get
            {
                return Path.Combine(LogFilePath, LogFileName);
            }
        }

        private void WriteToFile(RoyalLogEntry logEntry)
        {
            try
            {
                using(StreamWriter streamWriter = File.AppendText(LogFileFullName))
                {
                    string logItem = RoyalLogStoreDirectFile.Serialize(logEntry);
                    // "\r\n" is replaced first so a Windows line break becomes one marker rather
                    // than two.
                    logItem = logItem.Replace("\r\n", NEW_LINE_MARKER).Replace("\n", NEW_LINE_MARKER).Replace("\r", NEW_LINE_MARKER);
                    streamWriter.WriteLine(logItem);
                }
            }
            catch (Exception)
            {
            }
        }

        private List<RoyalLogEntry> ReadFromFile()
        {
            List<RoyalLogEntry> entries = new List<RoyalLogEntry>();

            string[] lines = File.ReadAllLines(LogFileFullName);
            foreach (string line in lines)
            {
                try
                {
                    // Every marker comes back as "\r\n", whatever break it replaced; the XML
                    // parser treats either form the same.
                    string xml = line.Replace(NEW_LINE_MARKER, "\r\n");
                    RoyalLogEntry logItem = Deserialize<RoyalLogEntry>(xml);
                    if (logItem != null)
                    {
                        entries.Add(logItem);
                    }
                }
                catch (Exception)
                {
                } 
            }
            return entries;
        }


    }
}

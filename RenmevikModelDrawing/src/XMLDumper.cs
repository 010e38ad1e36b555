/*
 * Serializes a document with XMLSerializer inside a single doc element and sends the XML to the
 * console, to a string or to a numbered file. Each method writes the start element, the document
 * and a full end tag, in that order, and closes the writer before the output is used.
 */
using System;
using System.Xml;

namespace Renmevik.Model.Drawing
{
    public static class XMLDumper
    {
        public static void DumpToConsole(IDocument rootNode, bool writeTemporaryProperties, bool throwExceptionForUnknownTypes)
        {
            using (var xw = XmlWriter.Create(Console.Out))
            {
                xw.WriteStartElement("doc");

                var xmlSer = new XMLSerializer(xw, writeTemporaryProperties, throwExceptionForUnknownTypes);

                xmlSer.Write(rootNode);

                xw.WriteFullEndElement();

                xw.Close();
            }
        }

        public static string DumpToString(IDocument rootNode, bool writeTemporaryProperties, bool throwExceptionForUnknownTypes)
        {
            var sb = new System.Text.StringBuilder();
            using(var xw  = XmlWriter.Create(sb))
            {
                xw.WriteStartElement("doc");

                var xmlSer = new XMLSerializer(xw, writeTemporaryProperties, throwExceptionForUnknownTypes);

                xmlSer.Write(rootNode);

                xw.WriteFullEndElement();

                xw.Close();
            }

            var result = sb.ToString();

            return result;
        }

        /// <summary>
        /// Counts Dump calls across the process. It is advanced before the write, so a failed write
        /// still uses up its number.
        /// </summary>
        private static int cc = 0;


        public static void Dump(IDocument rootNode, bool writeTemporaryProperties, bool throwExceptionForUnknownTypes)
        {
            var debugFolder = "dump";

            if (!System.IO.Directory.Exists(debugFolder))
            {
                System.IO.Directory.CreateDirectory(debugFolder);
            }
            

            // The counter is padded to four digits, so the eighth call writes dump_0007.xml in the
            // dump folder, which is resolved against the current working directory.
            var fileNameBase = string.Format("dump_{0:0000}.xml",cc++);
            var fileName = System.IO.Path.Combine(debugFolder, fileNameBase);

            // Only errors while creating or writing the file are caught and dropped; a failure to
            // create the folder above still throws.
            try
            {
                using (var xw = XmlWriter.Create(fileName))
                {
                    xw.WriteStartElement("doc");

                    var xmlSer = new XMLSerializer(xw, writeTemporaryProperties, throwExceptionForUnknownTypes);

                    xmlSer.Write(rootNode);

                    xw.WriteFullEndElement();

                    xw.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

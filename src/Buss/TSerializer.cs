/*
 * Converts objects to and from three forms: XmlSerializer output held in an XmlDocument,
 * BinaryFormatter byte arrays, and SoapFormatter text. Each call builds its own serializer or
 * formatter and MemoryStream, so instances keep no state and calls need no order. The pairs
 * round-trip: Serialize with Deserialize, BSerialize with BDeserialize or BDeserialize2, and
 * OSerialize with ODeserialize, which reads its text back through ToStream.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;

namespace Normevio.Buss
{
    public class TSerializer
    {
        public TSerializer()
        {

        }

        public XmlDocument Serialize<T>(T obj)
        {
            using (var m = new MemoryStream())
            {
                XmlSerializer x = new XmlSerializer(typeof(T));
                XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
                xsn.Add("", "");

                x.Serialize(XmlWriter.Create(m), obj, xsn); // xsn uses for discard unnecessary (standard) namespaces
                m.Flush();
                // Rewinds after writing so XmlDocument.Load reads from the first byte rather than
                // the end of the stream.
                m.Seek(0, SeekOrigin.Begin);

                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(m);
                return xDoc;
            }
        }

        public T Deserialize<T>(XmlDocument xml)
        {
            using (var m = new System.IO.MemoryStream())
            {
                var x = new XmlSerializer(typeof(T));

                // The document is written out and parsed again, so its root element must be the
                // one XmlSerializer expects for T, or Deserialize throws.
                xml.Save(m);
                m.Flush();
                m.Seek(0, SeekOrigin.Begin);
                var r = XmlReader.Create(m);
                var o = x.Deserialize(r);
                return (T)o;
            }
        }
        
        // Binary seializations
        public byte[] BSerialize<T>(T obj)
        {
            byte[] ret;
            using (var ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                ret = ms.ToArray();
            }
            return ret;
        }

        public T BDeserialize<T>(byte[] y)
        {
            object o;
            using (var ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                ms.Write(y, 0, y.Length);
                // Write leaves Position at the end, so it is reset before reading. A null array
                // fails at y.Length before anything is read.
                ms.Position = 0;
                o = formatter.Deserialize(ms);
            }
            return (T)o;
        }

        public T BDeserialize2<T>(byte[] y)
        {
            object o;
            using (var ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                // Differs from BDeserialize only in these settings: Simple assembly format and a
                // UniversalDeserializationBinder, which the formatter consults to pick the type
                // for each serialized type name.
                formatter.Binder = new UniversalDeserializationBinder();

                ms.Write(y, 0, y.Length);
                ms.Position = 0;
                o = formatter.Deserialize(ms);
            }
            return (T)o;
        }


        // Object SOAP serialization
        public string OSerialize<T>(T obj)
        {
            SoapFormatter formatter = new SoapFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, obj);
                stream.Position = 0;
                return new StreamReader(stream).ReadToEnd();
            }
        }

        public T ODeserialize<T>(string sInput)
        {
            SoapFormatter Ofmt = new SoapFormatter();
            Ofmt.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
            // Configured like BDeserialize2, with the same assembly format and binder.
            Ofmt.Binder = new UniversalDeserializationBinder();

            T t;
            using (var stream = sInput.ToStream())
            {
                t = (T)Ofmt.Deserialize(stream);
            }
            return t;
        }

    }

    public static class TSerializerExtender
    {
        public static System.IO.Stream ToStream(this string str)
        {
            // The writer is flushed but never disposed, so the returned stream stays open and the
            // caller owns it; ODeserialize disposes it in its using block. Position is reset so
            // reading starts at the first byte.
            var stream = new System.IO.MemoryStream();
            var sw = new System.IO.StreamWriter(stream);
            sw.Write(str);
            sw.Flush();
            stream.Position = 0;
            return stream;
        }
    }
}

/*
 * Converts objects to and from percent-escaped strings. Serialize writes the object with
 * DataContractSerializer (its XML form), decodes the bytes as UTF-8 and escapes the text with
 * Uri.EscapeDataString. Deserialize undoes those steps, so it expects input produced by Serialize.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Text;

namespace Renmevik.Library.Common
{
    public static class JsonSerializerHelper
    {
        static private int MAX_LENGTH_STRING_TO_ESCAPE = 32766;

        public static string Serialize<T>(T obj)
        {
            DataContractSerializer serializer = new DataContractSerializer(obj.GetType());
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, obj);
            byte[] bytes = ms.ToArray();
            string jsonString = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

            ms.Close();

            // Shorter strings are escaped in one call. Longer ones are escaped in chunks of at
            // most 32766 characters and then joined; for example, 70,000 characters become chunks
            // of 32766, 32766 and 4468.
            if (jsonString.Length < MAX_LENGTH_STRING_TO_ESCAPE)
            {
                jsonString = Uri.EscapeDataString(jsonString);
                return jsonString;
            }

            string result = string.Empty;
            while (jsonString.Length > 0)
            {
                int stringlength = System.Math.Min(MAX_LENGTH_STRING_TO_ESCAPE, jsonString.Length);
                string subString = jsonString.Substring(0, stringlength);
                result += Uri.EscapeDataString(subString);
                jsonString = jsonString.Substring(stringlength, jsonString.Length - stringlength);
            }

            return result;
        }

        public static T Deserialize<T>(string jsonString)
        {
            // The instance is created only to learn the runtime type for the serializer, so T
            // needs a public parameterless constructor; ReadObject then replaces it.
            T result = Activator.CreateInstance<T>();

            string unescapedString = Uri.UnescapeDataString(jsonString);

            byte[] bytes = Encoding.UTF8.GetBytes(unescapedString);
            MemoryStream ms = new MemoryStream(bytes);
            DataContractSerializer serializer = new DataContractSerializer(result.GetType());
            result = (T) serializer.ReadObject(ms);
            ms.Close();
            ms.Dispose();

            return result;
        }
    }
}

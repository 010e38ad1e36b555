/*
 * Lets a generic dictionary pass through XmlSerializer by writing each entry as an item element
 * that wraps a key element and a value element. Each key and value is serialized by a new
 * XmlSerializer for its type. ReadXml expects exactly the layout WriteXml produces, so the two
 * must change together. The outer element is written by the caller, while ReadXml consumes it
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Renmevik.Common
{
	/// <summary>
	/// A dictionary which XmlSerializer can write and read: each entry is an item element holding a
	/// key and a value element.
	/// </summary>
	[XmlRoot("dictionary")]
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
	{
		#region Constructors
		/// <summary>
		/// Builds an empty dictionary.
		/// </summary>
		public SerializableDictionary()
		{
		}

		/// <summary>
		/// Builds a dictionary holding the entries of another.
		/// </summary>
		public SerializableDictionary(IDictionary<TKey, TValue> dictionary)
			: base(dictionary)
		{
		}
		#endregion

		#region IXmlSerializable Members
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
			// An empty wrapper such as <dictionary/> has no end tag, so the method steps past it
			// and returns with the dictionary unchanged.
			bool isEmpty = reader.IsEmptyElement;
			reader.Read();
			if (isEmpty)
				return;
			reader.MoveToContent();
			// Loops until the wrapper's end tag. Each pass expects item, key and value in that
			// order, and ReadStartElement throws XmlException on any other element.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				reader.ReadStartElement(ITEM_ELEMENT_NAME);
				reader.ReadStartElement(KEY_ELEMENT_NAME);
				TKey key = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadStartElement(VALUE_ELEMENT_NAME);
				TValue value = (TValue)valueSerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadEndElement();
				// The indexer overwrites, so a duplicate key keeps the last value instead of
				// throwing; entries already present are not cleared first.
				this[key] = value;
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
			foreach (KeyValuePair<TKey, TValue> entry in this)
			{
				writer.WriteStartElement(ITEM_ELEMENT_NAME);
				writer.WriteStartElement(KEY_ELEMENT_NAME);
				keySerializer.Serialize(writer, entry.Key);
				writer.WriteEndElement();
				writer.WriteStartElement(VALUE_ELEMENT_NAME);
				valueSerializer.Serialize(writer, entry.Value);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		#endregion

		#region Private constants
		private const string ITEM_ELEMENT_NAME = "item";
		private const string KEY_ELEMENT_NAME = "key";
		private const string VALUE_ELEMENT_NAME = "value";
		#endregion
	}
}

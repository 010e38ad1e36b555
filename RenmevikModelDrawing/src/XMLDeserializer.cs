/*
 * Rebuilds a drawing document from XML by reflection: each element names a type, attributes set
 * simple properties, and child elements hold the objects for properties or lists. Read checks the
 * root element, then ReadInto, ReadList and ReadObject recurse through the tree. All of them share
 * one XmlReader, and each leaves it just after the element it consumed. Constant data elements
 * become their class through its single-value constructor, while other types are created and then
 * filled. Reader and parsing errors of the listed kinds are rethrown as XMLDeserializeException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Reads a drawing document that XMLSerializer wrote. Malformed content throws an
	/// XMLDeserializeException.
	/// </summary>
	public class XMLDeserializer
	{
		#region Constructors

		public XMLDeserializer(XmlReader reader)
		{
			m_reader = reader;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Reads the Document element at the reader's position into document, and leaves the
		/// reader after its end.
		/// </summary>
		public void Read(Document document)
		{
			try
			{
				// MoveToContent skips the declaration, comments and whitespace, so the check sees
				// the first element.
				m_reader.MoveToContent();
				if (m_reader.NodeType != XmlNodeType.Element || m_reader.LocalName != typeof(Document).Name)
					throw new XMLDeserializeException("XMLDeserializer: expected a Document element, found " + m_reader.LocalName);

				ReadInto(document);
			}
			catch (XMLDeserializeException)
			{
				throw;
			}
			catch (Exception e) when (e is XmlException || e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException || e is DrawingException)
			{
				// Only these exception types are wrapped, keeping the original as the inner
				// exception; any other exception passes through unchanged.
				throw new XMLDeserializeException("XMLDeserializer: " + e.Message, e);
			}
		}
		#endregion

		#region Private methods

		private object ReadObject()
		{
			// The element's local name selects the type through XMLFormat.
			var type = XMLFormat.FindType(m_reader.LocalName);
			if (type == null)
				throw new XMLDeserializeException("XMLDeserializer: unknown type " + m_reader.LocalName);

			// A non-null value type marks a constant data class: its value is parsed from the
			// value attribute into that type, and the element's content is not read.
			var constValueType = XMLFormat.GetConstDataValueType(type);
			if (constValueType != null)
			{
				var text = m_reader.GetAttribute(XMLFormat.ValueAttributeName);
				var value = text != null ? XMLFormat.Parse(text, constValueType) : null;
				// Skip moves past the whole element, so the reader ends where the other paths
				// leave it.
				m_reader.Skip();
				return Activator.CreateInstance(type, value);
			}

			var obj = Create(type);
			ReadInto(obj);
			return obj;
		}

		private void ReadInto(object obj)
		{
			var type = obj.GetType();

			// Attributes whose name matches a property of simple type are parsed into that
			// property; all other attributes are ignored.
			if (m_reader.MoveToFirstAttribute())
			{
				do
				{
					var property = type.GetProperty(m_reader.LocalName);
					if (property != null && XMLFormat.IsSimple(property.PropertyType))
						property.SetValue(obj, XMLFormat.Parse(m_reader.Value, property.PropertyType));
				}
				while (m_reader.MoveToNextAttribute());
				// Returns from the attributes to the element, so IsEmptyElement and Read apply to
				// the element itself.
				m_reader.MoveToElement();
			}

			// An empty element has no end tag, so one Read moves past it.
			if (m_reader.IsEmptyElement)
			{
				m_reader.Read();
				return;
			}

			m_reader.Read();
			while (m_reader.MoveToContent() == XmlNodeType.Element)
			{
				var name = m_reader.LocalName;
				// Children, Points and Node are checked first because they are filled through the
				// interface, by adding or assigning, and not through the generic property path.
				if (name == XMLFormat.ChildrenElementName && obj is IGroup)
				{
					ReadList(item => ((IGroup)obj).AddChild((INode)item));
				}
				else if (name == XMLFormat.PointsElementName && obj is IPolyline)
				{
					ReadList(item => ((IPolyline)obj).Points.Add((IData<Vector2>)item));
				}
				else if (name == XMLFormat.NodeElementName && obj is IProxyNode)
				{
					ReadList(item => ((IProxyNode)obj).Node = (INode)item);
				}
				else
				{
					// GetSetMethod(true) also finds private setters. Every object in the wrapper
					// is assigned in turn, so the last one wins.
					var property = type.GetProperty(name);
					if (property == null || property.GetSetMethod(true) == null)
						throw new XMLDeserializeException("XMLDeserializer: " + type.Name + " has no property " + name);
					ReadList(item => property.SetValue(obj, item));
				}
			}
			// After the loop stops at a non-element, this consumes the end tag and throws if
			// anything else, such as text, is there.
			m_reader.ReadEndElement();
		}

		/// <summary>
		/// Reads each object element within the element at the reader's position.
		/// </summary>
		private void ReadList(Action<object> add)
		{
			// As in ReadInto, an empty wrapper has no end tag and yields no objects.
			if (m_reader.IsEmptyElement)
			{
				m_reader.Read();
				return;
			}

			m_reader.Read();
			while (m_reader.MoveToContent() == XmlNodeType.Element)
			{
				// Each child element is one object, passed to add in document order.
				add(ReadObject());
			}
			m_reader.ReadEndElement();
		}

		/// <summary>
		/// Classes without a parameterless constructor get their state from the XML only.
		/// </summary>
		private static object Create(Type type)
		{
			// ProxyNode is built through its constructor with a null argument.
			if (type == typeof(ProxyNode))
				return new ProxyNode(null);
			if (type.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(type);
			// No constructor or field initializer runs here, so every field the XML doesn't set
			// keeps its default value.
			return RuntimeHelpers.GetUninitializedObject(type);
		}
		#endregion

		#region Member variables
		private XmlReader m_reader;
		#endregion
	}
}

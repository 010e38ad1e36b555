using System;
using System.Collections;
using System.Xml;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Writes a drawing document as XML, in the form XMLDeserializer reads.
	/// </summary>
	public class XMLSerializer
	{
		#region Constructors

		/// <param name="writeTemporaryProperties">Also write the runtime state of the nodes
		/// (selection, temporary flags, editing state, rendered boxes)</param>
		/// <param name="throwExceptionForUnknownTypes">Throw a DrawingException for an object that
		/// cannot be written (such as computed data) instead of leaving it out</param>
		public XMLSerializer(XmlWriter writer, bool writeTemporaryProperties, bool throwExceptionForUnknownTypes)
		{
			m_writer = writer;
			m_writeTemporaryProperties = writeTemporaryProperties;
			m_throwExceptionForUnknownTypes = throwExceptionForUnknownTypes;
		}
		#endregion

		#region Public methods

		public void Write(IDocument document)
		{
			WriteObject(document);
		}
		#endregion

		#region Private methods

		private void WriteObject(object obj)
		{
			var type = obj.GetType();
			if (!IsKnown(type))
			{
				if (m_throwExceptionForUnknownTypes)
					throw new DrawingException("XMLSerializer: cannot write an object of type " + type.FullName);
				return;
			}

			m_writer.WriteStartElement(type.Name);

			var constValueType = XMLFormat.GetConstDataValueType(type);
			if (constValueType != null)
			{
				var value = type.GetProperty("Value").GetValue(obj);
				if (value != null)
					m_writer.WriteAttributeString(XMLFormat.ValueAttributeName, XMLFormat.Format(value));
				m_writer.WriteEndElement();
				return;
			}

			// simple values first, as attributes must precede the child elements
			foreach (var property in XMLFormat.GetStoredProperties(type))
			{
				if (!MustWrite(property.Name) || !XMLFormat.IsSimple(property.PropertyType))
					continue;
				var value = property.GetValue(obj);
				if (value != null)
					m_writer.WriteAttributeString(property.Name, XMLFormat.Format(value));
			}

			foreach (var property in XMLFormat.GetStoredProperties(type))
			{
				if (!MustWrite(property.Name) || XMLFormat.IsSimple(property.PropertyType))
					continue;
				var value = property.GetValue(obj);
				if (value == null || value is IList)
					continue;
				m_writer.WriteStartElement(property.Name);
				WriteObject(value);
				m_writer.WriteEndElement();
			}

			var group = obj as IGroup;
			if (group != null)
				WriteList(XMLFormat.ChildrenElementName, (IList)group.Children);

			var polyline = obj as IPolyline;
			if (polyline != null)
				WriteList(XMLFormat.PointsElementName, (IList)polyline.Points);

			var proxyNode = obj as IProxyNode;
			if (proxyNode != null && proxyNode.Node != null)
				WriteList(XMLFormat.NodeElementName, new[] { proxyNode.Node });

			m_writer.WriteEndElement();
		}

		private void WriteList(string elementName, IList items)
		{
			m_writer.WriteStartElement(elementName);
			foreach (var item in items)
				WriteObject(item);
			m_writer.WriteFullEndElement();
		}

		private bool MustWrite(string propertyName)
		{
			return m_writeTemporaryProperties || !XMLFormat.IsTemporary(propertyName);
		}

		/// <summary>
		/// The classes of the drawing model, save converter and expression data, whose input or
		/// expression cannot be written.
		/// </summary>
		private static bool IsKnown(Type type)
		{
			if (XMLFormat.FindType(type.Name) != type || type == typeof(DoubleExpressionData))
				return false;
			for (var t = type; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ConverterData<,>))
					return false;
			}
			return true;
		}
		#endregion

		#region Member variables
		private XmlWriter m_writer;
		private bool m_writeTemporaryProperties;
		private bool m_throwExceptionForUnknownTypes;
		#endregion
	}
}

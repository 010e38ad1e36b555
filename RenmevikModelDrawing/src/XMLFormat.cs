using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// What the XML serializer and deserializer share: an element per object named after its
	/// class, simple values as attributes, objects and data as child elements named after the
	/// property, holding one element of the value's class.
	/// </summary>
	internal static class XMLFormat
	{
		public const string ValueAttributeName = "Value";
		public const string ChildrenElementName = "Children";
		public const string PointsElementName = "Points";
		public const string NodeElementName = "Node";

		/// <summary>
		/// Runtime state of a node; written only when temporary properties are asked for.
		/// </summary>
		private static readonly HashSet<string> g_temporaryProperties = new HashSet<string>
		{
			"IsSelected", "TempFlags", "TempName", "IsEditing", "SelectionStart", "SelectionLength",
			"RenderedBoundingBox", "RenderedTextBoundingBox", "CharBoundingBoxes"
		};

		/// <summary>
		/// Properties the element names or the tree give, or that are computed.
		/// </summary>
		private static readonly HashSet<string> g_structuralProperties = new HashSet<string>
		{
			"Parent", "Children", "Points", "Node", "DrawingDocumentOwner"
		};

		public static bool IsTemporary(string propertyName)
		{
			return g_temporaryProperties.Contains(propertyName);
		}

		/// <summary>
		/// The public properties that can be read and written back, in declaration order.
		/// </summary>
		public static IEnumerable<PropertyInfo> GetStoredProperties(Type type)
		{
			foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetIndexParameters().Length > 0 || !property.CanRead)
					continue;
				if (g_structuralProperties.Contains(property.Name))
					continue;
				if (property.GetSetMethod(true) == null)
					continue;
				yield return property;
			}
		}

		public static bool IsSimple(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Vector2) || type == typeof(Rect2);
		}

		public static string Format(object value)
		{
			if (value is Vector2)
			{
				var v = (Vector2)value;
				return v.IsValid ? Format(v.X) + " " + Format(v.Y) : "invalid";
			}
			if (value is Rect2)
			{
				var r = (Rect2)value;
				return r.IsValid ? Format(r.P00.X) + " " + Format(r.P00.Y) + " " + Format(r.P11.X) + " " + Format(r.P11.Y) : "invalid";
			}
			if (value is double)
				return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			if (value is IFormattable)
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			return value.ToString();
		}

		public static object Parse(string text, Type type)
		{
			if (type == typeof(string))
				return text;
			if (type.IsEnum)
				return Enum.Parse(type, text);
			if (type == typeof(Vector2))
			{
				if (text == "invalid")
					return Vector2.Invalid();
				var v = ParseDoubles(text, 2);
				return new Vector2(v[0], v[1]);
			}
			if (type == typeof(Rect2))
			{
				if (text == "invalid")
					return Rect2.Invalid();
				var r = ParseDoubles(text, 4);
				return new Rect2(new Vector2(r[0], r[1]), new Vector2(r[2], r[3]));
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The classes a drawing holds, found by element name.
		/// </summary>
		public static Type FindType(string name)
		{
			var assembly = typeof(XMLFormat).Assembly;
			var type = assembly.GetType(typeof(INode).Namespace + "." + name) ?? assembly.GetType(typeof(IData).Namespace + "." + name);
			if (type == null || type.IsAbstract || type.IsInterface)
				return null;
			return type;
		}

		/// <summary>
		/// The value type T of constant data, null for other data.
		/// </summary>
		public static Type GetConstDataValueType(Type type)
		{
			for (var t = type; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ConstData<>))
					return t.GetGenericArguments()[0];
			}
			return null;
		}

		private static double[] ParseDoubles(string text, int count)
		{
			var parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length != count)
				throw new FormatException("expected " + count + " numbers: " + text);
			var result = new double[count];
			for (int i = 0; i < count; i++)
				result[i] = double.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
			return result;
		}
	}
}

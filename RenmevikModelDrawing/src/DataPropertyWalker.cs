using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Finds the data items of a node: its data properties, the items of its data lists, and
	/// the data within its attributes, brushes and colours. Child and parent nodes are not
	/// entered.
	/// </summary>
	internal static class DataPropertyWalker
	{
		/// <summary>
		/// Calls visit for each data item with the type it is declared as; a different result
		/// replaces the item where the property or list can be written.
		/// </summary>
		public static void Walk(object owner, Func<IData, Type, IData> visit)
		{
			Walk(owner, visit, new HashSet<object>(ReferenceEqualityComparer.Instance));
		}

		private static void Walk(object owner, Func<IData, Type, IData> visit, HashSet<object> visited)
		{
			if (owner == null || !visited.Add(owner))
				return;

			foreach (var property in owner.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetIndexParameters().Length > 0 || !property.CanRead)
					continue;
				if (typeof(INode).IsAssignableFrom(property.PropertyType))
					continue;

				var value = property.GetValue(owner);
				if (value == null)
					continue;

				var data = value as IData;
				if (data != null)
				{
					var result = visit(data, property.PropertyType);
					if (result != data && property.CanWrite)
						property.SetValue(owner, result);
				}
				else if (value is IList && !(value is string))
				{
					WalkList((IList)value, visit, visited);
				}
				else if (IsDrawingObject(value))
				{
					Walk(value, visit, visited);
				}
			}
		}

		private static void WalkList(IList list, Func<IData, Type, IData> visit, HashSet<object> visited)
		{
			var itemType = GetItemType(list.GetType());
			for (int i = 0; i < list.Count; i++)
			{
				var item = list[i];
				var data = item as IData;
				if (data != null)
				{
					var result = visit(data, itemType);
					if (result != data && !list.IsReadOnly)
						list[i] = result;
				}
				else if (item != null && IsDrawingObject(item))
				{
					Walk(item, visit, visited);
				}
			}
		}

		/// <summary>
		/// Attributes, brushes, colours and channels; not nodes.
		/// </summary>
		private static bool IsDrawingObject(object value)
		{
			return value.GetType().Namespace == typeof(INode).Namespace && !(value is INode);
		}

		private static Type GetItemType(Type listType)
		{
			foreach (var itf in listType.GetInterfaces())
			{
				if (itf.IsGenericType && itf.GetGenericTypeDefinition() == typeof(IList<>))
					return itf.GetGenericArguments()[0];
			}
			return typeof(IData);
		}
	}
}

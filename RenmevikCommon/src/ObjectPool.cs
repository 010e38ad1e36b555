using System;
using System.Collections.Generic;

namespace Renmevik.Common
{
	/// <summary>
	/// A pool of reusable objects: RequestObject hands out a pooled object (or a new one when the
	/// pool is empty) and ReleaseObject gives it back for a later request. The pool is thread safe.
	/// </summary>
	/// <typeparam name="T">The pooled type.</typeparam>
	public class ObjectPool<T> where T : class, new()
	{
		#region Constructor
		/// <summary>
		/// Builds an instance of ObjectPool.
		/// </summary>
		/// <param name="trivialImplementation">When true nothing is pooled: every request builds a new object and released objects are dropped.</param>
		public ObjectPool(bool trivialImplementation)
		{
			m_trivialImplementation = trivialImplementation;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the number of objects waiting in the pool.
		/// </summary>
		public int Count
		{
			get
			{
				lock (m_pool)
					return m_pool.Count;
			}
		}
		#endregion

		#region Public functions
		/// <summary>
		/// Hands out a pooled object, or a new one when the pool is empty.
		/// </summary>
		public T RequestObject()
		{
			if (!m_trivialImplementation)
			{
				lock (m_pool)
				{
					if (m_pool.Count > 0)
						return m_pool.Pop();
				}
			}
			return new T();
		}

		/// <summary>
		/// Gives an object back to the pool.
		/// </summary>
		public void ReleaseObject(T obj)
		{
			if (m_trivialImplementation || obj == null)
				return;
			lock (m_pool)
				m_pool.Push(obj);
		}

		/// <summary>
		/// Drops every pooled object.
		/// </summary>
		public void Clear()
		{
			lock (m_pool)
				m_pool.Clear();
		}
		#endregion

		#region Private attributes
		private readonly bool m_trivialImplementation;
		private readonly Stack<T> m_pool = new Stack<T>();
		#endregion
	}
}

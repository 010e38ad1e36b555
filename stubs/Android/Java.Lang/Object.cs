// Stand-in for the Android host API (Java.Lang.Object): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Threading;
using System;

namespace Java.Lang;

/// <summary>Base of every host object: a handle and disposal, nothing more.</summary>
public class Object : IJavaObject, IDisposable
{
	static long s_nextHandle;
	public Object() { Handle = new IntPtr(Interlocked.Increment(ref s_nextHandle)); }
	public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
	public IntPtr Handle { get; private set; }
	public bool IsDisposed { get; private set; }
	public void Dispose() { if (IsDisposed) return; IsDisposed = true; Dispose(true); GC.SuppressFinalize(this); }
	protected virtual void Dispose(bool disposing) { }
	public virtual Class Class => new Class(GetType());
	public override string ToString() => base.ToString();
	public T JavaCast<T>() where T : class => this as T;
	public static implicit operator Object(string value) => value == null ? null : new String(value);
	public static implicit operator Object(int value) => new Integer(value);
	public static explicit operator string(Object value) => value?.ToString();
	public static explicit operator int(Object value) => value is Integer i ? i.IntValue() : throw new InvalidCastException();
}

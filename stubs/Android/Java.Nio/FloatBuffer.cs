// Stand-in for the Android host API (Java.Nio.FloatBuffer): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Java.Nio;

public sealed class FloatBuffer : Buffer
{
	readonly float[] m_array;
	FloatBuffer(float[] array) : base(array.Length) { m_array = array; }
	public static FloatBuffer Allocate(int capacity) => new FloatBuffer(new float[capacity]);
	public static FloatBuffer Wrap(float[] array) => new FloatBuffer(array);
	public float[] ToArray() => m_array;
	public float Get(int index) => m_array[Check(index, 1)];
	public FloatBuffer Put(float[] src) { Array.Copy(src, 0, m_array, Next(src.Length), src.Length); return this; }
	public new FloatBuffer Position(int newPosition) { base.Position(newPosition); return this; }
}

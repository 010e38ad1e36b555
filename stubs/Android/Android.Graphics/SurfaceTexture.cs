// Stand-in for the Android host API (Android.Graphics.SurfaceTexture): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System;

namespace Android.Graphics;

/// <summary>A texture fed by a decoder or camera: no frames come on the host.</summary>
public class SurfaceTexture : Java.Lang.Object
{
	// Frame callbacks go to the looper of the thread that made the texture (else the main one).
	readonly Android.OS.Looper m_looper = Android.OS.Looper.MyLooper();
	Android.OS.Handler m_handler;
	public SurfaceTexture(int texName) { TextureName = texName; }
	public SurfaceTexture(bool singleBufferMode) { }
	public int TextureName { get; }
	public long Timestamp { get; private set; }
	public event EventHandler<FrameAvailableEventArgs> FrameAvailable;
	IOnFrameAvailableListener m_listener;
	public void SetOnFrameAvailableListener(IOnFrameAvailableListener listener) => m_listener = listener;
	public void SetOnFrameAvailableListener(IOnFrameAvailableListener listener, Android.OS.Handler handler) { m_listener = listener; m_handler = handler; }
	/// <summary>A frame was rendered to a surface over this texture (a decoder released a buffer to it): the frame listeners are told on their looper.</summary>
	internal void FrameRendered(long timestampNs)
	{
		Timestamp = timestampNs;
		var handler = m_handler ?? new Android.OS.Handler(m_looper ?? Android.OS.Looper.MainLooper);
		handler.Post(() => { m_listener?.OnFrameAvailable(this); FrameAvailable?.Invoke(this, new FrameAvailableEventArgs(this)); });
	}
	public void SetDefaultBufferSize(int width, int height) { }
	public void UpdateTexImage() { }
	public void GetTransformMatrix(float[] mtx) { float[] id = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }; Array.Copy(id, mtx, 16); }
	public void AttachToGLContext(int texName) { }
	public void DetachFromGLContext() { }
	public void Release() { }
	public interface IOnFrameAvailableListener : IJavaObject { void OnFrameAvailable(SurfaceTexture surfaceTexture); }
	public class FrameAvailableEventArgs : EventArgs
	{
		public FrameAvailableEventArgs(SurfaceTexture surfaceTexture) { SurfaceTexture = surfaceTexture; }
		public SurfaceTexture SurfaceTexture { get; }
	}
}

/*
 * Contracts for rendering GL frames: a drawing device with view setup and begin/end bracketing, a
 * buffer-fill callback, an orientation source, and renderers that a provider stores and returns by
 * index.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Renmevik.Component.MonoDroidMedia.Classic;
    using Renmevik.Math;

    public interface IOrientationProvider
    {
        int GetOrientation();
    }

    public interface IGlFillBufferCallback
    {
        void GlFillBuffer();
    }

    public interface IGlDrawingDevice
    {
        void SetView(Rect2 surfaceRect, Rect2 viewBox);
        bool BeginDrawing();
        void EndDrawing();
        float[] GlMatrix { get; }
    }

    public interface IFrameRenderer
    {
        void EnableRecording(bool enable);
        void SetOrientationProvider(IOrientationProvider orientationProvider);
        void SetEglCore(EglCore eglCore);
        Rect2 GetViewPort();
        void SetBaseFramerate(double baseFramerate);
        double GetFramerate();
        /// <summary>
        /// Draws one frame for the view box at the given frame time in nanoseconds, through the
        /// drawing device and fill callback.
        /// </summary>
        bool DrawFrame(IGlDrawingDevice drawingDevice, IGlFillBufferCallback fillBufferCallback, Rect2 viewBox, long frameTimeNanoSecs);
    }

    public interface IFrameRendererProvider
    {
        void AddRenderer(IFrameRenderer frameRenderer);
        IFrameRenderer GetRenderer(int index);
    }
}

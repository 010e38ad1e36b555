namespace Renmevik.Component.MonoDroidMedia
{
    /// <summary>
    /// The player's own clock thread (used only when m_useClock is set).
    /// </summary>
    public partial class ExtractorMediaPlayer
    {
        /// <summary>
        /// Ticks once a frame (every 40 ms while the frame rate is unknown) until Reset asks it to
        /// exit, then confirms the exit.
        /// </summary>
        private void DoClock()
        {
            double framesPerSec = m_frameRate.FramesPerSec;
            int periodMs = framesPerSec > 0 ? (int)System.Math.Round(1000.0 / framesPerSec) : 40;

            while (!m_clockExitRequested.WaitOne(periodMs))
            {
                m_clockTicked.Set();
            }
            m_clockExitHandled.Set();
        }
    }
}

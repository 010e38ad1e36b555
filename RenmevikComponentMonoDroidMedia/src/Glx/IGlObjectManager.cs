/*
 * Objects that own GL resources release them on request; the manager exposes the player clock,
 * queues GL messages and post-render actions, and logs.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System;

    public interface IManagedGlObject
    {
        void ReleaseGlObjects();
    }

    public interface IGlObjectManager
    {
        IPlayerClock PlayerClock { get; }

        bool ReleaseGlObjects(IManagedGlObject visualObject);
        void QueueMessage(GlMessage message);
        void QueuePostRenderAction(Action action);
        void LogX(string format, params object[] args);
    }
}

/*
 * Declares the contracts for application state: an application context bundling a channel id,
 * mode, player and content sub-contexts, and a base that every context implements for binary
 * round-tripping and same-context comparison.
 */
using System.IO;
using Renmevik.Library.Base;


namespace Renmevik.Library.Common
{
    public enum ApplicationType
    {
        Hosted,
        Embedded,
        OutOfBrowser
    };

    public interface IApplicationContext : IContextBase
    {
        long ChannelId { get;}
        ApplicationMode ApplicationMode { get; }
        IPlayerContext PlayerContext { get; }
        IContentContext ContentContext { get; }

        string Serialize();
    }

    public interface IContextBase
    {
        void SerializeBinaryTo(BinaryWriter writer);
        void DeserializeBinaryFrom(BinaryReader reader);
        bool ReferToSameContext(IContextBase context);
    }
}

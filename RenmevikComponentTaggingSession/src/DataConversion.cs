/*
 * Maps session data between the client model and the service's gRPC messages, field by field.
 * Enum-like values are converted by casts, and metadata and keywords are copied entry by entry.
 * Every time value that leaves passes through toServerTime, and every time value that arrives
 * passes through toLocalTime. Games, periods and game times are converted whole, with their lists
 * of periods and time points converted one by one using the same time function.
 */
using System;
using System.Collections.Generic;
using TaggingSessionService;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Converts between the client types and the gRPC messages of the tagging session service.
    /// Times go through the given conversion (local clock units to service units or back).
    /// </summary>
    internal static class DataConversion
    {
        /// <summary>
        /// Explicit casts: when both types are enums, the value is carried by its number, not by
        /// its name.
        /// </summary>
        internal static rpcActivityReport ToGrpc(ActivityReport activity)
        {
            return (rpcActivityReport)activity;
        }

        internal static ActivityReport FromGrpc(rpcActivityReport activity)
        {
            return (ActivityReport)activity;
        }

        internal static rpcGameTimeType ToGrpc(GameTimeType type)
        {
            return (rpcGameTimeType)type;
        }

        internal static GameTimeState FromGrpc(rpcGameTimeState state)
        {
            return (GameTimeState)state;
        }

        /// <summary>
        /// A null metadata gives an empty message instead of null.
        /// </summary>
        internal static rpcMetadata ToGrpc(IMetadata metadata)
        {
            rpcMetadata result = new();
            if (metadata != null)
                result.Values.Add(metadata);
            return result;
        }

        /// <summary>
        /// A null message also gives an empty Metadata, so callers always get an object.
        /// </summary>
        internal static IMetadata FromGrpc(rpcMetadata metadata)
        {
            Metadata result = new();
            if (metadata != null)
            {
                foreach (var item in metadata.Values)
                    result.Add(item.Key, item.Value);
            }
            return result;
        }

        internal static rpcPeriodId ToGrpc(IPeriodId periodId)
        {
            return new rpcPeriodId() { Id = periodId.Id, ParentGameId = periodId.ParentGameId };
        }

        internal static IPeriodId FromGrpc(rpcPeriodId periodId)
        {
            return new PeriodId() { Id = periodId.Id, ParentGameId = periodId.ParentGameId };
        }

        /// <summary>
        /// CueIn and CueOut are converted separately, so the period keeps whatever length the time
        /// function gives.
        /// </summary>
        internal static IPeriod FromGrpc(rpcPeriod period, Func<long, long> toLocalTime)
        {
            return new Period()
            {
                Id = FromGrpc(period.Id),
                CueIn = toLocalTime(period.CueIn),
                CueOut = toLocalTime(period.CueOut),
                Metadata = FromGrpc(period.Metadata)
            };
        }

        internal static IGame FromGrpc(rpcGame game, Func<long, long> toLocalTime)
        {
            Game result = new()
            {
                Id = game.Id,
                CueIn = toLocalTime(game.CueIn),
                CueOut = toLocalTime(game.CueOut),
                Metadata = FromGrpc(game.Metadata)
            };
            foreach (rpcPeriod period in game.Periods)
                result.Periods.Add(FromGrpc(period, toLocalTime));
            return result;
        }

        internal static GameTimePoint FromGrpc(rpcGameTimePoint timePoint, Func<long, long> toLocalTime)
        {
            return new GameTimePoint(toLocalTime(timePoint.Time), timePoint.GameTime);
        }

        /// <summary>
        /// Type is cast directly, while State goes through FromGrpc; both are number-for-number
        /// conversions.
        /// </summary>
        internal static IGameTime FromGrpc(rpcGameTime gameTime, Func<long, long> toLocalTime)
        {
            GameTime result = new()
            {
                Id = gameTime.Id,
                Type = (GameTimeType)gameTime.Type,
                Frequency = gameTime.Frequency,
                State = FromGrpc(gameTime.State)
            };
            foreach (rpcGameTimePoint timePoint in gameTime.GameTimePoints)
                result.GameTimePoints.Add(FromGrpc(timePoint, toLocalTime));
            return result;
        }

        /// <summary>
        /// Null texts are sent as empty strings because protobuf string fields do not accept null.
        /// Each inner keyword list becomes one rpcKeyword, which keeps the grouping.
        /// </summary>
        internal static rpcEventInformation ToGrpc(EventDescription eventDescription, Func<long, long> toServerTime)
        {
            rpcEventInformation result = new()
            {
                Label = eventDescription.Label ?? string.Empty,
                Description = eventDescription.Description ?? string.Empty,
                Color = eventDescription.Color ?? string.Empty,
                CueIn = toServerTime(eventDescription.CueIn),
                CueOut = toServerTime(eventDescription.CueOut)
            };
            if (eventDescription.Keywords != null)
            {
                foreach (List<string> keyword in eventDescription.Keywords)
                {
                    rpcKeyword rpcKeyword = new();
                    rpcKeyword.Items.Add(keyword);
                    result.Keywords.Add(rpcKeyword);
                }
            }
            return result;
        }

        /// <summary>
        /// Texts arrive as sent, so a null that was sent comes back as an empty string.
        /// </summary>
        internal static EventDescription FromGrpc(rpcEventInformation eventInformation, Func<long, long> toLocalTime)
        {
            EventDescription result = new()
            {
                Label = eventInformation.Label,
                Description = eventInformation.Description,
                Color = eventInformation.Color,
                CueIn = toLocalTime(eventInformation.CueIn),
                CueOut = toLocalTime(eventInformation.CueOut)
            };
            // No keyword on the wire stands for no keyword list, as the sender had it
            if (eventInformation.Keywords.Count > 0)
            {
                result.Keywords = new List<List<string>>();
                foreach (rpcKeyword keyword in eventInformation.Keywords)
                    result.Keywords.Add(new List<string>(keyword.Items));
            }
            return result;
        }
    }
}

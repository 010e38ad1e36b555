using System.Collections.Generic;
using Renmevik.Model.Data;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// The samples of a data item (a data graph channel) over a time window, keyed by node time.
/// </summary>
public interface IDataBuffer<T>
{
    void SetData(IData<T> data);
    void SetTimeRange(long startTime, long endTime);
    void Clear();
    IEnumerable<KeyValuePair<long, T>> Samples { get; }
}

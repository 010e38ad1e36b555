using AndroidX.Fragment.App;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// This class holds the result of an activity event together with the activity that produced it.
    /// </summary>
    /// <typeparam name="T">The type of the result</typeparam>
    public class ActivityEventResult<T>
    {
        /// <summary>
        /// Pairs a result with the activity that produced it, so a handler can act on that
        /// activity.
        /// </summary>
        public T Result;
        public FragmentActivity Activity;

        public ActivityEventResult(T result, FragmentActivity activity)
        {
            Result = result;
            Activity = activity;
        }
    }

    
}

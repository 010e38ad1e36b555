// Stand-in for the Android host API (Android.Database.DataSetObserver): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Database;

public abstract class DataSetObserver : Java.Lang.Object
{
	public virtual void OnChanged() { }
	public virtual void OnInvalidated() { }
}

// Stand-in for the Android host API (Android.Util.IAttributeSet): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Util;

public interface IAttributeSet : IJavaObject
{
	int AttributeCount { get; }
	string GetAttributeName(int index);
	string GetAttributeValue(int index);
	string GetAttributeValue(string namespaceUri, string name);
	bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
	int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
	int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
	int GetIdResourceValue(int defaultValue);
}

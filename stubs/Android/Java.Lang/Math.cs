// Stand-in for the Android host API (Java.Lang.Math): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

public static class Math
{
	public static int Min(int a, int b) => System.Math.Min(a, b);
	public static long Min(long a, long b) => System.Math.Min(a, b);
	public static float Min(float a, float b) => System.Math.Min(a, b);
	public static double Min(double a, double b) => System.Math.Min(a, b);
	public static int Max(int a, int b) => System.Math.Max(a, b);
	public static float Max(float a, float b) => System.Math.Max(a, b);
	public static int Abs(int a) => System.Math.Abs(a);
	public static float Abs(float a) => System.Math.Abs(a);
}

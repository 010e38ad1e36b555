using System;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// An image that image nodes name by Id; Url is where it can be read.
	/// </summary>
	public interface IImageResource : ICloneable
	{
		string Id { get; }
		string Url { get; }
	}
}

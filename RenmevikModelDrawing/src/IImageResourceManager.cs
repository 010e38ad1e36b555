using System.Collections.Generic;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Holds image resources with unique ids.
	/// </summary>
	public interface IImageResourceManager
	{
		IReadOnlyList<IImageResource> ImageResources { get; }
		bool ContainsImageResource(IImageResource imageResource);
		void AddImageResource(IImageResource imageResource);
		void RemoveImageResource(string id);
		void RemoveAll();
		/// <summary>
		/// Null when no resource has the id.
		/// </summary>
		IImageResource GetImageResource(string id);
	}
}

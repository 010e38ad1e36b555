using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Visitor that set the urls of images depending on the resource id
	/// </summary>
	public class ImageResourceVisitor : GroupVisitor, IVisitor<IImageNode>
	{
		#region Constructors

		public ImageResourceVisitor(IImageResourceManager imageResourceManager)
			: base()
		{
			m_imageResourceManager = imageResourceManager;
		}
		#endregion

		#region IVisitor Interface

		/// <summary>
		/// Image Node:  
		/// </summary>
		/// <param name="image"></param>
		public void Visit(IImageNode image)
		{
			// Nodes without a resource id, or whose id is unknown, keep their current Path.
			if (string.IsNullOrEmpty(image.ResourceId))
				return;

			var resource = m_imageResourceManager.GetImageResource(image.ResourceId);
			if (resource == null)
				return;

			image.Path = resource.Url;
		}

		#endregion

		#region private interface
		private IImageResourceManager m_imageResourceManager;

		#endregion
	}
}

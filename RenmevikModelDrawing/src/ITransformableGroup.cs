using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A group whose children are moved by Translation.
	/// </summary>
	public interface ITransformableGroup : IGroup
	{
		IData<Vector2> Translation { get; set; }
	}
}

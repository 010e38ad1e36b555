using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A drawn node. The animated attribute data wins over the plain attribute when set.
	/// </summary>
	public interface IShape : INode
	{
		LineAttribute LineAttribute { get; set; }
		FillAttribute FillAttribute { get; set; }
		IData<LineAttribute> LineAttributeData { get; set; }
		IData<FillAttribute> FillAttributeData { get; set; }
	}
}

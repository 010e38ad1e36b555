/*
 * A group for sections; visitors handling ISectionGroup take it before Group's handling.
 */
namespace Renmevik.Model.Drawing
{
	public class SectionGroup : Group, ISectionGroup
	{
		public override void Accept(object visitor)
		{
			if (!Visit<ISectionGroup>(visitor, this))
				base.Accept(visitor);
		}
	}
}

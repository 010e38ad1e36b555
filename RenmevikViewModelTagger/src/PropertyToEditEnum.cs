/*
 * Selects one of two properties to edit: the name or the description.
 */
namespace Renmevik.ViewModel.Tagger
{
	public enum PropertyToEditEnum
	{
		Name,
		Description
	};
}

/*
 * Declares PromotionViewModel, whose only member is an empty constructor.
 */
namespace Renmevik.Application.EasyCaptureBase
{
	public class PromotionViewModel
	{
		public PromotionViewModel()
		{
			
		}
	}
}

/*
 * Flattens a presenter match view model into display strings: its name, thumbnail, date formatted
 * for the current culture, duration and current flag.
 */
using System.Globalization;
using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture
{
	public class OrganizerDocItemViewModel
	{
		public string Thumbnail { get; set; }
		public string Label { get; set; }
		public string FormattedDate { get; set; }
		public string FormattedDuration { get; set; }
		public bool IsCurrent { get; set; }

		public static OrganizerDocItemViewModel CreateFromLowStuff(IPresenterItemMatchViewModel lowStuff)
		{
			var item = new OrganizerDocItemViewModel();

			// With a null match view model the item keeps defaults, with null strings and
			// IsCurrent false; a null match name becomes "".
			if (lowStuff != null)
			{
				//Match level
				item.Label = lowStuff.Match.Name ?? "";
				item.Thumbnail = lowStuff.Match.Thumbnail;
				item.FormattedDate = DataFormatter.FormatDateTime(lowStuff.Match.CreatedDate, DataFormatter.YEAR_DATE_ON_2_DIGIT_FORMATTER, CultureInfo.CurrentCulture);
				item.FormattedDuration = DataFormatter.FormatReferenceTime(lowStuff.Match.OverallVideoDuration, DataFormatter.DEFAULT_DURATION_DECIMALS_FORMATTER);
				item.IsCurrent = lowStuff.IsCurrent2;
			}

			return item;
		}
	}
}

using System.Collections.Generic;
using System.Text.Json;

namespace Renmevik.Common.Statistics
{
	/// <summary>
	/// Tells the web site which application a link was opened from: its kind, edition (package
	/// name) and version. Serialize gives the text sent with the link.
	/// </summary>
	public class AppTrackingInfoBase
	{
		#region Constructor
		/// <summary>
		/// Builds an instance of AppTrackingInfoBase.
		/// </summary>
		/// <param name="appType">The kind of application.</param>
		public AppTrackingInfoBase(StatisticsAppType appType)
		{
			AppType = appType;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the kind of application.
		/// </summary>
		public StatisticsAppType AppType { get; private set; }

		/// <summary>
		/// Gets or sets the edition (the package name).
		/// </summary>
		public string Edition { get; set; }

		/// <summary>
		/// Gets or sets the version of the application.
		/// </summary>
		public string AppVersion { get; set; }
		#endregion

		#region Public functions
		/// <summary>
		/// Gives the tracking information as a JSON object of AppType, Edition and AppVersion.
		/// </summary>
		public string Serialize()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			values["AppType"] = AppType.ToString();
			values["Edition"] = Edition;
			values["AppVersion"] = AppVersion;
			return JsonSerializer.Serialize(values);
		}
		#endregion
	}
}

using Renmevik.Component.ReporterLib;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// This interface defines the abstraction of an <see cref="ISettings"/> which provides
	/// the basis of a logging mechanism
	/// </summary>
	public interface ILoginSettings : ISettings
	{
		/// <summary>
		/// Account credentials and identifiers persisted with the login settings.
		/// </summary>
		string Username { get; set; }
		string Password { get; set; }
		string AutomaticLoginId { get; set; }
		string UniqueUserId { get; set; }
		int AccountId { get; set; }
		long PersonalChannelId { get; set; }
		/// <summary>
		/// A value of 0 means unset; SetDefaultValueForChannelAndCollection fills it from
		/// PersonalChannelId.
		/// </summary>
		long DefaultChannel { get; set; }
		/// <summary>
		/// Sets a default value will be set for <see cref="DefaultChannel"/> and <see cref="DefaultCollection"/> 
		/// when they contain no value (0):
		/// - <see cref="DefaultChannel"/> will be set to <see cref="PersonalChannelId"/>;
		/// - <see cref="DefaultCollection"/> will be set to the root of collections tree of the account.
		/// </summary>
		void SetDefaultValueForChannelAndCollection();
		/// <summary>
		/// A value of 0 means unset; it defaults to the root of the account's collection tree.
		/// </summary>
		long DefaultCollection { get; set; }
		IComponentLogger ComponentLogger{ get; set; }
	}
}

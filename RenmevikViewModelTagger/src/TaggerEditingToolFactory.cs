using Renmevik.Model.Drawing;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Media;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The tagger's editing tool factory (TaggerViewModelConfiguration.EditingToolFactory): the
	/// tagger tells it the player and the mode the tools would act on. No drawing node of this
	/// program has a special action (no tool requests one and no field-specific editing tool is
	/// written), so it makes no editing tool view model: DrawingViewModel then has none and the
	/// tagger shows its usual toolbars.
	/// </summary>
	public class TaggerEditingToolFactory : ITaggerEditingToolFactory
	{
		#region Fields

		private readonly ISystemUIHandler m_systemUIHandler;
		private readonly ITaggerViewModelStringProvider m_stringProvider;
		private readonly bool m_enableEditingTools;
		private IVideoPlayerViewModel m_videoPlayerViewModel;
		private TaggerMode m_taggerMode;

		#endregion Fields

		#region Construction

		/// <param name="systemUIHandler">Shows the tools' messages</param>
		/// <param name="stringProvider">The tools' texts</param>
		/// <param name="enableEditingTools">Whether editing tools may be made at all</param>
		public TaggerEditingToolFactory(ISystemUIHandler systemUIHandler, ITaggerViewModelStringProvider stringProvider, bool enableEditingTools)
		{
			m_systemUIHandler = systemUIHandler;
			m_stringProvider = stringProvider;
			m_enableEditingTools = enableEditingTools;
		}

		#endregion Construction

		#region ITaggerEditingToolFactory

		public void SetVideoPlayerViewModel(IVideoPlayerViewModel videoPlayerViewModel)
		{
			m_videoPlayerViewModel = videoPlayerViewModel;
		}

		public void SetTaggerMode(TaggerMode taggerMode)
		{
			m_taggerMode = taggerMode;
		}

		/// <summary>
		/// Null: no editing tool for any node and action (see the class remarks).
		/// </summary>
		public IEditingToolViewModel CreateEditingToolViewModel(IGroup drawingGroup, INode node, int specialActionIndex)
		{
			return null;
		}

		/// <summary>
		/// Editing tools put no temporary attribute on the drawing: nothing to update.
		/// </summary>
		public void UpdateTemporaryAttributes(IGroup drawingGroup)
		{
		}

		#endregion ITaggerEditingToolFactory
	}
}

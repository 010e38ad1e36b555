using System.Windows.Input;

namespace Renmevik.ViewModel
{
    /// <summary>
    /// Defines the commands associated with EasyNote.
    /// </summary>
    public class EasyNoteCommands
    {
        #region Fields
        /// <summary>
        /// The fields in this region start as null and are filled only by their matching property
        /// getters below, so read the commands through the properties, never the fields.
        /// </summary>
        private static RoutedCommand m_EnterTaggerModeCommand;
        /// <summary>
        /// Paired with the enter command above. Each mode in this class has its own leave command
        /// rather than one shared toggle.
        /// </summary>
        private static RoutedCommand m_LeaveTaggerModeCommand;

        /// <summary>
        /// Tagger edit mode has its own pair of commands, separate from the plain tagger mode pair
        /// above.
        /// </summary>
        private static RoutedCommand m_EnterTaggerEditModeCommand;
        private static RoutedCommand m_LeaveTaggerEditModeCommand;

        /// <summary>
        /// Tagging panel edit mode is a third pair, separate from both tagger pairs.
        /// </summary>
        private static RoutedCommand m_EnterTaggingPanelEditModeCommand;
        private static RoutedCommand m_LeaveTaggingPanelEditModeCommand;

        /// <summary>
        /// Event the is fired when the user enter the New Document mode
        /// </summary>
        private static RoutedCommand m_EnterNewDocumentModeCommand;
        /// <summary>
        /// Event the is fired when the user enter the Document Edit mode
        /// </summary>
        private static RoutedCommand m_EnterDocumentEditModeCommand;
        /// <summary>
        /// Event the is fired when the user leave the Document Edit mode
        /// </summary>
        private static RoutedCommand m_LeaveDocumentEditModeCommand;

        /// <summary>
        /// Event the is fired when the user leaves the New Document mode
        /// </summary>
        private static RoutedCommand m_LeaveNewDocumentModeCommand;
        /// <summary>
        /// Event the is fired when the user leave the New Document Properties mode
        /// </summary>
        private static RoutedCommand m_LeaveNewDocumentPropertiesModeCommand;
        /// <summary>
        /// Event the is fired when the user enter the New Document Properties mode
        /// </summary>
        private static RoutedCommand m_EnterNewDocumentPropertiesModeCommand;

        /// <summary>
        /// Event the is fired when the user enter the Document mode
        /// </summary>
        private static RoutedCommand m_EnterDocumentModeCommand;
        /// <summary>
        /// Event the is fired when the user leave the Document mode
        /// </summary>
        private static RoutedCommand m_LeaveDocumentModeCommand;

        /// <summary>
        /// Event the is fired when the user enter the sharing Mode
        /// </summary>
        private static RoutedCommand m_EnterSharingModeCommand;
        /// <summary>
        /// Event the is fired when the user leaves the sharing mode
        /// </summary>
        private static RoutedCommand m_LeaveSharingModeCommand;

        /// <summary>
        /// Event that marks the currently selected segment as favorite
        /// </summary>
        private static RoutedCommand m_MarkSegmentAsFavoriteCommand;

        /// <summary>
        /// Event that sets the IsSelected state of the presenter item (tag or segment) 
        /// to its inverse: true -> false, and vice-versa
        /// </summary>
        private static RoutedCommand m_TogglePresenterItemSelectionCommand;

        /// <summary>
        /// Event that is fired when the device button is clicked to enter "new template mode"
        /// </summary>
        private static RoutedCommand m_EnterNewTemplateModeCommand;
        /// <summary>
        /// Event that is fired when the device button is clicked to leave "new template mode"
        /// </summary>
        private static RoutedCommand m_LeaveNewTemplateModeCommand;

        /// <summary>
        /// Command to enter the event editor
        /// </summary>
        private static RoutedCommand m_EnterEventEditorModeCommand;
        /// <summary>
        /// Command to leave the event editor
        /// </summary>
        private static RoutedCommand m_LeaveEventEditorModeCommand;

        /// <summary>
        /// Event that is fired when the device button is added
        /// </summary>
        private static RoutedCommand m_AddTaggingButtonCommand;
        /// <summary>
        /// Event that is fired when the device button is deleted
        /// </summary>
        private static RoutedCommand m_DeleteTaggingButtonCommand;

        /// <summary>
        /// Event the is fired when the user enter the Tagging Tool Properties Editor
        /// </summary>
        private static RoutedCommand m_EnterTaggingToolPropertiesEditorModeCommand;
        /// <summary>
        /// Event the is fired when the user leave the Tagging Tool Properties Editor
        /// </summary>
        private static RoutedCommand m_LeaveTaggingToolPropertiesEditorModeCommand;

        /// <summary>
        /// Event the is fired when the user enter the Button Template Properties Editor
        /// </summary>
        private static RoutedCommand m_EnterButtonTemplatePropertiesEditorModeCommand;
        /// <summary>
        /// Event the is fired when the user leave the Button Template Properties Editor
        /// </summary>
        private static RoutedCommand m_LeaveButtonTemplatePropertiesEditorModeCommand;

        /// <summary>
        /// Event the is fired when the "lexicon entry picker" is opened
        /// </summary>
        private static RoutedCommand m_EnterLexiconEntryPickerModeCommand;
        /// <summary>
        /// Event the is fired when the "lexicon entry picker" is closed
        /// </summary>
        private static RoutedCommand m_LeaveLexiconEntryPickerModeCommand;

        /// <summary>
        /// Event the is fired when the "button template picker" is opened
        /// </summary>
        private static RoutedCommand m_EnterButtonTemplatePickerModeCommand;
        /// <summary>
        /// Event the is fired when the "button template picker" is closed
        /// </summary>
        private static RoutedCommand m_LeaveButtonTemplatePickerModeCommand;

        /// <summary>
        /// Event the is fired when the "new lexicon entry" mode is opened
        /// </summary>
        private static RoutedCommand m_EnterNewLexiconEntryModeCommand;
        /// <summary>
        /// Event the is fired when the "new lexicon entry" mode is closed
        /// </summary>
        private static RoutedCommand m_LeaveNewLexiconEntryModeCommand;

        /// <summary>
        /// Event the is fired when a "lexicon entry" is deleted
        /// </summary>
        private static RoutedCommand m_DeleteLexiconEntryModeCommand;

        /// <summary>
        /// Event the is fired when a "lexicon entry" is assigned to a "button template" 
        /// </summary>
        private static RoutedCommand m_AssignLexiconEntryModeCommand;

        /// <summary>
        /// Event the is fired when the user enter the merge lexicon entries mode.
        /// </summary>
        private static RoutedCommand m_EnterMergeLexiconEntriesModeCommand;

        /// <summary>
        /// Event the is fired when the user leave the merge lexicon entries mode.
        /// </summary>
        private static RoutedCommand m_LeaveMergeLexiconEntriesModeCommand;

        /// <summary>
        /// Event the is fired when the user selects a button template that will be merged into the selected one.
        /// </summary>
        private static RoutedCommand m_SelectTemplateToMergeLexiconCommand;

        #endregion

        #region Properties

        /// <summary>
        /// EnterTaggerModeCommand 
        /// </summary>
        public static RoutedCommand EnterTaggerModeCommand
        {
            // Every getter in this class follows the same pattern: create the command on the first
            // read, then hand back that same instance on every later read. Handlers and bindings
            // can therefore compare commands by reference.
            get
            {
                // A null field means the command has not been read yet. Nothing here ever sets a
                // field back to null, so creation happens once per field.
                if (m_EnterTaggerModeCommand == null)
                {
                    // The name string is the one the command carries. The owner type is this
                    // class, which groups all these commands under it.
                    m_EnterTaggerModeCommand = new RoutedCommand("EnterTaggerMode", typeof(EasyNoteCommands));
                }
                // Returns the cached instance, so two reads of this property give the same object.
                return m_EnterTaggerModeCommand;
            }
        }

        /// <summary>
        /// LeaveTaggerModeCommand 
        /// </summary>
        public static RoutedCommand LeaveTaggerModeCommand
        {
            // Same create-once pattern as EnterTaggerModeCommand.
            get
            {
                if (m_LeaveTaggerModeCommand == null)
                {
                    // The name drops the "Command" suffix, matching its enter counterpart.
                    m_LeaveTaggerModeCommand = new RoutedCommand("LeaveTaggerMode", typeof(EasyNoteCommands));
                }
                return m_LeaveTaggerModeCommand;
            }
        }

        /// <summary>
        /// EnterTaggerEditModeCommand 
        /// </summary>
        public static RoutedCommand EnterTaggerEditModeCommand
        {
            // Same create-once pattern as the getters above.
            get
            {
                if (m_EnterTaggerEditModeCommand == null)
                {
                    // Named "EnterTaggerEditMode", without the suffix.
                    m_EnterTaggerEditModeCommand = new RoutedCommand("EnterTaggerEditMode", typeof(EasyNoteCommands));
                }
                return m_EnterTaggerEditModeCommand;
            }
        }

        /// <summary>
        /// LeaveTaggerEditModeCommand 
        /// </summary>
        public static RoutedCommand LeaveTaggerEditModeCommand
        {
            get
            {
                if (m_LeaveTaggerEditModeCommand == null)
                {
                    // Named "LeaveTaggerEditMode", so it pairs by name with the enter command.
                    m_LeaveTaggerEditModeCommand = new RoutedCommand("LeaveTaggerEditMode", typeof(EasyNoteCommands));
                }
                return m_LeaveTaggerEditModeCommand;
            }
        }

        /// <summary>
        /// Command to enter the tagging panel edit mode
        /// </summary>
        public static RoutedCommand EnterTaggingPanelEditModeCommand
        {
            // Same create-once pattern as the getters above.
            get
            {
                if (m_EnterTaggingPanelEditModeCommand == null)
                {
                    // Unlike most commands in this class, this name keeps the "Command" suffix.
                    // Anything that matches on the name must use the exact string.
                    m_EnterTaggingPanelEditModeCommand = new RoutedCommand("EnterTaggingPanelEditModeCommand", typeof(EasyNoteCommands));
                }
                return m_EnterTaggingPanelEditModeCommand;
            }
        }

        /// <summary>
        /// Command to leave the tagging panel edit mode
        /// </summary>
        public static RoutedCommand LeaveTaggingPanelEditModeCommand
        {
            get
            {
                if (m_LeaveTaggingPanelEditModeCommand == null)
                {
                    // This name also keeps the "Command" suffix, like its enter counterpart.
                    m_LeaveTaggingPanelEditModeCommand = new RoutedCommand("LeaveTaggingPanelEditModeCommand", typeof(EasyNoteCommands));
                }
                return m_LeaveTaggingPanelEditModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user enters the new document mode
        /// </summary>
        public static RoutedCommand EnterNewDocumentModeCommand
        {
            get
            {
                if (m_EnterNewDocumentModeCommand == null)
                {
                    // Named "EnterNewDocumentMode", without the suffix.
                    m_EnterNewDocumentModeCommand = new RoutedCommand("EnterNewDocumentMode", typeof(EasyNoteCommands));
                }
                return m_EnterNewDocumentModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user enters the document edit mode
        /// </summary>
        public static RoutedCommand EnterDocumentEditModeCommand
        {
            get
            {
                if (m_EnterDocumentEditModeCommand == null)
                {
                    // Named "EnterDocumentEditMode", without the suffix.
                    m_EnterDocumentEditModeCommand = new RoutedCommand("EnterDocumentEditMode", typeof(EasyNoteCommands));
                }
                return m_EnterDocumentEditModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the document edit mode
        /// </summary>
        public static RoutedCommand LeaveDocumentEditModeCommand
        {
            get
            {
                if (m_LeaveDocumentEditModeCommand == null)
                {
                    // This name keeps the "Command" suffix while its enter counterpart does not.
                    // Matching by name across the pair has to allow for that.
                    m_LeaveDocumentEditModeCommand = new RoutedCommand("LeaveDocumentEditModeCommand", typeof(EasyNoteCommands));
                }
                return m_LeaveDocumentEditModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the new document mode
        /// </summary>
        public static RoutedCommand LeaveNewDocumentModeCommand
        {
            get
            {
                if (m_LeaveNewDocumentModeCommand == null)
                {
                    // Named "LeaveNewDocumentMode", without the suffix.
                    m_LeaveNewDocumentModeCommand = new RoutedCommand("LeaveNewDocumentMode", typeof(EasyNoteCommands));
                }
                return m_LeaveNewDocumentModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the new document properties mode
        /// </summary>
        public static RoutedCommand LeaveNewDocumentPropertiesModeCommand
        {
            get
            {
                if (m_LeaveNewDocumentPropertiesModeCommand == null)
                {
                    // The properties-mode pair is separate from the new document mode pair above.
                    m_LeaveNewDocumentPropertiesModeCommand = new RoutedCommand("LeaveNewDocumentPropertiesMode", typeof(EasyNoteCommands));
                }
                return m_LeaveNewDocumentPropertiesModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user enters the new document properties mode
        /// </summary>
        public static RoutedCommand EnterNewDocumentPropertiesModeCommand
        {
            get
            {
                if (m_EnterNewDocumentPropertiesModeCommand == null)
                {
                    // Named "EnterNewDocumentPropertiesMode", without the suffix.
                    m_EnterNewDocumentPropertiesModeCommand = new RoutedCommand("EnterNewDocumentPropertiesMode", typeof(EasyNoteCommands));
                }
                return m_EnterNewDocumentPropertiesModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user enters the document mode
        /// </summary>
        public static RoutedCommand EnterDocumentModeCommand
        {
            get
            {
                if (m_EnterDocumentModeCommand == null)
                {
                    // Document mode is separate from document edit mode and from new document
                    // mode.
                    m_EnterDocumentModeCommand = new RoutedCommand("EnterDocumentMode", typeof(EasyNoteCommands));
                }
                return m_EnterDocumentModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the Document mode
        /// </summary>
        public static RoutedCommand LeaveDocumentModeCommand
        {
            get
            {
                if (m_LeaveDocumentModeCommand == null)
                {
                    // Named "LeaveDocumentMode", without the suffix.
                    m_LeaveDocumentModeCommand = new RoutedCommand("LeaveDocumentMode", typeof(EasyNoteCommands));
                }
                return m_LeaveDocumentModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user enters the sharing mode
        /// </summary>
        public static RoutedCommand EnterSharingModeCommand
        {
            get
            {
                if (m_EnterSharingModeCommand == null)
                {
                    // Named "EnterSharingMode", without the suffix.
                    m_EnterSharingModeCommand = new RoutedCommand("EnterSharingMode", typeof(EasyNoteCommands));
                }
                return m_EnterSharingModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the sharing mode
        /// </summary>
        public static RoutedCommand LeaveSharingModeCommand
        {
            get
            {
                if (m_LeaveSharingModeCommand == null)
                {
                    // This name keeps the "Command" suffix while "EnterSharingMode" does not.
                    m_LeaveSharingModeCommand = new RoutedCommand("LeaveSharingModeCommand", typeof(EasyNoteCommands));
                }
                return m_LeaveSharingModeCommand;
            }
        }

        /// <summary>
        /// Command that when fired will mark the currently selected segment as favorite
        /// </summary>
        public static RoutedCommand MarkSegmentAsFavoriteCommand
        {
            get
            {
                if (m_MarkSegmentAsFavoriteCommand == null)
                {
                    // A single command and not an enter/leave pair. Its target segment is not
                    // passed here.
                    m_MarkSegmentAsFavoriteCommand = new RoutedCommand("MarkSegmentAsFavorite", typeof(EasyNoteCommands));
                }
                return m_MarkSegmentAsFavoriteCommand;
            }
        }

        /// <summary>
        /// Event that sets the IsSelected state of the presenter item (tag or segment) 
        /// to its inverse: true -> false, and vice-versa
        /// </summary>
        public static RoutedCommand TogglePresenterItemSelectionCommand
        {
            get
            {
                if (m_TogglePresenterItemSelectionCommand == null)
                {
                    // A single command serves both directions of the selection state, so handlers
                    // have to read the current state to decide which way to switch.
                    m_TogglePresenterItemSelectionCommand = new RoutedCommand("TogglePresenterItemSelection", typeof(EasyNoteCommands));
                }
                return m_TogglePresenterItemSelectionCommand;
            }
        }

        /// <summary>
        /// Event that is fired when the device button is clicked to enter "new template mode"
        /// </summary>
        public static RoutedCommand EnterNewTemplateModeCommand
        {
            get
            {
                if (m_EnterNewTemplateModeCommand == null)
                {
                    // Named "EnterNewTemplateMode", without the suffix.
                    m_EnterNewTemplateModeCommand = new RoutedCommand("EnterNewTemplateMode", typeof(EasyNoteCommands));
                }
                return m_EnterNewTemplateModeCommand;
            }
        }

        /// <summary>
        /// Event that is fired when the device button is clicked to leave "new template mode"
        /// </summary>
        public static RoutedCommand LeaveNewTemplateModeCommand
        {
            get
            {
                if (m_LeaveNewTemplateModeCommand == null)
                {
                    // Named "LeaveNewTemplateMode", without the suffix.
                    m_LeaveNewTemplateModeCommand = new RoutedCommand("LeaveNewTemplateMode", typeof(EasyNoteCommands));
                }
                return m_LeaveNewTemplateModeCommand;
            }
        }

        /// <summary>
        /// Command to enter the event editor dialog
        /// </summary>
        public static RoutedCommand EnterEventEditorModeCommand
        {
            get
            {
                if (m_EnterEventEditorModeCommand == null)
                {
                    // Named "EnterEventEditorMode", without the suffix.
                    m_EnterEventEditorModeCommand = new RoutedCommand("EnterEventEditorMode", typeof(EasyNoteCommands));
                }
                return m_EnterEventEditorModeCommand;
            }
        }

        /// <summary>
        /// Command to leave the event editor dialog
        /// </summary>
        public static RoutedCommand LeaveEventEditorModeCommand
        {
            get
            {
                if (m_LeaveEventEditorModeCommand == null)
                {
                    // Named "LeaveEventEditorMode", without the suffix.
                    m_LeaveEventEditorModeCommand = new RoutedCommand("LeaveEventEditorMode", typeof(EasyNoteCommands));
                }
                return m_LeaveEventEditorModeCommand;
            }
        }

        /// <summary>
        /// Event that is fired when the device button is added
        /// </summary>
        public static RoutedCommand AddTaggingButtonCommand
        {
            get
            {
                if (m_AddTaggingButtonCommand == null)
                {
                    // Add and delete are separate commands and not an enter/leave pair.
                    m_AddTaggingButtonCommand = new RoutedCommand("AddTaggingButton", typeof(EasyNoteCommands));
                }
                return m_AddTaggingButtonCommand;
            }
        }

        /// <summary>
        /// Event that is fired when the device button is deleted
        /// </summary>
        public static RoutedCommand DeleteTaggingButtonCommand
        {
            get
            {
                if (m_DeleteTaggingButtonCommand == null)
                {
                    // Named "DeleteTaggingButton", without the suffix.
                    m_DeleteTaggingButtonCommand = new RoutedCommand("DeleteTaggingButton", typeof(EasyNoteCommands));
                }
                return m_DeleteTaggingButtonCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user enters the tagging tool properties editor mode
        /// </summary>
        public static RoutedCommand EnterTaggingToolPropertiesEditorModeCommand
        {
            // Same create-once pattern as the getters above.
            get 
            {
                if (m_EnterTaggingToolPropertiesEditorModeCommand == null)
                {
                    // Named "EnterTaggingToolPropertiesEditorMode", without the suffix.
                    m_EnterTaggingToolPropertiesEditorModeCommand = new RoutedCommand("EnterTaggingToolPropertiesEditorMode", typeof(EasyNoteCommands));
                }
                return m_EnterTaggingToolPropertiesEditorModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the tagging tool properties editor mode
        /// </summary>
        public static RoutedCommand LeaveTaggingToolPropertiesEditorModeCommand
        {
            get
            {
                if (m_LeaveTaggingToolPropertiesEditorModeCommand == null)
                {
                    // Named "LeaveTaggingToolPropertiesEditorMode", without the suffix.
                    m_LeaveTaggingToolPropertiesEditorModeCommand = new RoutedCommand("LeaveTaggingToolPropertiesEditorMode", typeof(EasyNoteCommands));
                }
                return m_LeaveTaggingToolPropertiesEditorModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user enters the button tempalte properties editor mode
        /// </summary>
        public static RoutedCommand EnterButtonTemplatePropertiesEditorModeCommand
        {
            get
            {
                if (m_EnterButtonTemplatePropertiesEditorModeCommand == null)
                {
                    // Named "EnterButtonTemplatePropertiesEditorMode", without the suffix.
                    m_EnterButtonTemplatePropertiesEditorModeCommand = new RoutedCommand("EnterButtonTemplatePropertiesEditorMode", typeof(EasyNoteCommands));
                }
                return m_EnterButtonTemplatePropertiesEditorModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the button tempalte properties editor mode
        /// </summary>
        public static RoutedCommand LeaveButtonTemplatePropertiesEditorModeCommand
        {
            get
            {
                if (m_LeaveButtonTemplatePropertiesEditorModeCommand == null)
                {
                    // Named "LeaveButtonTemplatePropertiesEditorMode", without the suffix.
                    m_LeaveButtonTemplatePropertiesEditorModeCommand = new RoutedCommand("LeaveButtonTemplatePropertiesEditorMode", typeof(EasyNoteCommands));
                }
                return m_LeaveButtonTemplatePropertiesEditorModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user enters the "lexicon entry picker" mode
        /// </summary>
        public static RoutedCommand EnterLexiconEntryPickerModeCommand
        {
            get
            {
                if (m_EnterLexiconEntryPickerModeCommand == null)
                {
                    // Named "EnterLexiconEntryPickerMode", without the suffix.
                    m_EnterLexiconEntryPickerModeCommand = new RoutedCommand("EnterLexiconEntryPickerMode", typeof(EasyNoteCommands));
                }
                return m_EnterLexiconEntryPickerModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the "lexicon entry picker" mode
        /// </summary>
        public static RoutedCommand LeaveLexiconEntryPickerModeCommand
        {
            get
            {
                if (m_LeaveLexiconEntryPickerModeCommand == null)
                {
                    // Named "LeaveLexiconEntryPickerMode", without the suffix.
                    m_LeaveLexiconEntryPickerModeCommand = new RoutedCommand("LeaveLexiconEntryPickerMode", typeof(EasyNoteCommands));
                }
                return m_LeaveLexiconEntryPickerModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user enters the "button tempalte picker" mode
        /// </summary>
        public static RoutedCommand EnterButtonTemplatePickerModeCommand
        {
            get
            {
                if (m_EnterButtonTemplatePickerModeCommand == null)
                {
                    // Named "EnterButtonTemplatePickerMode", without the suffix.
                    m_EnterButtonTemplatePickerModeCommand = new RoutedCommand("EnterButtonTemplatePickerMode", typeof(EasyNoteCommands));
                }
                return m_EnterButtonTemplatePickerModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the "button tempalte picker" mode
        /// </summary>
        public static RoutedCommand LeaveButtonTemplatePickerModeCommand
        {
            get
            {
                if (m_LeaveButtonTemplatePickerModeCommand == null)
                {
                    // Named "LeaveButtonTemplatePickerMode", without the suffix.
                    m_LeaveButtonTemplatePickerModeCommand = new RoutedCommand("LeaveButtonTemplatePickerMode", typeof(EasyNoteCommands));
                }
                return m_LeaveButtonTemplatePickerModeCommand;
            }
        }


        /// <summary>
        /// Property that provides the command that is fired when the user enter the new lexicon entry mode
        /// </summary>
        public static RoutedCommand EnterNewLexiconEntryModeCommand
        {
            get
            {
                if (m_EnterNewLexiconEntryModeCommand == null)
                {
                    // Named "EnterNewLexiconEntryMode", without the suffix.
                    m_EnterNewLexiconEntryModeCommand = new RoutedCommand("EnterNewLexiconEntryMode", typeof(EasyNoteCommands));
                }
                return m_EnterNewLexiconEntryModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the new lexicon entry mode
        /// </summary>
        public static RoutedCommand LeaveNewLexiconEntryModeCommand
        {
            get
            {
                if (m_LeaveNewLexiconEntryModeCommand == null)
                {
                    // Named "LeaveNewLexiconEntryMode", without the suffix.
                    m_LeaveNewLexiconEntryModeCommand = new RoutedCommand("LeaveNewLexiconEntryMode", typeof(EasyNoteCommands));
                }
                return m_LeaveNewLexiconEntryModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user deletes a lexicon entry
        /// </summary>
        public static RoutedCommand DeleteLexiconEntryModeCommand
        {
            get
            {
                if (m_DeleteLexiconEntryModeCommand == null)
                {
                    // A single command with no leave counterpart. Its name keeps both "Mode" and
                    // the "Command" suffix, exactly as the property name does.
                    m_DeleteLexiconEntryModeCommand = new RoutedCommand("DeleteLexiconEntryModeCommand", typeof(EasyNoteCommands));
                }
                return m_DeleteLexiconEntryModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user assigns a lexicon entry
        /// </summary>
        public static RoutedCommand AssignLexiconEntryModeCommand
        {
            get
            {
                if (m_AssignLexiconEntryModeCommand == null)
                {
                    // A single command with no leave counterpart. Its name keeps the "Command"
                    // suffix, as in DeleteLexiconEntryModeCommand.
                    m_AssignLexiconEntryModeCommand = new RoutedCommand("AssignLexiconEntryModeCommand", typeof(EasyNoteCommands));
                }
                return m_AssignLexiconEntryModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user enters the merge lexicon entries mode.
        /// </summary>
        public static RoutedCommand EnterMergeLexiconEntriesModeCommand
        {
            get
            {
                if (m_EnterMergeLexiconEntriesModeCommand == null)
                {
                    // Named "EnterMergeLexiconEntriesMode", without the suffix.
                    m_EnterMergeLexiconEntriesModeCommand = new RoutedCommand("EnterMergeLexiconEntriesMode", typeof(EasyNoteCommands));
                }
                return m_EnterMergeLexiconEntriesModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user leaves the merge lexicon entries mode.
        /// </summary>
        public static RoutedCommand LeaveMergeLexiconEntriesModeCommand
        {
            get
            {
                if (m_LeaveMergeLexiconEntriesModeCommand == null)
                {
                    // Named "LeaveMergeLexiconEntriesMode", without the suffix.
                    m_LeaveMergeLexiconEntriesModeCommand = new RoutedCommand("LeaveMergeLexiconEntriesMode", typeof(EasyNoteCommands));
                }
                return m_LeaveMergeLexiconEntriesModeCommand;
            }
        }

        /// <summary>
        /// Property that provides the command that is fired when the user selects a button template that will be merged into the selected one.
        /// </summary>
        public static RoutedCommand SelectTemplateToMergeLexiconCommand
        {
            get
            {
                if (m_SelectTemplateToMergeLexiconCommand == null)
                {
                    // A single command whose name keeps the "Command" suffix, unlike the merge
                    // mode pair above.
                    m_SelectTemplateToMergeLexiconCommand = new RoutedCommand("SelectTemplateToMergeLexiconCommand", typeof(EasyNoteCommands));
                }
                return m_SelectTemplateToMergeLexiconCommand;
            }
        }

        #endregion
    }
}

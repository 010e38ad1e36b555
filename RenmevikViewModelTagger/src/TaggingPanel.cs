/*
 * Holds the event buttons of one tagging panel in a settable list that starts empty.
 */
using Renmevik.Common;
using System.Collections.Generic;

namespace Renmevik.ViewModel.Tagger
{
    public class TaggingPanel
    {
        public List<EventButton> Tools
        {
            get;
            set;
        }

        public TaggingPanel()
        {
            Tools = new List<EventButton>();
        }
    }
}

/*
 * Event arguments carrying one integer index, which stays settable after construction.
 */
using System;

namespace Renmevik.ViewModel.Tagger
{
    public class PageChangedEventArgs : EventArgs
    {
        public PageChangedEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; set; }
    }
}

/*
 * A FrameLayout that owns a command binding collection. BindCommands fills it with a provider's
 * global commands and then its local commands, UnBindCommands removes the same two groups, and
 * FindBinding looks a command up among whatever is currently bound. A command can only be found
 * after BindCommands has added it.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using System.Windows.Input;
using Renmevik.Windows.Input;
using Renmevik.Common;

namespace Renmevik.Application.EasyCapture
{
    public class CommandBindingSourceFrameLayout : FrameLayout, ICommandBindingSource
    {
        /// <summary>
        /// Created with the view and shared by all three methods; it starts empty, so FindBinding
        /// matches nothing until BindCommands has run.
        /// </summary>
        public CommandBindingCollection CommandBindings =
            new CommandBindingCollection();

        public CommandBindingSourceFrameLayout(Android.Content.Context context) : base(context)
        {
        }

        public CommandBindingSourceFrameLayout(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CommandBindingSourceFrameLayout(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Used by the Xamarin.Android runtime when it wraps a Java-side instance of this view.
        /// </summary>
        protected CommandBindingSourceFrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CommandBinding FindBinding(ICommand command)
        {
            return CommandBindings.FindMatch(command);
        }

        public void BindCommands(ICommandBinding commandBindingListProvider)
        {
            // A null provider is ignored and the collection stays unchanged; UnBindCommands
            // behaves the same way.
            if (commandBindingListProvider != null)
            {
                commandBindingListProvider.AddGlobalCommandsTo(CommandBindings);
                commandBindingListProvider.AddLocalCommandsTo(CommandBindings);
            }
        }

        public void UnBindCommands(ICommandBinding commandBindingListProvider)
        {
            if (commandBindingListProvider != null)
            {
                commandBindingListProvider.RemoveGlobalCommandsFrom(CommandBindings);
                commandBindingListProvider.RemoveLocalCommandsFrom(CommandBindings);
            }
        }
    }
}

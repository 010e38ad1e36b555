/*
 * Tests routed commands through a chain of views, each holding CommandBindings and a Parent. A
 * command raised at the leaf is offered to each view up the chain. The nearest binding that allows
 * it runs; one that refuses passes it on. Command is static, so both tests share one instance.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Renmevik.ViewModel;
using Renmevik.Windows.Input;
using Xunit;

namespace Renmevik.Tests.Common
{
    public class CommandRoutingTests
    {
        /// <summary>A view on the route: it holds bindings and has a parent.</summary>
        class View : ICommandBindingSource
        {
            public CommandBindingCollection CommandBindings = new CommandBindingCollection();
            public View Parent { get; set; }
            /// <summary>
            /// The route asks each view in turn for the binding that matches the command, and
            /// climbs to Parent when none is found.
            /// </summary>
            public CommandBinding FindBinding(ICommand command) { return CommandBindings.FindMatch(command); }
        }

        class TestViewModel : ViewModelBase
        {
            public bool Allowed;
            public List<object> Executed = new List<object>();

            public TestViewModel(ICommand command)
            {
                // The execute handler records the parameter, and the can-execute handler reports
                // Allowed at the time of the query.
                AddGlobalCommandBinding(command, (s, e) => Executed.Add(e.Parameter), (s, e) => e.CanExecute = Allowed);
            }
        }

        static readonly RoutedCommand Command = new RoutedCommand("Test", typeof(CommandRoutingTests));

        [Fact]
        public void ExecuteRunsTheNearestAllowingBindingUpTheRoute()
        {
            TestViewModel outer = new TestViewModel(Command) { Allowed = true };
            TestViewModel inner = new TestViewModel(Command) { Allowed = false };
            View root = new View();
            View middle = new View { Parent = root };
            View leaf = new View { Parent = middle };
            outer.AddGlobalCommandsTo(root.CommandBindings);
            inner.AddGlobalCommandsTo(middle.CommandBindings);

            // The inner binding refuses, so the query goes on to the root, where the outer binding
            // allows it.
            Assert.True(Command.CanExecute(null, leaf));
            Command.Execute("p", leaf);
            Assert.Empty(inner.Executed);
            Assert.Equal(new object[] { "p" }, outer.Executed);

            inner.Allowed = true;
            Command.Execute("q", leaf);
            // Once inner allows the command, it handles it, and outer still holds only "p",
            // because the route stops at the nearest allowing binding.
            Assert.Equal(new object[] { "q" }, inner.Executed);

            outer.RemoveGlobalCommandsFrom(root.CommandBindings);
            inner.RemoveGlobalCommandsFrom(middle.CommandBindings);
            // With both bindings removed, nothing on the route handles the command: CanExecute is
            // false and Execute changes no list.
            Assert.False(Command.CanExecute(null, leaf));
            Command.Execute("r", leaf);
            Assert.Single(outer.Executed);
            Assert.Single(inner.Executed);
        }

        [Fact]
        public void RaiseAllCanExecuteChangedNotifiesEachBoundCommand()
        {
            TestViewModel viewModel = new TestViewModel(Command);
            int raised = 0;
            Command.CanExecuteChanged += (s, e) => raised++;
            viewModel.RaiseAllCanExecuteChanged();
            // Called off the UI thread, the notification is queued on the UI dispatcher.
            Renmevik.Common.ExtendedDispatcher.Dispatcher.Invoke(() => { });
            // Only the one command bound by this view model is notified, so the count is exactly
            // 1.
            Assert.Equal(1, raised);
        }
    }
}

/*
 * Exercises the application controller through TestController. It checks that the local presenter
 * session mirrors the remote one after sign-in, that the switch-navigation-root command accepts an
 * index or a root object, and which dialog ShowConnectionDialog opens for a configuration.
 * Commands run through a small view holding the controller's global bindings, so CanExecute and
 * Execute are routed the way a view routes them. Shown dialogs are read back from the controller's
 * Shown list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Model.Session;
using Renmevik.Tests.Session;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Session;
using Renmevik.Windows.Input;
using Xunit;

namespace Renmevik.Tests.AppBase
{
    [Collection("BackEnd")]
    public class ApplicationControllerTests
    {
        private readonly BackEndFixture m_backEnd;

        public ApplicationControllerTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>A view on the command route holding the controller's global bindings.</summary>
        class View : ICommandBindingSource
        {
            public CommandBindingCollection CommandBindings = new CommandBindingCollection();
            public CommandBinding FindBinding(ICommand command) { return CommandBindings.FindMatch(command); }
        }

        [Fact]
        public async Task TheLocalSessionFollowsTheRemoteSignIn()
        {
            await m_backEnd.CreateAccountAsync("lou.local@example.org", "pw");
            var controller = new TestController(new TestSystemUIHandler());
            ApplicationViewModel viewModel = controller.ApplicationViewModel;
            viewModel.LoginViewModel.LoginSettings = new TestLoginSettings();
            ISessionManager remote = viewModel.RemotePresenterContext.SessionManager;
            remote.Server = m_backEnd.Server.BaseUrl;

            // Only the remote session signs in; the local one is never logged in directly.
            Assert.True(await BackEndFixture.SignInAsync(remote, () => remote.Login("lou.local@example.org", "pw", new Renmevik.DCPSecurity.Base.ClientAppInfo())));
            ISessionManager local = viewModel.PresenterContext.SessionManager;
            // The local session carries the remote token and user name, so both sessions act for
            // the same account.
            Assert.True(local.IsUserLoggedIn);
            Assert.Equal(remote.SecurityToken, local.SecurityToken);
            Assert.Equal("lou.local@example.org", local.UserInfo.UserName);
        }

        [Fact]
        public void NavigationRootsAreSwitchedByIndexOrRootThroughTheCommand()
        {
            var controller = new TestController(new TestSystemUIHandler());
            var all = new NavigationRoot(null, "All", null, NavigationRootId.AllVideos);
            var favorites = new NavigationRoot(null, "Favorites", null, NavigationRootId.Favorites);
            // Index 0 is the all-videos root and index 1 is favorites; the command's parameter may
            // name either one by index or by object.
            controller.Roots.AddRange(new[] { all, favorites });
            var view = new View();
            controller.AddGlobalCommandsTo(view.CommandBindings);
            ICommand command = controller.SwitchNavigationRootCommand;

            Assert.True(controller.HasNavigationRoot(NavigationRootId.Favorites));
            Assert.False(controller.HasNavigationRoot(NavigationRootId.Subscriptions));
            // Index 1 is in range; index 2 is past the end of the two roots.
            Assert.True(((RoutedCommand)command).CanExecute(1, view));
            Assert.False(((RoutedCommand)command).CanExecute(2, view));
            // A root that is not one of the listed objects is refused, even though its id matches
            // a listed root.
            Assert.False(((RoutedCommand)command).CanExecute(new NavigationRoot(null, "Other", null, NavigationRootId.Favorites), view));
            ((RoutedCommand)command).Execute(1, view);
            Assert.Equal(1, controller.CurrentNavigationRoot);
            ((RoutedCommand)command).Execute(all, view);
            Assert.Equal(0, controller.CurrentNavigationRoot);
        }

        [Fact]
        public void TheFirstNavigationRootCanBeSwitchedBackToByIndex()
        {
            var controller = new TestController(new TestSystemUIHandler());
            controller.Roots.AddRange(new[] { new NavigationRoot(null, "All", null, NavigationRootId.AllVideos), new NavigationRoot(null, "Favorites", null, NavigationRootId.Favorites) });
            var view = new View();
            controller.AddGlobalCommandsTo(view.CommandBindings);
            var command = (RoutedCommand)controller.SwitchNavigationRootCommand;
            command.Execute(1, view);

            // After switching to index 1, index 0 is still accepted, so the current root does not
            // block a switch back to the first.
            Assert.True(command.CanExecute(0, view));
        }

        [Theory]
        [InlineData(false, false, "Login:True")]
        [InlineData(true, false, "LicenseRequired:OpenApplication")]
        [InlineData(false, true, "Login:False")]
        public void TheConnectionDialogAsksForTheLicenceWhenForcedElseForASignIn(bool forceMyRenmevik, bool brandedWithoutSubscription, string shown)
        {
            var controller = new TestController(new TestSystemUIHandler());
            var configuration = (ApplicationConfiguration)controller.ApplicationViewModel.ApplicationConfiguration;
            configuration.ForceMyRenmevik = forceMyRenmevik;
            configuration.IsBranded = brandedWithoutSubscription;

            controller.ShowConnectionDialog();

            // Exactly one dialog is shown for each configuration.
            Assert.Equal(new List<string> { shown }, controller.Shown);
        }
    }
}

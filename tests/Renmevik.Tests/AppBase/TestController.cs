using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.DCPSecurity.Base;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Session;

namespace Renmevik.Tests.AppBase
{
    /// <summary>The UI side the controller reports to: it only keeps what it is told.</summary>
    public class TestSystemUIHandler : ISystemUIHandler, IServerErrorHandler
    {
        /// <summary>
        /// Holds messages in arrival order; only errors, warnings and reported exceptions are
        /// added, and info and verbose messages are dropped, so the list holds only problems.
        /// </summary>
        public List<string> Log = new List<string>();
        public LoggingLevel InternalLoggingLevel { get { return LoggingLevel.Verbose; } }
        public void LogError(string message, int skipFramesCount = 0) { Log.Add(message); }
        public void LogError(string message, Exception exception) { Log.Add(message); }
        /// <summary>
        /// Only the exception's Message is kept, so assertions compare text and cannot inspect the
        /// exception type.
        /// </summary>
        public void LogError(Exception exception) { Log.Add(exception.Message); }
        public void LogWarning(string message, int skipFramesCount = 0) { Log.Add(message); }
        public void LogInfo(string message, int skipFramesCount = 0) { }
        public void LogVerbose(string message, int skipFramesCount = 0) { }
        public void ReportException(Exception exception) { Log.Add(exception.Message); }
        public object Context { get; set; }
        public DependencyObject CommandHandler { get; set; }
        /// <summary>
        /// The handler answers as its own server error handler, so server-side error reports end up
        /// in the same object.
        /// </summary>
        public IServerErrorHandler ServerErrorHandler { get { return this; } }
        public IErrorServerReporter ErrorServerReporter { get; set; }
        public bool LogErrorOnServer { get; set; } = true;
        /// <summary>
        /// Every platform service below returns null, so code under test that reaches one of them
        /// gets null instead of a working service.
        /// </summary>
        public ILocalShellHandler LocalShellHandler { get { return null; } }
        public IFullscreenHandler FullscreenHandler { get { return null; } }
        public IBrowserManager BrowserManager { get { return null; } }
        public ISystemInfo SystemInfo { get { return null; } }
        public IApplicationInfo ApplicationInfo { get { return null; } }
        public object ActivityContext { get { return null; } }
    }

    /// <summary>An application controller with the screens it would open recorded.</summary>
    public class TestController : ApplicationControllerBase
    {
        /// <summary>
        /// Each controller gets a fresh ClientAppInfo, so no app info is shared between tests.
        /// </summary>
        public TestController(TestSystemUIHandler systemUIHandler) : base(new ClientAppInfo(), systemUIHandler) { }

        /// <summary>
        /// NavigationRoots returns this same list, so tests set up navigation by adding to Roots
        /// before the controller reads it.
        /// </summary>
        public List<NavigationRoot> Roots = new List<NavigationRoot>();
        /// <summary>
        /// Each entry is a tag for a screen the controller was asked to show, in call order; the
        /// tags below show which method was called.
        /// </summary>
        public List<string> Shown = new List<string>();

        public override List<NavigationRoot> NavigationRoots { get { return Roots; } }
        public override int CurrentNavigationRoot { get; set; }
        public override bool IsConnectionDialogOpen() { return false; }
        public override IInnerNavigation BrandedNavigationController { get { return null; } }
        public override string UICulture { get { return "en"; } }
        /// <summary>
        /// Records the bare tag "LoginDialog", which tells it apart from ShowLoginDialog's "Login:"
        /// tag.
        /// </summary>
        public override void LoginDialog(bool allowCancel = true, Action completionHandler = null) { Shown.Add("LoginDialog"); }
        public override void MyRenmevikValidationDialog(bool allowCancel, Action completionHandler = null) { }
        public override void Resume() { Shown.Add("Resume"); }
        public override IEasyCaptureSettings ReadEasyCaptureSettings() { return null; }
        public override void ProcessLogin() { }
        protected override void OnMyRenmevikSubscriptionPropertyChanged(object sender, PropertyChangedEventArgs e) { }
        protected override void HandleActivationFinished(object sender, CreateActivationOperationStatusEnum status) { }
        /// <summary>
        /// The bool is joined through its ToString, so the tag reads "Login:True" or "Login:False".
        /// </summary>
        public override void ShowLoginDialog(bool allowCancel = true, Action completionHandler = null) { Shown.Add("Login:" + allowCancel); }
        /// <summary>
        /// The tag ends with the operation's string form, so a test can check which limited
        /// operation asked for a license.
        /// </summary>
        public override void ShowLicenseRequired(AccessLimitedOperation operation, Action completionHandler) { Shown.Add("LicenseRequired:" + operation); }
    }
}

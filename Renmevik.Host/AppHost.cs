// The host example: does Android's part for the app over the stand-in in stubs/Android. It makes
// the application named by the app's [Application] attribute, calls OnCreate, starts the activity
// marked MainLauncher, and then passes on every activity and service the app starts; typed
// commands show and drive the screens.

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Threading;

namespace Renmevik.Host
{
	/// <summary>
	/// Runs the app on one UI thread (the app's dispatcher and Android's main looper are that
	/// thread), keeps the stack of activities it starts with their life cycle, the services and the
	/// dialogs shown, and executes the host's commands there.
	/// </summary>
	public sealed class AppHost : IDisposable
	{
		#region Constants
		/// <summary>The commands, as 'help' prints them.</summary>
		public const string Help =
			"screens             the activities on the stack (top last) and the dialogs shown\n" +
			"tree                the view tree of the top dialog or screen (ids, texts, states)\n" +
			"tap ID [N]          taps a view by id, the Nth shown of that id (a list's rows; a dialog's buttons: positive, negative, neutral)\n" +
			"type ID TEXT        types TEXT into a field (ID 'focused': the field that has the focus, as the keyboard does)\n" +
			"item ID N           taps item N of a list\n" +
			"hold ID N           long-presses item N of a list\n" +
			"drag ID X0 Y0 X1 Y1 drags a finger on a view from (X0, Y0) to (X1, Y1), in its own pixels\n" +
			"back                presses back\n" +
			"menu [ITEM]         lists the top screen's menu (a popup menu's while one shows, a list's action mode's while it is on), or picks ITEM (id or title)\n" +
			"nav [ITEM]          lists the navigation drawer's items (a submenu's under its title), or picks ITEM (id or title)\n" +
			"link URL            hands the app a tapped link (a VIEW intent to the activity whose filter takes it)\n" +
			"push K=V...         delivers a push message (title=, body= and its data) to the app's messaging service\n" +
			"                    (a value or title with spaces in double quotes: body=\"New video\")\n" +
			"notification        taps the latest notification the app posted\n" +
			"wait MS             lets the app run for MS milliseconds\n" +
			"pick [FILE...]      answers the waiting pick/capture request with the files (none: canceled)\n" +
			"quit                ends the host";
		#endregion

		#region Attributes
		readonly TextWriter m_log;
		readonly List<Activity> m_stack = new List<Activity>();
		readonly List<Service> m_services = new List<Service>();
		readonly List<Dialog> m_dialogs = new List<Dialog>();
		readonly List<Intent> m_waiting = new List<Intent>();
		AndroidX.AppCompat.Widget.PopupMenu m_popup;
		Dispatcher m_ui;
		Thread m_thread;
		#endregion

		#region Constructor
		/// <summary>Makes a host; log gets the app's starts and failures.</summary>
		public AppHost(TextWriter log)
		{
			m_log = log ?? TextWriter.Null;
		}
		#endregion

		#region Properties
		/// <summary>The app's assembly (the one holding the [Application] and MainLauncher types).</summary>
		public static Assembly AppAssembly => typeof(Renmevik.Application.EasyCapture.Resource).Assembly;

		/// <summary>The running application.</summary>
		public Android.App.Application Application { get; private set; }

		/// <summary>The activities on the stack, bottom first.</summary>
		public IReadOnlyList<Activity> Screens { get { lock (m_stack) return m_stack.ToList(); } }

		/// <summary>The top activity, or null.</summary>
		public Activity Top { get { lock (m_stack) return m_stack.LastOrDefault(); } }

		/// <summary>The dialogs showing, oldest first.</summary>
		public IReadOnlyList<Dialog> Dialogs { get { lock (m_dialogs) return m_dialogs.Where(d => d.IsShowing).ToList(); } }
		#endregion

		#region Start and stop
		/// <summary>Starts the UI thread, makes the application, calls OnCreate and starts the launcher activity.</summary>
		public void Start()
		{
			if (Android.Content.Res.Resources.ResourceDirectory == null)
				Android.Content.Res.Resources.ResourceDirectory = Path.Combine(AppContext.BaseDirectory, "Resources");
			// The app's local data folder exists on a device (its settings are saved there).
			System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create);
			using (var ready = new ManualResetEventSlim())
			{
				m_thread = new Thread(() =>
				{
					m_ui = Dispatcher.CurrentDispatcher;
					ExtendedDispatcher.Dispatcher = m_ui;
					Looper.PrepareMainLooper(m_ui.BeginInvoke);
					ready.Set();
					m_ui.Run();
				}) { IsBackground = true, Name = "ui" };
				m_thread.Start();
				ready.Wait();
			}
			Context.IntentStarted += OnIntentStarted;
			Dialog.Shown += OnDialogShown;
			AndroidX.AppCompat.Widget.PopupMenu.Shown += OnPopupShown;
			Run(() =>
			{
				var appType = FindType(t => typeof(Android.App.Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null)
					?? throw new InvalidOperationException("The app has no [Application] class");
				Application = (Android.App.Application)Make(appType);
				Application.OnCreate();
				var launcher = FindType(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
					?? throw new InvalidOperationException("The app has no MainLauncher activity");
				var intent = new Intent(Application, launcher);
				intent.SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask);
				Application.StartActivity(intent);
			});
		}

		/// <summary>
		/// Stops passing on what the app starts. The UI thread keeps running: it stays the process's
		/// main looper and the app's dispatcher (Android's main looper is made once per process), so
		/// what the app or later code posts there still runs.
		/// </summary>
		public void Dispose()
		{
			Context.IntentStarted -= OnIntentStarted;
			Dialog.Shown -= OnDialogShown;
			AndroidX.AppCompat.Widget.PopupMenu.Shown -= OnPopupShown;
		}
		#endregion

		#region Running on the UI thread
		/// <summary>Runs an action on the UI thread, then lets the work it posted run.</summary>
		public void Run(Action action)
		{
			Exception error = null;
			m_ui.Invoke(() =>
			{
				try { action(); }
				catch (Exception e) { error = e; }
			});
			Settle();
			if (error != null)
				throw new TargetInvocationException(error.Message, error);
		}

		/// <summary>Lets the UI thread run what is queued (and what that queues, a few rounds).</summary>
		public void Settle()
		{
			for (int i = 0; i < 5; i++)
				m_ui.Invoke(() => { });
		}

		/// <summary>Waits until a condition (read on the UI thread) holds, or the timeout passes.</summary>
		public bool WaitFor(Func<bool> condition, int timeoutMs)
		{
			var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			while (true)
			{
				bool ok = false;
				m_ui.Invoke(() => ok = condition());
				if (ok)
					return true;
				if (DateTime.UtcNow > end)
					return false;
				Thread.Sleep(20);
			}
		}
		#endregion

		#region What the app starts
		void OnIntentStarted(object sender, Intent intent)
		{
			m_ui.BeginInvoke(PassOnStarted);
		}

		void OnPopupShown(object sender, EventArgs e)
		{
			m_popup = (AndroidX.AppCompat.Widget.PopupMenu)sender;
		}

		void OnDialogShown(object sender, EventArgs e)
		{
			lock (m_dialogs)
			{
				m_dialogs.RemoveAll(d => !d.IsShowing);
				m_dialogs.Add((Dialog)sender);
			}
		}

		/// <summary>Starts the activities and services the app asked for.</summary>
		void PassOnStarted()
		{
			foreach (var intent in Context.TakeStarted())
			{
				var type = intent.Component?.Type ?? (intent.Component?.ClassName == null ? null : FindType(t => t.FullName == intent.Component.ClassName));
				try
				{
					if (type != null && typeof(Activity).IsAssignableFrom(type))
						Launch(type, intent);
					else if (type != null && typeof(Service).IsAssignableFrom(type))
						StartService(type, intent);
					else if (type == null && intent.RequestCode >= 0 && intent.Sender is Activity caller)
						Wait(intent, caller);
					else if (intent.Action == Intent.ActionChooser && intent.Extras?.Get(Intent.ExtraIntent) is Intent shared)
						m_log.WriteLine("host: share sheet (" + shared.Action + "): " + shared.GetStringExtra(Intent.ExtraText));
					else
						m_log.WriteLine("host: nothing handles " + (intent.Action ?? intent.Component?.ClassName ?? "an intent") + (intent.DataString == null ? "" : " " + intent.DataString));
				}
				catch (Exception e)
				{
					m_log.WriteLine("host: " + (type?.Name ?? "intent") + " failed: " + e);
				}
			}
		}

		/// <summary>
		/// A request for a result that no activity of the app handles (the device's gallery or
		/// camera): its caller is covered until 'pick' answers it.
		/// </summary>
		void Wait(Intent intent, Activity caller)
		{
			lock (m_waiting)
				m_waiting.Add(intent);
			if (caller.State == "Resumed")
				caller.PerformPause();
			if (caller.State == "Paused")
				caller.PerformStop();
			m_log.WriteLine("host: " + (intent.Action ?? "a request") + " waits for 'pick FILE...'");
		}

		/// <summary>Answers the latest waiting request as the device's picker or camera would: the files' uris, or canceled.</summary>
		string Pick(string[] files)
		{
			Intent request;
			lock (m_waiting)
				request = m_waiting.LastOrDefault();
			if (request == null)
				throw new InvalidOperationException("no pick or capture request waits");
			var missing = files.FirstOrDefault(f => !File.Exists(f));
			if (missing != null)
				throw new ArgumentException("no file " + missing);
			bool several = request.GetBooleanExtra(Intent.ExtraAllowMultiple, false);
			if (files.Length > 1 && !several)
				throw new ArgumentException(request.Action + " takes one file");
			lock (m_waiting)
				m_waiting.Remove(request);
			Intent answer = null;
			if (files.Length > 0)
			{
				var uris = files.Select(f => Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(f)))).ToList();
				answer = new Intent();
				if (uris.Count == 1)
					answer.SetData(uris[0]);
				if (several)
				{
					answer.ClipData = ClipData.NewRawUri(null, uris[0]);
					foreach (var uri in uris.Skip(1))
						answer.ClipData.AddItem(new ClipData.Item(uri));
				}
			}
			var caller = (Activity)request.Sender;
			if (Screens.Contains(caller))
			{
				if (caller.State == "Stopped")
					caller.PerformRestart();
				caller.PerformActivityResult(request.RequestCode, answer == null ? Result.Canceled : Result.Ok, answer);
				if (Top == caller)
					caller.PerformResume();
			}
			return answer == null ? "canceled " + request.Action : "answered " + request.Action + " with " + files.Length + " file(s)";
		}

		void StartService(Type type, Intent intent)
		{
			var service = m_services.FirstOrDefault(s => s.GetType() == type);
			if (service == null)
			{
				service = (Service)Make(type);
				m_services.Add(service);
				service.OnCreate();
			}
			service.OnStartCommand(intent, 0, m_services.Count);
		}

		void Launch(Type type, Intent intent)
		{
			var top = Top;
			var attribute = type.GetCustomAttribute<ActivityAttribute>();
			if ((intent.Flags & ActivityFlags.ClearTask) != 0)
			{
				foreach (var a in Screens.Reverse())
					Destroy(a);
				top = null;
			}
			else if ((intent.Flags & ActivityFlags.ClearTop) != 0 && Screens.Any(a => a.GetType() == type))
			{
				while (Top.GetType() != type)
					Destroy(Top);
				Top.PerformNewIntent(intent);
				Top.PerformResume();
				return;
			}
			else if (top != null && top.GetType() == type && ((intent.Flags & ActivityFlags.SingleTop) != 0 || attribute?.LaunchMode == LaunchMode.SingleTop))
			{
				top.PerformPause();
				top.PerformNewIntent(intent);
				top.PerformResume();
				return;
			}
			top?.PerformPause();
			var activity = (Activity)Make(type);
			activity.Intent = intent;
			activity.Finished += (s, e) => m_ui.BeginInvoke(() => Finished((Activity)s));
			lock (m_stack)
				m_stack.Add(activity);
			m_log.WriteLine("host: started " + type.Name);
			activity.PerformCreate(null);
			if (activity.IsFinishing)
				return;
			activity.PerformStart();
			activity.PerformResume();
			if (top != null && !top.IsFinishing)
			{
				// An activity without history (the launcher's splash) leaves the stack once another covers it.
				if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true || (top.Intent != null && (top.Intent.Flags & ActivityFlags.NoHistory) != 0))
					Destroy(top);
				else
					top.PerformStop();
			}
		}

		/// <summary>An activity finished: it leaves the stack, its caller gets its result and the one below comes back.</summary>
		void Finished(Activity activity)
		{
			bool wasTop;
			lock (m_stack)
			{
				if (!m_stack.Contains(activity))
					return;
				wasTop = m_stack.Last() == activity;
			}
			if (activity.State == "Resumed")
				activity.PerformPause();
			lock (m_stack)
				m_stack.Remove(activity);
			var request = activity.Intent;
			if (request != null && request.RequestCode >= 0 && request.Sender is Activity caller && Screens.Contains(caller))
				caller.PerformActivityResult(request.RequestCode, activity.ResultCode, activity.ResultData);
			var next = Top;
			if (activity.FinishesTask)
				foreach (var below in Screens.Reverse())
					below.Finish();
			// As on Android, an activity that is finishing too is not brought back.
			if (wasTop && next != null && next.State != "Resumed" && !next.IsFinishing)
			{
				if (next.State == "Stopped")
					next.PerformRestart();
				next.PerformResume();
			}
			if (activity.State != "Stopped" && activity.State != "Created" && activity.State != "Destroyed")
				activity.PerformStop();
			if (!activity.IsDestroyed)
				activity.PerformDestroy();
			m_log.WriteLine("host: finished " + activity.GetType().Name);
		}

		void Destroy(Activity activity)
		{
			if (activity.State == "Resumed")
				activity.PerformPause();
			if (activity.State == "Paused" || activity.State == "Started")
				activity.PerformStop();
			lock (m_stack)
				m_stack.Remove(activity);
			activity.PerformDestroy();
		}

		static object Make(Type type)
		{
			var plain = type.GetConstructor(Type.EmptyTypes);
			if (plain != null)
				return plain.Invoke(null);
			return Activator.CreateInstance(type, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
		}

		static Type FindType(Func<Type, bool> match)
		{
			return AppAssembly.GetTypes().Where(t => !t.IsAbstract).FirstOrDefault(match);
		}
		#endregion

		#region Commands
		/// <summary>Executes one typed command on the UI thread and gives back what it prints.</summary>
		public string Execute(string line)
		{
			var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return "";
			string result = null;
			try
			{
				if (parts[0] == "wait")
				{
					Thread.Sleep(parts.Length > 1 ? int.Parse(parts[1]) : 1000);
					Settle();
					return Execute("screens");
				}
				Run(() => result = Command(parts));
			}
			catch (Exception e)
			{
				result = "error: " + (e.InnerException ?? e).Message;
			}
			return result;
		}

		string Command(string[] parts)
		{
			string arg = parts.Length > 1 ? parts[1] : null;
			switch (parts[0])
			{
				case "help":
					return Help;
				case "pick":
					return Pick(string.Join(" ", parts.Skip(1)).Split(' ', StringSplitOptions.RemoveEmptyEntries));
				case "screens":
					return ScreensText();
				case "tree":
					return TreeText();
				case "tap":
					return Tap(arg, parts.Length > 2 && int.TryParse(parts[2], out int nth) ? nth : 0);
				case "type":
					{
						// The keyboard types into the field that has the focus (a dialog's field made without an id).
						var view = (arg == "focused" ? FindFocused() : Find(arg)) ?? throw new ArgumentException("no view " + arg);
						string text = parts.Length > 2 ? parts[2] : "";
						if (view is TextView field)
							field.Text = text;
						else
							throw new ArgumentException(arg + " is no text field");
						return "typed into " + arg;
					}
				case "item":
					{
						var view = Find(arg) ?? throw new ArgumentException("no view " + arg);
						if (view is ExpandableListView expandable)
						{
							// 'item ID G' taps group G, 'item ID G C' its child C.
							var positions = (parts.Length > 2 ? parts[2] : "0").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
							if (positions.Length > 1)
								expandable.PerformChildClick(positions[0], positions[1]);
							else
								expandable.PerformGroupClick(positions[0]);
							return "picked item " + string.Join(" ", positions) + " of " + arg;
						}
						int n = int.Parse(parts.Length > 2 ? parts[2] : "0");
						if (view is Spinner spinner)
							spinner.SetSelection(n);
						else if (view is AdapterView list)
							list.PerformItemClick(list.GetChildAt(n), n, list.GetItemIdAtPosition(n));
						else if (view is ViewGroup group && group.GetChildAt(n) is View child)
							child.PerformClick();
						else
							throw new ArgumentException(arg + " has no item " + n);
						return "picked item " + n + " of " + arg;
					}
				case "hold":
					{
						var list = Find(arg) as AbsListView ?? throw new ArgumentException(arg + " is no list");
						int n = int.Parse(parts.Length > 2 ? parts[2] : "0");
						list.PerformLongPress(list.GetChildAt(n), n, list.GetItemIdAtPosition(n));
						return "held item " + n + " of " + arg;
					}
				case "drag":
					{
						var view = FindAll(arg).FirstOrDefault(v => v.IsShown) ?? throw new ArgumentException("no shown view " + arg);
						float[] p = (parts.Length > 2 ? parts[2] : "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
						if (p.Length != 4)
							throw new ArgumentException("drag ID X0 Y0 X1 Y1");
						// As a finger does: down, moves along the way, up; each event to the view's dispatch.
						long down = System.Environment.TickCount64;
						for (int step = 0; step <= 10; step++)
						{
							var action = step == 0 ? MotionEventActions.Down : step == 10 ? MotionEventActions.Up : MotionEventActions.Move;
							float f = step / 10f;
							view.DispatchTouchEvent(MotionEvent.Obtain(down, down + step * 16, action, p[0] + (p[2] - p[0]) * f, p[1] + (p[3] - p[1]) * f, 0));
						}
						return "dragged on " + arg;
					}
				case "back":
					{
						var dialog = Dialogs.LastOrDefault();
						if (dialog != null)
						{
							dialog.OnBackPressed();
							return dialog.IsShowing ? "dialog stays (not cancelable)" : "dialog canceled";
						}
						var top = Top ?? throw new InvalidOperationException("no screen");
						top.OnBackPressed();
						return "back on " + top.GetType().Name;
					}
				case "menu":
					{
						arg = ItemKey(parts);
						if (m_popup != null && m_popup.IsShowing)
						{
							if (arg == null)
								return MenuText(m_popup.Menu);
							var picked = FindItem(m_popup.Menu, arg) ?? throw new ArgumentException("no menu item " + arg);
							m_popup.ClickItem(picked);
							return "picked " + picked.TitleFormatted;
						}
						var top = Top ?? throw new InvalidOperationException("no screen");
						// While a list's action mode is on, its menu stands for the screen's.
						var mode = top.ContentView == null ? null : All(top.ContentView).OfType<AbsListView>().Select(l => l.ChoiceActionMode).OfType<AbsListView.ModalActionMode>().FirstOrDefault();
						if (mode != null)
						{
							if (arg == null)
								return "action mode \"" + mode.Title + "\"\n" + MenuText(mode.Menu);
							var modeItem = FindItem(mode.Menu, arg) ?? throw new ArgumentException("no menu item " + arg);
							mode.ClickItem(modeItem);
							return "picked " + modeItem.TitleFormatted;
						}
						var menu = top.PerformCreateOptionsMenu();
						if (arg == null)
							return MenuText(menu);
						var item = FindItem(menu, arg) ?? throw new ArgumentException("no menu item " + arg);
						top.PerformOptionsItemSelected(item);
						return "picked " + item.TitleFormatted;
					}
				case "nav":
					{
						arg = ItemKey(parts);
						var nav = Top?.ContentView == null ? null : All(Top.ContentView).OfType<Google.Android.Material.Navigation.NavigationView>().FirstOrDefault(n => n.Menu.Size() > 0);
						if (nav == null)
							throw new InvalidOperationException("no navigation drawer");
						if (arg == null)
							return MenuText(nav.Menu);
						var item = FindItem(nav.Menu, arg) ?? throw new ArgumentException("no navigation item " + arg);
						nav.SelectItem(item.ItemId);
						return "picked " + item.TitleFormatted;
					}
				case "link":
					{
						var uri = new Uri(arg ?? throw new ArgumentException("link URL"));
						var type = FindType(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttributes<IntentFilterAttribute>().Any(f =>
							f.Actions.Contains(Intent.ActionView) && f.DataSchemes != null && f.DataSchemes.Contains(uri.Scheme)
							&& (f.DataHosts == null || f.DataHosts.Contains(uri.Host)))) ?? throw new InvalidOperationException("no activity of the app takes " + arg);
						var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(arg)).AddCategory(Intent.CategoryBrowsable).AddFlags(ActivityFlags.NewTask);
						intent.SetClass(Application, type);
						Application.StartActivity(intent);
						return "link handed to " + type.Name;
					}
				case "push":
					{
						var data = Words(string.Join(" ", parts.Skip(1)))
							.Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
						data.Remove("title", out string title);
						data.Remove("body", out string body);
						var type = FindType(t => typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t)) ?? throw new InvalidOperationException("the app has no messaging service");
						var service = (Firebase.Messaging.FirebaseMessagingService)(m_services.FirstOrDefault(s => s.GetType() == type) ?? Make(type));
						if (!m_services.Contains(service))
						{
							m_services.Add(service);
							service.OnCreate();
						}
						service.Deliver(new Firebase.Messaging.RemoteMessage(data, title, body));
						return "pushed " + string.Join(" ", data.Select(d => d.Key + "=" + d.Value));
					}
				case "notification":
					{
						var manager = NotificationManager.FromContext(Application);
						Notification notification;
						lock (manager.Posted)
							notification = manager.Posted.Values.LastOrDefault() ?? throw new InvalidOperationException("no notification");
						notification.ContentIntent?.Send();
						return "tapped the notification";
					}
				default:
					return "unknown command; type 'help'";
			}
		}

		string ScreensText()
		{
			var sb = new StringBuilder();
			foreach (var a in Screens)
				sb.AppendLine(a.GetType().Name + " (" + a.State + ")");
			foreach (var d in Dialogs)
				sb.AppendLine("  dialog " + d.GetType().Name + (d.Title == null ? "" : " \"" + d.Title + "\""));
			return sb.Length == 0 ? "no screen" : sb.ToString().TrimEnd();
		}

		string TreeText()
		{
			var sb = new StringBuilder();
			var dialog = Dialogs.LastOrDefault();
			if (dialog != null)
			{
				sb.AppendLine("dialog " + dialog.GetType().Name + (dialog.Title == null ? "" : " \"" + dialog.Title + "\""));
				if (dialog is Android.App.AlertDialog alert)
				{
					if (alert.Message != null)
						sb.AppendLine("  message \"" + alert.Message + "\"");
					foreach (var b in alert.Buttons)
						sb.AppendLine("  button " + ButtonName(b.Key) + " \"" + b.Value.Text + "\"" + (alert.GetButton(b.Key).Enabled ? "" : " [disabled]"));
					if (alert.View != null)
						Tree(alert.View, 1, sb);
				}
				if (dialog.ContentView != null)
					Tree(dialog.ContentView, 1, sb);
				return sb.ToString().TrimEnd();
			}
			var top = Top ?? throw new InvalidOperationException("no screen");
			sb.AppendLine(top.GetType().Name + (top.Title == null ? "" : " \"" + top.Title + "\""));
			if (top.ContentView != null)
				Tree(top.ContentView, 1, sb);
			return sb.ToString().TrimEnd();
		}

		static void Tree(View view, int depth, StringBuilder sb)
		{
			sb.Append(' ', depth * 2).Append(view.GetType().Name);
			string id = IdName(view.Id);
			if (id != null)
				sb.Append(" #").Append(id);
			if (view is TextView text && !string.IsNullOrEmpty(text.Text))
				sb.Append(" \"").Append(text.Text.Replace("\n", "\\n")).Append('"');
			if (view is Android.Webkit.WebView web && web.Url != null)
				sb.Append(" <").Append(web.Url).Append('>');
			if (view.Visibility != ViewStates.Visible)
				sb.Append(" [").Append(view.Visibility.ToString().ToLowerInvariant()).Append(']');
			if (!view.Enabled)
				sb.Append(" [disabled]");
			if (view is CompoundButton check && check.Checked)
				sb.Append(" [checked]");
			sb.AppendLine();
			if (view is ViewGroup group)
				for (int i = 0; i < group.ChildCount; i++)
					Tree(group.GetChildAt(i), depth + 1, sb);
		}

		static string IdName(int id)
		{
			if (id <= 0)
				return null;
			return ResourceIdManager.TryGetName(id, out _, out string name) ? name : id.ToString();
		}

		static string ButtonName(int which)
		{
			return which == -1 ? "positive" : which == -2 ? "negative" : which == -3 ? "neutral" : which.ToString();
		}

		string Tap(string id, int nth)
		{
			var dialog = Dialogs.LastOrDefault();
			if (dialog is Android.App.AlertDialog alert)
			{
				foreach (var b in alert.Buttons)
					if (string.Equals(ButtonName(b.Key), id, StringComparison.OrdinalIgnoreCase) || string.Equals(b.Value.Text, id, StringComparison.OrdinalIgnoreCase))
					{
						// A touch on the button's view: the dialog's listener, or the one the app set on it (none while disabled).
						if (!alert.GetButton(b.Key).PerformClick())
							return ButtonName(b.Key) + " is disabled";
						return "tapped " + ButtonName(b.Key);
					}
			}
			// A list's rows share their ids: the Nth of them shown.
			var view = FindAll(id).Where(v => v.IsShown).Skip(nth).FirstOrDefault() ?? Find(id) ?? throw new ArgumentException("no view " + id);
			// A user taps only what the screen shows.
			if (!view.IsShown)
				throw new ArgumentException(id + " is not shown");
			// A check box or switch toggles itself when clicked (CompoundButton.PerformClick).
			view.PerformClick();
			return "tapped " + id;
		}

		/// <summary>The view of an id (its name or number) in the top dialog, else in the top screen.</summary>
		View Find(string id)
		{
			return FindAll(id).FirstOrDefault();
		}

		/// <summary>The view that has the focus in the top dialog, else in the top screen.</summary>
		View FindFocused()
		{
			var dialog = Dialogs.LastOrDefault();
			var roots = dialog != null ? new[] { (dialog as Android.App.AlertDialog)?.View, dialog.ContentView } : new[] { Top?.ContentView };
			return roots.Where(v => v != null).Select(v => v.FindFocus()).FirstOrDefault(v => v != null);
		}

		/// <summary>The views of an id in the top dialog, else in the top screen.</summary>
		IEnumerable<View> FindAll(string id)
		{
			if (id == null)
				return Enumerable.Empty<View>();
			var roots = new List<View>();
			var dialog = Dialogs.LastOrDefault();
			if (dialog != null)
			{
				if (dialog is Android.App.AlertDialog alert && alert.View != null)
					roots.Add(alert.View);
				if (dialog.ContentView != null)
					roots.Add(dialog.ContentView);
			}
			else if (Top?.ContentView != null)
				roots.Add(Top.ContentView);
			return roots.SelectMany(All).Where(v => IdName(v.Id) == id);
		}

		static IEnumerable<View> All(View view)
		{
			yield return view;
			if (view is ViewGroup group)
				for (int i = 0; i < group.ChildCount; i++)
					foreach (var v in All(group.GetChildAt(i)))
						yield return v;
		}

		static string MenuText(IMenu menu)
		{
			var sb = new StringBuilder();
			MenuText(menu, "", sb);
			return sb.Length == 0 ? "no menu items" : sb.ToString().TrimEnd();
		}

		/// <summary>A menu's items, each submenu's indented under its item.</summary>
		static void MenuText(IMenu menu, string indent, StringBuilder sb)
		{
			for (int i = 0; i < menu.Size(); i++)
			{
				var item = menu.GetItem(i);
				sb.AppendLine(indent + (IdName(item.ItemId) ?? item.ItemId.ToString()) + " \"" + item.TitleFormatted + "\"" + (item.IsVisible ? "" : " [hidden]") + (item.IsEnabled ? "" : " [disabled]"));
				if (item.SubMenu != null)
					MenuText(item.SubMenu, indent + "  ", sb);
			}
		}

		/// <summary>The item of a menu, or of one of its submenus, by id or title.</summary>
		static IMenuItem FindItem(IMenu menu, string key)
		{
			for (int i = 0; i < menu.Size(); i++)
			{
				var item = menu.GetItem(i);
				if ((IdName(item.ItemId) ?? item.ItemId.ToString()) == key || string.Equals(item.TitleFormatted?.ToString(), key, StringComparison.OrdinalIgnoreCase))
					return item;
				var inSubMenu = item.SubMenu == null ? null : FindItem(item.SubMenu, key);
				if (inSubMenu != null)
					return inSubMenu;
			}
			return null;
		}

		/// <summary>The words of a command's text, split at the spaces outside double quotes (the quotes dropped).</summary>
		static IEnumerable<string> Words(string text)
		{
			return System.Text.RegularExpressions.Regex.Matches(text, "(?:[^\\s\"]+|\"[^\"]*\")+").Select(m => m.Value.Replace("\"", ""));
		}

		/// <summary>A menu item's id or title after the command: the rest of the line, as a title may hold spaces (quoted or not).</summary>
		static string ItemKey(string[] parts)
		{
			return parts.Length > 1 ? string.Join(" ", Words(string.Join(" ", parts.Skip(1)))) : null;
		}
		#endregion
	}
}

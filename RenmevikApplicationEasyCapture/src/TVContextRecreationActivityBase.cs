using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using Renmevik.Library.Common;
using System;
using System.Linq;
using System.Text;
using Renmevik.Windows.Input;
using Renmevik.Common;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// This class implements the handling of an application context across activity recreation.
    /// The state is kept in the Bundle handled in the overriden
    /// protected virtual OnCreate(Bundle savedInstanceState) Method, and the recreation request is read
    /// from the intent extras.
    /// <see cref="Android.App.Activity.OnCreate"/>
    /// </summary>
    public abstract class TVContextRecreationActivityBase : AppCompatActivity
    {
        // constants used to detect intent invalidation after recreation
        private const string RECREATION_INTENT_CONSUMED_KEY = "RECREATION_INTENT_CONSUMED";
        /// <summary>
        /// Bundle keys under which the consumed flag and the deferred context survive activity
        /// recreation.
        /// </summary>
        private const string DEFERRED_RECREATION_CONTEXT_KEY = "DEFERRED_RECREATION_CONTEXT";

        // default constructor
        public TVContextRecreationActivityBase()
        {
            // A fresh activity starts with no consumed recreation intent and no deferred context;
            // OnCreate overwrites both from the bundle when it is restored.
            IsRecreationIntentConsumed = false;
            DeferredRecreationContext = null;
        }

        protected TVContextRecreationActivityBase(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            IsRecreationIntentConsumed = false;
            DeferredRecreationContext = null;
        }

        protected IApplicationContext DeferredRecreationContext { get; set; }

        protected bool IsRecreationIntentConsumed { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null)
            {
                // we are in recreation process. Re-read Members
                IsRecreationIntentConsumed = savedInstanceState.GetBoolean(RECREATION_INTENT_CONSUMED_KEY, IsRecreationIntentConsumed);
                // The deferred context is rebuilt from the string written in OnSaveInstanceState,
                // so both methods must use the same key and representation.
                DeferredRecreationContext = Renmevik.Library.Common.ApplicationContext.FromStringRepresentation(savedInstanceState.GetString(DEFERRED_RECREATION_CONTEXT_KEY));
            }
        }

        /// <inherit/>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutBoolean(RECREATION_INTENT_CONSUMED_KEY, IsRecreationIntentConsumed);
            // Saving the consumed flag keeps a recreation intent from being honoured a second time
            // after, for example, a rotation.
            outState.PutString(DEFERRED_RECREATION_CONTEXT_KEY, Renmevik.Library.Common.ApplicationContext.ToStringRepresentation(DeferredRecreationContext));
        }

        protected abstract void TryHonorIntentAsTvContextRecreation();

        protected virtual bool ShouldHonorTVContextRecreationIntent()
        {
            // An activity relaunched from the recent-apps list still carries its old intent, so
            // that intent must not trigger recreation again.
            if ((Intent.Flags & ActivityFlags.LaunchedFromHistory) != 0)
            {
                // while in the history list don't honor any intent
                return false;
            }
            // other checks:
            if (IsRecreationIntentConsumed)
            {
                // the recreation intents from previous surface orientation where processed already
                return false;
            }
            // Honoured only when the intent is not from history, not consumed yet, and carries a
            // non-empty recreation extra.
            if (!TvContextRecreationHelper.IsIntentTvContextRecreation(Intent))
            {
                // the intent is not a recreation intent
                return false;
            }
            // Satisfied - we know that we are in recreation process with 
            // an intent requests for recreation
            return true;

        }
    }

}

/*
 * Gives the rest of the program typed access to localized text held in embedded resources under
 * the base name built into ResourceManager. Each string property passes a key identical to its own
 * name, together with the Culture override, to one shared ResourceManager. That manager is created
 * lazily on first use, under a lock taken on InternalSyncObject, and reused by every later lookup.
 * Properties can be read in any order and from any thread, because the first read of any of them
 * builds the manager. Culture is the one mutable value that all lookups share; while it is null,
 * each lookup follows the calling thread's CurrentUICulture instead.
 */
namespace Renmevik.Application.EasyCaptureBase.Resources {
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public partial class EasyCaptureStrings {
        
        /// <summary>
        /// Null until the ResourceManager getter first runs; after that it holds the single manager
        /// that every lookup in this class uses, and nothing in the class resets it. It is written
        /// only inside the locked section of that getter.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// Lock object guarding creation of _resourceManager. It starts null and is filled on
        /// demand by InternalSyncObject rather than by a field initializer, so it is allocated only
        /// when the manager is first needed.
        /// </summary>
        private static object _internalSyncObject;

        /// <summary>
        /// Culture handed to every GetString call below. It defaults to null, which makes
        /// ResourceManager use the calling thread's CurrentUICulture. Any non-null value set
        /// through Culture overrides that for all threads at once, because the field is static and
        /// not per-thread.
        /// </summary>
        private static global::System.Globalization.CultureInfo _resourceCulture;

        /// <summary>
        /// Instances hold no state; every member is static and reached through the class name, so
        /// nothing depends on an instance existing.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="The class/property is used")]
        public EasyCaptureStrings() {
        }
        
        /// <summary>
        /// Returns the lock used while the ResourceManager is created. It is public, so any other
        /// code that locks on the same object will wait on, and be waited on by, that first-time
        /// creation.
        /// </summary>
        public static object InternalSyncObject {
            get {
                // A cheap null test that skips the allocation and the interlocked call once the
                // object exists.
                if ((_internalSyncObject == null)) {
                    // CompareExchange stores the new object only if the field is still null. When
                    // two threads arrive together, both allocate, but only the first store wins
                    // and the second object is dropped. Both threads then lock on the same
                    // instance, instead of on two different objects that would not exclude each
                    // other.
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                // Reads the field again rather than returning a locally allocated object, so every
                // caller gets the instance that actually won the exchange.
                return _internalSyncObject;
            }
        }
        
        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // First check, made without the lock. Once the manager exists, every later read
                // returns straight away with no locking cost. This is the outer half of a
                // double-checked lock.
                if (object.ReferenceEquals(_resourceManager, null)) {
                    // Enter is called before try, so the finally block runs only when the lock was
                    // really taken, and each Enter is matched by exactly one Exit.
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        // Second check, made inside the lock. A thread that waited on Enter while
                        // another thread built the manager finds the field already set here and
                        // skips making a second one, so only one ResourceManager is ever stored.
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            // The base name must equal the embedded resource's manifest name in
                            // this class's assembly, and culture-specific satellite assemblies are
                            // located relative to that same assembly. Constructing the manager
                            // reads no resources yet, so a wrong base name or missing resources
                            // surface later, as a MissingManifestResourceException from the first
                            // GetString. Interlocked.Exchange publishes the reference with a full
                            // fence, so threads taking the unlocked path above see a fully built
                            // object.
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings", typeof(EasyCaptureStrings).Assembly));
                        }
                    }
                    finally {
                        // Released in finally so the lock is freed even if the ResourceManager
                        // constructor throws. In that case the field stays null, and the next read
                        // tries again from the start.
                        global::System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                // Returns the shared instance. Callers can also use it directly for keys that have
                // no property here, for example ResourceManager.GetString(someKey, Culture), and
                // get the same culture fallback.
                return _resourceManager;
            }
        }
        
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns the override exactly as it was set, or null when none has been set;
                // reading it does not touch the ResourceManager.
                return _resourceCulture;
            }
            set {
                // A plain write with no lock. The new value applies to every later lookup on any
                // thread, while strings already returned keep the text of the culture they came
                // from. For example, with the thread's UI culture at en-US, setting de-DE makes
                // the next IDS_CANCEL read come from the de-DE, de or neutral resources, and
                // setting it back to null returns lookups to en-US.
                _resourceCulture = value;
            }
        }
        
        public static string IDS_0_REMOVED_FROM_FAVORITE {
            get {
                // Every property repeats this same lookup. With Culture null and the thread's UI
                // culture fr-CA, ResourceManager searches fr-CA, then fr, then the neutral
                // resources in the main assembly, and returns the first value stored under this
                // key. If none of them holds the key, the result is null rather than an exception.
                // The lookup runs again on every read; nothing is cached here beyond the resource
                // sets that ResourceManager keeps itself.
                return ResourceManager.GetString("IDS_0_REMOVED_FROM_FAVORITE", _resourceCulture);
            }
        }
        
        public static string IDS_1_ADDED_TO_FAVORITE {
            get {
                // The key passed to GetString is a string literal equal to the property name.
                // Renaming the property alone leaves the lookup unchanged, while changing the
                // literal needs a matching entry in the resource files, or reads return null.
                return ResourceManager.GetString("IDS_1_ADDED_TO_FAVORITE", _resourceCulture);
            }
        }
        
        public static string IDS_1_COLLECTION {
            get {
                return ResourceManager.GetString("IDS_1_COLLECTION", _resourceCulture);
            }
        }
        
        public static string IDS_1_GROUP {
            get {
                return ResourceManager.GetString("IDS_1_GROUP", _resourceCulture);
            }
        }
        
        public static string IDS_1_REMOVED_FROM_FAVORITE {
            get {
                // IDS_0_REMOVED_FROM_FAVORITE and this property use separate keys. Each must be
                // present in every localized resource file on its own, and a culture that lacks
                // one of them falls back for that key only.
                return ResourceManager.GetString("IDS_1_REMOVED_FROM_FAVORITE", _resourceCulture);
            }
        }
        
        public static string IDS_1_SUBSCRIPTION {
            get {
                return ResourceManager.GetString("IDS_1_SUBSCRIPTION", _resourceCulture);
            }
        }

        public static string IDS_1_VIDEO {
            get {
                // GetString throws InvalidOperationException when the value stored under the key
                // is not a string, so every key read through these properties has to be stored as
                // a string resource.
                return ResourceManager.GetString("IDS_1_VIDEO", _resourceCulture);
            }
        }

        public static string IDS_1_EVENT {
            get {
                return ResourceManager.GetString("IDS_1_EVENT", _resourceCulture);
            }
        }

        public static string IDS_1_VIDEO_SELECTED {
            get {
                // The text comes back exactly as stored, with no formatting applied here. Any
                // composite-format placeholders it contains are left for the caller, whose
                // arguments must then match them.
                return ResourceManager.GetString("IDS_1_VIDEO_SELECTED", _resourceCulture);
            }
        }
        
        public static string IDS_1_VIEW {
            get {
                return ResourceManager.GetString("IDS_1_VIEW", _resourceCulture);
            }
        }
        
        public static string IDS_ABOUT_DOCUMENT {
            get {
                return ResourceManager.GetString("IDS_ABOUT_DOCUMENT", _resourceCulture);
            }
        }
        
        public static string IDS_ABOUT_US {
            get {
                return ResourceManager.GetString("IDS_ABOUT_US", _resourceCulture);
            }
        }
        
        public static string IDS_ACCESS_TYPE_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_ACCESS_TYPE_DESCRIPTION", _resourceCulture);
            }
        }
        
        public static string IDS_ACCESS_TYPE_DESCRIPTION_TITLE {
            get {
                return ResourceManager.GetString("IDS_ACCESS_TYPE_DESCRIPTION_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_ACCESS_TYPE_TITLE {
            get {
                return ResourceManager.GetString("IDS_ACCESS_TYPE_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_ACTION_DELETE {
            get {
                // IDS_ACTION_DELETE and IDS_DELETE are looked up under different keys, so they can
                // hold different text even though both are read in the same way.
                return ResourceManager.GetString("IDS_ACTION_DELETE", _resourceCulture);
            }
        }
        
        public static string IDS_ACTION_EXPORTTV {
            get {
                return ResourceManager.GetString("IDS_ACTION_EXPORTTV", _resourceCulture);
            }
        }
        
        public static string IDS_ACTION_MOVETO {
            get {
                return ResourceManager.GetString("IDS_ACTION_MOVETO", _resourceCulture);
            }
        }
        
        public static string IDS_ACTION_SHARE {
            get {
                return ResourceManager.GetString("IDS_ACTION_SHARE", _resourceCulture);
            }
        }
        
        public static string IDS_ADD_COLLECTION {
            get {
                return ResourceManager.GetString("IDS_ADD_COLLECTION", _resourceCulture);
            }
        }
        
        public static string IDS_ADDEDTOFAVORITES {
            get {
                // IDS_ADDEDTOFAVORITES and IDS_1_ADDED_TO_FAVORITE are distinct keys despite their
                // similar names, and the property that is read decides which resource entry is
                // used.
                return ResourceManager.GetString("IDS_ADDEDTOFAVORITES", _resourceCulture);
            }
        }
        
        public static string IDS_ADDTOFAVORITES {
            get {
                return ResourceManager.GetString("IDS_ADDTOFAVORITES", _resourceCulture);
            }
        }
        
        public static string IDS_ALL_VIDEOS_OF {
            get {
                return ResourceManager.GetString("IDS_ALL_VIDEOS_OF", _resourceCulture);
            }
        }
        
        public static string IDS_ALREADY_FAVORITE {
            get {
                return ResourceManager.GetString("IDS_ALREADY_FAVORITE", _resourceCulture);
            }
        }
        
        public static string IDS_APP_FOR_ANDROID {
            get {
                return ResourceManager.GetString("IDS_APP_FOR_ANDROID", _resourceCulture);
            }
        }
        
        public static string IDS_APP_FOR_IOS {
            get {
                return ResourceManager.GetString("IDS_APP_FOR_IOS", _resourceCulture);
            }
        }
        
        public static string IDS_BLE_NOTAUTHORIZED {
            get {
                return ResourceManager.GetString("IDS_BLE_NOTAUTHORIZED", _resourceCulture);
            }
        }
        
        public static string IDS_BLE_NOTPOWERED {
            get {
                return ResourceManager.GetString("IDS_BLE_NOTPOWERED", _resourceCulture);
            }
        }
        
        public static string IDS_BLE_NOTSUPPORTED {
            get {
                return ResourceManager.GetString("IDS_BLE_NOTSUPPORTED", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERA_NO_ACCESS_ERROR {
            get {
                // A main key and its _DETAIL key are two separate lookups. The first read for a
                // culture that has not been used yet loads that culture's resource set, and later
                // reads, including the second key of the pair, reuse the loaded set.
                return ResourceManager.GetString("IDS_CAMERA_NO_ACCESS_ERROR", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERA_NO_ACCESS_ERROR_DETAIL {
            get {
                return ResourceManager.GetString("IDS_CAMERA_NO_ACCESS_ERROR_DETAIL", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_ALLOW_USE {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_ALLOW_USE", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_DOWNLOADING_MSG {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_DOWNLOADING_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_ERROR {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_ERROR", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_ERROR_FULL {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_ERROR_FULL", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_EXPORT_ERROR {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_EXPORT_ERROR", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_EXPORT_INCOMPATIBLE {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_EXPORT_INCOMPATIBLE", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_EXPORT_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_EXPORT_SUCCESS", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_NOTLOCAL_MSG {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_NOTLOCAL_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_NOTLOCAL_TITLE {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_NOTLOCAL_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_SAVE {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_SAVE", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_SAVING {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_SAVING", _resourceCulture);
            }
        }
        
        public static string IDS_CAMERAROLL_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_CAMERAROLL_SUCCESS", _resourceCulture);
            }
        }
        
        public static string IDS_CANCEL {
            get {
                return ResourceManager.GetString("IDS_CANCEL", _resourceCulture);
            }
        }
        
        public static string IDS_DISABLE {
            get {
                return ResourceManager.GetString("IDS_DISABLE", _resourceCulture);
            }
        }
        
        public static string IDS_YES {
            get {
                // IDS_DISABLE, IDS_YES and IDS_NO sit outside the alphabetical run of their
                // neighbours. Order is irrelevant here, because each lookup goes by key and never
                // by position.
                return ResourceManager.GetString("IDS_YES", _resourceCulture);
            }
        }
        
        public static string IDS_NO {
            get {
                return ResourceManager.GetString("IDS_NO", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_ADD_COLLECTION {
            get {
                return ResourceManager.GetString("IDS_CANNOT_ADD_COLLECTION", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_ADD_COLLECTION_TITLE {
            get {
                return ResourceManager.GetString("IDS_CANNOT_ADD_COLLECTION_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_DELETE_STILLSHOT_MATCH_IS_LOCKED {
            get {
                return ResourceManager.GetString("IDS_CANNOT_DELETE_STILLSHOT_MATCH_IS_LOCKED", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_DELETE_STILLSHOTS_MATCH_IS_LOCKED {
            get {
                return ResourceManager.GetString("IDS_CANNOT_DELETE_STILLSHOTS_MATCH_IS_LOCKED", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_EDIT_STILLSHOT {
            get {
                return ResourceManager.GetString("IDS_CANNOT_EDIT_STILLSHOT", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_EDIT_STILLSHOT_MATCH_IS_LOCKED {
            get {
                return ResourceManager.GetString("IDS_CANNOT_EDIT_STILLSHOT_MATCH_IS_LOCKED", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_KWSELECTEDSECTION {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_KWSELECTEDSECTION", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_KWPREDEFINEDSECTION {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_KWPREDEFINEDSECTION", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_ADDKEYWORDBUTTON {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_ADDKEYWORDBUTTON", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_EDITKEYWORDSBUTTON {
            get {
                // IDS_PUBLISH_EDITKEYWORDSBUTTON and IDS_PUBLISH_EDITKEYWORDBUTTON below differ by
                // a single letter in both the property name and the key. Because each key is a
                // plain string, a mismatch between the code and a resource file is not caught at
                // build time and shows only as a null result at run time.
                return ResourceManager.GetString("IDS_PUBLISH_EDITKEYWORDSBUTTON", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_EDITKEYWORDBUTTON {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_EDITKEYWORDBUTTON", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_KEYWORDSLABEL {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_KEYWORDSLABEL", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_REQUIREDKW {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_REQUIREDKW", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_FOOTNOTE {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_FOOTNOTE", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_KWNOTDEFINED {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_KWNOTDEFINED", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_REQUIREDKWNOTDEFINED_MSG {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_REQUIREDKWNOTDEFINED_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_FILTERKEYWORDS {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_FILTERKEYWORDS", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_PUBLISH {
            get {
                // Once the manager exists, the getters only read the two static fields and never
                // write either one, so reads from several threads need no further coordination in
                // this class.
                return ResourceManager.GetString("IDS_CANNOT_PUBLISH", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_PUBLISH_NEED_CONFIGURATION {
            get {
                return ResourceManager.GetString("IDS_CANNOT_PUBLISH_NEED_CONFIGURATION", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_PUBLISH_STORAGE_FULL_INCREASE {
            get {
                return ResourceManager.GetString("IDS_CANNOT_PUBLISH_STORAGE_FULL_INCREASE", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_PUBLISH_STORAGE_FULL_UPGRADE {
            get {
                return ResourceManager.GetString("IDS_CANNOT_PUBLISH_STORAGE_FULL_UPGRADE", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_PUBLISH_VALIDITY_EXPIRED_EXTEND {
            get {
                return ResourceManager.GetString("IDS_CANNOT_PUBLISH_VALIDITY_EXPIRED_EXTEND", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_PUBLISH_VALIDITY_EXPIRED_UPGRADE {
            get {
                return ResourceManager.GetString("IDS_CANNOT_PUBLISH_VALIDITY_EXPIRED_UPGRADE", _resourceCulture);
            }
        }
        
        public static string IDS_CANNOT_RETRIEVE_LINK_TITLE {
            get {
                return ResourceManager.GetString("IDS_CANNOT_RETRIEVE_LINK_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_CAPTURE_TO {
            get {
                return ResourceManager.GetString("IDS_CAPTURE_TO", _resourceCulture);
            }
        }
        
        public static string IDS_STREAM_ISAVAILABLE_AT {
            get {
                return ResourceManager.GetString("IDS_STREAM_ISAVAILABLE_AT", _resourceCulture);
            }
        }
        
        public static string IDS_STREAM_WILLBEAVAILABLE_AT {
            get {
                return ResourceManager.GetString("IDS_STREAM_WILLBEAVAILABLE_AT", _resourceCulture);
            }
        }
        
        public static string IDS_CHANGE_CHANNEL {
            get {
                return ResourceManager.GetString("IDS_CHANGE_CHANNEL", _resourceCulture);
            }
        }
        
        public static string IDS_CHANGE_COLLECTION {
            get {
                return ResourceManager.GetString("IDS_CHANGE_COLLECTION", _resourceCulture);
            }
        }
        
        public static string IDS_CHANNEL_CREATION_FAILED {
            get {
                return ResourceManager.GetString("IDS_CHANNEL_CREATION_FAILED", _resourceCulture);
            }
        }
        
        public static string IDS_CHANNEL_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_CHANNEL_DESCRIPTION", _resourceCulture);
            }
        }
        
        public static string IDS_CHANNEL_EXPIRED {
            get {
                return ResourceManager.GetString("IDS_CHANNEL_EXPIRED", _resourceCulture);
            }
        }
        
        public static string IDS_CHANNEL_EXPIRED_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_CHANNEL_EXPIRED_MESSAGE", _resourceCulture);
            }
        }
        
        public static string IDS_CHANNEL_HEADER_TITLE {
            get {
                return ResourceManager.GetString("IDS_CHANNEL_HEADER_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_CHANNEL_LOCKED {
            get {
                return ResourceManager.GetString("IDS_CHANNEL_LOCKED", _resourceCulture);
            }
        }
        
        public static string IDS_CHANNEL_NAME {
            get {
                return ResourceManager.GetString("IDS_CHANNEL_NAME", _resourceCulture);
            }
        }
        
        public static string IDS_CHANNEL_QUOTA {
            get {
                return ResourceManager.GetString("IDS_CHANNEL_QUOTA", _resourceCulture);
            }
        }
        
        public static string IDS_CHANNEL_STATUS {
            get {
                return ResourceManager.GetString("IDS_CHANNEL_STATUS", _resourceCulture);
            }
        }
        
        public static string IDS_CLOSE {
            get {
                return ResourceManager.GetString("IDS_CLOSE", _resourceCulture);
            }
        }
        
        public static string IDS_CLOUD_COLLECTION {
            get {
                return ResourceManager.GetString("IDS_CLOUD_COLLECTION", _resourceCulture);
            }
        }
        
        /// <summary>
        /// IDS_CLOUD_COLLECTION and IDS_CLOUD_COLLECTIONS differ only by a trailing S, but they are
        /// separate entries, and each needs its own translation.
        /// </summary>
        public static string IDS_CLOUD_COLLECTIONS {
            get {
                return ResourceManager.GetString("IDS_CLOUD_COLLECTIONS", _resourceCulture);
            }
        }
        
        public static string IDS_COLLECTION_NAME {
            get {
                return ResourceManager.GetString("IDS_COLLECTION_NAME", _resourceCulture);
            }
        }
        
        public static string IDS_COLLECTION_NAME_ALREADY_IN_USE {
            get {
                return ResourceManager.GetString("IDS_COLLECTION_NAME_ALREADY_IN_USE", _resourceCulture);
            }
        }
        
        public static string IDS_COLLECTIONS {
            get {
                return ResourceManager.GetString("IDS_COLLECTIONS", _resourceCulture);
            }
        }
        
        public static string IDS_CONFIGURE {
            get {
                return ResourceManager.GetString("IDS_CONFIGURE", _resourceCulture);
            }
        }
        
        public static string IDS_CONFIRM_DELETE_DOCUMENT {
            get {
                return ResourceManager.GetString("IDS_CONFIRM_DELETE_DOCUMENT", _resourceCulture);
            }
        }
        
        public static string IDS_CONFIRM_DELETE_N_DOCUMENTS {
            get {
                // IDS_CONFIRM_DELETE_N_DOCUMENTS is read through the same path as
                // IDS_CONFIRM_DELETE_DOCUMENT. GetString receives only the key and the culture, so
                // choosing between the two is left entirely to the calling code.
                return ResourceManager.GetString("IDS_CONFIRM_DELETE_N_DOCUMENTS", _resourceCulture);
            }
        }
        
        public static string IDS_CONFIRM_DELETE_SEGMENT {
            get {
                return ResourceManager.GetString("IDS_CONFIRM_DELETE_SEGMENT", _resourceCulture);
            }
        }
        
        public static string IDS_CONFIRM_DELETE_EVENT {
            get {
                return ResourceManager.GetString("IDS_CONFIRM_DELETE_EVENT", _resourceCulture);
            }
        }
        
        public static string IDS_CONFIRM_LOGOUT_MSG {
            get {
                return ResourceManager.GetString("IDS_CONFIRM_LOGOUT_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_CONFIRM_LOGOUT_TITLE {
            get {
                return ResourceManager.GetString("IDS_CONFIRM_LOGOUT_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_CONNECTION_ERROR {
            get {
                // If Culture is set to a culture that has no satellite assembly, the lookup does
                // not fail. It moves up to the parent culture and then to the neutral resources,
                // so a value still comes back, just not in the requested culture.
                return ResourceManager.GetString("IDS_CONNECTION_ERROR", _resourceCulture);
            }
        }
        
        public static string IDS_CONTINUE {
            get {
                return ResourceManager.GetString("IDS_CONTINUE", _resourceCulture);
            }
        }
        
        public static string IDS_CREATE {
            get {
                return ResourceManager.GetString("IDS_CREATE", _resourceCulture);
            }
        }
        
        public static string IDS_CREATE_CHANNEL_BUTTON {
            get {
                return ResourceManager.GetString("IDS_CREATE_CHANNEL_BUTTON", _resourceCulture);
            }
        }
        
        public static string IDS_CREATE_CHANNEL_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_CREATE_CHANNEL_DESCRIPTION", _resourceCulture);
            }
        }
        
        public static string IDS_CREATE_CHANNEL_TITLE {
            get {
                return ResourceManager.GetString("IDS_CREATE_CHANNEL_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_CREATE_COLLECTION_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("IDS_CREATE_COLLECTION_NOT_ALLOWED", _resourceCulture);
            }
        }
        
        public static string IDS_RENMEVIK_BLOG {
            get {
                return ResourceManager.GetString("IDS_RENMEVIK_BLOG", _resourceCulture);
            }
        }
        
        public static string IDS_DATADEVICEPRX_NOTSUPPORTED {
            get {
                return ResourceManager.GetString("IDS_DATADEVICEPRX_NOTSUPPORTED", _resourceCulture);
            }
        }
        
        public static string IDS_DATADEVICEPRX_UNKNOWN {
            get {
                return ResourceManager.GetString("IDS_DATADEVICEPRX_UNKNOWN", _resourceCulture);
            }
        }
        
        public static string IDS_DEFAULT_EMAIL {
            get {
                // Because the value comes from resources, it can differ per culture, supplied by
                // that culture's satellite assembly without any change to this class.
                return ResourceManager.GetString("IDS_DEFAULT_EMAIL", _resourceCulture);
            }
        }
        
        public static string IDS_DELETE {
            get {
                return ResourceManager.GetString("IDS_DELETE", _resourceCulture);
            }
        }
        
        public static string IDS_DELETE_AUDIO_COMMENT {
            get {
                return ResourceManager.GetString("IDS_DELETE_AUDIO_COMMENT", _resourceCulture);
            }
        }
        
        public static string IDS_DELETE_CLOUD_COLLECTION_CONFIRMATION {
            get {
                return ResourceManager.GetString("IDS_DELETE_CLOUD_COLLECTION_CONFIRMATION", _resourceCulture);
            }
        }
        
        public static string IDS_DELETE_ITEM {
            get {
                return ResourceManager.GetString("IDS_DELETE_ITEM", _resourceCulture);
            }
        }
        
        public static string IDS_DELETE_N_ITEM {
            get {
                return ResourceManager.GetString("IDS_DELETE_N_ITEM", _resourceCulture);
            }
        }
        
        public static string IDS_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_DESCRIPTION", _resourceCulture);
            }
        }
        
        public static string IDS_DESELECT {
            get {
                return ResourceManager.GetString("IDS_DESELECT", _resourceCulture);
            }
        }
        
        public static string IDS_DESELECT_ALL {
            get {
                return ResourceManager.GetString("IDS_DESELECT_ALL", _resourceCulture);
            }
        }
        
        public static string IDS_DEVICE_DISCONNECTED {
            get {
                return ResourceManager.GetString("IDS_DEVICE_DISCONNECTED", _resourceCulture);
            }
        }
        
        public static string IDS_DEVICE_INCOMPATIBLE {
            get {
                return ResourceManager.GetString("IDS_DEVICE_INCOMPATIBLE", _resourceCulture);
            }
        }
        
        public static string IDS_DEVICECONNECTED {
            get {
                return ResourceManager.GetString("IDS_DEVICECONNECTED", _resourceCulture);
            }
        }
        
        public static string IDS_DISCLAIMER {
            get {
                return ResourceManager.GetString("IDS_DISCLAIMER", _resourceCulture);
            }
        }
        
        public static string IDS_DISPLAYDRAWING_OPTION {
            get {
                return ResourceManager.GetString("IDS_DISPLAYDRAWING_OPTION", _resourceCulture);
            }
        }
        
        public static string IDS_DOCEDITOR_SIZERES {
            get {
                return ResourceManager.GetString("IDS_DOCEDITOR_SIZERES", _resourceCulture);
            }
        }
        
        public static string IDS_DOCUMENT {
            get {
                return ResourceManager.GetString("IDS_DOCUMENT", _resourceCulture);
            }
        }
        
        public static string IDS_DONE {
            get {
                return ResourceManager.GetString("IDS_DONE", _resourceCulture);
            }
        }
        
        public static string IDS_DOWNLOAD {
            get {
                return ResourceManager.GetString("IDS_DOWNLOAD", _resourceCulture);
            }
        }
        
        public static string IDS_DATATEMPLATE_IMPORT_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_DATATEMPLATE_IMPORT_SUCCESS", _resourceCulture);
            }
        }
        
        public static string IDS_DOWNLOAD_SUCCESS {
            get {
                // The four IDS_DOWNLOAD_SUCCESS keys are independent lookups. A resource file that
                // holds only some of them serves those and falls back to the parent or neutral
                // culture for the rest, so one screen can mix languages when a translation is
                // incomplete.
                return ResourceManager.GetString("IDS_DOWNLOAD_SUCCESS", _resourceCulture);
            }
        }
        
        public static string IDS_DOWNLOAD_SUCCESSES {
            get {
                return ResourceManager.GetString("IDS_DOWNLOAD_SUCCESSES", _resourceCulture);
            }
        }
        
        public static string IDS_DOWNLOAD_SUCCESSESTO {
            get {
                return ResourceManager.GetString("IDS_DOWNLOAD_SUCCESSESTO", _resourceCulture);
            }
        }
        
        public static string IDS_DOWNLOAD_SUCCESSTO {
            get {
                return ResourceManager.GetString("IDS_DOWNLOAD_SUCCESSTO", _resourceCulture);
            }
        }
        
        public static string IDS_DOWNLOADING {
            get {
                return ResourceManager.GetString("IDS_DOWNLOADING", _resourceCulture);
            }
        }
        
        public static string IDS_DRAWING_TOOL_SELECT {
            get {
                return ResourceManager.GetString("IDS_DRAWING_TOOL_SELECT", _resourceCulture);
            }
        }
        
        public static string IDS_EDIT {
            get {
                return ResourceManager.GetString("IDS_EDIT", _resourceCulture);
            }
        }
        
        public static string IDS_EDIT_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_EDIT_DESCRIPTION", _resourceCulture);
            }
        }
        
        public static string IDS_EDIT_NAME {
            get {
                return ResourceManager.GetString("IDS_EDIT_NAME", _resourceCulture);
            }
        }
        
        public static string IDS_EMAIL {
            get {
                return ResourceManager.GetString("IDS_EMAIL", _resourceCulture);
            }
        }
        
        public static string IDS_EMPTY {
            get {
                return ResourceManager.GetString("IDS_EMPTY", _resourceCulture);
            }
        }
        
        public static string IDS_ENABLE_SOUNDS_OPTION {
            get {
                return ResourceManager.GetString("IDS_ENABLE_SOUNDS_OPTION", _resourceCulture);
            }
        }
        
        public static string IDS_END_DATE {
            get {
                return ResourceManager.GetString("IDS_END_DATE", _resourceCulture);
            }
        }
        
        public static string IDS_END_OF_LIFE {
            get {
                return ResourceManager.GetString("IDS_END_OF_LIFE", _resourceCulture);
            }
        }
        
        public static string IDS_END_PRESENTATION {
            get {
                return ResourceManager.GetString("IDS_END_PRESENTATION", _resourceCulture);
            }
        }

        public static string IDS_ERROR_DOWNLOADING_NO_RIGHTS {
            get {
                // Reading this property first triggers creation of the shared manager just as any
                // other getter would; no getter depends on another one having been read earlier.
                return ResourceManager.GetString("IDS_ERROR_DOWNLOADING_NO_RIGHTS", _resourceCulture);
            }
        }

        public static string IDS_ERROR_SHARELINK_NO_RIGHTS {
            get {
                return ResourceManager.GetString("IDS_ERROR_SHARELINK_NO_RIGHTS", _resourceCulture);
            }
        }

        public static string IDS_ERROR_DOWNLOADING_NO_RIGHTS_MULTIPULL {
            get {
                // The key literal matches the property name letter for letter. Code that builds
                // the key itself and calls ResourceManager directly must spell it the same way,
                // because key comparison is case-sensitive unless IgnoreCase is set on the
                // manager.
                return ResourceManager.GetString("IDS_ERROR_DOWNLOADING_NO_RIGHTS_MULTIPULL", _resourceCulture);
            }
        }

        public static string IDS_ERROR_DOWNLOADING_NO_RIGHTS_PULL {
            get {
                return ResourceManager.GetString("IDS_ERROR_DOWNLOADING_NO_RIGHTS_PULL", _resourceCulture);
            }
        }

        public static string IDS_EULA_TITLE {
            get {
                return ResourceManager.GetString("IDS_EULA_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_EXIT {
            get {
                return ResourceManager.GetString("IDS_EXIT", _resourceCulture);
            }
        }
        
        public static string IDS_EXPIRED {
            get {
                return ResourceManager.GetString("IDS_EXPIRED", _resourceCulture);
            }
        }
        
        public static string IDS_FAVORITES {
            get {
                return ResourceManager.GetString("IDS_FAVORITES", _resourceCulture);
            }
        }
        
        public static string IDS_LIVEREPLAY {
            get {
                return ResourceManager.GetString("IDS_LIVEREPLAY", _resourceCulture);
            }
        }
        
        public static string IDS_LIVESTREAMING {
            get {
                return ResourceManager.GetString("IDS_LIVESTREAMING", _resourceCulture);
            }
        }
        
        public static string IDS_FINISHED {
            get {
                return ResourceManager.GetString("IDS_FINISHED", _resourceCulture);
            }
        }
        
        public static string IDS_GIFT_APP {
            get {
                return ResourceManager.GetString("IDS_GIFT_APP", _resourceCulture);
            }
        }
        
        public static string IDS_HD_HIGHSPEED_RECORDING_PROFILE_DESCRIPTION {
            get {
                // Recording profile titles and descriptions are kept under separate keys, so a
                // caller that shows both makes two lookups, and each goes through culture fallback
                // on its own.
                return ResourceManager.GetString("IDS_HD_HIGHSPEED_RECORDING_PROFILE_DESCRIPTION", _resourceCulture);
            }
        }
        
        public static string IDS_HD_HIGHSPEED_RECORDING_PROFILE_TITLE {
            get {
                return ResourceManager.GetString("IDS_HD_HIGHSPEED_RECORDING_PROFILE_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_HD_IMAGE_RECORDING_PROFILE_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_HD_IMAGE_RECORDING_PROFILE_DESCRIPTION", _resourceCulture);
            }
        }
        
        public static string IDS_HD_IMAGE_RECORDING_PROFILE_TITLE {
            get {
                return ResourceManager.GetString("IDS_HD_IMAGE_RECORDING_PROFILE_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_HD_MOTION_RECORDING_PROFILE_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_HD_MOTION_RECORDING_PROFILE_DESCRIPTION", _resourceCulture);
            }
        }
        
        public static string IDS_HD_MOTION_RECORDING_PROFILE_TITLE {
            get {
                return ResourceManager.GetString("IDS_HD_MOTION_RECORDING_PROFILE_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_GENERIC_RECORDING_PROFILE_TITLE {
            get {
                // A culture-specific resource file only needs the keys it actually translates;
                // GetString fills every other key from the neutral resources.
                return ResourceManager.GetString("IDS_GENERIC_RECORDING_PROFILE_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_4K_RECORDING_PROFILE_TITLE {
            get {
                // Every getter in the class follows this same pattern. Adding a string therefore
                // means adding a resource entry under the new key and a property that passes that
                // key literally; nothing else in the class registers keys.
                return ResourceManager.GetString("IDS_4K_RECORDING_PROFILE_TITLE", _resourceCulture);
            }
        }
    }
}

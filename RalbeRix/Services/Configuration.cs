// The terminal's own settings (server, company, default employee, modes), kept in the shared preferences.
using Android.Content;
using Android.Preferences;

namespace RalbeRix.Services
{
    /// <summary>
    /// Each property reads the shared preferences again on every access rather than caching the
    /// value. A key that was never written reads as an empty string or false.
    /// </summary>
    public class Configuration
    {
        private readonly ISharedPreferences preferences;

        public Configuration(Context context)
        {
            preferences = PreferenceManager.GetDefaultSharedPreferences(context);
        }

        public string DefaultEmployee { get { return preferences.GetString("DefaultEmployee", ""); } }
        public string ContextPassword { get { return preferences.GetString("ContextPassword", ""); } }
        public string ServerURL { get { return preferences.GetString("ServerURL", ""); } }
        public string SelectedDatabase { get { return preferences.GetString("SelectedDatabase", ""); } }
        public bool ForceOffline { get { return preferences.GetBoolean("ForceOffline", false); } }
        public bool IsCustomizationAssistEnabled { get { return preferences.GetBoolean("IsCustomizationAssistEnabled", false); } }
        public bool IsSimpleWorkTimeMode { get { return preferences.GetBoolean("IsSimpleWorkTimeMode", false); } }

        /// <summary>
        /// All seven settings go through one editor and are committed together, so a partial update
        /// is not possible. A null string is stored as empty, so it reads back the same as a key
        /// that was never set.
        /// </summary>
        public void Change(string defaultEmployee, string contextPassword, string serverURL, string selectedDatabase,
            bool forceOffline, bool isCustomizationAssistEnabled, bool isSimpleWorkTimeMode)
        {
            ISharedPreferencesEditor editor = preferences.Edit();
            editor.PutString("DefaultEmployee", defaultEmployee ?? "");
            editor.PutString("ContextPassword", contextPassword ?? "");
            editor.PutString("ServerURL", serverURL ?? "");
            editor.PutString("SelectedDatabase", selectedDatabase ?? "");
            editor.PutBoolean("ForceOffline", forceOffline);
            editor.PutBoolean("IsCustomizationAssistEnabled", isCustomizationAssistEnabled);
            editor.PutBoolean("IsSimpleWorkTimeMode", isSimpleWorkTimeMode);
            // Commit writes synchronously, and its success result is ignored.
            editor.Commit();
        }
    }
}

/*
 * Keeps per-user login, theme and server-discovery preferences in one process-wide instance,
 * stored as encrypted JSON in the local application data folder. The first read of Current loads
 * the file once under a lock. Callers then change properties and call SaveCurrent to write the
 * cached instance back. Every load or save failure is logged and swallowed, so a missing,
 * unreadable or undecryptable file gives an instance with the field defaults rather than an
 * exception.
 */
using System.IO;
using System.Text.Json;
using Belvivex.Core.Utilities;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Utilities.Ops
{
    public class LocalSettings
    {
        // Cache för i koden
        private static volatile LocalSettings _current;
        private static readonly object _lock = new object();

        // ── CREDENTIALS ──
        private bool _RememberUserName = false;
        public bool RememberUserName { get => _RememberUserName; set => _RememberUserName = value; }
        
        private bool _RememberPassword = false;
        public bool RememberPassword { get => _RememberPassword; set => _RememberPassword = value; }

        private string _SavedUserName = "";
        public string SavedUserName { get => _SavedUserName; set => _SavedUserName = value; }
        private string _SavedPassword = "";
        public string SavedPassword { get => _SavedPassword; set => _SavedPassword = value; }
        private string _SavedPhoneNumber = "";
        public string SavedPhoneNumber { get => _SavedPhoneNumber; set => _SavedPhoneNumber = value; }
        
        // ── THEME & FONTS CACHE ──
        private string _CachedTheme = "Default";
        public string CachedTheme { get => _CachedTheme; set => _CachedTheme = value; }
        private string _CachedFont = "Arial";
        public string CachedFont { get => _CachedFont; set => _CachedFont = value; }

        // ── SERVER DISCOVERY CACHE ──
        private string _CachedServerUrl = "";
        public string CachedServerUrl { get => _CachedServerUrl; set => _CachedServerUrl = value; }
        
        private System.DateTime _CachedServerUrlTime = System.DateTime.MinValue;
        public System.DateTime CachedServerUrlTime { get => _CachedServerUrlTime; set => _CachedServerUrlTime = value; }

        /// <summary>
        /// Double-checked locking: the second null check inside the lock stops two threads that
        /// both saw null from each calling Load and replacing each other's instance.
        /// </summary>
        public static LocalSettings Current
        {
            get
            {
                if (_current == null)
                {
                    lock (_lock)
                    {
                        if (_current == null) _current = Load();
                    }
                }
                return _current;
            }
        }

        /// <summary>
        /// Does nothing if Current was never read. Holding _lock keeps a save from overlapping with
        /// the first load.
        /// </summary>
        public static void SaveCurrent()
        {
            try
            {
                lock (_lock)
                {
                    _current?.Save();
                }
            }
            catch (System.Exception ex)
            {
                AppLogger.LogError(ex, "LocalSettings.SaveCurrent");
            }
        }

        /// <summary>
        /// Returns a new instance on each call without touching the cache, so an instance obtained
        /// here is not what SaveCurrent writes.
        /// </summary>
        public static LocalSettings Load()
        {
            try
            {
                string path = GetSettingsPath();
                if (!File.Exists(path)) return new LocalSettings();

                string content = File.ReadAllText(path);
                string json = EncryptionHelper.Decrypt(content);

                // Any content that does not decrypt to text starting with "{" is treated as having
                // no settings, instead of being passed to the deserializer.
                if (string.IsNullOrEmpty(json) || !json.TrimStart().StartsWith("{")) return new LocalSettings();

                // Only public properties are filled. Any missing from the JSON keep their field
                // initialisers, for example CachedFont "Arial" and CachedTheme "Default".
                return JsonSerializer.Deserialize<LocalSettings>(json) ?? new LocalSettings();
            }
            catch (System.Exception ex)
            {
                AppLogger.LogError(ex, "LocalSettings.Load");
                return new LocalSettings();
            }
        }

        public void Save()
        {
            try
            {
                string path = GetSettingsPath();
                string directory = Path.GetDirectoryName(path);

                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // Serializes every public property of this instance, SavedPassword included,
                // before encryption.
                string json = JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = false });
                string encryptedContent = EncryptionHelper.Encrypt(json);

                // The content goes to a sibling .tmp file that is then moved over the target with
                // overwrite, so a write that fails partway leaves the previous settings file in
                // place.
                string tempPath = path + ".tmp";
                File.WriteAllText(tempPath, encryptedContent);
                File.Move(tempPath, path, true);
            }
            catch (System.Exception ex)
            {
                AppLogger.LogError(ex, "LocalSettings.Save");
            }
        }

        /// <summary>
        /// Resolves to Belvivex/config/.appsettings.key under the current user's local application
        /// data folder.
        /// </summary>
        private static string GetSettingsPath()
        {
            return Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                "Belvivex",
                "config",
                ".appsettings.key"
            );
        }
    }
}

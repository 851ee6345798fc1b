/*
 * Keeps the signed-in user's state in one process-wide static holder, Session.Current. The holder
 * also stores license data, the permission services, the active theme and the active font. Login
 * replaces Current through SetUser, and logout rebuilds it through ClearUser, which carries only
 * the phone number over. Theme and font changes notify listeners through static events. A set of
 * size and weight variants of the current font is built lazily and discarded whenever the base
 * font really changes.
 */
using Belvivex.App.Services.ops;
using Belvivex.App.Services.sec;
using Belvivex.App.Utilities.Theming;
using Belvivex.Core.Data;
using System.Drawing;

namespace Belvivex.App.Dtos
{
    internal partial class UserSession
    {
        /// <summary>
        /// IsUserLoggedIn treats any value above zero as signed in, and a fresh session leaves this
        /// at 0.
        /// </summary>
        public long UserId { get; set; }
        public string UserName { get; set; } = string.Empty;
        public bool IsAdmin { get; set; }
        /// <summary>
        /// Company, branch and fiscal year all default to 1, so even a fresh session has
        /// FiscalYearId 1. FiscalYear then yields a year with Id 1 and an empty name rather than
        /// null.
        /// </summary>
        public long CompanyId { get; set; } = 1;
        public long BranchId { get; set; } = 1;
        public long FiscalYearId { get; set; } = 1;
        public string FiscalYearName { get; set; } = string.Empty;
        public DateTime FiscalYearStartDate { get; set; }
        public DateTime FiscalYearEndDate { get; set; }
        /// <summary>
        /// A null or empty hardware id alone makes IsLicenseValid return false.
        /// </summary>
        public string? HardwareId { get; set; }
        /// <summary>
        /// This is the one field ClearUser copies into the new session.
        /// </summary>
        public string PhoneNumber { get; set; }
        /// <summary>
        /// SetLicense stores this in UTC. IsLicenseValid converts it anyway, so a Local value set
        /// elsewhere still compares correctly.
        /// </summary>
        public DateTime? LicenseValidUntil { get; set; }
        public string? LicenseUserName { get; set; }
        public string? LicenseCompanyName { get; set; }
        public int? MaxMobileUsers { get; set; }

        /// <summary>The signed-in fiscal year (id, name and bounds of the session), or null before login.</summary>
        public Belvivex.Core.Data.Models.FiscalYears? FiscalYear => FiscalYearId > 0
            ? new Belvivex.Core.Data.Models.FiscalYears { Id = FiscalYearId, Name = FiscalYearName, StartDate = FiscalYearStartDate, EndDate = FiscalYearEndDate }
            : null;
        /// <summary>The year new documents default to: the signed-in fiscal year.</summary>
        public Belvivex.Core.Data.Models.FiscalYears? DefaultFiscalYear => FiscalYear;
        /// <summary>Issuer and receiver of the user's documents: the person linked to the user.</summary>
        public SessionPerson? IssuerAndReceiver => Person;
        public bool IsDemoMode { get; set; }
        /// <summary>A branch that replaces the branch of loaded documents, when set.</summary>
        public Belvivex.Core.Data.Models.Branches? DefaultBranch { get; set; }
        public List<Belvivex.Core.Data.Models.Branches>? BranchList { get; set; }

        /// <summary>
        /// Returns true only with a hardware id present, an expiry present and the expiry strictly
        /// later than now. Both sides are compared in UTC. For example, SetLicense with
        /// daysRemaining 30 stays valid for 30 days. With 0 or fewer days the end is no later than
        /// any later check, so the result is false.
        /// </summary>
        public bool IsLicenseValid()
        {
            if (string.IsNullOrEmpty(HardwareId))
                return false;

            if (!LicenseValidUntil.HasValue)
                return false;

            // Convert both to UTC for comparison
            var currentUtc = DateTime.UtcNow;
            var licenseEndDateUtc = LicenseValidUntil.Value.ToUniversalTime();

            return licenseEndDateUtc > currentUtc;
        }

        /// <summary>
        /// Clears only the license fields. PhoneNumber, IsLicenseNearingExpiry and
        /// LicenseExpiryLevel keep their values.
        /// </summary>
        public void ClearLicense()
        {
            HardwareId = null;
            LicenseValidUntil = null;
            LicenseUserName = null;
            LicenseCompanyName = null;
            MaxMobileUsers = null;
        }

        public bool IsLicenseNearingExpiry { get; set; }
        internal LicenseExpiryLevel LicenseExpiryLevel { get; set; }
    }

    internal static partial class Session
    {
        /// <summary>
        /// Both start null and are filled only by the matching Set methods.
        /// </summary>
        private static IPermissionService _permissionService;
        private static IUserFloatAccountPermissionService _floatAccountPermission;

        /// <summary>
        /// Never null: it starts as a new session, SetUser rejects null, and ClearUser replaces it
        /// with a new instance.
        /// </summary>
        public static UserSession Current { get; private set; } = new UserSession();

        public static void SetUser(UserSession user)
        {
            Current = user ?? throw new ArgumentNullException(nameof(user));
        }

        /// <summary>
        /// Everything except the phone number returns to defaults, including user, company, branch,
        /// fiscal year and license fields.
        /// </summary>
        public static void ClearUser()
        {
            var phoneNumber = Current.PhoneNumber;
            Current = new UserSession();
            Current.PhoneNumber = phoneNumber;
        }

        public static bool IsUserLoggedIn() => Current.UserId > 0;

        public static UserSession GetCurrent() => Current;

        public static bool IsShuttingDown { get; set; } = false;

        /// <summary>
        /// Writes into the current session object. Calling SetUser afterwards replaces that object,
        /// so the license fields must be set again on the new session. The expiry is now plus
        /// daysRemaining in UTC, and maxMobileUsers falls back to 2.
        /// </summary>
        public static void SetLicense(string hardwareId, string phoneNumber, int daysRemaining,
                                    string userName = null, string companyName = null, int maxMobileUsers = 2)
        {
            Current.HardwareId = hardwareId;
            Current.PhoneNumber = phoneNumber;
            Current.LicenseValidUntil = DateTime.UtcNow.AddDays(daysRemaining); // Store as UTC
            Current.LicenseUserName = userName;
            Current.LicenseCompanyName = companyName;
            Current.MaxMobileUsers = maxMobileUsers;
        }

        public static bool IsLicenseValid() => Current.IsLicenseValid();

        public static void ClearLicense() => Current.ClearLicense();

        /// <summary>
        /// The private setter is not used here; SetPermissionService assigns the field instead.
        /// </summary>
        public static IPermissionService PermissionService
        {
            get => _permissionService;
            private set => _permissionService = value;
        }

        public static IUserFloatAccountPermissionService FloatAccountPermission
        {
            get { return _floatAccountPermission; }
            private set { _floatAccountPermission = value; }
        }

        /// <summary>
        /// Unlike the services, this context is publicly settable and is not reset by ClearUser.
        /// </summary>
        public static DBContext PermissionContext { get; set; }

        public static void SetPermissionService(IPermissionService permissionService) => _permissionService = permissionService;
        public static void SetFloatAccountPermission(IUserFloatAccountPermissionService permissionService) => _floatAccountPermission = permissionService;

        // Events
        public static event EventHandler<ThemeSettings> ThemeChanged;
        public static event EventHandler<Font> FontChanged; // Font change event

        // Theme
        private static ThemeSettings _currentTheme = Themes.SoftElegance;
        /// <summary>
        /// Setting null or the same instance is ignored. Only a different object replaces the theme
        /// and raises ThemeChanged, with a null sender because the class is static.
        /// </summary>
        public static ThemeSettings CurrentTheme
        {
            get => _currentTheme;
            set
            {
                if (value!=null && !ReferenceEquals(_currentTheme, value))
                {
                    _currentTheme = value;
                    ThemeChanged?.Invoke(null, _currentTheme);
                }
            }
        }

        // Font System
        private static Font _currentFont = new Font("Tahoma", 9.2f);
        /// <summary>
        /// Assigning here goes through ApplyFont without a key, so CurrentFontKey stays as it was.
        /// </summary>
        public static Font CurrentFont
        {
            get => _currentFont;
            set
            {
                ApplyFont(value);
            }
        }

        /// <summary>
        /// Kept apart from the font itself, so the key can change even when the font does not.
        /// </summary>
        private static string _currentFontKey = ThemeManager.DefaultFont.Key; // Track the current key

        public static string CurrentFontKey
        {
            get => _currentFontKey;
            // Assigning null resets the key to the default font's key rather than storing null.
            set => _currentFontKey = value ?? ThemeManager.DefaultFont.Key;
        }

        // Lazy initialization for derived fonts
        private static Font _fontSmall;
        private static Font _fontSmallBold;
        private static Font _fontNormal;
        private static Font _fontNormalBold;
        private static Font _fontBig;
        private static Font _fontBigBold;
        private static Font _fontHugeBold;

        /// <summary>
        /// From the default 9.2-point base: small 8.28, normal 9.2, big 10.12, huge bold 13.2,
        /// which adds 4 points rather than scaling.
        /// </summary>
        public static Font FontSmall => _fontSmall ?? (_fontSmall = new Font(CurrentFont.FontFamily, CurrentFont.Size * 0.90f, FontStyle.Regular));
        public static Font FontSmallBold => _fontSmallBold ?? (_fontSmallBold = new Font(CurrentFont.FontFamily, CurrentFont.Size * 0.90f, FontStyle.Bold));
        public static Font FontNormal => _fontNormal ?? (_fontNormal = new Font(CurrentFont.FontFamily, CurrentFont.Size, FontStyle.Regular));
        public static Font FontNormalBold => _fontNormalBold ?? (_fontNormalBold = new Font(CurrentFont.FontFamily, CurrentFont.Size, FontStyle.Bold));
        public static Font FontBig => _fontBig ?? (_fontBig = new Font(CurrentFont.FontFamily, CurrentFont.Size * 1.1f, FontStyle.Regular));
        public static Font FontBigBold => _fontBigBold ?? (_fontBigBold = new Font(CurrentFont.FontFamily, CurrentFont.Size * 1.1f, FontStyle.Bold));
        public static Font FontHugeBold => _fontHugeBold ?? (_fontHugeBold = new Font(CurrentFont.FontFamily, CurrentFont.Size + 4, FontStyle.Bold));

        /// <summary>
        /// Ignores null. A new key is stored even when the font matches. The font counts as
        /// different when its name or style differs, or its size differs by 0.01 or more, so 9.2
        /// against 9.205 counts as the same. Only a different font replaces the current one, drops
        /// the cached variants and raises FontChanged. The replaced font is not disposed.
        /// </summary>
        public static void ApplyFont(Font font, string fontKey = null)
        {
            if (font == null) return;

            // Check if the font is actually different
            bool isDifferent = _currentFont == null ||
                               _currentFont.Name != font.Name ||
                               Math.Abs(_currentFont.Size - font.Size) >= 0.01f ||
                               _currentFont.Style != font.Style;

            if (fontKey != null)
                _currentFontKey = fontKey;

            if (!isDifferent)
                return;

            _currentFont = font;
            InvalidateDerivedFonts();
            FontChanged?.Invoke(null, font);
        }

        /// <summary>
        /// Variants handed out earlier are disposed here, so holders should read the properties
        /// again after FontChanged. The next read of each one rebuilds it from the new font.
        /// </summary>
        private static void InvalidateDerivedFonts()
        {
            _fontSmall?.Dispose(); _fontSmall = null;
            _fontSmallBold?.Dispose(); _fontSmallBold = null;
            _fontNormal?.Dispose(); _fontNormal = null;
            _fontNormalBold?.Dispose(); _fontNormalBold = null;
            _fontBig?.Dispose(); _fontBig = null;
            _fontBigBold?.Dispose(); _fontBigBold = null;
            _fontHugeBold?.Dispose(); _fontHugeBold = null;
            // Note: Don't dispose the main CurrentFont here as it might be used elsewhere
        }
    }
}

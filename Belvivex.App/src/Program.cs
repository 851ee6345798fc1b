/*
 * Boots the Windows Forms application: Main sets rendering and exception modes, installs global
 * exception handlers and an exit cleanup, then runs a splash form as the message loop's main form.
 * When the splash is first shown, StartAppAsync finishes startup once. It applies the cached theme
 * and font, looks up the remote base address, and builds the dependency-injection container from
 * that address. It then publishes the container through ServiceProvider, registers grid columns,
 * opens the login form and hides the splash. Any startup failure is logged, shown in a message box
 * and ends the application, and Cleanup disposes the container once when the application exits.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Reports.Prs;
using Belvivex.App.Forms.sp;
using Belvivex.App.Forms.sp.SaleInvoiceSettlements;
using Belvivex.App.Forms.sp.InvoicePaymentMaturity;
using Belvivex.App.Forms.chk.CheckRec;
using Belvivex.App.Forms.chk.CheckPay;
using Belvivex.App.Forms.Ops.Calendar;
using Belvivex.App.Forms.Ops.BelvivexCo;
using Belvivex.App.Gateways;
using Belvivex.App.Modules.AppSettings.Forms;
using Belvivex.App.Modules.AppSettings.Services;
using Belvivex.App.Modules.ImportModule.Helpers;
using Belvivex.App.Modules.PrintModule.Services;
using Belvivex.App.Modules.TaxModule.Factories.DtoBuilders;
using Belvivex.App.Forms.acc;
using Belvivex.App.Modules.TaxModule.Forms;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Services.acc;
using Belvivex.App.Services.chk;
using Belvivex.App.Services.ops;
using Belvivex.App.Services.ops.Calendar;
using Belvivex.App.Services.prd;
using Belvivex.App.Services.prs;
using Belvivex.App.Services.sec;
using Belvivex.App.Services.sp;
using Belvivex.App.Services.stk;
using Belvivex.App.Utilities.Data;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Ops;
using Belvivex.App.Utilities.Theming;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.Core.Data;
namespace Belvivex.App
{
    /// <summary>
    /// Holds process-wide static startup state; all members are static, so the container and the
    /// two guard flags are shared by the whole process.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Null until EnsureRemoteDatabaseOpsAsync finishes, and set back to null by Cleanup, so
        /// code that reads ServiceProvider before the login form is shown or after exit gets null.
        /// </summary>
        private static IServiceProvider _serviceProvider;
        /// <summary>
        /// Set on the UI thread before StartAppAsync's first await, so a second call returns at
        /// once instead of building a second container.
        /// </summary>
        private static bool _startupStarted;
        /// <summary>
        /// Makes Cleanup run its body at most once, however many times ApplicationExit is raised.
        /// </summary>
        private static bool _cleanupExecuted;

        /// <summary>
        /// Only EnsureRemoteDatabaseOpsAsync and Cleanup assign it; the rest of the program can
        /// only read it.
        /// </summary>
        public static IServiceProvider ServiceProvider
        {
            get => _serviceProvider;
            private set => _serviceProvider = value;
        }

        /// <summary>Font family name of the session's current font (forms build their fonts with it).</summary>
        public static string CurrentFontName => Session.CurrentFont.FontFamily.Name;

        /// <summary>
        /// Windows Forms and the COM-based dialogs and clipboard it uses need the main thread to be
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // OS-level initialization
            Application.EnableVisualStyles();
            // False selects GDI (TextRenderer) text drawing; the call must come before any window
            // is created or it throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            // CatchException sends exceptions thrown on the UI thread to
            // Application.ThreadException instead of ending the process; like the line above, it
            // must precede window creation.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            // Register global exception handlers
            RegisterGlobalExceptionHandlers();

            // Clean up resources on exit
            Application.ApplicationExit += (_, _) => Cleanup();

            // Show splash screen; startup continues asynchronously once it is shown
            var frmSplash = new FrmSplash();
            // Subscribed before Application.Run so the handler is attached when the splash first
            // appears.
            frmSplash.Shown += OnSplashShown;
            // Blocks until the splash closes; because the splash is the main form, closing it ends
            // the message loop, which is why the login form's FormClosed handler closes the hidden
            // splash.
            Application.Run(frmSplash);
        }

        /// <summary>
        /// Shown is raised on the UI thread, so StartAppAsync captures the UI synchronization
        /// context and its continuations after each await return to that thread.
        /// </summary>
        private static void OnSplashShown(object? sender, EventArgs e)
        {
            // The returned task is discarded; StartAppAsync catches exceptions from its whole body
            // itself.
            if (sender is FrmSplash splash)
                _ = StartAppAsync(splash);
        }

        // ── COMBINED STARTUP ─────────────────────────────────────────────

        static async Task StartAppAsync(FrmSplash frmSplash)
        {
            // Returns if startup already began or the user closed the splash before this handler
            // ran.
            if (_startupStarted || frmSplash.IsDisposed) return;
            _startupStarted = true;

            try
            {
                // Wait one UI tick so the splash window is fully visible before heavy work begins
                await Task.Delay(80);

                // Runs first so errors caught by RunSafe are logged from this point on.
                InitializeApplication();
                // Logged after InitializeApplication, before settings, the remote address and the
                // container are ready.
                AppLogger.LogInfo("Application started successfully");

                // Configuration reading (LocalSettings, theme, font)
                // runs in background so the splash form stays responsive.
                frmSplash.ShowStatus("در حال خواندن تنظیمات...");
                // Runs on a thread-pool thread; LoadPersonalisation handles its own errors except
                // a failure of its last hard-coded font fallback, which would reach the catch
                // below.
                await Task.Run(LoadPersonalisation);

                // Throws when no remote address is found; the catch below then shows the error and
                // exits, so the login form never opens without a container.
                await EnsureRemoteDatabaseOpsAsync();

                // The splash may have been closed during the awaits above; returning here leaves
                // no visible form, and the message loop ends with the splash.
                if (frmSplash.IsDisposed) return;
                // Status text is set on the UI thread, because this continuation resumed on the
                // captured context.
                frmSplash.ShowStatus("در حال آماده سازی ارتباط با پایگاه داده...");

                // Initialize grid column configurations
                await Task.Run(GridConfigManager.RegisterAll);

                // Container and grid configuration are ready at this point.
                frmSplash.ShowStatus("در حال نمایش درگاه کاربری...");

                // Built with new rather than resolved from the container, even though FrmLogin is
                // also registered there.
                var frmLogin = new FrmLogin();
                // Checked again because the splash can close while the login form is constructed.
                if (frmSplash.IsDisposed) return;
                // Attached before Show: closing the login form closes the splash, which ends
                // Application.Run and raises ApplicationExit, which runs Cleanup.
                frmLogin.FormClosed += (_, _) => { if (!frmSplash.IsDisposed) frmSplash.Close(); };
                frmLogin.Show();
                // Hidden rather than closed, since closing the main form would end the message
                // loop and the application with it.
                frmSplash.Hide();
            }
            catch (Exception ex)
            {
                // Any step above that throws ends startup here.
                AppLogger.LogError(ex, "Error starting application");
                // ShowStartupError always ends by calling Application.Exit.
                ShowStartupError(frmSplash, ex);
            }
        }

        // ── STARTUP HELPERS ───────────────────────────────────────────────────

        private static void LoadPersonalisation()
        {
            // Tries cached names first, then library defaults, then a fixed Segoe UI 9.2 font.
            try
            {
                // Settings are read from LocalSettings.Current rather than from the container,
                // which does not exist yet when this runs.
                var localSettings = LocalSettings.Current;

                // An unknown or empty cached theme name yields null from GetThemeByName, so
                // Default is used instead.
                Session.CurrentTheme = ThemeManager.GetThemeByName(localSettings.CachedTheme)
                                       ?? ThemeManager.Default;

                // Same fallback as the theme: an unrecognised cached font name falls back to
                // DefaultFont.
                var fontInfo = ThemeManager.GetFontByName(localSettings.CachedFont)
                               ?? ThemeManager.DefaultFont;
                // The font key is stored with the font so the session can identify which font
                // entry is active.
                Session.ApplyFont(fontInfo.ToFont(), fontInfo.Key);
            }
            catch (Exception ex)
            {
                // Reached if reading settings or applying the cached theme or font throws.
                AppLogger.LogError(ex, "LoadPersonalisation: Failed to apply personalisation");
                // Use defaults on error
                try
                {
                    // The theme is reset as well as the font, because the exception may have come
                    // from either step.
                    Session.CurrentTheme = ThemeManager.Default;
                    Session.ApplyFont(ThemeManager.DefaultFont.ToFont(), ThemeManager.DefaultFont.Key);
                }
                catch (Exception innerEx)
                {
                    // Only the font gets a final fallback; the theme keeps whatever value it had
                    // when this exception was thrown.
                    AppLogger.LogError(innerEx, "LoadPersonalisation: Failed to apply defaults");
                    // Not wrapped in a try; if this throws, the exception leaves
                    // LoadPersonalisation and faults the Task.Run awaited in StartAppAsync.
                    Session.ApplyFont(new System.Drawing.Font("Segoe UI", 9.2f), "Default");
                }
            }
        }

        /// <summary>
        /// Wires the shared event-handler error hook to the application log; it must run before
        /// forms that use RunSafe are created.
        /// </summary>
        static void InitializeApplication()
        {
            // Errors caught by EventHandlerExtensions.RunSafe go to the application log.
            EventHandlerExtensions.LogError = ex => AppLogger.LogError(ex);
        }

        /// <summary>
        /// Installs three process-wide handlers; called from Main before the splash is created so
        /// early failures are covered.
        /// </summary>
        static void RegisterGlobalExceptionHandlers()
        {
            // Raised for UI-thread exceptions because of the CatchException mode set in Main; the
            // application keeps running after the user dismisses the message box.
            Application.ThreadException += (_, e) =>
            {
                AppLogger.LogError(e.Exception, "Thread exception");
                MessageBox.Show($"{ErrorMessages.UnexpectedError}\n{e.Exception.Message}",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            };

            // Raised for exceptions on other threads; the handler can log and inform the user, but
            // it cannot stop the runtime from ending the process.
            AppDomain.CurrentDomain.UnhandledException += (_, e) =>
            {
                // ExceptionObject is typed as object; a thrown value that is not an Exception is
                // neither logged nor shown.
                if (e.ExceptionObject is Exception ex)
                {
                    AppLogger.LogError(ex, "Unhandled domain exception");
                    MessageBox.Show($"{ErrorMessages.CriticalError}\n{ex.Message}",
                        "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            // Raised when a faulted task whose exception was never observed is finalized.
            TaskScheduler.UnobservedTaskException += (_, e) =>
            {
                AppLogger.LogError(e.Exception, "Unobserved task exception");
                // Marks the exception as handled, so the runtime does not escalate it under the
                // unobserved-task-exception policy.
                e.SetObserved();
            };
        }

        // The remote address lookup and the service registration run on ThreadPool threads.
        static async Task EnsureRemoteDatabaseOpsAsync()
        {
            // Created outside the container, then registered as a singleton instance in
            // RegisterServices, so the lookup and every later consumer share this one object.
            IRemoteBaseAddressService remoteBaseAddressService = new RemoteBaseAddressService();
            // The lookup runs on a pool thread with ConfigureAwait(false), so it does not need the
            // UI thread; the default token means it cannot be cancelled.
            var remoteBaseAddress = await Task.Run(async () =>
                await remoteBaseAddressService.GetRemoteBaseAddressAsync(default(CancellationToken)).ConfigureAwait(false));
            // Null, empty or whitespace-only results stop startup with an
            // InvalidOperationException.
            if (string.IsNullOrWhiteSpace(remoteBaseAddress))
                throw new InvalidOperationException(ErrorMessages.RemoteAddressNotFound);

            // The container is built on a pool thread; RegisterServices only records registrations
            // and builds the provider.
            var serviceProvider = await Task.Run(() => RegisterServices(remoteBaseAddress, remoteBaseAddressService));
            try
            {
                // Publishes the container; code that resolves services before this line sees null.
                ServiceProvider = serviceProvider;
            }
            catch (Exception)
            {
                // If publishing throws, the newly built container is disposed before the exception
                // is rethrown, so an unpublished provider does not stay alive.
                await serviceProvider.DisposeAsync();
                throw;
            }
        }

        // Dependency Injection Service Registration
        static Microsoft.Extensions.DependencyInjection.ServiceProvider RegisterServices(string baseAddress, IRemoteBaseAddressService remoteBaseAddressService)
        {
            // Configuration, services and forms all go into this one collection, which builds a
            // single root container.
            var services = new ServiceCollection();

            // Register remote address provider as singleton for DI
            services.AddSingleton(remoteBaseAddressService);

            // Bound to the remote base address found at startup, so the licence server address
            // follows that address.
            services.Configure<LicenseServiceSettings>(options =>
            {
                options.ServerUrl = baseAddress;
                options.EnableRequestSigning = true;
                options.TimeoutSeconds = 30;
                options.ValidateServerCertificate = true;
            });

            // Register DbContext factory
            services.AddTransient<IDbContextFactory<DBContext>, LazyDbContextFactory>();

            // Keep DBContext as transient (created through the factory)
            services.AddTransient(p => p.GetRequiredService<IDbContextFactory<DBContext>>().CreateDbContext());

            // Register Services
            RegisterAppServices(services, baseAddress);

            // Register Forms
            RegisterForms(services);

            // Build and return the service provider
            return services.BuildServiceProvider();
        }

        /// <summary>
        /// Registers application services including repositories, business logic, and API clients.
        /// </summary>
        static void RegisterAppServices(IServiceCollection services, string baseAddress)
        {
            // ============================================
            // CORE SERVICES
            // ============================================
            services.AddMemoryCache();
            services.AddTransient<IDatabaseOpsService, DatabaseOpsService>();
            services.AddTransient<ISettingsService, SettingsService>();
            // Singleton: one instance for the whole container lifetime, unlike the transient
            // services around it.
            services.AddSingleton<IUserSettingsService, UserSettingsService>();
            // The signed-in user's permissions (the login creates the session's own with the same arguments).
            services.AddTransient<IPermissionService>(sp => new PermissionService(sp.GetRequiredService<DBContext>(), (int)Session.Current.UserId, Session.Current.IsAdmin));
            services.AddTransient<IUserFloatAccountPermissionService, UserFloatAccountPermissionService>();
            services.AddTransient<ICustomFieldsService, CustomFieldsService>();
            services.AddTransient<ICacheService, CacheService>();
            // Scoped: one instance per service scope, and a single shared instance when resolved
            // from the root container.
            services.AddScoped<IDatabaseGateway, DatabaseGateway>();

            // ============================================
            // MAHSYSCO SERVICE CLIENT (Remote Services API)
            // ============================================
            services.AddHttpClient<IBelviVexCoService, BelviVexCoService>(client =>
            {
                client.BaseAddress = new Uri(baseAddress + "/api/");
                client.Timeout = TimeSpan.FromSeconds(30);
                client.DefaultRequestHeaders.Add("User-Agent", UserAgentStrings.RemoteServicesClient);
                client.DefaultRequestHeaders.Add("Accept", ContentTypes.Json);
            });

            // Problem reports go through the remote services client.
            services.AddTransient<IProblemReportService>(sp => sp.GetRequiredService<IBelviVexCoService>());

            // Uses the same /api/ base and 30-second timeout as the client above, with its own
            // User-Agent.
            services.AddHttpClient<global::A.F, global::A.I>(client =>
            {
                client.BaseAddress = new Uri(baseAddress + "/api/");
                client.Timeout = TimeSpan.FromSeconds(30);
                client.DefaultRequestHeaders.Add("User-Agent", UserAgentStrings.RemoteLicenseClient);
                client.DefaultRequestHeaders.Add("Accept", ContentTypes.Json);
            });

            // BTN client
            services.AddHttpClient<IBtnClient, BtnClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress + "/api/");
                // Allows a single request to run up to 30 minutes, far longer than the other
                // clients.
                client.Timeout = TimeSpan.FromMinutes(30);
                client.DefaultRequestHeaders.Add("User-Agent", UserAgentStrings.RemoteBtnClient);
                client.DefaultRequestHeaders.Add("Accept", ContentTypes.Json);
            });

            // Calendar occasion service client for remote occasion data
            services.AddHttpClient<ICalendarOccasionService, CalendarOccasionService>(client =>
            {
                client.BaseAddress = new Uri(baseAddress + "/api/");
                // Uses a shorter 15-second limit than the other API clients.
                client.Timeout = TimeSpan.FromSeconds(15);
                client.DefaultRequestHeaders.Add("User-Agent", UserAgentStrings.CalendarOccasionClient);
                client.DefaultRequestHeaders.Add("Accept", ContentTypes.Json);
            });

            // Registered by its concrete type, so consumers ask for CalendarOccasionSyncService
            // directly.
            services.AddTransient<CalendarOccasionSyncService>();

            // Licence check at login (LicenseValidator) and its parts: device id and licence server address.
            services.AddTransient<Belvivex.Domain.Security.Services.Interfaces.IDeviceFingerprintService, Belvivex.Domain.Security.Services.Implementations.DeviceFingerprintService>();
            // One shared LicenseServerUrlProvider for the lifetime of the container.
            services.AddSingleton<f, LicenseServerUrlProvider>();
            services.AddTransient<LicenseValidator>();

            // Software update client (absolute URLs from LicenseServiceSettings.ServerUrl) and its parts.
            services.AddTransient<MachineTokenService>();
            services.AddTransient<UserContextService>();
            services.AddHttpClient<ISoftwareUpdateService, SoftwareUpdateService>(client =>
            {
                // No BaseAddress is set, so each request must use an absolute URL; the limit is 10
                // minutes per request.
                client.Timeout = TimeSpan.FromMinutes(10);
                client.DefaultRequestHeaders.Add("User-Agent", UserAgentStrings.RemoteServicesClient);
            });

            // ============================================
            // CALENDAR & REMINDER SERVICES
            // ============================================
            services.AddTransient<ICalendarService, CalendarService>();
            services.AddTransient<IReminderService, ReminderService>();

            // ============================================
            // PERSON & MASTER DATA SERVICES
            // ============================================
            services.AddTransient<IPersonService, PersonService>();

            // ============================================
            // SALES INVOICE SERVICES
            // ============================================
            services.AddTransient<ISaleOrderService, SaleOrderService>();
            services.AddTransient<IOrderToInvoiceService, OrderToInvoiceService>();
            services.AddTransient<IInvoiceService, InvoiceService>();

            // ============================================
            // CHECK SERVICES
            // ============================================
            services.AddTransient<ICheckPayService, CheckPayService>();
            services.AddTransient<ICheckRecService, CheckRecService>();

            // ============================================
            // ACCOUNTING SERVICES
            // ============================================
            services.AddTransient<IAccDocDetailGenerator, AccDocDetailGenerator>();
            services.AddTransient<IAccountingHelperService, AccountingHelperService>();
            services.AddTransient<IDefaultFloatAccountService, DefaultFloatAccountService>();
            services.AddTransient<IAccountingDocumentService, AccountingDocumentService>();
            services.AddTransient<IFloatAccountService, FloatAccountService>();
            services.AddTransient<IAccDocTypeService, AccDocTypeService>();

            // ============================================
            // PRODUCT SERVICES
            // ============================================
            services.AddTransient<IUnitService, UnitService>();

            // ============================================
            // STOCK SERVICES
            // ============================================
            services.AddTransient<IInventoryCountService, InventoryCountService>();
            services.AddTransient<IInventoryShiftService, InventoryShiftService>();
            services.AddTransient<IStockDocService, StockDocService>();
            services.AddTransient<ICostPriceCalculationService, CostPriceCalculationService>();
            services.AddTransient<IStockCostingAndAccountingService, StockCostingAndAccountingService>();

            // ============================================
            // REPORT SERVICES
            // ============================================
            services.AddTransient<IReportService, ReportService>();
            services.AddTransient<IReportDataService, ReportDataService>();

            // ============================================
            // TAX SERVICES
            // ============================================
            services.AddTransient<ITaxSettingsProvider, TaxSettingsProvider>();
            services.AddTransient<ITaxSettingsService, TaxSettingsService>();
            services.AddTransient<ITaxInvoiceService, TaxInvoiceService>();
            services.AddTransient<ITaxHelperService, TaxHelperService>();
            services.AddTransient<ITaxService, TaxService>();
            services.AddTransient<IInvoiceFetchService, InvoiceFetchService>();
            services.AddTransient<IInvoiceDtoBuilderFactory, InvoiceDtoBuilderFactory>();
        }
        /// <summary>
        /// Every form is transient, so each resolution creates a new form instance that the caller
        /// owns and must show and dispose.
        /// </summary>
        static void RegisterForms(IServiceCollection services)
        {
            // ============================================
            // CORE FORMS
            // ============================================
            services.AddTransient<FrmLogin>();
            // The splash shown at startup is a FrmSplash built in Main, not this registered type.
            services.AddTransient<FrmSplashStartupThread>();
            services.AddTransient<FrmMain>();
            services.AddTransient<FrmUserSettings>();
            services.AddTransient<Belvivex.App.Forms.sec.FrmUsersList>();
            services.AddTransient<Belvivex.App.Forms.Login.LicenseActivationForm>();

            // ============================================
            // PERSON (AND RELATED) FORMS
            // ============================================
            services.AddTransient<FrmPersonProfileReport>();
            services.AddTransient<FrmPersonValidation>();

            // ============================================
            // SALES INVOICE FORMS
            // ============================================
            services.AddTransient<FrmSaleOrder>();
            services.AddTransient<FrmSaleOrderList>();
            services.AddTransient<FrmSaleInvoice>();
            services.AddTransient<FrmSaleReturnInvoice>();
            services.AddTransient<FrmSaleInvoiceList>();
            services.AddTransient<FrmInvoiceSettlementPanel>();
            services.AddTransient<FrmPurchaseInvoice>();
            services.AddTransient<FrmPurchaseReturnInvoice>();
            services.AddTransient<FrmInvoiceMaturitySelector>();

            // ============================================
            // CHECK REC FORMS
            // ============================================
            services.AddTransient<FrmCheckRec>();
            services.AddTransient<Belvivex.App.Forms.chk.CheckRec.FrmCheckRecList>();       // List of cheques
            services.AddTransient<FrmCheckPay>();
            services.AddTransient<FrmCheckPayList>();

            // ============================================
            // LEGACY CHECK FORMS
            // ============================================
            services.AddTransient<FrmBounceCheck>();
            services.AddTransient<FrmCashingCheck>();
            services.AddTransient<FrmClearCheckInBank>();
            services.AddTransient<FrmDepositingCheckInBank>();
            services.AddTransient<FrmHandOverCheck>();
            // ============================================
            // ACCOUNT FORMS
            // ============================================
            services.AddTransient<FrmAccDoc>();
            services.AddTransient<FrmAccDocList>();
            services.AddTransient<FrmAccHelper>();
            // ============================================
            // OPS FORMS
            // ============================================
            services.AddTransient<FrmSyncOccasions>();
            services.AddTransient<FrmProblemReport>();
            services.AddTransient<FrmDevelopmentSuggestion>();
            // ============================================
            // TAX FORMS
            // ============================================
            services.AddTransient<FrmTaxInvoiceList>();
            services.AddTransient<FrmInvoiceTransferHelper>();
            services.AddTransient<FrmTaxInvoicePrepration>();
            services.AddTransient<FrmInquiryPersonByEcoCode>();
            services.AddTransient<FrmInquiryMemoryIdInfo>();
            services.AddTransient<FrmTaxApplicationSettings>();
            services.AddTransient<FrmTaxInvoiceCorrection>();
            services.AddTransient<FrmTaxInvoiceReturn>();
        }

        #region  - Startup Help Methods -

        /// <summary>
        /// Runs from ApplicationExit; the flag makes repeated calls do nothing.
        /// </summary>
        private static void Cleanup()
        {
            if (_cleanupExecuted)
                return;
            _cleanupExecuted = true;

            try
            {
                AppLogger.LogInfo(ErrorMessages.ApplicationClosing);
                // ServiceProvider is typed as IServiceProvider, so the type test both skips null
                // and reaches Dispose on the concrete provider, which also disposes singletons and
                // tracked services.
                if (ServiceProvider is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, ErrorMessages.ProviderDisposeError);
            }
            finally
            {
                // In finally so the property is cleared even when disposal throws.
                ServiceProvider = null;
            }
        }

        /// <summary>
        /// Reports a fatal startup error and always ends the application; frm may be null or
        /// already disposed.
        /// </summary>
        private static void ShowStartupError(FrmSplash? frm, Exception ex)
        {
            try
            {
                // A top-most splash could cover the message box, so the flag is cleared first
                // while the form still exists.
                if (frm is { IsDisposed: false }) frm.TopMost = false;
                MessageBox.Show(
                    $"{ErrorMessages.StartupFailed}\n{ex.Message}",
                    "Critical Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (Exception err)
            {
                // Logged only; the application still exits below.
                AppLogger.LogError(err, ErrorMessages.FinalBlockError);
            }
            finally
            {
                // In finally so the application ends even if the message box fails; Exit closes
                // open forms and raises ApplicationExit, which runs Cleanup.
                Application.Exit();
            }
        }
        #endregion
    }
}

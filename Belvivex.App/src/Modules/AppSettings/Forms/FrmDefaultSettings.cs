/*
 * Loads company-wide defaults into a settings form, lets the user change each one through pickers,
 * clear buttons and numeric controls, and saves them. The constructor starts a hidden async load
 * that fills private fields and controls from AppSettingsHolder.CurrentSettings, resolving stored
 * ids to display names through a short-lived database context. Picker handlers run through
 * EventHandlerExtensions.RunSafe and change only the private fields and read-only text boxes. Save
 * copies those fields and control values into CurrentSettings and the loaded SettingsDto, persists
 * the DTO through ISettingsService, then upserts part of it as MobileSettings rows, and closes the
 * form once both writes succeed.
 */
using System.Globalization;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Modules.AppSettings.Services;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.Core.Dtos;
using Microsoft.EntityFrameworkCore;
using PhoneNumbers;

namespace Belvivex.App.Modules.AppSettings.Forms
{
    /// <summary>
    /// Form that edits company-wide defaults. It writes them to the in-memory AppSettingsHolder
    /// settings, to the settings store, and to MobileSettings rows for point of sale.
    /// </summary>
    public class FrmDefaultSettings : BaseForm
    {
        /// <summary>
        /// Every load, pick and save creates its own short-lived context. No context outlives the
        /// operation that opened it.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Supplies the SettingsDto at load and receives it back at save. The same instance is
        /// passed back, so any DTO property this form never assigns is saved with whatever
        /// LoadAsync put there.
        /// </summary>
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Replaced by the loaded DTO. If loading fails, this stays a new instance, so any field
        /// this form doesn't set is saved with its new-instance value.
        /// </summary>
        private SettingsDto _settingsDto = new SettingsDto();

        //for Default selectors
        private AppEnums.CurrencyType _defaultCurrency;
        /// <summary>
        /// Working copies of the enum defaults. Pickers write here, the text boxes only show names,
        /// and Save reads these fields rather than the text.
        /// </summary>
        private AppEnums.CostPriceCalculationMethod _defaultCostPriceCalculationMethod;
        /// <summary>
        /// Working copies of the chosen ids, filled at load and changed by the pickers and clear
        /// buttons. Save reads these values, so a text box and its id can only disagree if a
        /// handler sets one without the other. A value of 0 means nothing is chosen.
        /// </summary>
        private long _defaultCustomerFloatAccountId, _defaultCashDeskFloatAcountId, _defaultPriceTypeId, _defaultProductTypeId, _defaultProductFloatAccountTypeId;
        /// <summary>
        /// Only the VAT rate starts at 10, matching the designer value of NmsVatRate. The discount
        /// rate starts at 0.
        /// </summary>
        private decimal _defaultDiscountRate, _defaultVatRate = 10;
        /// <summary>
        /// The region is resolved by libphonenumber from the country code and national number. It
        /// is used only until the loaded settings replace it in the constructor.
        /// </summary>
        private string _phoneRegion = PhoneNumberUtil.GetInstance().GetRegionCodeForNumber(new PhoneNumber.Builder()
            .SetCountryCode(90)
            .SetCountryCodeSource(PhoneNumber.Types.CountryCodeSource.FROM_NUMBER_WITH_PLUS_SIGN)
            .SetPreferredDomesticCarrierCode("0")
            .SetNationalNumber(555666777)
            .Build());
        /// <summary>
        /// Set at load to mirror the check box. Save reads CbCalculateKdvByDefault.Checked
        /// directly, so later changes to the box, not to this field, decide what is stored.
        /// </summary>
        private bool _calculateVatByDefault;

        private System.ComponentModel.IContainer components = null;
        private Label LblDefaultSettlementDay;
        private NumericUpDown NmsDefaultSettlementDay;
        private Button BtnChooseGenel_YedeklemeDizini;
        private TextBox TxtGenel_YedeklemeDizini;
        private Button BtnClose;
        private Button BtnKaydet;
        private TextBox TxtDefaultPriceType;
        private Button BtnDefaultSelectPriceType;
        private TextBox TxtDefaultProductType;
        private Button BtnDefaultSelectProductType;
        private TextBox TxtDefaultProductFloatAccountType;
        private Button BtnDefaultSelectProductFloatAccountType;
        private TextBox TxtDefaultCashDeskFloatAccount;
        private Button BtnDefaultSelectCashDeskFloatAccount;
        private TextBox TxtDefaultCurrency;
        private Button BtnDefaultCurrencySelect;
        private Button BtnDefaultCostPriceCalculationMethodSelect;
        private TextBox TxtDefaultCostPriceCalculationMethod;
        private TextBox TxtDefaultCustomer;
        private Button BtnDefaultSelectCustomer;
        private Button BtnClearDefaultCustomer;
        private TextBox TxtPhoneRegion;
        private Button BtnSelectRegion;
        private Label LblDefaultVatRate;
        private Label LblDefaultDiscountRate;
        private NumericUpDown NmsVatRate;
        private NumericUpDown NmsDiscountRate;
        private Label LblVatRatePercent;
        private Label LblDiscountRatePercent;
        private Label LblSettlementDayUnit;
        /// <summary>
        /// Its Checked state is read at save time and written to both CalculateVatByDefault
        /// targets.
        /// </summary>
        private CheckBox CbCalculateKdvByDefault;
        private CheckBox CbHiddenOption;
        private Button BtnClearDefaultCashDeskFloatAccount;
        private Button BtnClearDefaultProductFloatAccountType;
        private Button BtnClearDefaultProductType;
        private Button BtnClearDefaultPriceType;

        public FrmDefaultSettings(IDbContextFactory<DBContext> dbContextFactory, ISettingsService settingsService)
        {
            // Must run before RunWithHiddenLoading, because the load lambda writes to these
            // controls.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            _settingsService = settingsService;
            // The constructor returns before this work finishes, so controls show designer values
            // until the load completes. If anything throws, the fields set up to that point keep
            // their loaded values and the rest keep their initial ones.
            this.RunWithHiddenLoading(async () =>
            {
                // A single try covers the service load, all control assignments and the database
                // lookups. The first exception skips every later step, so, for example, a failed
                // name lookup leaves the later name boxes blank while the ids and rates above it
                // are already filled.
                try
                {
                    // The loaded DTO is kept only for the later save. None of its values are shown
                    // in controls.
                    _settingsDto = await _settingsService
                    .LoadAsync();

                    // Controls are filled from the in-memory settings. _settingsDto is kept only
                    // as the object that save writes back.
                    var appSettings = AppSettingsHolder.CurrentSettings;
                    // After loading, the box shows the bare region code. A pick from the region
                    // selector replaces it with "Name (Code)".
                    _phoneRegion = appSettings.DefaultPhoneRegion;
                    TxtPhoneRegion.Text = _phoneRegion;

                    // The two rate fields are used only here. Save takes NmsDiscountRate.Value and
                    // NmsVatRate.Value from the controls, so a rate the user edits is saved even
                    // though these fields never change.
                    _defaultDiscountRate = appSettings.DefaultDiscountRate;
                    _defaultVatRate = appSettings.DefaultVatRate;
                    // NumericUpDown.Value throws ArgumentOutOfRangeException outside
                    // Minimum..Maximum. Neither rate control sets a range, so a stored rate above
                    // 100 or below 0 aborts the rest of the load.
                    NmsDiscountRate.Value = _defaultDiscountRate;
                    NmsVatRate.Value = _defaultVatRate;
                    // Replaces the control's formatted text with decimal.ToString() of the same
                    // number, which follows the current culture's number format.
                    NmsDiscountRate.Text = _defaultDiscountRate.ToString();
                    NmsVatRate.Text = _defaultVatRate.ToString();

                    _calculateVatByDefault = appSettings.CalculateVatByDefault;
                    CbCalculateKdvByDefault.Checked = _calculateVatByDefault;

                    // Only ids are copied here. The database lookups at the end of the load turn
                    // the customer, price type, account type and cash desk ids into names.
                    _defaultCustomerFloatAccountId = appSettings.DefaultPersonFloatAccountId;
                    _defaultPriceTypeId = appSettings.DefaultPriceTypeId;
                    _defaultProductTypeId = appSettings.DefaultProductTypeId;
                    _defaultProductFloatAccountTypeId = appSettings.DefaultProductFloatAccountTypeId;
                    _defaultCashDeskFloatAcountId = appSettings.DefaultCashDeskFloatAccountId;

                    // Enum defaults are shown through AppEnumHelper.GetName and need no database
                    // access.
                    _defaultCurrency = appSettings.DefaultCurrency;
                    _defaultCostPriceCalculationMethod = appSettings.DefaultCostPriceCalculationMethod;
                    // The settlement-day control also keeps the default 0..100 range, so a stored
                    // value above 100 throws here. Values beyond Int16 fail earlier with
                    // OverflowException.
                    NmsDefaultSettlementDay.Value = Convert.ToInt16(appSettings.DefaultSettellmentDays);
                    // The path is shown as editable text. Save stores whatever the box holds at
                    // that moment, typed or picked, without checking it.
                    TxtGenel_YedeklemeDizini.Text = appSettings.DefaultBackupPath;

                    TxtDefaultCurrency.Text = AppEnumHelper.GetName(_defaultCurrency);
                    TxtDefaultCostPriceCalculationMethod.Text = AppEnumHelper.GetName(_defaultCostPriceCalculationMethod);
                    // The product type name comes from the enum helper keyed by the numeric id,
                    // not from a database table.
                    TxtDefaultProductType.Text = AppEnumHelper.GetName<AppEnums.ProductType>(_defaultProductTypeId);
                    // FindAsync returns null when no row has the key, so a cleared id (0) shows as
                    // empty text.
                    await using (var db = await _dbContextFactory.CreateDbContextAsync())
                    {
                        // The customer and the cash desk are both FloatAccounts rows. The product
                        // account type is looked up in FloatAccountTypes. Each lookup is a
                        // separate FindAsync on the same context, and all four finish before that
                        // context is disposed.
                        var person = await db.FloatAccounts.FindAsync(_defaultCustomerFloatAccountId);
                        TxtDefaultCustomer.Text = person?.Name ?? String.Empty;
                        var priceType = await db.PriceTypes.FindAsync(_defaultPriceTypeId);
                        TxtDefaultPriceType.Text = priceType?.Name ?? String.Empty;

                        var productFloatAccountType = await db.FloatAccountTypes.FindAsync(_defaultProductFloatAccountTypeId);
                        TxtDefaultProductFloatAccountType.Text = productFloatAccountType?.Name ?? String.Empty;

                        var cashDeskFloatAccount = await db.FloatAccounts.FindAsync(_defaultCashDeskFloatAcountId);
                        TxtDefaultCashDeskFloatAccount.Text = cashDeskFloatAccount?.Name ?? String.Empty;
                    }
                }
                catch (Exception ex)
                {
                    // The message is T014 followed by the raw exception text. The form stays open,
                    // and Save then writes whatever field values the load reached.
                    ShowMessageBox(AppMessageManager.GetMessage("T014") + ex.Message, AppConstants.GlobalTitle, AppEnums.MessagePosition.CenterParent);
                }
            },
             AppConstants.GlobalTitle);

        }
        /// <summary>Shows an error message box (the program's message box always opens centred).</summary>
        private void ShowMessageBox(string message, string title, AppEnums.MessagePosition position)
        {
            // Every call in this class shows an OK button with the error icon, and the given title
            // is passed through unchanged.
            CustomMessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void BtnSelectRegion_Click(object sender, System.EventArgs e)
        {
            // The void event handler passes the async work to RunSafe along with a title and does
            // not await it itself.
            EventHandlerExtensions.RunSafe(SelectRegionAsync, AppConstants.GlobalTitle);
        }
        private async Task SelectRegionAsync()
        {
            try
            {
                // Disabling the button stops a second click from opening another selector while
                // this one is awaited. The finally block re-enables it on success, on cancel and
                // on exception.
                BtnSelectRegion.Enabled = false;
                // Regions are listed sorted by their code, not by display name.
                var regions = PhoneNumberUtil.GetInstance()
                    .GetSupportedRegions()
                    .OrderBy(r => r)
                    .Select(r =>
                    {
                        string name;
                        try
                        {
                            // RegionInfo throws ArgumentException for codes that .NET does not
                            // recognise. Such codes fall back to showing the code itself as the
                            // name. DisplayName is the name as .NET localises it.
                            name = new RegionInfo(r).DisplayName;
                        }
                        catch (ArgumentException)
                        {
                            name = r;
                        }
                        return new PhoneRegionItem(r, name);
                    })
                    .ToList();

                // Each row shows "Name (Code)", and the code is the second text the selector gets.
                // A null result means the user cancelled.
                var selected = await SelectorService.ShowSelectorAsync(
                    regions,
                    AppMessageManager.GetMessage("T032"),
                    s => $"{s.Name} ({s.Code})",
                    s => s.Code,
                    null,
                    false,
                    null,
                    new Size(300, 400));

                // Cancelling keeps the previous region.
                if (selected != null)
                {
                    // This field is what Save writes, to both CurrentSettings and the DTO.
                    _phoneRegion = selected.Code;
                    // Only _phoneRegion is saved. The text is display only: it shows "Name (Code)"
                    // after a pick but just the code after loading.
                    TxtPhoneRegion.Text = $"{selected.Name} ({selected.Code})";
                }
            }
            finally
            {
                BtnSelectRegion.Enabled = true;
            }
        }
        private void BtnChooseGenel_YedeklemeDizini_Click(object? sender, System.EventArgs e)

        {
            // The using declaration disposes the dialog when the handler returns. Cancelling
            // leaves the path box unchanged.
            using var folderDialog = new FolderBrowserDialog();
            folderDialog.Description = AppMessageManager.GetMessage("T087");

            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                TxtGenel_YedeklemeDizini.Text = folderDialog.SelectedPath;
            }
        }
        private void BtnDefaultCurrencySelect_Click(object sender, System.EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectDefaultCurrencyAsync, AppMessageManager.GetMessage("T092"));
        }
        private void BtnDefaultCostPriceCalculationMethodSelect_Click(object sender, System.EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectDefaultCostPriceCalculationMethodAsync, AppMessageManager.GetMessage("T091"));
        }

        /// <summary>
        /// Clearing changes only the field and the text box. Nothing reaches the settings or the
        /// database until Save.
        /// </summary>
        private void BtnClearDefaultCustomer_Click(object sender, System.EventArgs e)
        {
            // Zero means "no default". It is saved as 0 and written to point of sale as "0".
            _defaultCustomerFloatAccountId = 0;
            TxtDefaultCustomer.Text = string.Empty;
        }

        private void BtnClearDefaultPriceType_Click(object sender, System.EventArgs e)
        {
            _defaultPriceTypeId = 0;
            TxtDefaultPriceType.Text = string.Empty;
        }
        private void BtnClearDefaultProductType_Click(object sender, System.EventArgs e)
        {
            // Clearing sets the product type id to 0. That changes which account types the
            // account-type picker lists next, but the account type already chosen stays as it is.
            _defaultProductTypeId = 0;
            TxtDefaultProductType.Text = string.Empty;
        }
        private void BtnClearDefaultProductFloatAccountType_Click(object sender, System.EventArgs e)
        {
            _defaultProductFloatAccountTypeId = 0;
            TxtDefaultProductFloatAccountType.Text = string.Empty;
        }
        private void BtnClearDefaultCashDeskFloatAccount_Click(object sender, System.EventArgs e)
        {
            _defaultCashDeskFloatAcountId = 0;
            TxtDefaultCashDeskFloatAccount.Text = string.Empty;
        }

        private void BtnDefaultSelectCustomer_Click(object sender, System.EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectDefaultCustomerAsync, AppMessageManager.GetMessage("T093"));
        }

        private void BtnDefaultSelectPriceType_Click(object sender, System.EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectDefaultPriceTypeAsync, AppConstants.GlobalTitle);
        }

        private void BtnDefaultSelectProductType_Click(object sender, System.EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectDefaultProductTypeAsync, AppConstants.GlobalTitle);
        }

        private void BtnDefaultSelectProductFloatAccountType_Click(object sender, System.EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectDefaultProductFloatAccountTypeAsync, AppConstants.GlobalTitle);
        }

        private void BtnDefaultSelectCashDeskFloatAccount_Click(object sender, System.EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SelectDefaultCashDeskFloatAccountAsync, AppConstants.GlobalTitle);
        }

        private void BtnKaydet_Click(object sender, System.EventArgs e)
        {
            // The whole save-and-close sequence runs inside RunSafe with the T050 message as
            // title, so an exception from either write ends there instead of in this handler.
            EventHandlerExtensions.RunSafe(SaveAndCloseAsync, AppMessageManager.GetMessage("T050"));
        }

        private void BtnClose_Click(object? sender, System.EventArgs e)
        {
            // Closing without Save discards every change made in the form. Only SaveSettingsAsync
            // writes to CurrentSettings or any store.
            Close();
        }
        /// <summary>
        /// Close runs only after both saves complete. If either throws, the form stays open.
        /// </summary>
        private async Task SaveAndCloseAsync()
        {
            await SaveSettingsAsync();
            Close();
        }
        /// <summary>
        /// Each value goes to CurrentSettings first, then to the DTO, and persistence happens last.
        /// If a step throws, the in-memory settings already hold the values assigned before it, but
        /// nothing has been written to the store.
        /// </summary>
        private async Task SaveSettingsAsync()
        {

            // Each pair writes the same value to CurrentSettings and to the DTO, so the two agree
            // once Save finishes.
            AppSettingsHolder.CurrentSettings.DefaultPhoneRegion = _phoneRegion;
            _settingsDto.DefaultPhoneRegion = _phoneRegion;

            // The rates are read from the controls, so the value saved is the control's current
            // Value, including edits the user made.
            AppSettingsHolder.CurrentSettings.DefaultDiscountRate = NmsDiscountRate.Value;
            _settingsDto.DefaultDiscountRate = NmsDiscountRate.Value;

            AppSettingsHolder.CurrentSettings.DefaultVatRate = NmsVatRate.Value;
            _settingsDto.DefaultVatRate = NmsVatRate.Value;

            AppSettingsHolder.CurrentSettings.CalculateVatByDefault = CbCalculateKdvByDefault.Checked;
            _settingsDto.CalculateVatByDefault = CbCalculateKdvByDefault.Checked;

            AppSettingsHolder.CurrentSettings.DefaultPersonFloatAccountId = _defaultCustomerFloatAccountId;
            _settingsDto.DefaultPersonFloatAccountId = _defaultCustomerFloatAccountId;

            // Reading Value first commits any typed text, kept within the control's range, so the
            // saved number is always one the control accepts.
            AppSettingsHolder.CurrentSettings.DefaultSettellmentDays = Convert.ToInt32(NmsDefaultSettlementDay.Value);
            // Copied back from CurrentSettings so the DTO holds the same converted number.
            _settingsDto.DefaultSettellmentDays = AppSettingsHolder.CurrentSettings.DefaultSettellmentDays;

            // The DTO copy is read back from CurrentSettings, so both hold the same string, an
            // empty one included.
            AppSettingsHolder.CurrentSettings.DefaultBackupPath = TxtGenel_YedeklemeDizini.Text;
            _settingsDto.DefaultBackupPath = AppSettingsHolder.CurrentSettings.DefaultBackupPath;

            AppSettingsHolder.CurrentSettings.DefaultPriceTypeId = _defaultPriceTypeId;
            _settingsDto.DefaultPriceTypeId = _defaultPriceTypeId;

            AppSettingsHolder.CurrentSettings.DefaultProductTypeId = _defaultProductTypeId;
            _settingsDto.DefaultProductTypeId = _defaultProductTypeId;

            AppSettingsHolder.CurrentSettings.DefaultProductFloatAccountTypeId = _defaultProductFloatAccountTypeId;
            _settingsDto.DefaultProductFloatAccountTypeId = _defaultProductFloatAccountTypeId;

            AppSettingsHolder.CurrentSettings.DefaultCashDeskFloatAccountId = _defaultCashDeskFloatAcountId;
            _settingsDto.DefaultCashDeskFloatAccountId = _defaultCashDeskFloatAcountId;

            AppSettingsHolder.CurrentSettings.DefaultCurrency = _defaultCurrency;
            _settingsDto.DefaultCurrency = _defaultCurrency;

            AppSettingsHolder.CurrentSettings.DefaultCostPriceCalculationMethod = _defaultCostPriceCalculationMethod;
            _settingsDto.DefaultCostPriceCalculationMethod = _defaultCostPriceCalculationMethod;

            await _settingsService
                .SaveAsync(_settingsDto);

            // Runs after the store save. If it throws, the store already holds the new values
            // while the point-of-sale rows keep the old ones.
            await SavePosDefaultsAsync(_settingsDto);
        }
        /// <summary>
        /// Upserts one MobileSettings row per key. This form never passes userId, so ModifiedBy is
        /// written as null. Phone region, rates, backup path, cash desk and product account type
        /// are not written here.
        /// </summary>
        private async Task SavePosDefaultsAsync(SettingsDto settingsDto, long? userId = null)
        {

            // This context is separate from any context used by the pickers and is disposed when
            // the method returns.
            await using var db = await _dbContextFactory.CreateDbContextAsync();
            // One local timestamp is shared by every row written in this call.
            var now = DateTime.Now;
            // Enums are stored as their integer values, not their names.
            var values = new Dictionary<string, string>
            {
                [AppSettingKeys.PosDefaultPriceTypeId] = settingsDto.DefaultPriceTypeId.ToString(),
                [AppSettingKeys.PosDefaultProductTypeId] = settingsDto.DefaultProductTypeId.ToString(),
                [AppSettingKeys.PosDefaultPersonFloatAccountId] = settingsDto.DefaultPersonFloatAccountId.ToString(),
                [AppSettingKeys.PosDefaultSettellmentDays] = settingsDto.DefaultSettellmentDays.ToString(),
                [AppSettingKeys.PosDefaultCurrency] = ((int)settingsDto.DefaultCurrency).ToString(),
                [AppSettingKeys.PosDefaultCostPriceCalculationMethod] = ((int)settingsDto.DefaultCostPriceCalculationMethod).ToString()
            };

            // Loads all existing rows for these keys in one query. ToDictionaryAsync throws
            // ArgumentException if two rows share a SettingKey.
            var existing = await db.MobileSettings
                .Where(x => values.Keys.Contains(x.SettingKey))
                .ToDictionaryAsync(x => x.SettingKey);

            // Each of the six keys is either updated or inserted. For example, if only the
            // currency key already has a row, that row is updated and five new rows are added, all
            // with the same timestamp.
            foreach (var pair in values)
            {
                // Values longer than 500 characters are cut to their first 500. The numbers
                // written here never reach that length.
                var value = pair.Value.Length > 500 ? pair.Value[..500] : pair.Value;
                // The rows in existing were loaded without AsNoTracking, so the context tracks
                // them and SaveChangesAsync writes these property changes as updates.
                if (existing.TryGetValue(pair.Key, out var setting))
                {
                    setting.SettingValue = value;
                    setting.ModifiedDate = now;
                    setting.ModifiedBy = userId;
                }
                else
                {
                    // Keys with no existing row get a new row, which SaveChangesAsync inserts.
                    db.MobileSettings.Add(new MobileSettings
                    {
                        SettingKey = pair.Key,
                        SettingValue = value,
                        ModifiedDate = now,
                        ModifiedBy = userId
                    });
                }
            }

            // A single SaveChangesAsync, so on a relational provider EF Core applies all inserts
            // and updates in one transaction.
            await db.SaveChangesAsync();
        }

        private async Task SelectDefaultCashDeskFloatAccountAsync()
        {
            // The button is disabled before the context is created, so a slow connection also
            // blocks repeat clicks.
            BtnDefaultSelectCashDeskFloatAccount.Enabled = false;
            try
            {
                // This picker has no catch. Exceptions from the query or the selector propagate to
                // RunSafe, and the finally block still re-enables the button.
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                // The query is handed to the selector unexecuted, so this context must stay alive
                // until the selector returns. The await using scope ensures that.
                var query = db.FloatAccounts.AsNoTracking().Where(x => x.FloatAccountType.ParentId == 5);

                // Only accounts whose FloatAccountType has ParentId 5 are offered, and the
                // selector receives the query itself, not a loaded list.
                var selected = await SelectorService.ShowSelectorAsync(
                    query,
                    AppMessageManager.GetMessage("T095"),
                    x => x.Name,
                    x => x.Code,
                    null,
                    true,
                    null,
                    new Size(300, 400));

                if (selected != null)
                {
                    _defaultCashDeskFloatAcountId = selected.Id;
                    TxtDefaultCashDeskFloatAccount.Text = selected.Name;
                }
            }
            finally
            {
                BtnDefaultSelectCashDeskFloatAccount.Enabled = true;
            }
        }

        /// <summary>
        /// Lets the user pick any CostPriceCalculationMethod value.
        /// </summary>
        private async Task SelectDefaultCostPriceCalculationMethodAsync()
        {
            BtnDefaultCostPriceCalculationMethodSelect.Enabled = false;
            try
            {
                // Enum.GetValues returns the values sorted by their underlying numeric value, so
                // the list follows that order and not the declaration order.
                var items = Enum.GetValues(typeof(AppEnums.CostPriceCalculationMethod))
                    .Cast<AppEnums.CostPriceCalculationMethod>()
                    .Select(m => new CostPriceCalculationItem(m, AppEnumHelper.GetName(m)))
                    .ToList();

                // The last selector argument maps each item to its integer enum value.
                var selected = await SelectorService.ShowSelectorAsync(
                    items,
                    AppMessageManager.GetMessage("T096"),
                    x => x.Name,
                    x => x.Value.ToString(),
                    x => (int)x.Value,
                    false,
                    null,
                    new Size(300, 400)
                );

                if (selected != null)
                {
                    _defaultCostPriceCalculationMethod = selected.Value;
                    TxtDefaultCostPriceCalculationMethod.Text = AppEnumHelper.GetName(_defaultCostPriceCalculationMethod);
                }
                else
                {
                    // Cancelling does not keep an earlier unsaved pick. It resets to the in-memory
                    // setting, or FirstIn when no settings are loaded.
                    _defaultCostPriceCalculationMethod =
                        AppSettingsHolder.CurrentSettings?.DefaultCostPriceCalculationMethod
                        ?? AppEnums.CostPriceCalculationMethod.FIFO;
                    TxtDefaultCostPriceCalculationMethod.Text = AppEnumHelper.GetName(_defaultCostPriceCalculationMethod);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "T014" + ex.Message,
                    AppMessageManager.GetMessage("T014"), MessageBoxButtons.OK, MessageBoxIcon.Error
                );
            }
            finally
            {
                BtnDefaultCostPriceCalculationMethodSelect.Enabled = true;
            }
        }

        private async Task SelectDefaultCurrencyAsync()
        {
            BtnDefaultCurrencySelect.Enabled = false;
            try
            {
                // Lists every CurrencyType value, in numeric order, with the helper's display
                // name.
                var items = Enum.GetValues(typeof(AppEnums.CurrencyType))
                    .Cast<AppEnums.CurrencyType>()
                    .Select(c => new CurrencyItem(c, AppEnumHelper.GetName(c)))
                    .ToList();

                var selected = await SelectorService.ShowSelectorAsync(
                    items,
                    AppMessageManager.GetMessage("T095"),
                    x => x.Name,
                    x => x.Value.ToString(),
                    x => x.Name,
                    false,
                    null,
                    new Size(300, 400)
                );

                // A pick updates only the field and its text box. Save later writes the field as
                // the enum's integer value to point of sale.
                if (selected != null)
                {
                    _defaultCurrency = selected.Value;
                    TxtDefaultCurrency.Text = AppEnumHelper.GetName(_defaultCurrency);
                }
                else
                {
                    // Same rule as the cost method: cancelling resets to the in-memory currency,
                    // or Turkish_Lira when no settings are loaded.
                    _defaultCurrency = AppSettingsHolder.CurrentSettings?.DefaultCurrency
                        ?? AppEnums.CurrencyType.Rial;
                    TxtDefaultCurrency.Text = AppEnumHelper.GetName(_defaultCurrency);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "T014" + ex.Message,
                    AppMessageManager.GetMessage("T014"), MessageBoxButtons.OK, MessageBoxIcon.Error
                );
            }
            finally
            {
                BtnDefaultCurrencySelect.Enabled = true;
            }
        }
        private async Task SelectDefaultCustomerAsync()
        {
            // The button is passed to RunSingleLockAsync together with the selection task.
            await ButtonHelper.RunSingleLockAsync(BtnDefaultSelectCustomer, SelectCustomerAsync);
        }

        private async Task<bool> SelectCustomerAsync()
        {
            // A new PersonService is built on each call, using the same context factory. It
            // returns the chosen float account or null.
            var selected = await new PersonService(_dbContextFactory).SelectPersonFloatAccountAsync();

            // A null result (cancel) keeps the previous customer.
            if (selected != null)
            {
                TxtDefaultCustomer.Text = selected.Name;
                _defaultCustomerFloatAccountId = selected.Id;
            }
            // Returns true whether a customer was picked or the selector was cancelled.
            return true;
        }

        private async Task SelectDefaultPriceTypeAsync()
        {
            BtnDefaultSelectPriceType.Enabled = false;
            try
            {
                // The price-type list is materialised by ToListAsync before the selector opens, so
                // the selector does not depend on this context staying alive.
                await using var db = await _dbContextFactory.CreateDbContextAsync();
                // Only active price types are offered, in SortIndex order. The list is loaded
                // before the selector opens.
                var priceTypeData = await db.PriceTypes
                    .AsNoTracking()
                    .Where(x => x.IsActive)
                    .OrderBy(x => x.SortIndex)
                    .Select(x => new PriceTypeItem
                    {
                        Id = x.Id,
                        Name = x.Name,
                        Code = x.Code
                    })
                    .ToListAsync();

                var selected = await SelectorService.ShowSelectorAsync(
                    priceTypeData,
                    AppMessageManager.GetMessage("T043"),
                    x => x.Name,
                    x => x.Code,
                    null,
                    false,
                    null,
                    new Size(300, 400));

                // Cancelling leaves both the price type id and its text as they were.
                if (selected != null)
                {
                    _defaultPriceTypeId = selected.Id;
                    TxtDefaultPriceType.Text = selected.Name;
                }
            }
            catch (Exception ex)
            {
                ShowMessageBox(AppMessageManager.GetMessage("T097") + ex.Message, AppConstants.GlobalTitle, AppEnums.MessagePosition.CenterParent);
            }
            finally
            {
                BtnDefaultSelectPriceType.Enabled = true;
            }
        }

        private async Task SelectDefaultProductTypeAsync()
        {
            BtnDefaultSelectProductType.Enabled = false;
            try
            {
                // The enum items are sorted by Id. The chosen item's Id becomes the stored product
                // type id, and its Name is shown.
                var selected = await SelectorService.ShowSelectorAsync(
                    AppEnumHelper.GetEnumItems<AppEnums.ProductType>().OrderBy(x => x.Id).ToList(),
                    AppMessageManager.GetMessage("T094"),
                    x => x.Name,
                    x => x.Code,
                    x => x.Value,
                    false,
                    null,
                    new Size(300, 400)
                );

                if (selected != null)
                {
                    // The new id decides the code prefix the product account type picker uses when
                    // it next opens. For example, picking id 1 switches that list to "120" codes.
                    _defaultProductTypeId = selected.Id;
                    TxtDefaultProductType.Text = selected.Name;
                }
            }
            finally
            {
                BtnDefaultSelectProductType.Enabled = true;
            }
        }

        private async Task SelectDefaultProductFloatAccountTypeAsync()
        {
            BtnDefaultSelectProductFloatAccountType.Enabled = false;
            try
            {
                await using var dbContext = await _dbContextFactory.CreateDbContextAsync();
                // The offered account types depend on the product type currently held. Id 1 offers
                // codes starting "120", and any other id, including 0 after clearing, offers
                // "153". Changing the product type later does not clear or recheck an account type
                // already chosen.
                var prefix = _defaultProductTypeId == 1 ? "120" : "153";

                // EF Core translates StartsWith into a SQL prefix match, so prefix "153" matches
                // codes such as "153" and "1530". The list is loaded in full, ordered by Id,
                // before the selector opens.
                var items = await dbContext.FloatAccountTypes
                    .Where(x => x.Code.StartsWith(prefix))
                    .OrderBy(x => x.Id)
                    .ToListAsync();

                // With no matching types, nothing is shown and the current choice stays. The
                // finally block still re-enables the button.
                if (items.Count == 0)
                {
                    // The early return still runs the finally block, so the button comes back
                    // enabled.
                    return;
                }

                var selected = await SelectorService.ShowSelectorAsync(
                    items,
                    AppMessageManager.GetMessage("T094"),
                    x => x.Name,
                    x => x.Code,
                    x => x.Id,
                    false,
                    null,
                    new Size(300, 400));

                if (selected != null)
                {
                    _defaultProductFloatAccountTypeId = selected.Id;
                    TxtDefaultProductFloatAccountType.Text = selected.Name;
                }
            }
            catch (Exception ex)
            {
                ShowMessageBox(AppMessageManager.GetMessage("T099") + ex.Message, AppConstants.GlobalTitle, AppEnums.MessagePosition.CenterParent);
            }
            finally
            {
                BtnDefaultSelectProductFloatAccountType.Enabled = true;
            }
        }

        /// <summary>
        /// Disposes the designer container when it exists, then lets the base form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control and wires its Click handler. BeginInit and EndInit on the three
        /// NumericUpDown controls defer their value handling until all properties are set. None of
        /// them sets Minimum or Maximum, so each keeps the default 0 to 100 range. The
        /// settlement-day control starts at 1 and the VAT rate at 10, and both rate controls show
        /// one decimal place. AcceptButton makes Enter trigger the Save button's handler.
        /// </summary>
        private void InitializeComponent()
        {
            LblDefaultSettlementDay = new Label();
            NmsDefaultSettlementDay = new NumericUpDown();
            BtnChooseGenel_YedeklemeDizini = new Button();
            TxtGenel_YedeklemeDizini = new TextBox();
            BtnClose = new Button();
            BtnKaydet = new Button();
            TxtDefaultPriceType = new TextBox();
            BtnDefaultSelectPriceType = new Button();
            TxtDefaultProductType = new TextBox();
            BtnDefaultSelectProductType = new Button();
            TxtDefaultProductFloatAccountType = new TextBox();
            BtnDefaultSelectProductFloatAccountType = new Button();
            TxtDefaultCashDeskFloatAccount = new TextBox();
            BtnDefaultSelectCashDeskFloatAccount = new Button();
            TxtDefaultCurrency = new TextBox();
            BtnDefaultCurrencySelect = new Button();
            BtnDefaultCostPriceCalculationMethodSelect = new Button();
            TxtDefaultCostPriceCalculationMethod = new TextBox();
            TxtDefaultCustomer = new TextBox();
            BtnDefaultSelectCustomer = new Button();
            BtnClearDefaultCustomer = new Button();
            TxtPhoneRegion = new TextBox();
            BtnSelectRegion = new Button();
            LblDefaultVatRate = new Label();
            LblDefaultDiscountRate = new Label();
            NmsVatRate = new NumericUpDown();
            NmsDiscountRate = new NumericUpDown();
            LblVatRatePercent = new Label();
            LblDiscountRatePercent = new Label();
            LblSettlementDayUnit = new Label();
            CbCalculateKdvByDefault = new CheckBox();
            CbHiddenOption = new CheckBox();
            BtnClearDefaultCashDeskFloatAccount = new Button();
            BtnClearDefaultProductFloatAccountType = new Button();
            BtnClearDefaultProductType = new Button();
            BtnClearDefaultPriceType = new Button();
            ((System.ComponentModel.ISupportInitialize)NmsDefaultSettlementDay).BeginInit();
            ((System.ComponentModel.ISupportInitialize)NmsVatRate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)NmsDiscountRate).BeginInit();
            SuspendLayout();
            // 
            // LblDefaultSettlementDay
            // 
            LblDefaultSettlementDay.AutoSize = true;
            LblDefaultSettlementDay.BackColor = Color.Transparent;
            LblDefaultSettlementDay.Font = new Font("Segoe UI", 9.2F);
            LblDefaultSettlementDay.ForeColor = Color.FromArgb(26, 46, 53);
            LblDefaultSettlementDay.Location = new Point(518, 122);
            LblDefaultSettlementDay.Name = "LblDefaultSettlementDay";
            LblDefaultSettlementDay.Size = new Size(116, 22);
            LblDefaultSettlementDay.TabIndex = 0;
            LblDefaultSettlementDay.Text = "Settlement days:";
            // 
            // NmsDefaultSettlementDay
            // 
            NmsDefaultSettlementDay.BackColor = Color.FromArgb(255, 255, 255);
            NmsDefaultSettlementDay.BorderStyle = BorderStyle.FixedSingle;
            NmsDefaultSettlementDay.Font = new Font("Segoe UI", 9.2F);
            NmsDefaultSettlementDay.ForeColor = Color.FromArgb(26, 46, 53);
            NmsDefaultSettlementDay.Location = new Point(638, 120);
            NmsDefaultSettlementDay.Name = "NmsDefaultSettlementDay";
            NmsDefaultSettlementDay.Size = new Size(55, 27);
            NmsDefaultSettlementDay.TabIndex = 32;
            NmsDefaultSettlementDay.TextAlign = HorizontalAlignment.Center;
            NmsDefaultSettlementDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // BtnChooseGenel_YedeklemeDizini
            // 
            BtnChooseGenel_YedeklemeDizini.BackColor = Color.Transparent;
            BtnChooseGenel_YedeklemeDizini.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnChooseGenel_YedeklemeDizini.BackgroundImageLayout = ImageLayout.None;
            BtnChooseGenel_YedeklemeDizini.FlatAppearance.BorderSize = 0;
            BtnChooseGenel_YedeklemeDizini.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnChooseGenel_YedeklemeDizini.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnChooseGenel_YedeklemeDizini.FlatStyle = FlatStyle.Flat;
            BtnChooseGenel_YedeklemeDizini.Font = new Font("Segoe UI", 9.2F);
            BtnChooseGenel_YedeklemeDizini.ForeColor = Color.FromArgb(26, 46, 53);
            BtnChooseGenel_YedeklemeDizini.Location = new Point(31, 18);
            BtnChooseGenel_YedeklemeDizini.Name = "BtnChooseGenel_YedeklemeDizini";
            BtnChooseGenel_YedeklemeDizini.RightToLeft = RightToLeft.No;
            BtnChooseGenel_YedeklemeDizini.Size = new Size(276, 26);
            BtnChooseGenel_YedeklemeDizini.TabIndex = 239;
            BtnChooseGenel_YedeklemeDizini.Text = "Backup folder";
            BtnChooseGenel_YedeklemeDizini.TextAlign = ContentAlignment.TopRight;
            BtnChooseGenel_YedeklemeDizini.TextImageRelation = TextImageRelation.TextBeforeImage;
            BtnChooseGenel_YedeklemeDizini.UseVisualStyleBackColor = false;
            BtnChooseGenel_YedeklemeDizini.Click += BtnChooseGenel_YedeklemeDizini_Click;
            // 
            // TxtGenel_YedeklemeDizini
            // 
            TxtGenel_YedeklemeDizini.BackColor = Color.FromArgb(255, 255, 255);
            TxtGenel_YedeklemeDizini.BorderStyle = BorderStyle.None;
            TxtGenel_YedeklemeDizini.Font = new Font("Segoe UI", 9.2F);
            TxtGenel_YedeklemeDizini.ForeColor = Color.FromArgb(26, 46, 53);
            TxtGenel_YedeklemeDizini.Location = new Point(67, 50);
            TxtGenel_YedeklemeDizini.Margin = new Padding(2, 0, 2, 0);
            TxtGenel_YedeklemeDizini.Name = "TxtGenel_YedeklemeDizini";
            TxtGenel_YedeklemeDizini.RightToLeft = RightToLeft.No;
            TxtGenel_YedeklemeDizini.Size = new Size(678, 22);
            TxtGenel_YedeklemeDizini.TabIndex = 240;
            // 
            // BtnClose
            // 
            BtnClose.BackColor = Color.FromArgb(168, 203, 216);
            BtnClose.FlatAppearance.BorderSize = 0;
            BtnClose.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnClose.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnClose.FlatStyle = FlatStyle.Flat;
            BtnClose.Font = new Font("Segoe UI", 9.2F);
            BtnClose.ForeColor = Color.FromArgb(26, 46, 53);
            BtnClose.Location = new Point(660, 413);
            BtnClose.Name = "BtnClose";
            BtnClose.Size = new Size(85, 26);
            BtnClose.TabIndex = 242;
            BtnClose.Text = "Close";
            BtnClose.UseVisualStyleBackColor = false;
            BtnClose.Click += BtnClose_Click;
            // 
            // BtnKaydet
            // 
            BtnKaydet.BackColor = Color.FromArgb(168, 203, 216);
            BtnKaydet.FlatAppearance.BorderSize = 0;
            BtnKaydet.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnKaydet.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnKaydet.FlatStyle = FlatStyle.Flat;
            BtnKaydet.Font = new Font("Segoe UI", 9.2F);
            BtnKaydet.ForeColor = Color.FromArgb(26, 46, 53);
            BtnKaydet.Location = new Point(539, 413);
            BtnKaydet.Name = "BtnKaydet";
            BtnKaydet.Size = new Size(115, 26);
            BtnKaydet.TabIndex = 241;
            BtnKaydet.Text = "Save";
            BtnKaydet.UseVisualStyleBackColor = false;
            BtnKaydet.Click += BtnKaydet_Click;
            // 
            // TxtDefaultPriceType
            // 
            TxtDefaultPriceType.BackColor = Color.FromArgb(240, 245, 247);
            TxtDefaultPriceType.BorderStyle = BorderStyle.None;
            TxtDefaultPriceType.Font = new Font("Segoe UI", 9.2F);
            TxtDefaultPriceType.ForeColor = Color.FromArgb(74, 93, 102);
            TxtDefaultPriceType.Location = new Point(222, 230);
            TxtDefaultPriceType.Margin = new Padding(4, 3, 4, 3);
            TxtDefaultPriceType.Name = "TxtDefaultPriceType";
            TxtDefaultPriceType.ReadOnly = true;
            TxtDefaultPriceType.Size = new Size(153, 22);
            TxtDefaultPriceType.TabIndex = 246;
            // 
            // BtnDefaultSelectPriceType
            // 
            BtnDefaultSelectPriceType.BackColor = Color.Transparent;
            BtnDefaultSelectPriceType.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnDefaultSelectPriceType.BackgroundImageLayout = ImageLayout.None;
            BtnDefaultSelectPriceType.FlatAppearance.BorderSize = 0;
            BtnDefaultSelectPriceType.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnDefaultSelectPriceType.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnDefaultSelectPriceType.FlatStyle = FlatStyle.Flat;
            BtnDefaultSelectPriceType.Font = new Font("Segoe UI", 9.2F);
            BtnDefaultSelectPriceType.ForeColor = Color.FromArgb(26, 46, 53);
            BtnDefaultSelectPriceType.Location = new Point(73, 228);
            BtnDefaultSelectPriceType.Margin = new Padding(3, 0, 3, 0);
            BtnDefaultSelectPriceType.Name = "BtnDefaultSelectPriceType";
            BtnDefaultSelectPriceType.RightToLeft = RightToLeft.No;
            BtnDefaultSelectPriceType.Size = new Size(146, 26);
            BtnDefaultSelectPriceType.TabIndex = 245;
            BtnDefaultSelectPriceType.Text = "Price type";
            BtnDefaultSelectPriceType.TextAlign = ContentAlignment.MiddleRight;
            BtnDefaultSelectPriceType.UseVisualStyleBackColor = false;
            BtnDefaultSelectPriceType.Click += BtnDefaultSelectPriceType_Click;
            // 
            // TxtDefaultProductType
            // 
            TxtDefaultProductType.BackColor = Color.FromArgb(240, 245, 247);
            TxtDefaultProductType.BorderStyle = BorderStyle.None;
            TxtDefaultProductType.Font = new Font("Segoe UI", 9.2F);
            TxtDefaultProductType.ForeColor = Color.FromArgb(74, 93, 102);
            TxtDefaultProductType.Location = new Point(222, 156);
            TxtDefaultProductType.Margin = new Padding(4, 3, 4, 3);
            TxtDefaultProductType.Name = "TxtDefaultProductType";
            TxtDefaultProductType.ReadOnly = true;
            TxtDefaultProductType.Size = new Size(153, 22);
            TxtDefaultProductType.TabIndex = 248;
            // 
            // BtnDefaultSelectProductType
            // 
            BtnDefaultSelectProductType.BackColor = Color.Transparent;
            BtnDefaultSelectProductType.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnDefaultSelectProductType.BackgroundImageLayout = ImageLayout.None;
            BtnDefaultSelectProductType.FlatAppearance.BorderSize = 0;
            BtnDefaultSelectProductType.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnDefaultSelectProductType.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnDefaultSelectProductType.FlatStyle = FlatStyle.Flat;
            BtnDefaultSelectProductType.Font = new Font("Segoe UI", 9.2F);
            BtnDefaultSelectProductType.ForeColor = Color.FromArgb(26, 46, 53);
            BtnDefaultSelectProductType.Location = new Point(45, 154);
            BtnDefaultSelectProductType.Margin = new Padding(3, 0, 3, 0);
            BtnDefaultSelectProductType.Name = "BtnDefaultSelectProductType";
            BtnDefaultSelectProductType.RightToLeft = RightToLeft.No;
            BtnDefaultSelectProductType.Size = new Size(174, 26);
            BtnDefaultSelectProductType.TabIndex = 247;
            BtnDefaultSelectProductType.Text = "Product type";
            BtnDefaultSelectProductType.TextAlign = ContentAlignment.MiddleRight;
            BtnDefaultSelectProductType.UseVisualStyleBackColor = false;
            BtnDefaultSelectProductType.Click += BtnDefaultSelectProductType_Click;
            // 
            // TxtDefaultProductFloatAccountType
            // 
            TxtDefaultProductFloatAccountType.BackColor = Color.FromArgb(240, 245, 247);
            TxtDefaultProductFloatAccountType.BorderStyle = BorderStyle.None;
            TxtDefaultProductFloatAccountType.Font = new Font("Segoe UI", 9.2F);
            TxtDefaultProductFloatAccountType.ForeColor = Color.FromArgb(74, 93, 102);
            TxtDefaultProductFloatAccountType.Location = new Point(222, 193);
            TxtDefaultProductFloatAccountType.Margin = new Padding(4, 3, 4, 3);
            TxtDefaultProductFloatAccountType.Name = "TxtDefaultProductFloatAccountType";
            TxtDefaultProductFloatAccountType.ReadOnly = true;
            TxtDefaultProductFloatAccountType.Size = new Size(153, 22);
            TxtDefaultProductFloatAccountType.TabIndex = 250;
            // 
            // BtnDefaultSelectProductFloatAccountType
            // 
            BtnDefaultSelectProductFloatAccountType.BackColor = Color.Transparent;
            BtnDefaultSelectProductFloatAccountType.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnDefaultSelectProductFloatAccountType.BackgroundImageLayout = ImageLayout.None;
            BtnDefaultSelectProductFloatAccountType.FlatAppearance.BorderSize = 0;
            BtnDefaultSelectProductFloatAccountType.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnDefaultSelectProductFloatAccountType.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnDefaultSelectProductFloatAccountType.FlatStyle = FlatStyle.Flat;
            BtnDefaultSelectProductFloatAccountType.Font = new Font("Segoe UI", 9.2F);
            BtnDefaultSelectProductFloatAccountType.ForeColor = Color.FromArgb(26, 46, 53);
            BtnDefaultSelectProductFloatAccountType.Location = new Point(62, 191);
            BtnDefaultSelectProductFloatAccountType.Margin = new Padding(3, 0, 3, 0);
            BtnDefaultSelectProductFloatAccountType.Name = "BtnDefaultSelectProductFloatAccountType";
            BtnDefaultSelectProductFloatAccountType.RightToLeft = RightToLeft.No;
            BtnDefaultSelectProductFloatAccountType.Size = new Size(157, 26);
            BtnDefaultSelectProductFloatAccountType.TabIndex = 249;
            BtnDefaultSelectProductFloatAccountType.Text = "Product account type";
            BtnDefaultSelectProductFloatAccountType.TextAlign = ContentAlignment.MiddleRight;
            BtnDefaultSelectProductFloatAccountType.UseVisualStyleBackColor = false;
            BtnDefaultSelectProductFloatAccountType.Click += BtnDefaultSelectProductFloatAccountType_Click;
            // 
            // TxtDefaultCashDeskFloatAccount
            // 
            TxtDefaultCashDeskFloatAccount.BackColor = Color.FromArgb(240, 245, 247);
            TxtDefaultCashDeskFloatAccount.BorderStyle = BorderStyle.None;
            TxtDefaultCashDeskFloatAccount.Font = new Font("Segoe UI", 9.2F);
            TxtDefaultCashDeskFloatAccount.ForeColor = Color.FromArgb(74, 93, 102);
            TxtDefaultCashDeskFloatAccount.Location = new Point(222, 122);
            TxtDefaultCashDeskFloatAccount.Margin = new Padding(4, 3, 4, 3);
            TxtDefaultCashDeskFloatAccount.Name = "TxtDefaultCashDeskFloatAccount";
            TxtDefaultCashDeskFloatAccount.ReadOnly = true;
            TxtDefaultCashDeskFloatAccount.Size = new Size(153, 22);
            TxtDefaultCashDeskFloatAccount.TabIndex = 253;
            // 
            // BtnDefaultSelectCashDeskFloatAccount
            // 
            BtnDefaultSelectCashDeskFloatAccount.BackColor = Color.Transparent;
            BtnDefaultSelectCashDeskFloatAccount.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnDefaultSelectCashDeskFloatAccount.BackgroundImageLayout = ImageLayout.None;
            BtnDefaultSelectCashDeskFloatAccount.FlatAppearance.BorderSize = 0;
            BtnDefaultSelectCashDeskFloatAccount.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnDefaultSelectCashDeskFloatAccount.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnDefaultSelectCashDeskFloatAccount.FlatStyle = FlatStyle.Flat;
            BtnDefaultSelectCashDeskFloatAccount.Font = new Font("Segoe UI", 9.2F);
            BtnDefaultSelectCashDeskFloatAccount.ForeColor = Color.FromArgb(26, 46, 53);
            BtnDefaultSelectCashDeskFloatAccount.Location = new Point(87, 120);
            BtnDefaultSelectCashDeskFloatAccount.Margin = new Padding(3, 0, 3, 0);
            BtnDefaultSelectCashDeskFloatAccount.Name = "BtnDefaultSelectCashDeskFloatAccount";
            BtnDefaultSelectCashDeskFloatAccount.RightToLeft = RightToLeft.No;
            BtnDefaultSelectCashDeskFloatAccount.Size = new Size(132, 26);
            BtnDefaultSelectCashDeskFloatAccount.TabIndex = 252;
            BtnDefaultSelectCashDeskFloatAccount.Text = "Cash desk";
            BtnDefaultSelectCashDeskFloatAccount.TextAlign = ContentAlignment.MiddleRight;
            BtnDefaultSelectCashDeskFloatAccount.UseVisualStyleBackColor = false;
            BtnDefaultSelectCashDeskFloatAccount.Click += BtnDefaultSelectCashDeskFloatAccount_Click;
            // 
            // TxtDefaultCurrency
            // 
            TxtDefaultCurrency.BackColor = Color.FromArgb(240, 245, 247);
            TxtDefaultCurrency.BorderStyle = BorderStyle.None;
            TxtDefaultCurrency.Font = new Font("Segoe UI", 9.2F);
            TxtDefaultCurrency.ForeColor = Color.FromArgb(74, 93, 102);
            TxtDefaultCurrency.Location = new Point(222, 266);
            TxtDefaultCurrency.Margin = new Padding(4, 3, 4, 3);
            TxtDefaultCurrency.Name = "TxtDefaultCurrency";
            TxtDefaultCurrency.ReadOnly = true;
            TxtDefaultCurrency.Size = new Size(153, 22);
            TxtDefaultCurrency.TabIndex = 254;
            // 
            // BtnDefaultCurrencySelect
            // 
            BtnDefaultCurrencySelect.BackColor = Color.Transparent;
            BtnDefaultCurrencySelect.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnDefaultCurrencySelect.BackgroundImageLayout = ImageLayout.None;
            BtnDefaultCurrencySelect.FlatAppearance.BorderSize = 0;
            BtnDefaultCurrencySelect.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnDefaultCurrencySelect.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnDefaultCurrencySelect.FlatStyle = FlatStyle.Flat;
            BtnDefaultCurrencySelect.Font = new Font("Segoe UI", 9.2F);
            BtnDefaultCurrencySelect.ForeColor = Color.FromArgb(26, 46, 53);
            BtnDefaultCurrencySelect.Location = new Point(112, 264);
            BtnDefaultCurrencySelect.Margin = new Padding(3, 0, 3, 0);
            BtnDefaultCurrencySelect.Name = "BtnDefaultCurrencySelect";
            BtnDefaultCurrencySelect.RightToLeft = RightToLeft.No;
            BtnDefaultCurrencySelect.Size = new Size(107, 26);
            BtnDefaultCurrencySelect.TabIndex = 255;
            BtnDefaultCurrencySelect.Text = "Currency";
            BtnDefaultCurrencySelect.TextAlign = ContentAlignment.MiddleRight;
            BtnDefaultCurrencySelect.UseVisualStyleBackColor = false;
            BtnDefaultCurrencySelect.Click += BtnDefaultCurrencySelect_Click;
            // 
            // BtnDefaultCostPriceCalculationMethodSelect
            // 
            BtnDefaultCostPriceCalculationMethodSelect.BackColor = Color.Transparent;
            BtnDefaultCostPriceCalculationMethodSelect.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnDefaultCostPriceCalculationMethodSelect.BackgroundImageLayout = ImageLayout.None;
            BtnDefaultCostPriceCalculationMethodSelect.FlatAppearance.BorderSize = 0;
            BtnDefaultCostPriceCalculationMethodSelect.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnDefaultCostPriceCalculationMethodSelect.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnDefaultCostPriceCalculationMethodSelect.FlatStyle = FlatStyle.Flat;
            BtnDefaultCostPriceCalculationMethodSelect.Font = new Font("Segoe UI", 9.2F);
            BtnDefaultCostPriceCalculationMethodSelect.ForeColor = Color.FromArgb(26, 46, 53);
            BtnDefaultCostPriceCalculationMethodSelect.Location = new Point(32, 300);
            BtnDefaultCostPriceCalculationMethodSelect.Margin = new Padding(3, 0, 3, 0);
            BtnDefaultCostPriceCalculationMethodSelect.Name = "BtnDefaultCostPriceCalculationMethodSelect";
            BtnDefaultCostPriceCalculationMethodSelect.RightToLeft = RightToLeft.No;
            BtnDefaultCostPriceCalculationMethodSelect.Size = new Size(187, 26);
            BtnDefaultCostPriceCalculationMethodSelect.TabIndex = 257;
            BtnDefaultCostPriceCalculationMethodSelect.Text = "Cost price calculation";
            BtnDefaultCostPriceCalculationMethodSelect.TextAlign = ContentAlignment.MiddleRight;
            BtnDefaultCostPriceCalculationMethodSelect.UseVisualStyleBackColor = false;
            BtnDefaultCostPriceCalculationMethodSelect.Click += BtnDefaultCostPriceCalculationMethodSelect_Click;
            // 
            // TxtDefaultCostPriceCalculationMethod
            // 
            TxtDefaultCostPriceCalculationMethod.BackColor = Color.FromArgb(240, 245, 247);
            TxtDefaultCostPriceCalculationMethod.BorderStyle = BorderStyle.None;
            TxtDefaultCostPriceCalculationMethod.Font = new Font("Segoe UI", 9.2F);
            TxtDefaultCostPriceCalculationMethod.ForeColor = Color.FromArgb(74, 93, 102);
            TxtDefaultCostPriceCalculationMethod.Location = new Point(222, 302);
            TxtDefaultCostPriceCalculationMethod.Margin = new Padding(4, 3, 4, 3);
            TxtDefaultCostPriceCalculationMethod.Name = "TxtDefaultCostPriceCalculationMethod";
            TxtDefaultCostPriceCalculationMethod.ReadOnly = true;
            TxtDefaultCostPriceCalculationMethod.Size = new Size(153, 22);
            TxtDefaultCostPriceCalculationMethod.TabIndex = 256;
            // 
            // TxtDefaultCustomer
            // 
            TxtDefaultCustomer.BackColor = Color.FromArgb(240, 245, 247);
            TxtDefaultCustomer.BorderStyle = BorderStyle.None;
            TxtDefaultCustomer.Font = new Font("Segoe UI", 9.2F);
            TxtDefaultCustomer.ForeColor = Color.FromArgb(74, 93, 102);
            TxtDefaultCustomer.Location = new Point(222, 86);
            TxtDefaultCustomer.Margin = new Padding(4, 3, 4, 3);
            TxtDefaultCustomer.Name = "TxtDefaultCustomer";
            TxtDefaultCustomer.ReadOnly = true;
            TxtDefaultCustomer.Size = new Size(478, 22);
            TxtDefaultCustomer.TabIndex = 259;
            // 
            // BtnDefaultSelectCustomer
            // 
            BtnDefaultSelectCustomer.BackColor = Color.Transparent;
            BtnDefaultSelectCustomer.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnDefaultSelectCustomer.BackgroundImageLayout = ImageLayout.None;
            BtnDefaultSelectCustomer.FlatAppearance.BorderSize = 0;
            BtnDefaultSelectCustomer.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnDefaultSelectCustomer.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnDefaultSelectCustomer.FlatStyle = FlatStyle.Flat;
            BtnDefaultSelectCustomer.Font = new Font("Segoe UI", 9.2F);
            BtnDefaultSelectCustomer.ForeColor = Color.FromArgb(26, 46, 53);
            BtnDefaultSelectCustomer.Location = new Point(87, 84);
            BtnDefaultSelectCustomer.Margin = new Padding(3, 0, 3, 0);
            BtnDefaultSelectCustomer.Name = "BtnDefaultSelectCustomer";
            BtnDefaultSelectCustomer.RightToLeft = RightToLeft.No;
            BtnDefaultSelectCustomer.Size = new Size(132, 26);
            BtnDefaultSelectCustomer.TabIndex = 258;
            BtnDefaultSelectCustomer.Text = "Customer";
            BtnDefaultSelectCustomer.TextAlign = ContentAlignment.MiddleRight;
            BtnDefaultSelectCustomer.UseVisualStyleBackColor = false;
            BtnDefaultSelectCustomer.Click += BtnDefaultSelectCustomer_Click;
            // 
            // BtnClearDefaultCustomer
            // 
            BtnClearDefaultCustomer.BackColor = Color.Transparent;
            BtnClearDefaultCustomer.BackgroundImage = Properties.Resources.Cancel16x16;
            BtnClearDefaultCustomer.BackgroundImageLayout = ImageLayout.Center;
            BtnClearDefaultCustomer.FlatAppearance.BorderSize = 0;
            BtnClearDefaultCustomer.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnClearDefaultCustomer.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnClearDefaultCustomer.FlatStyle = FlatStyle.Flat;
            BtnClearDefaultCustomer.Font = new Font("Segoe UI", 9.2F);
            BtnClearDefaultCustomer.ForeColor = Color.FromArgb(26, 46, 53);
            BtnClearDefaultCustomer.Location = new Point(705, 84);
            BtnClearDefaultCustomer.Name = "BtnClearDefaultCustomer";
            BtnClearDefaultCustomer.Size = new Size(24, 26);
            BtnClearDefaultCustomer.TabIndex = 260;
            BtnClearDefaultCustomer.UseVisualStyleBackColor = false;
            BtnClearDefaultCustomer.Click += BtnClearDefaultCustomer_Click;
            // 
            // TxtPhoneRegion
            // 
            TxtPhoneRegion.BackColor = Color.FromArgb(240, 245, 247);
            TxtPhoneRegion.BorderStyle = BorderStyle.None;
            TxtPhoneRegion.Font = new Font("Segoe UI", 9.2F);
            TxtPhoneRegion.ForeColor = Color.FromArgb(74, 93, 102);
            TxtPhoneRegion.Location = new Point(222, 338);
            TxtPhoneRegion.Margin = new Padding(4, 3, 4, 3);
            TxtPhoneRegion.Name = "TxtPhoneRegion";
            TxtPhoneRegion.ReadOnly = true;
            TxtPhoneRegion.Size = new Size(153, 22);
            TxtPhoneRegion.TabIndex = 262;
            // 
            // BtnSelectRegion
            // 
            BtnSelectRegion.BackColor = Color.Transparent;
            BtnSelectRegion.BackgroundImage = Properties.Resources.Wizard24x24;
            BtnSelectRegion.BackgroundImageLayout = ImageLayout.None;
            BtnSelectRegion.FlatAppearance.BorderSize = 0;
            BtnSelectRegion.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnSelectRegion.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnSelectRegion.FlatStyle = FlatStyle.Flat;
            BtnSelectRegion.Font = new Font("Segoe UI", 9.2F);
            BtnSelectRegion.ForeColor = Color.FromArgb(26, 46, 53);
            BtnSelectRegion.Location = new Point(84, 336);
            BtnSelectRegion.Margin = new Padding(3, 0, 3, 0);
            BtnSelectRegion.Name = "BtnSelectRegion";
            BtnSelectRegion.RightToLeft = RightToLeft.No;
            BtnSelectRegion.Size = new Size(135, 26);
            BtnSelectRegion.TabIndex = 261;
            BtnSelectRegion.Text = "Phone region";
            BtnSelectRegion.TextAlign = ContentAlignment.MiddleRight;
            BtnSelectRegion.UseVisualStyleBackColor = false;
            BtnSelectRegion.Click += BtnSelectRegion_Click;
            // 
            // LblDefaultVatRate
            // 
            LblDefaultVatRate.AutoSize = true;
            LblDefaultVatRate.BackColor = Color.Transparent;
            LblDefaultVatRate.Font = new Font("Segoe UI", 9.2F);
            LblDefaultVatRate.ForeColor = Color.FromArgb(26, 46, 53);
            LblDefaultVatRate.Location = new Point(447, 194);
            LblDefaultVatRate.Name = "LblDefaultVatRate";
            LblDefaultVatRate.Size = new Size(188, 22);
            LblDefaultVatRate.TabIndex = 263;
            LblDefaultVatRate.Text = "Default VAT rate:";
            // 
            // LblDefaultDiscountRate
            // 
            LblDefaultDiscountRate.AutoSize = true;
            LblDefaultDiscountRate.BackColor = Color.Transparent;
            LblDefaultDiscountRate.Font = new Font("Segoe UI", 9.2F);
            LblDefaultDiscountRate.ForeColor = Color.FromArgb(26, 46, 53);
            LblDefaultDiscountRate.Location = new Point(507, 158);
            LblDefaultDiscountRate.Name = "LblDefaultDiscountRate";
            LblDefaultDiscountRate.Size = new Size(128, 22);
            LblDefaultDiscountRate.TabIndex = 264;
            LblDefaultDiscountRate.Text = "Discount rate:";
            // 
            // NmsVatRate
            // 
            NmsVatRate.BackColor = Color.FromArgb(255, 255, 255);
            NmsVatRate.BorderStyle = BorderStyle.FixedSingle;
            NmsVatRate.DecimalPlaces = 1;
            NmsVatRate.Font = new Font("Segoe UI", 9.2F);
            NmsVatRate.ForeColor = Color.FromArgb(26, 46, 53);
            NmsVatRate.Location = new Point(639, 192);
            NmsVatRate.Name = "NmsVatRate";
            NmsVatRate.Size = new Size(55, 27);
            NmsVatRate.TabIndex = 265;
            NmsVatRate.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // NmsDiscountRate
            // 
            NmsDiscountRate.BackColor = Color.FromArgb(255, 255, 255);
            NmsDiscountRate.BorderStyle = BorderStyle.FixedSingle;
            NmsDiscountRate.DecimalPlaces = 1;
            NmsDiscountRate.Font = new Font("Segoe UI", 9.2F);
            NmsDiscountRate.ForeColor = Color.FromArgb(26, 46, 53);
            NmsDiscountRate.Location = new Point(638, 156);
            NmsDiscountRate.Name = "NmsDiscountRate";
            NmsDiscountRate.Size = new Size(55, 27);
            NmsDiscountRate.TabIndex = 266;
            // 
            // LblVatRatePercent
            // 
            LblVatRatePercent.AutoSize = true;
            LblVatRatePercent.BackColor = Color.Transparent;
            LblVatRatePercent.Font = new Font("Segoe UI", 9.2F);
            LblVatRatePercent.ForeColor = Color.FromArgb(26, 46, 53);
            LblVatRatePercent.Location = new Point(694, 194);
            LblVatRatePercent.Name = "LblVatRatePercent";
            LblVatRatePercent.Size = new Size(45, 22);
            LblVatRatePercent.TabIndex = 267;
            LblVatRatePercent.Text = "%";
            // 
            // LblDiscountRatePercent
            // 
            LblDiscountRatePercent.AutoSize = true;
            LblDiscountRatePercent.BackColor = Color.Transparent;
            LblDiscountRatePercent.Font = new Font("Segoe UI", 9.2F);
            LblDiscountRatePercent.ForeColor = Color.FromArgb(26, 46, 53);
            LblDiscountRatePercent.Location = new Point(694, 158);
            LblDiscountRatePercent.Name = "LblDiscountRatePercent";
            LblDiscountRatePercent.Size = new Size(45, 22);
            LblDiscountRatePercent.TabIndex = 268;
            LblDiscountRatePercent.Text = "%";
            // 
            // LblSettlementDayUnit
            // 
            LblSettlementDayUnit.AutoSize = true;
            LblSettlementDayUnit.BackColor = Color.Transparent;
            LblSettlementDayUnit.Font = new Font("Segoe UI", 9.2F);
            LblSettlementDayUnit.ForeColor = Color.FromArgb(26, 46, 53);
            LblSettlementDayUnit.Location = new Point(699, 122);
            LblSettlementDayUnit.Name = "LblSettlementDayUnit";
            LblSettlementDayUnit.Size = new Size(33, 22);
            LblSettlementDayUnit.TabIndex = 270;
            LblSettlementDayUnit.Text = "days";
            // 
            // CbCalculateKdvByDefault
            // 
            CbCalculateKdvByDefault.AutoSize = true;
            CbCalculateKdvByDefault.BackColor = Color.Transparent;
            CbCalculateKdvByDefault.Font = new Font("Segoe UI", 9.2F);
            CbCalculateKdvByDefault.ForeColor = Color.FromArgb(26, 46, 53);
            CbCalculateKdvByDefault.Location = new Point(479, 229);
            CbCalculateKdvByDefault.Name = "CbCalculateKdvByDefault";
            CbCalculateKdvByDefault.RightToLeft = RightToLeft.No;
            CbCalculateKdvByDefault.Size = new Size(250, 26);
            CbCalculateKdvByDefault.TabIndex = 271;
            CbCalculateKdvByDefault.Text = "Calculate VAT by default";
            CbCalculateKdvByDefault.UseVisualStyleBackColor = false;
            // 
            // CbHiddenOption
            // 
            CbHiddenOption.AutoSize = true;
            CbHiddenOption.BackColor = Color.Transparent;
            CbHiddenOption.Checked = true;
            CbHiddenOption.CheckState = CheckState.Checked;
            CbHiddenOption.Font = new Font("Segoe UI", 9.2F);
            CbHiddenOption.ForeColor = Color.FromArgb(26, 46, 53);
            CbHiddenOption.Location = new Point(524, 264);
            CbHiddenOption.Name = "CbHiddenOption";
            CbHiddenOption.RightToLeft = RightToLeft.No;
            CbHiddenOption.Size = new Size(205, 26);
            CbHiddenOption.TabIndex = 272;
            CbHiddenOption.Text = "Option";
            CbHiddenOption.UseVisualStyleBackColor = false;
            CbHiddenOption.Visible = false;
            // 
            // BtnClearDefaultCashDeskFloatAccount
            // 
            BtnClearDefaultCashDeskFloatAccount.BackColor = Color.Transparent;
            BtnClearDefaultCashDeskFloatAccount.BackgroundImage = Properties.Resources.Cancel16x16;
            BtnClearDefaultCashDeskFloatAccount.BackgroundImageLayout = ImageLayout.Center;
            BtnClearDefaultCashDeskFloatAccount.FlatAppearance.BorderSize = 0;
            BtnClearDefaultCashDeskFloatAccount.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnClearDefaultCashDeskFloatAccount.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnClearDefaultCashDeskFloatAccount.FlatStyle = FlatStyle.Flat;
            BtnClearDefaultCashDeskFloatAccount.Font = new Font("Segoe UI", 9.2F);
            BtnClearDefaultCashDeskFloatAccount.ForeColor = Color.FromArgb(26, 46, 53);
            BtnClearDefaultCashDeskFloatAccount.Location = new Point(381, 120);
            BtnClearDefaultCashDeskFloatAccount.Name = "BtnClearDefaultCashDeskFloatAccount";
            BtnClearDefaultCashDeskFloatAccount.Size = new Size(24, 26);
            BtnClearDefaultCashDeskFloatAccount.TabIndex = 273;
            BtnClearDefaultCashDeskFloatAccount.UseVisualStyleBackColor = false;
            BtnClearDefaultCashDeskFloatAccount.Click += BtnClearDefaultCashDeskFloatAccount_Click;
            // 
            // BtnClearDefaultProductFloatAccountType
            // 
            BtnClearDefaultProductFloatAccountType.BackColor = Color.Transparent;
            BtnClearDefaultProductFloatAccountType.BackgroundImage = Properties.Resources.Cancel16x16;
            BtnClearDefaultProductFloatAccountType.BackgroundImageLayout = ImageLayout.Center;
            BtnClearDefaultProductFloatAccountType.FlatAppearance.BorderSize = 0;
            BtnClearDefaultProductFloatAccountType.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnClearDefaultProductFloatAccountType.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnClearDefaultProductFloatAccountType.FlatStyle = FlatStyle.Flat;
            BtnClearDefaultProductFloatAccountType.Font = new Font("Segoe UI", 9.2F);
            BtnClearDefaultProductFloatAccountType.ForeColor = Color.FromArgb(26, 46, 53);
            BtnClearDefaultProductFloatAccountType.Location = new Point(381, 191);
            BtnClearDefaultProductFloatAccountType.Name = "BtnClearDefaultProductFloatAccountType";
            BtnClearDefaultProductFloatAccountType.Size = new Size(24, 26);
            BtnClearDefaultProductFloatAccountType.TabIndex = 274;
            BtnClearDefaultProductFloatAccountType.UseVisualStyleBackColor = false;
            BtnClearDefaultProductFloatAccountType.Click += BtnClearDefaultProductFloatAccountType_Click;
            // 
            // BtnClearDefaultProductType
            // 
            BtnClearDefaultProductType.BackColor = Color.Transparent;
            BtnClearDefaultProductType.BackgroundImage = Properties.Resources.Cancel16x16;
            BtnClearDefaultProductType.BackgroundImageLayout = ImageLayout.Center;
            BtnClearDefaultProductType.FlatAppearance.BorderSize = 0;
            BtnClearDefaultProductType.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnClearDefaultProductType.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnClearDefaultProductType.FlatStyle = FlatStyle.Flat;
            BtnClearDefaultProductType.Font = new Font("Segoe UI", 9.2F);
            BtnClearDefaultProductType.ForeColor = Color.FromArgb(26, 46, 53);
            BtnClearDefaultProductType.Location = new Point(381, 154);
            BtnClearDefaultProductType.Name = "BtnClearDefaultProductType";
            BtnClearDefaultProductType.Size = new Size(24, 26);
            BtnClearDefaultProductType.TabIndex = 275;
            BtnClearDefaultProductType.UseVisualStyleBackColor = false;
            BtnClearDefaultProductType.Click += BtnClearDefaultProductType_Click;
            // 
            // BtnClearDefaultPriceType
            // 
            BtnClearDefaultPriceType.BackColor = Color.Transparent;
            BtnClearDefaultPriceType.BackgroundImage = Properties.Resources.Cancel16x16;
            BtnClearDefaultPriceType.BackgroundImageLayout = ImageLayout.Center;
            BtnClearDefaultPriceType.FlatAppearance.BorderSize = 0;
            BtnClearDefaultPriceType.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            BtnClearDefaultPriceType.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            BtnClearDefaultPriceType.FlatStyle = FlatStyle.Flat;
            BtnClearDefaultPriceType.Font = new Font("Segoe UI", 9.2F);
            BtnClearDefaultPriceType.ForeColor = Color.FromArgb(26, 46, 53);
            BtnClearDefaultPriceType.Location = new Point(381, 228);
            BtnClearDefaultPriceType.Name = "BtnClearDefaultPriceType";
            BtnClearDefaultPriceType.Size = new Size(24, 26);
            BtnClearDefaultPriceType.TabIndex = 276;
            BtnClearDefaultPriceType.UseVisualStyleBackColor = false;
            BtnClearDefaultPriceType.Click += BtnClearDefaultPriceType_Click;
            // 
            // FrmDefaultSettings
            // 
            AcceptButton = BtnKaydet;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(784, 461);
            Controls.Add(BtnClearDefaultPriceType);
            Controls.Add(BtnClearDefaultProductType);
            Controls.Add(BtnClearDefaultProductFloatAccountType);
            Controls.Add(BtnClearDefaultCashDeskFloatAccount);
            Controls.Add(CbHiddenOption);
            Controls.Add(CbCalculateKdvByDefault);
            Controls.Add(LblSettlementDayUnit);
            Controls.Add(LblDiscountRatePercent);
            Controls.Add(LblVatRatePercent);
            Controls.Add(NmsDiscountRate);
            Controls.Add(NmsVatRate);
            Controls.Add(LblDefaultDiscountRate);
            Controls.Add(LblDefaultVatRate);
            Controls.Add(TxtPhoneRegion);
            Controls.Add(BtnSelectRegion);
            Controls.Add(BtnClearDefaultCustomer);
            Controls.Add(TxtDefaultCustomer);
            Controls.Add(BtnDefaultSelectCustomer);
            Controls.Add(BtnDefaultCostPriceCalculationMethodSelect);
            Controls.Add(TxtDefaultCostPriceCalculationMethod);
            Controls.Add(BtnDefaultCurrencySelect);
            Controls.Add(TxtDefaultCurrency);
            Controls.Add(TxtDefaultCashDeskFloatAccount);
            Controls.Add(BtnDefaultSelectCashDeskFloatAccount);
            Controls.Add(TxtDefaultProductFloatAccountType);
            Controls.Add(BtnDefaultSelectProductFloatAccountType);
            Controls.Add(TxtDefaultProductType);
            Controls.Add(BtnDefaultSelectProductType);
            Controls.Add(TxtDefaultPriceType);
            Controls.Add(BtnDefaultSelectPriceType);
            Controls.Add(BtnClose);
            Controls.Add(BtnKaydet);
            Controls.Add(TxtGenel_YedeklemeDizini);
            Controls.Add(BtnChooseGenel_YedeklemeDizini);
            Controls.Add(NmsDefaultSettlementDay);
            Controls.Add(LblDefaultSettlementDay);
            MinimumFormSize = new Size(800, 500);
            MinimumSize = new Size(800, 500);
            Name = "FrmDefaultSettings";
            Text = "FrmDefaultSettings";
            ((System.ComponentModel.ISupportInitialize)NmsDefaultSettlementDay).EndInit();
            ((System.ComponentModel.ISupportInitialize)NmsVatRate).EndInit();
            ((System.ComponentModel.ISupportInitialize)NmsDiscountRate).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

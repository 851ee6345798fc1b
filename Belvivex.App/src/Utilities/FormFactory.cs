/*
 * Builds application forms by resolving each form type through GetRequiredService and returning it
 * typed as Form, so callers see only the base class. CreateShowDocForm also forwards its type
 * string to the resolver.
 */
using Belvivex.Core.Data;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Forms.Ops.Calendar;
using Belvivex.Core.Data.Models;
using DailyBulletinReport = Belvivex.Core.Services.Reporting.FloatAccountAging.DailyBulletinReport;
using DispatchManagementForm = Belvivex.App.Forms.Scl.Delivery.DispatchManagementForm;
using FormFactory = Belvivex.App.Utilities.FormFactory;
using ReportService = Belvivex.Core.Services.Reporting.TrialBalance.ReportService;
using LedgerReport = Belvivex.Core.Services.Reporting.LedgerReport;

namespace Belvivex.App.Utilities
{
    public static partial class FormFactory
    {
        /// <summary>
        /// فرم دسترسی های کاربر به حسابهای تفصیلی
        /// </summary>
        public static Form CreateUserFloatAccountPermissionForm()
        {
            return GetRequiredService<FrmUserFloatAccountPermission>();
        }

        public static Form CreateLoginForm()
        {
            // The resolved form is held in a local only to be returned unchanged, the same result
            // as a direct return.
            var createLoginForm = GetRequiredService<FrmLogin>();
            return createLoginForm;
        }

        public static Form CreateRegisterForm()
        {
            return GetRequiredService<FrmRegister>();
        }

        public static Form CreateShowDocForm(string type)
        {
            // The caller's type string is passed unchanged to GetRequiredService along with
            // FrmShowDoc, so the form is resolved with that value.
            return GetRequiredService<FrmShowDoc>(type);
        }

        public static Form CreateOpenDocForm()
        {
            return GetRequiredService<FrmOpenDoc>();
        }
    }
}

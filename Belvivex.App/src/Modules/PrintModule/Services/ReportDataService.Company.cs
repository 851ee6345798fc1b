/*
 * Builds the company block, and optionally the branch block, that reports print. One short-lived
 * context from the class's context factory reads the company row as a projection. Then, when a
 * positive branch id is given, it reads that branch and copies its fields into the same object.
 * Any lookup that finds nothing ends in a CompanyInfoDto with empty strings rather than null or an
 * exception, so report templates can bind its fields directly.
 */
using Belvivex.App.Utilities.Helpers;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Modules.PrintModule.Services
{
    // GetCompanyInfoAsync as written in ReportDataService.BillDetails.cs (that piece is left out of the build: its bill
    // report reads tables of another data store); every report's company block is read here.
    public partial class ReportDataService : IReportDataService
    {
        /// <summary>
        /// دریافت اطلاعات شرکت و در صورت وجود، اطلاعات شعبه
        /// </summary>
        public async Task<CompanyInfoDto> GetCompanyInfoAsync(long? companyId, long? branchId)
        {
            // A missing or non-positive id skips the database and returns the all-empty block; for
            // example, companyId 0 gives an empty Name and Code.
            if (!companyId.HasValue || companyId.Value <= 0)
                return new CompanyInfoDto();

            // The context is disposed when the method returns, and AsNoTracking on both queries
            // keeps these read-only rows out of its change tracker.
            using var context = _dbContextFactory.CreateDbContext();

            // دریافت اطلاعات شرکت
            var company = await context.Companies
                .AsNoTracking()
                .Where(c => c.Id == companyId.Value)
                .Select(c => new CompanyInfoDto
                {
                    Code = c.Code ?? "",
                    Name = c.Name ?? "",
                    NationalId = c.NationalId ?? "",
                    EconomicCode = c.EconomicCode ?? "",
                    PostalCode = c.PostalCode ?? "",
                    Address = c.Address ?? "",
                    Phone = "" + MobileNumberFormatter.Format(c.Phone) ?? "",
                    Mobile = "" + MobileNumberFormatter.Format(c.Mobile) ?? "",
                    FullAddress = c.Address ?? "",
                    ContactInfo = "" + string.Format("", MobileNumberFormatter.Format(c.Phone) ?? "", MobileNumberFormatter.Format(c.Mobile) ?? "") + ""
                })
                .FirstOrDefaultAsync();

            // When no company has that id, the branch lookup is skipped and the empty block is
            // returned, so a branch is never printed without its company.
            if (company == null)
                return new CompanyInfoDto();

            // دریافت اطلاعات شعبه
            if (branchId.HasValue && branchId.Value > 0)
            {
                // Matching on CompanyId as well as Id means a branch id that belongs to another
                // company finds nothing.
                var branch = await context.Branches
                    .AsNoTracking()
                    .FirstOrDefaultAsync(b => b.Id == branchId.Value && b.CompanyId == companyId.Value);

                // When no branch matches, the branch strings stay empty and both branch flags stay
                // false, while the company fields are kept.
                if (branch != null)
                {
                    company.BranchCode = branch.Code ?? "";
                    company.BranchName = branch.Name ?? "";
                    company.BranchPhone = branch.PhoneNumber ?? "";
                    company.BranchAddress = branch.Address ?? "";
                    company.BranchDescription = branch.Description ?? "";
                    company.BranchIsDefault = branch.IsDefault;
                    company.BranchIsActive = branch.IsActive;
                }
            }

            return company;
        }
    }

    /// <summary>Company (and branch) block of a printed report.</summary>
    public class CompanyInfoDto
    {
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public string NationalId { get; set; } = "";
        public string EconomicCode { get; set; } = "";
        public string PostalCode { get; set; } = "";
        public string Address { get; set; } = "";
        public string Phone { get; set; } = "";
        public string Mobile { get; set; } = "";
        public string FullAddress { get; set; } = "";
        public string ContactInfo { get; set; } = "";
        public string BranchCode { get; set; } = "";
        public string BranchName { get; set; } = "";
        public string BranchPhone { get; set; } = "";
        public string BranchAddress { get; set; } = "";
        public string BranchDescription { get; set; } = "";
        public bool BranchIsDefault { get; set; }
        public bool BranchIsActive { get; set; }
    }
}

/*
 * Reads and writes tax invoice headers and their detail lines through Entity Framework Core,
 * scoped by the company, branch and fiscal year in Session.Current. Each database method opens its
 * own DBContext from the injected factory and disposes it before returning, so no tracked state is
 * shared between calls, and results outlive the context that loaded them. Listing builds a
 * filtered, date-ordered query, runs it, and then adds row numbers and captions in memory. The
 * cancellation, correction and return creators copy header fields from an existing invoice, take
 * the next invoice number in the session scope, link back through SourceInvoiceId and Irtaxid, and
 * save the header and its lines in one SaveChangesAsync call. The update, delete and status
 * methods load tracked entities, change them and save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Dtos;
using Belvivex.App.Modules.TaxModule.Configs;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.Utilities;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Modules.TaxModule.Services
{
    public partial class TaxInvoiceService : ITaxInvoiceService
    {
        /// <summary>
        /// Produces a fresh context for each call. Because contexts are never kept in fields, this
        /// service can serve overlapping calls without sharing change tracking between them.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private readonly ITaxHelperService _taxHelperService;
        public TaxInvoiceService(IDbContextFactory<DBContext> dbContextFactory, ITaxHelperService taxHelperService)
        {
            _dbContextFactory = dbContextFactory;
            _taxHelperService = taxHelperService;
        }
        /// <summary>
        /// Returns the invoices of the current company, branch and fiscal year that match every
        /// filter that is set, newest date first. Filtering and ordering run in the database.
        /// Captions and the 1-based RowNumber are added in memory after the rows are fetched. A
        /// null or empty filter value skips that condition, so an empty filter object returns the
        /// whole scope.
        /// </summary>
        public async Task<List<TaxInvoiceListViewModel>> GetFilteredInvoicesAsync(TaxInvoiceFilterDto filter, CancellationToken cancellationToken = default)
        {
            // The scope ids are read before the null check, so Session.Current must be set even
            // when the call is going to throw.
            long companyId = Session.Current.CompanyId;
            long branchId = Session.Current.BranchId;
            long fiscalYearId = Session.Current.FiscalYearId;
            if (filter == null)
            {
                throw new ArgumentNullException(ela.jfo.LZ());
            }
            // The token is passed only to context creation. The later query is not given it, so
            // cancellation after this point does not stop the fetch.
            DBContext context = await _dbContextFactory.CreateDbContextAsync(cancellationToken);
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                // The scope condition is applied before any projection, so every later filter
                // narrows an already scoped set. The projection copies only the columns the list
                // needs. The detail lines are not loaded.
                IQueryable<TaxInvoiceListViewModel> queryable = from i in context.TaxInvoices
                                                                where i.CompanyId == companyId && i.BranchId == branchId && i.FiscalYearId == fiscalYearId
                                                                select i into x
                                                                select new TaxInvoiceListViewModel
                                                                {
                                                                    Id = x.Id,
                                                                    SourceInvoiceId = x.SourceInvoiceId,
                                                                    InvoiceNumber = x.InvoiceNumber,
                                                                    InvoiceFdate = x.InvoiceFdate,
                                                                    taxid = x.Taxid,
                                                                    irtaxid = x.Irtaxid,
                                                                    UId = x.Uid,
                                                                    ReferenceNumber = x.ReferenceNumber,
                                                                    SendStatusId = x.SendStatusId,
                                                                    ApprovalStatus = x.ApprovalStatus,
                                                                    isRevoked = x.IsRevoked,
                                                                    inty = x.Inty,
                                                                    inp = x.Inp,
                                                                    ins = x.Ins,
                                                                    setm = x.Setm,
                                                                    tob = x.Tob,
                                                                    bid = x.Bid,
                                                                    tinb = x.Tinb,
                                                                    bpc = x.Bpc,
                                                                    bpn = x.Bpn,
                                                                    tprdis = x.Tprdis,
                                                                    tdis = x.Tdis,
                                                                    tadis = x.Tadis,
                                                                    tvam = x.Tvam,
                                                                    tbill = x.Tbill,
                                                                    nti1 = x.Nti1,
                                                                    nti2 = x.Nti2,
                                                                    InvoiceNote = x.InvoiceNote
                                                                };
                // Dates are compared as strings, so the range is correct only when stored dates
                // and filter values share one fixed-width, zero-padded layout. Either bound can be
                // given alone, and both bounds are inclusive.
                if (!string.IsNullOrEmpty(filter.DateFrom))
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.InvoiceFdate.CompareTo(filter.DateFrom) >= 0);
                }
                if (!string.IsNullOrEmpty(filter.DateTo))
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.InvoiceFdate.CompareTo(filter.DateTo) <= 0);
                }
                // Tax ids must match exactly. No trimming or partial matching is done here, unlike
                // SearchText below.
                if (!string.IsNullOrEmpty(filter.TaxId))
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.taxid == filter.TaxId);
                }
                if (!string.IsNullOrEmpty(filter.IrTaxId))
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.irtaxid == filter.IrTaxId);
                }
                // Each list filter below applies only when its list has at least one entry. Rows
                // whose field is null are dropped once the filter is active, because of the
                // HasValue check, so a null field never matches any list.
                if (filter.InvoicePatterns != null && filter.InvoicePatterns.Count > 0)
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.inp.HasValue && filter.InvoicePatterns.Contains(x.inp.Value));
                }
                if (filter.InvoiceTypes != null && filter.InvoiceTypes.Count > 0)
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.inty.HasValue && filter.InvoiceTypes.Contains(x.inty.Value));
                }
                if (filter.InvoiceSubjects != null && filter.InvoiceSubjects.Count > 0)
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.ins.HasValue && filter.InvoiceSubjects.Contains(x.ins.Value));
                }
                if (filter.SettlementTypes != null && filter.SettlementTypes.Count > 0)
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.setm.HasValue && filter.SettlementTypes.Contains(x.setm.Value));
                }
                if (filter.BuyerTypes != null && filter.BuyerTypes.Count > 0)
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.tob.HasValue && filter.BuyerTypes.Contains(x.tob.Value));
                }
                // The status lists are matched directly against the row value, with no null guard.
                if (filter.SendStatuses != null && filter.SendStatuses.Count > 0)
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => filter.SendStatuses.Contains(x.SendStatusId));
                }
                if (filter.ApprovalStatuses != null && filter.ApprovalStatuses.Count > 0)
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => filter.ApprovalStatuses.Contains(x.ApprovalStatus));
                }
                // Buyer ids are matched by exact string equality. A row with no buyer id is
                // excluded whenever this filter is active.
                if (filter.BuyerIds != null && filter.BuyerIds.Count > 0)
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.bid != null && filter.BuyerIds.Contains(x.bid));
                }
                // The text is trimmed once and matched as a substring against the invoice number
                // (converted to text), the reference number, the buyer id, tinb and bpn. A row
                // matches if any one of them contains the text. For example, "  45 " becomes "45"
                // and matches invoice number 1453 or a reference number "A-045". A text made only
                // of whitespace applies no filter.
                if (!string.IsNullOrWhiteSpace(filter.SearchText))
                {
                    string searchText = filter.SearchText.Trim();
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => (x.InvoiceNumber != null && x.InvoiceNumber.ToString()!.Contains(searchText)) || (x.ReferenceNumber != null && x.ReferenceNumber.Contains(searchText)) || (x.bid != null && x.bid.Contains(searchText)) || (x.tinb != null && x.tinb.Contains(searchText)) || (x.bpn != null && x.bpn.Contains(searchText)));
                }
                // Keeps only rows whose revoked flag is exactly false.
                if (filter.ExcludeRevoked)
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.isRevoked == false);
                }
                // Drops rows whose send status is 0. Every other status is kept.
                if (filter.ExcludeZeroSendStatus)
                {
                    queryable = queryable.Where((TaxInvoiceListViewModel x) => x.SendStatusId != 0);
                }
                // The order is set in the database. AsEnumerable then streams the rows into
                // memory, where the indexed Select numbers them in that order. So the newest
                // invoice gets RowNumber 1, and ties on the date keep whatever order the database
                // returns. The caption helpers run in memory because they are ordinary methods
                // that the query cannot translate.
                IQueryable<TaxInvoiceListViewModel> query = queryable.OrderByDescending((TaxInvoiceListViewModel x) => x.InvoiceFdate);

                // اضافه کردن RowNumber با استفاده از Select با overload index
                var resultWithRow = query
                    .AsEnumerable()
                    .Select((x, index) => new TaxInvoiceListViewModel
                    {
                        RowNumber = index + 1,
                        Id = x.Id,
                        SourceInvoiceId = x.SourceInvoiceId,
                        InvoiceNumber = x.InvoiceNumber,
                        InvoiceFdate = x.InvoiceFdate,
                        taxid = x.taxid,
                        irtaxid = x.irtaxid,
                        UId = x.UId,
                        ReferenceNumber = x.ReferenceNumber,
                        SendStatusId = x.SendStatusId,
                        SendStatusCaption = GetSendStatusCaption(x.SendStatusId),
                        ApprovalStatus = x.ApprovalStatus,
                        ApprovalStatusCaption = ApprovalStatusHelper.ToPersian(x.ApprovalStatus),
                        isRevoked = x.isRevoked,
                        inty = x.inty,
                        InvoiceTypeCaption = (x.inty.HasValue ? AppEnumHelper.GetName<TaxEnums.InvoiceElectronicType>(x.inty.Value) : null),
                        inp = x.inp,
                        InvoicePatternCaption = (x.inp.HasValue ? AppEnumHelper.GetName<TaxEnums.InvoicePattern>(x.inp.Value) : null),
                        ins = x.ins,
                        InvoiceSubjectCaption = (x.ins.HasValue ? AppEnumHelper.GetName<TaxEnums.InvoiceSubject>(x.ins.Value) : null),
                        setm = x.setm,
                        SettlementTypeCaption = (x.setm.HasValue ? AppEnumHelper.GetName<TaxEnums.SettlementType>(x.setm.Value) : null),
                        tob = x.tob,
                        BuyerTypeCaption = (x.tob.HasValue ? AppEnumHelper.GetName<TaxEnums.PersonType>(x.tob.Value) : null),
                        bid = x.bid,
                        tinb = x.tinb,
                        bpc = x.bpc,
                        bpn = x.bpn,
                        tprdis = x.tprdis,
                        tdis = x.tdis,
                        tadis = x.tadis,
                        tvam = x.tvam,
                        tbill = x.tbill,
                        nti1 = x.nti1,
                        nti2 = x.nti2,
                        InvoiceNote = x.InvoiceNote
                    })
                    .ToList();

                // The list is fully built before the context is disposed. An empty list is
                // returned when nothing matches.
                return resultWithRow;
            }
        }
        /// <summary>
        /// Loads one invoice by primary key, with its detail lines, and returns null when no row
        /// has that id. No company, branch or fiscal-year scope is applied.
        /// </summary>
        public async Task<TaxInvoices?> GetInvoiceByIdAsync(long id)
        {
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            TaxInvoices? result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                result = await context.TaxInvoices.Include((TaxInvoices x) => x.TaxInvoiceDetails).FirstOrDefaultAsync((TaxInvoices x) => x.Id == id);
            }
            return result;
        }
        /// <summary>
        /// Finds the newest non-revoked invoice that shares the given SourceInvoiceId and whose Ins
        /// equals the Normal value. "Newest" means highest Id, not latest date. Its detail lines
        /// are included. Returns null when none qualifies.
        /// </summary>
        public async Task<TaxInvoices?> GetInvoiceBySourceIdAsync(long sourceInvoiceId)
        {
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            TaxInvoices? result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                result = await context.TaxInvoices.Include((TaxInvoices x) => x.TaxInvoiceDetails).Where(x => x.SourceInvoiceId == sourceInvoiceId && x.IsRevoked == false && x.Ins == (byte)TaxEnums.InvoicePattern.Normal).OrderByDescending((TaxInvoices x) => x.Id).FirstOrDefaultAsync();
            }
            return result;
        }
        /// <summary>
        /// Returns the lines of one invoice as view models, in Id order, which follows insertion
        /// order for generated keys. The entities are fetched first and then mapped in memory. An
        /// unknown invoice id yields an empty list.
        /// </summary>
        public async Task<List<TaxInvoiceDetailViewModel>> GetInvoiceDetailsAsync(long taxInvoiceId)
        {
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            List<TaxInvoiceDetailViewModel> result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                result = (from x in await (from x in context.TaxInvoiceDetails
                                           where x.TaxInvoiceId == taxInvoiceId
                                           orderby x.Id
                                           select x).ToListAsync()
                          select new TaxInvoiceDetailViewModel
                          {
                              Id = x.Id,
                              Sstid = x.Sstid,
                              Sstt = x.Sstt,
                              Am = x.Am,
                              Mu = x.Mu,
                              Nw = x.Nw,
                              Fee = x.Fee,
                              Cfee = x.Cfee,
                              Cut = x.Cut,
                              Exr = x.Exr,
                              Ssrv = x.Ssrv,
                              Sscv = x.Sscv,
                              Prdis = x.Prdis,
                              Dis = x.Dis,
                              Adis = x.Adis,
                              Vra = x.Vra,
                              Vam = x.Vam,
                              Odam = x.Odam,
                              Olam = x.Olam,
                              Consfee = x.Consfee,
                              Spro = x.Spro,
                              Bros = x.Bros,
                              Tcpbs = x.Tcpbs,
                              Cop = x.Cop,
                              Vop = x.Vop,
                              Bsrn = x.Bsrn,
                              Tsstam = x.Tsstam,
                              Cui = x.Cui,
                              Cpr = x.Cpr,
                              Sovat = x.Sovat,
                              InvoiceDetailNote = x.InvoiceDetailNote
                          }).ToList();
            }
            return result;
        }
        /// <summary>
        /// Reads only the bpn column of one invoice. The result is null both when the invoice does
        /// not exist and when its bpn is null, so callers cannot tell these cases apart from the
        /// value.
        /// </summary>
        public async Task<string> GetBuyerNameAsync(long taxInvoiceId)
        {
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            string value;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                value = await context.TaxInvoices.Where((TaxInvoices x) => x.Id == taxInvoiceId).Select(x => x.Bpn).FirstOrDefaultAsync();
            }
            return value;
        }
        /// <summary>
        /// Stamps the caller's invoice with the session company, branch and fiscal year,
        /// overwriting whatever it held, then inserts it together with any detail lines attached to
        /// it. The passed object is changed in place.
        /// </summary>
        public async Task<long> CreateInvoiceAsync(TaxInvoices invoice)
        {
            invoice.CompanyId = Session.Current.CompanyId;
            invoice.BranchId = Session.Current.BranchId;
            invoice.FiscalYearId = Session.Current.FiscalYearId;
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            long id;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                context.TaxInvoices.Add(invoice);
                // After the save, Entity Framework writes the store-generated key back into
                // invoice.Id, which is why the id is read only after this line.
                await context.SaveChangesAsync();
                id = invoice.Id;
            }
            return id;
        }
        /// <summary>
        /// Updates an existing invoice found by invoice.Id and returns false when it does not
        /// exist. Buyer and classification fields are always copied. Amounts and lines change only
        /// while the stored invoice is still New or NotSent, so an invoice past that stage keeps
        /// its amounts and lines even if the caller sends new ones.
        /// </summary>
        public async Task<bool> UpdateInvoiceAsync(TaxInvoices invoice)
        {
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            bool result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                // The record is loaded tracked, so the assignments below become UPDATE statements
                // on save. Fields not assigned here, such as numbers, dates and status, are never
                // changed by this method.
                TaxInvoices existing = await context.TaxInvoices.FirstOrDefaultAsync((TaxInvoices x) => x.Id == invoice.Id);
                if (existing == null)
                {
                    result = false;
                }
                else
                {
                    existing.InvoiceNote = invoice.InvoiceNote;
                    existing.Bid = invoice.Bid;
                    existing.Tinb = invoice.Tinb;
                    existing.Bpc = invoice.Bpc;
                    existing.Bpn = invoice.Bpn;
                    existing.Tob = invoice.Tob;
                    existing.Ins = invoice.Ins;
                    existing.Inp = invoice.Inp;
                    existing.Inty = invoice.Inty;
                    existing.Setm = invoice.Setm;
                    existing.Nti1 = invoice.Nti1;
                    existing.Nti2 = invoice.Nti2;
                    // The gate reads the status stored in the database, not the status on the
                    // incoming object.
                    if (existing.SendStatusId == (byte)TaxEnums.SendStatus.New || existing.SendStatusId == (byte)TaxEnums.SendStatus.NotSent)
                    {
                        existing.Tprdis = invoice.Tprdis;
                        existing.Tdis = invoice.Tdis;
                        existing.Tadis = invoice.Tadis;
                        existing.Tvam = invoice.Tvam;
                        existing.Tbill = invoice.Tbill;
                        existing.Cap = invoice.Cap;
                        existing.Insp = invoice.Insp;
                        existing.Tvop = invoice.Tvop;
                        // Lines are replaced only when the caller supplies at least one line. A
                        // null or empty list leaves the stored lines untouched rather than
                        // clearing them, even though the header totals above are still
                        // overwritten.
                        if (invoice.TaxInvoiceDetails != null && invoice.TaxInvoiceDetails.Any())
                        {
                            // All old lines are deleted and new rows are inserted, rather than
                            // being matched and edited. Line ids therefore change on every update
                            // that replaces lines.
                            List<TaxInvoiceDetails> oldDetails = await context.TaxInvoiceDetails.Where((TaxInvoiceDetails x) => x.TaxInvoiceId == invoice.Id).ToListAsync();
                            if (oldDetails.Any())
                            {
                                context.TaxInvoiceDetails.RemoveRange(oldDetails);
                            }
                            // New lines are built from scratch instead of attaching the caller's
                            // objects. This forces the invoice id and the session scope onto each
                            // line and leaves their Id to be generated.
                            List<TaxInvoiceDetails> newDetails = invoice.TaxInvoiceDetails.Select((TaxInvoiceDetails x) => new TaxInvoiceDetails
                            {
                                TaxInvoiceId = invoice.Id,
                                CompanyId = Session.Current.CompanyId,
                                BranchId = Session.Current.BranchId,
                                FiscalYearId = Session.Current.FiscalYearId,
                                Sstid = x.Sstid,
                                Sstt = x.Sstt,
                                Am = x.Am,
                                Mu = x.Mu,
                                Nw = x.Nw,
                                Fee = x.Fee,
                                Cfee = x.Cfee,
                                Cut = x.Cut,
                                Exr = x.Exr,
                                Ssrv = x.Ssrv,
                                Sscv = x.Sscv,
                                Prdis = x.Prdis,
                                Dis = x.Dis,
                                Adis = x.Adis,
                                Vra = x.Vra,
                                Vam = x.Vam,
                                Odam = x.Odam,
                                Olam = x.Olam,
                                Consfee = x.Consfee,
                                Spro = x.Spro,
                                Bros = x.Bros,
                                Tcpbs = x.Tcpbs,
                                Cop = x.Cop,
                                Vop = x.Vop,
                                Bsrn = x.Bsrn,
                                Tsstam = x.Tsstam,
                                Cui = x.Cui,
                                Cpr = x.Cpr,
                                Sovat = x.Sovat,
                                InvoiceDetailNote = x.InvoiceDetailNote
                            })
                            .ToList();
                            context.TaxInvoiceDetails.AddRange(newDetails);
                        }
                    }
                    // One save sends the header changes, the line deletions and the line inserts
                    // together. If it throws, none of them are committed.
                    await context.SaveChangesAsync();
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Deletes the requested invoices that qualify and reports what was skipped. Only invoices
        /// in the session fiscal year whose SendStatusId is 2 and whose Taxid is empty are removed.
        /// For example, with ids [5, 6, 7], where 5 is from another year, 6 has status 2 and no tax
        /// id, and 7 has a tax id: NonCurrentYearIds is [5], 6 is deleted, and 7 is listed as
        /// non-deletable.
        /// </summary>
        public async Task<TaxDeleteResultDto> DeleteInvoicesAsync(List<long> taxInvoiceIds)
        {
            // A null or empty list returns a failure result without opening a context.
            if (taxInvoiceIds == null || taxInvoiceIds.Count == 0)
            {
                return new TaxDeleteResultDto
                {
                    Success = false,
                    Message = ela.jfo.jx()
                };
            }
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            TaxDeleteResultDto result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                // Ids that match no row are dropped silently. They appear in none of the result
                // lists.
                List<TaxInvoices> invoices = await context.TaxInvoices.AsNoTracking().Where((TaxInvoices x) => taxInvoiceIds.Contains(x.Id)).ToListAsync();
                // The fiscal year is compared against the session value, but company and branch
                // are not checked here.
                List<TaxInvoices> currentInvoices = invoices.Where((TaxInvoices x) => x.FiscalYearId == Session.Current.FiscalYearId).ToList();
                List<TaxInvoices> otherFiscalYearInvoices = invoices.Where((TaxInvoices x) => x.FiscalYearId != Session.Current.FiscalYearId).ToList();
                List<long> nonCurrentYearIds = otherFiscalYearInvoices.Select((TaxInvoices x) => x.Id).ToList();
                // The non-deletable condition is the exact negation of the deletable one below, so
                // every current-year invoice lands in exactly one of the two groups.
                List<string> nonDeletableNumbers = currentInvoices.Where((TaxInvoices x) => x.SendStatusId != 2 || !string.IsNullOrEmpty(x.Taxid)).Select(x => x.InvoiceNumber.ToString()).ToList();
                List<long> nonDeletableIds = currentInvoices.Where((TaxInvoices x) => x.SendStatusId != 2 || !string.IsNullOrEmpty(x.Taxid)).Select((TaxInvoices x) => x.Id).ToList();
                List<long> deletableIds = currentInvoices.Where((TaxInvoices x) => x.SendStatusId == 2 && string.IsNullOrEmpty(x.Taxid)).Select((TaxInvoices x) => x.Id).ToList();
                // When nothing qualifies, no delete is attempted, and the skipped ids are still
                // returned so the caller can show why.
                if (deletableIds.Count == 0)
                {
                    result = new TaxDeleteResultDto
                    {
                        Success = false,
                        Message = ela.jfo.oe(),
                        NonDeletableInvoiceNumbers = nonDeletableNumbers,
                        NonDeletableIds = nonDeletableIds,
                        NonCurrentYearIds = nonCurrentYearIds
                    };
                }
                else
                {
                    // The rows are loaded again with tracking, because the first read used
                    // AsNoTracking and RemoveRange needs tracked entities.
                    List<TaxInvoices> invoicesToDelete = await context.TaxInvoices.Where((TaxInvoices x) => deletableIds.Contains(x.Id)).ToListAsync();
                    context.TaxInvoices.RemoveRange(invoicesToDelete);
                    await context.SaveChangesAsync();
                    // DeletedCount is the number of ids chosen for deletion, not a count read back
                    // after the save. HasWarning is set on every successful result, even when
                    // nothing was skipped.
                    result = new TaxDeleteResultDto
                    {
                        Success = true,
                        Message = ela.jfo.gK() + deletableIds.Count + ela.jfo.gl(),
                        DeletedCount = deletableIds.Count,
                        NonDeletableInvoiceNumbers = nonDeletableNumbers,
                        NonDeletableIds = nonDeletableIds,
                        NonCurrentYearIds = nonCurrentYearIds,
                        HasWarning = true
                    };
                }
            }
            return result;
        }
        /// <summary>
        /// Creates a cancellation record that mirrors the given invoice, with money amounts
        /// negated. It returns the new record's id, or null when the original does not exist. The
        /// new record starts in status New with approval "P", points to the original through
        /// Irtaxid and shares its SourceInvoiceId, which is what HasActiveReferenceInvoiceAsync and
        /// HasCancellationRecordAsync match on.
        /// </summary>
        public async Task<long?> CreateCancellationRecordAsync(long originalInvoiceId)
        {
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            long? result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                // The lines are included because every original line is copied into the
                // cancellation record.
                TaxInvoices originalInvoice = await context.TaxInvoices.Include((TaxInvoices x) => x.TaxInvoiceDetails).FirstOrDefaultAsync((TaxInvoices x) => x.Id == originalInvoiceId);
                if (originalInvoice == null)
                {
                    result = null;
                }
                else
                {
                    // The next number is the highest invoice number in the session company, branch
                    // and fiscal year plus one. When the scope has no invoices, the null maximum
                    // becomes 0 and the first number is 1. The read and the insert are separate
                    // steps, so this method does not prevent two concurrent calls from getting the
                    // same number.
                    long lastInvoiceNumber = await context.TaxInvoices.Where((TaxInvoices x) => x.CompanyId == Session.Current.CompanyId && x.BranchId == Session.Current.BranchId && x.FiscalYearId == Session.Current.FiscalYearId).MaxAsync((TaxInvoices t) => (long?)t.InvoiceNumber) ?? 0;
                    lastInvoiceNumber++;
                    // The header takes the session scope and today's date rather than the
                    // original's, and its totals start at 0 so the loop below can accumulate them.
                    TaxInvoices cancellationRecord = new TaxInvoices
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        SourceInvoiceId = originalInvoice.SourceInvoiceId,
                        InvoiceNumber = lastInvoiceNumber,
                        InvoiceFdate = TaxHelperService.GetCurrentPersianDate(),
                        Uid = string.Empty,
                        ReferenceNumber = string.Empty,
                        SendStatusId = (byte)TaxEnums.SendStatus.New,
                        ApprovalStatus = "P",
                        IsRevoked = false,
                        Inty = originalInvoice.Inty,
                        Inp = originalInvoice.Inp,
                        Ins = (byte)TaxEnums.InvoicePattern.Cancel,
                        Irtaxid = originalInvoice.Taxid,
                        Indatim = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                        Tins = originalInvoice.Tins,
                        Setm = originalInvoice.Setm,
                        Tob = originalInvoice.Tob,
                        Bid = originalInvoice.Bid,
                        Tinb = originalInvoice.Tinb,
                        Bpc = originalInvoice.Bpc,
                        Bpn = originalInvoice.Bpn,
                        Tprdis = 0,
                        Tdis = 0,
                        Tadis = 0,
                        Tvam = 0,
                        Tbill = 0,
                        InvoiceNote = $"{ela.jfo.oa()}{originalInvoice.InvoiceNumber}{ela.jfo.gE()}"
                    };
                    // Fee, Cfee, Ssrv, Sscv, Vam and Tsstam are negated on each copied line, while
                    // the discount fields Prdis, Dis and Adis keep their sign. So an original line
                    // with Prdis 100 and Tsstam 110 adds +100 to Tprdis but -110 to Tbill.
                    foreach (TaxInvoiceDetails detail in originalInvoice.TaxInvoiceDetails)
                    {
                        TaxInvoiceDetails newDetail = new TaxInvoiceDetails
                        {
                            CompanyId = Session.Current.CompanyId,
                            BranchId = Session.Current.BranchId,
                            FiscalYearId = Session.Current.FiscalYearId,
                            Sstid = detail.Sstid,
                            Sstt = detail.Sstt,
                            Am = detail.Am,
                            Mu = detail.Mu,
                            Nw = detail.Nw,
                            Fee = -detail.Fee,
                            Cfee = -detail.Cfee,
                            Cut = detail.Cut,
                            Exr = detail.Exr,
                            Ssrv = -detail.Ssrv,
                            Sscv = -detail.Sscv,
                            Prdis = detail.Prdis,
                            Dis = detail.Dis,
                            Adis = detail.Adis,
                            Vra = detail.Vra,
                            Vam = -detail.Vam,
                            Odam = detail.Odam,
                            Olam = detail.Olam,
                            Consfee = detail.Consfee,
                            Spro = detail.Spro,
                            Bros = detail.Bros,
                            Tcpbs = detail.Tcpbs,
                            Cop = detail.Cop,
                            Vop = detail.Vop,
                            Bsrn = detail.Bsrn,
                            Tsstam = -detail.Tsstam,
                            Cui = detail.Cui,
                            Cpr = detail.Cpr,
                            Sovat = detail.Sovat,
                            InvoiceDetailNote = detail.InvoiceDetailNote
                        };
                        // The line is attached through the navigation collection, so Entity
                        // Framework sets its invoice key when the header is inserted.
                        cancellationRecord.TaxInvoiceDetails.Add(newDetail);
                        // Totals start at zero and add each line after it is built, so they
                        // take the sign of the new line. An original line with Vam 90 is stored as
                        // -90, and adding it leaves Tvam at -90 after that line.
                        cancellationRecord.Tprdis += newDetail.Prdis;
                        cancellationRecord.Tdis += newDetail.Dis;
                        cancellationRecord.Tadis += newDetail.Adis;
                        cancellationRecord.Tvam += newDetail.Vam;
                        cancellationRecord.Tbill += newDetail.Tsstam;
                    }
                    // Adding the header also adds every attached line. One save writes both, and
                    // the generated id is then read back.
                    context.TaxInvoices.Add(cancellationRecord);
                    await context.SaveChangesAsync();
                    result = cancellationRecord.Id;
                }
            }
            return result;
        }
        /// <summary>
        /// Creates a correction record for an existing invoice using the amounts and lines the
        /// caller supplies, and returns its id, or null when the original does not exist. Unlike
        /// the cancellation path, the original's lines are not loaded, and the totals are taken
        /// from correctedData as given rather than summed from the lines.
        /// </summary>
        public async Task<long?> CreateCorrectionRecordAsync(long originalInvoiceId, TaxInvoices correctedData)
        {
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            long? result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                TaxInvoices originalInvoice = await context.TaxInvoices.FirstOrDefaultAsync((TaxInvoices x) => x.Id == originalInvoiceId);
                if (originalInvoice == null)
                {
                    result = null;
                }
                else
                {
                    // The number is chosen the same way as for cancellations: the highest number
                    // in the session scope plus one, or 1 when the scope is empty.
                    long lastInvoiceNumber = await context.TaxInvoices.Where((TaxInvoices x) => x.CompanyId == Session.Current.CompanyId && x.BranchId == Session.Current.BranchId && x.FiscalYearId == Session.Current.FiscalYearId).MaxAsync((TaxInvoices t) => (long?)t.InvoiceNumber) ?? 0;
                    lastInvoiceNumber++;
                    // Inty stays 1 when the original is 1. Any other value, including null,
                    // becomes 2.
                    TaxInvoices correctionRecord = new TaxInvoices
                    {
                        CompanyId = Session.Current.CompanyId,
                        BranchId = Session.Current.BranchId,
                        FiscalYearId = Session.Current.FiscalYearId,
                        SourceInvoiceId = originalInvoice.SourceInvoiceId,
                        InvoiceNumber = lastInvoiceNumber,
                        InvoiceFdate = TaxHelperService.GetCurrentPersianDate(),
                        Uid = string.Empty,
                        ReferenceNumber = string.Empty,
                        SendStatusId = (byte)TaxEnums.SendStatus.New,
                        ApprovalStatus = "P",
                        IsRevoked = false,
                        Inty = ((originalInvoice.Inty == 1) ? 1 : 2),
                        Inp = originalInvoice.Inp,
                        Ins = (byte)TaxEnums.InvoicePattern.Corrected,
                        Irtaxid = originalInvoice.Taxid,
                        Indatim = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                        Tins = originalInvoice.Tins,
                        Setm = originalInvoice.Setm,
                        Tob = originalInvoice.Tob,
                        Bid = originalInvoice.Bid,
                        Tinb = originalInvoice.Tinb,
                        Bpc = originalInvoice.Bpc,
                        Bpn = originalInvoice.Bpn,
                        Tprdis = correctedData.Tprdis,
                        Tdis = correctedData.Tdis,
                        Tadis = correctedData.Tadis,
                        Tvam = correctedData.Tvam,
                        Tbill = correctedData.Tbill,
                        InvoiceNote = $"{ela.jfo.oj()}{originalInvoice.InvoiceNumber}{ela.jfo.gE()}"
                    };
                    // With no supplied lines, the correction is saved as a header only, still
                    // carrying the totals from correctedData.
                    if (correctedData.TaxInvoiceDetails != null && correctedData.TaxInvoiceDetails.Any())
                    {
                        foreach (TaxInvoiceDetails detail in correctedData.TaxInvoiceDetails)
                        {
                            correctionRecord.TaxInvoiceDetails.Add(new TaxInvoiceDetails
                            {
                                CompanyId = Session.Current.CompanyId,
                                BranchId = Session.Current.BranchId,
                                FiscalYearId = Session.Current.FiscalYearId,
                                Sstid = detail.Sstid,
                                Sstt = detail.Sstt,
                                Am = detail.Am,
                                Mu = detail.Mu,
                                Nw = detail.Nw,
                                Fee = detail.Fee,
                                Cfee = detail.Cfee,
                                Cut = detail.Cut,
                                Exr = detail.Exr,
                                Ssrv = detail.Ssrv,
                                Sscv = detail.Sscv,
                                Prdis = detail.Prdis,
                                Dis = detail.Dis,
                                Adis = detail.Adis,
                                Vra = detail.Vra,
                                Vam = detail.Vam,
                                Odam = detail.Odam,
                                Olam = detail.Olam,
                                Consfee = detail.Consfee,
                                Spro = detail.Spro,
                                Bros = detail.Bros,
                                Tcpbs = detail.Tcpbs,
                                Cop = detail.Cop,
                                Vop = detail.Vop,
                                Bsrn = detail.Bsrn,
                                Tsstam = detail.Tsstam,
                                Cui = detail.Cui,
                                Cpr = detail.Cpr,
                                Sovat = detail.Sovat,
                                InvoiceDetailNote = detail.InvoiceDetailNote
                            });
                        }
                    }
                    // The header and any attached lines are written in one save.
                    context.TaxInvoices.Add(correctionRecord);
                    await context.SaveChangesAsync();
                    result = correctionRecord.Id;
                }
            }
            return result;
        }
        /// <summary>
        /// Creates a return record holding only the lines the caller passes, with totals summed
        /// from those lines. It returns the new id, or null when the original is missing. Any
        /// exception, including a null returnedDetails or a failed save, is also turned into null,
        /// so callers cannot tell a failure from a missing original.
        /// </summary>
        public async Task<long?> CreateReturnRecordAsync(long originalInvoiceId, List<TaxInvoiceDetails> returnedDetails)
        {
            try
            {
                DBContext context = await _dbContextFactory.CreateDbContextAsync();
                long? result;
                await using (context.ConfigureAwait(continueOnCapturedContext: false))
                {
                    // The original's lines are included but not used below. Only the header fields
                    // are copied.
                    TaxInvoices originalInvoice = await context.TaxInvoices.Include((TaxInvoices x) => x.TaxInvoiceDetails).FirstOrDefaultAsync((TaxInvoices x) => x.Id == originalInvoiceId);
                    if (originalInvoice == null)
                    {
                        result = null;
                    }
                    else
                    {
                        // The next number is chosen with the same max-plus-one rule as the
                        // cancellation and correction paths.
                        long lastInvoiceNumber = await context.TaxInvoices.Where((TaxInvoices x) => x.CompanyId == Session.Current.CompanyId && x.BranchId == Session.Current.BranchId && x.FiscalYearId == Session.Current.FiscalYearId).MaxAsync((TaxInvoices t) => (long?)t.InvoiceNumber) ?? 0;
                        lastInvoiceNumber++;
                        TaxInvoices returnRecord = new TaxInvoices
                        {
                            CompanyId = Session.Current.CompanyId,
                            BranchId = Session.Current.BranchId,
                            FiscalYearId = Session.Current.FiscalYearId,
                            SourceInvoiceId = originalInvoice.SourceInvoiceId,
                            InvoiceNumber = lastInvoiceNumber,
                            InvoiceFdate = TaxHelperService.GetCurrentPersianDate(),
                            Uid = string.Empty,
                            ReferenceNumber = string.Empty,
                            SendStatusId = (byte)TaxEnums.SendStatus.New,
                            ApprovalStatus = "P",
                            IsRevoked = false,
                            Inty = originalInvoice.Inty,
                            Inp = originalInvoice.Inp,
                            Ins = (byte)TaxEnums.InvoicePattern.Return,
                            Irtaxid = originalInvoice.Taxid,
                            Indatim = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                            Tins = originalInvoice.Tins,
                            Setm = originalInvoice.Setm,
                            Tob = originalInvoice.Tob,
                            Bid = originalInvoice.Bid,
                            Tinb = originalInvoice.Tinb,
                            Bpc = originalInvoice.Bpc,
                            Bpn = originalInvoice.Bpn,
                            Tprdis = 0,
                            Tdis = 0,
                            Tadis = 0,
                            Tvam = 0,
                            Tbill = 0,
                            InvoiceNote = $"{ela.jfo.oo()}{originalInvoice.InvoiceNumber}{ela.jfo.gE()}"
                        };
                        // Each returned line is copied and added to the totals in the same pass.
                        // For example, two lines with Vam 9 and 18 leave Tvam at 27. Amounts keep
                        // the sign the caller gave them.
                        foreach (TaxInvoiceDetails returnedDetail in returnedDetails)
                        {
                            // The lines take the original invoice's company, branch and fiscal
                            // year, while the return header above takes them from the session.
                            // When the session is in a different year, the header and its lines
                            // carry different fiscal years.
                            returnRecord.TaxInvoiceDetails.Add(new TaxInvoiceDetails
                            {
                                CompanyId = originalInvoice.CompanyId,
                                BranchId = originalInvoice.BranchId,
                                FiscalYearId = originalInvoice.FiscalYearId,
                                Sstid = returnedDetail.Sstid,
                                Sstt = returnedDetail.Sstt,
                                Am = returnedDetail.Am,
                                Mu = returnedDetail.Mu,
                                Nw = returnedDetail.Nw != 0 ? returnedDetail.Nw : returnedDetail.Am,
                                Fee = returnedDetail.Fee,
                                Cfee = returnedDetail.Cfee,
                                Cut = returnedDetail.Cut,
                                Exr = returnedDetail.Exr,
                                Ssrv = returnedDetail.Ssrv,
                                Sscv = returnedDetail.Sscv,
                                Prdis = returnedDetail.Prdis,
                                Dis = returnedDetail.Dis,
                                Adis = returnedDetail.Adis,
                                Vra = returnedDetail.Vra,
                                Vam = returnedDetail.Vam,
                                Odam = returnedDetail.Odam,
                                Olam = returnedDetail.Olam,
                                Consfee = returnedDetail.Consfee,
                                Spro = returnedDetail.Spro,
                                Bros = returnedDetail.Bros,
                                Tcpbs = returnedDetail.Tcpbs,
                                Cop = returnedDetail.Cop,
                                Vop = returnedDetail.Vop,
                                Bsrn = returnedDetail.Bsrn,
                                Tsstam = returnedDetail.Tsstam,
                                Cui = returnedDetail.Cui,
                                Cpr = returnedDetail.Cpr,
                                Sovat = returnedDetail.Sovat,
                                InvoiceDetailNote = returnedDetail.InvoiceDetailNote
                            });
                            // The totals are summed from the caller's objects, which hold the same
                            // values as the copies except for Nw, which no total uses.
                            returnRecord.Tprdis += returnedDetail.Prdis;
                            returnRecord.Tdis += returnedDetail.Dis;
                            returnRecord.Tadis += returnedDetail.Adis;
                            returnRecord.Tvam += returnedDetail.Vam;
                            returnRecord.Tbill += returnedDetail.Tsstam;
                        }
                        context.TaxInvoices.Add(returnRecord);
                        await context.SaveChangesAsync();
                        result = returnRecord.Id;
                    }
                }
                return result;
            }
            catch (Exception)
            {
                // The exception is discarded, so nothing about its cause reaches the caller.
                return null;
            }
        }
        /// <summary>
        /// Sets one send status on every listed invoice that exists and returns true even when none
        /// of the ids matched. A null or empty list returns false without opening a context.
        /// </summary>
        public async Task<bool> UpdateSendStatusAsync(List<long> taxInvoiceIds, int newSendStatusId)
        {
            if (taxInvoiceIds == null || taxInvoiceIds.Count == 0)
            {
                return false;
            }
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            bool result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                List<TaxInvoices> invoices = await context.TaxInvoices.Where((TaxInvoices x) => taxInvoiceIds.Contains(x.Id)).ToListAsync();
                foreach (TaxInvoices invoice in invoices)
                {
                    // The int is narrowed to a byte. In the default unchecked context, values
                    // outside 0–255 wrap, so 258 is stored as 2.
                    invoice.SendStatusId = (byte)newSendStatusId;
                }
                await context.SaveChangesAsync();
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Sets the approval status of one invoice and returns false only when the id is not found.
        /// The string is stored as given, with no check against known values.
        /// </summary>
        public async Task<bool> UpdateApprovalStatusAsync(long taxInvoiceId, string approvalStatus)
        {
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            bool result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                TaxInvoices invoice = await context.TaxInvoices.FirstOrDefaultAsync((TaxInvoices x) => x.Id == taxInvoiceId);
                if (invoice == null)
                {
                    result = false;
                }
                else
                {
                    invoice.ApprovalStatus = approvalStatus;
                    await context.SaveChangesAsync();
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Sets the same approval status on every listed invoice that exists. It returns true once
        /// the save completes, whether or not any id matched. A null or empty list returns false.
        /// </summary>
        public async Task<bool> UpdateApprovalStatusAsync(List<long> taxInvoiceIds, string approvalStatus)
        {
            if (taxInvoiceIds == null || taxInvoiceIds.Count == 0)
            {
                return false;
            }
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            bool result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                List<TaxInvoices> invoices = await context.TaxInvoices.Where((TaxInvoices x) => taxInvoiceIds.Contains(x.Id)).ToListAsync();
                foreach (TaxInvoices invoice in invoices)
                {
                    invoice.ApprovalStatus = approvalStatus;
                }
                await context.SaveChangesAsync();
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Matches on SourceInvoiceId, so pass the source id the follow-ups were created with.
        /// Records with SendStatusId 0 are not counted, and neither are revoked ones. With
        /// returnsOnly (the return guard) corrections are not counted, only returns and cancellations.
        /// </summary>
        public async Task<bool> HasActiveReferenceInvoiceAsync(long referenceInvoiceId, bool returnsOnly = false)
        {
            // In the condition below, && binds tighter than ||, so the Corrected test counts only
            // when returnsOnly is false. The Cancel and Return tests apply either way. The check
            // uses the synchronous Any, so the database round trip blocks the calling thread.
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            bool result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                // همه فاکتورهای مرجع نظیر ابطال، اصلاحی و برگشتی
                result = context.TaxInvoices.Any(r =>
                        r.SourceInvoiceId == referenceInvoiceId
                        && r.SendStatusId != 0
                        && r.IsRevoked == false
                        && (r.Ins == (byte)TaxEnums.InvoicePattern.Cancel ||
                            !returnsOnly && r.Ins == (byte)TaxEnums.InvoicePattern.Corrected ||
                            r.Ins == (byte)TaxEnums.InvoicePattern.Return));
            }
            // The result is computed while the context is open and only returned after it has been
            // disposed.
            return result;
        }
        /// <summary>
        /// Builds the same list view model as the in-memory step of GetFilteredInvoicesAsync,
        /// straight from a full entity and with the row number supplied by the caller. It fills the
        /// same captions through the same helpers.
        /// </summary>
        private static TaxInvoiceListViewModel MapToListViewModel(TaxInvoices invoice, int rowNumber)
        {
            return new TaxInvoiceListViewModel
            {
                RowNumber = rowNumber,
                Id = invoice.Id,
                SourceInvoiceId = invoice.SourceInvoiceId,
                InvoiceNumber = invoice.InvoiceNumber,
                InvoiceFdate = invoice.InvoiceFdate,
                taxid = invoice.Taxid,
                irtaxid = invoice.Irtaxid,
                UId = invoice.Uid,
                ReferenceNumber = invoice.ReferenceNumber,
                SendStatusId = invoice.SendStatusId,
                SendStatusCaption = GetSendStatusCaption(invoice.SendStatusId),
                ApprovalStatus = invoice.ApprovalStatus,
                ApprovalStatusCaption = ApprovalStatusHelper.ToPersian(invoice.ApprovalStatus),
                isRevoked = invoice.IsRevoked,
                inty = invoice.Inty,
                InvoiceTypeCaption = (invoice.Inty.HasValue ? AppEnumHelper.GetName<TaxEnums.InvoiceElectronicType>(invoice.Inty.Value) : null),
                inp = invoice.Inp,
                InvoicePatternCaption = (invoice.Inp.HasValue ? AppEnumHelper.GetName<TaxEnums.InvoicePattern>(invoice.Inp.Value) : null),
                ins = invoice.Ins,
                InvoiceSubjectCaption = (invoice.Ins.HasValue ? AppEnumHelper.GetName<TaxEnums.InvoiceSubject>(invoice.Ins.Value) : null),
                setm = invoice.Setm,
                SettlementTypeCaption = (invoice.Setm.HasValue ? AppEnumHelper.GetName<TaxEnums.SettlementType>(invoice.Setm.Value) : null),
                tob = invoice.Tob,
                BuyerTypeCaption = (invoice.Tob.HasValue ? AppEnumHelper.GetName<TaxEnums.PersonType>(invoice.Tob.Value) : null),
                bid = invoice.Bid,
                tinb = invoice.Tinb,
                bpc = invoice.Bpc,
                bpn = invoice.Bpn,
                tprdis = invoice.Tprdis,
                tdis = invoice.Tdis,
                tadis = invoice.Tadis,
                tvam = invoice.Tvam,
                tbill = invoice.Tbill,
                nti1 = invoice.Nti1,
                nti2 = invoice.Nti2,
                InvoiceNote = invoice.InvoiceNote
            };
        }
        /// <summary>
        /// Reports whether a non-revoked record exists with the given SourceInvoiceId, Ins equal to
        /// 3 and a nonzero send status. As with HasActiveReferenceInvoiceAsync, the id is matched
        /// against SourceInvoiceId, so the source id must be passed.
        /// </summary>
        public async Task<bool> HasCancellationRecordAsync(long originalInvoiceId)
        {
            DBContext context = await _dbContextFactory.CreateDbContextAsync();
            bool result;
            await using (context.ConfigureAwait(continueOnCapturedContext: false))
            {
                bool value = await context.TaxInvoices.AnyAsync(r => r.SourceInvoiceId == originalInvoiceId && r.Ins == 3 && r.SendStatusId != 0 && r.IsRevoked == false);
                result = value;
            }
            return result;
        }
        /// <summary>
        /// Turns a send status id into its enum name for display. Any exception from the lookup is
        /// caught, and a fallback text is built around the raw id instead, so an unknown status
        /// still produces a caption rather than an error.
        /// </summary>
        internal static string? GetSendStatusCaption(int sendStatusId)
        {
            try
            {
                return AppEnumHelper.GetName<TaxEnums.SendStatus>(sendStatusId);
            }
            catch
            {
                // The numeric id is placed between two fixed text pieces. For example, an unknown
                // id 9 appears as the first piece, then 9, then the closing piece.
                return ela.jfo.uO() + sendStatusId + ela.jfo.gE();
            }
        }
    }
}

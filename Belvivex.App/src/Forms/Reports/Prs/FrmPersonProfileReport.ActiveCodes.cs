/*
 * Builds and fills the read-only grids of the person profile report for codes that pass a status
 * and usage check, and provides helpers for the staff onboarding grid, single-value and message
 * displays, export titles and cleanup when the form closes. Each load method runs one Entity
 * Framework query, stores the row count in aOP, converts the anonymous rows into an all-string
 * DataTable through ToDataTable, and passes that table to its Bind method. The Bind method
 * rebuilds the grid's columns before setting DataSource. After binding, the load method passes a
 * LogQuery carrying the generated SQL text and the row count to aBv, then calls aBD with the
 * context. ShowSingleValue reads aOP, so it shows nothing until a load has counted at least one
 * row.
 */
using System.Data;
using System.Globalization;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Theming;

namespace Belvivex.App.Forms.Reports.Prs;

public partial class FrmPersonProfileReport : BaseForm
{
    /// <summary>
    /// Rebuilds the columns of aoC for the active-codes table. Each column binds through
    /// DataPropertyName to a DataTable column, and those column names are the property names of the
    /// projection in LoadActiveCodesAsync, as copied by ToDataTable. If a projected property is
    /// renamed, the matching column here shows blank cells.
    /// </summary>
    private void BindActiveCodesGrid(DataTable table)
    {
        // Columns are cleared first so that binding again, for example on a reload, does not stack
        // a second set of columns. AutoGenerateColumns is turned off before DataSource is set, so
        // table fields without a column here (State, Religion, Creator and others) stay in the
        // table but are not shown.
        aoC.ShowTotals = false;
        aoC.Columns.Clear();
        aoC.AutoGenerateColumns = false;
        aoC.AllowUserToAddRows = false;
        aoC.ReadOnly = true;
        // Fourteen fixed-width columns are added in display order. The short code columns and the
        // contact columns are centred, while Name, TIN, Gender, Marital status, last movement and
        // Location keep the default alignment.
        aoC.Columns.AddRange(new DataGridViewTextBoxColumn
        {
            Name = jfo.BJ(),
            HeaderText = "S/N",
            DataPropertyName = jfo.BJ(),
            Width = 50,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.iA(),
            HeaderText = "Sex",
            DataPropertyName = jfo.iA(),
            Width = 70,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.auF(),
            HeaderText = "Code",
            DataPropertyName = jfo.auF(),
            Width = 80,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.auG(),
            HeaderText = "SID",
            DataPropertyName = jfo.auG(),
            Width = 80,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.auH(),
            HeaderText = "Name",
            DataPropertyName = jfo.auH(),
            Width = 210,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.ia(),
            HeaderText = "TIN",
            DataPropertyName = jfo.ia(),
            Width = 70,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.auh(),
            HeaderText = "Gender",
            DataPropertyName = jfo.auh(),
            Width = 120,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.aui(),
            HeaderText = "Marital status",
            DataPropertyName = jfo.aui(),
            Width = 120,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.iB(),
            HeaderText = "Phone no.",
            DataPropertyName = jfo.iB(),
            Width = 100,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.ib(),
            HeaderText = "Email",
            DataPropertyName = jfo.ib(),
            Width = 120,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.aY(),
            HeaderText = "D.O.B",
            DataPropertyName = jfo.aY(),
            Width = 110,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                Format = jfo.fF()
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.Vi(),
            HeaderText = "D.O.A",
            DataPropertyName = jfo.Vi(),
            Width = 100,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.apD(),
            HeaderText = "Date of last movement",
            DataPropertyName = jfo.apD(),
            Width = 150,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.aW(),
            HeaderText = "Location",
            DataPropertyName = jfo.aW(),
            Width = 150,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        });
        // The data is bound only after the columns exist, so each value lands in its declared
        // column.
        aoC.DataSource = table;
        // The alternating row colours follow the current theme and are applied after binding.
        ThemeManager.SetupAlternatingRows(aoC, CurrentTheme);
    }

    /// <summary>
    /// Loads the codes that pass the status checks and have usage history, joined to the person who
    /// owns each code, and shows them in aoC. The context is created by aBz and disposed when the
    /// method leaves. The query is sent to the database only once, when ToListAsync runs, because
    /// the SQL text is built earlier without executing it.
    /// </summary>
    private async Task LoadActiveCodesAsync()
    {
        using SaLLoSysEntities context = aBz();
        // A code is kept only if COLT_StatusFlg is false, DIST_StatusFlg is not true, and no
        // CodesStatus row for it has CODS_StatusFlg set. The join to Persons and the CodeStatus
        // join are inner joins, so a code with no matching person or no active status row is
        // dropped. Every join that uses DefaultIfEmpty is a left join, so its fields come back
        // null when nothing matches, and the row is still kept.
        var source = from b in context.Codes
            where b.COLT_StatusFlg == false && b.DIST_StatusFlg != true
            where !context.CodesStatus.Any((CodesStatus o) => o.CODS_CodePK == b.CODI_Pk && (o.CODS_StatusFlg ?? false))
            join s in (from a in context.CodesStatus
                where a.CODS_StatusFlg == false
                group a by a.CODS_CodePK into g
                select new
                {
                    // For each code, this takes the highest CODS_Pk among its status rows whose
                    // flag is false, and the join that follows keeps the code only if that latest
                    // row has CODS_CodeStatus 9. For example, if a code has rows 10 (status 3) and
                    // 14 (status 9), it is kept. If its rows are 14 (status 9) and 20 (status 3),
                    // it is dropped.
                    CODS_CodePK = g.Key,
                    Max_CODS_Pk = g.Max((CodesStatus a) => a.CODS_Pk)
                }) on b.CODI_Pk equals s.CODS_CodePK
            join cs in context.CodesStatus on s.Max_CODS_Pk equals cs.CODS_Pk
            where cs.CODS_CodeStatus == 9
            select b into code
            join person in context.Persons on code.CODI_CODE equals person.PERI_CODE
            join stateOfOrigin in context.LocalityStates on person.PERI_TaxPayerSOOfOrigin equals stateOfOrigin.State_Pk into psTmp
            from stateOfOrigin in psTmp.DefaultIfEmpty()
            join lga in context.LocalityLGAs on person.PERI_TaxPayerLGAOfOrigin equals lga.LGA_Pk into plTmp
            from lga in plTmp.DefaultIfEmpty()
            join occupation in context.PersonOccupations on person.PERI_OccupationPk equals occupation.POCCUPKI_PK into poTmp
            from occupation in poTmp.DefaultIfEmpty()
            join religion in context.PersonReligions on person.PERI_ReligionPk equals religion.PRELPKI_PK into prlTmp
            from religion in prlTmp.DefaultIfEmpty()
            join codeStatus in context.CodeStatus on new
            {
                // This composite key turns the join into a filter. The code's CODT_CODSTTI_PK must
                // match a CodeStatus row whose CODST_StatusFlg equals 1. Anonymous types are equal
                // here only when both members match, and the member names on the two sides must be
                // the same for the join to compile.
                CODSTK = code.CODT_CODSTTI_PK,
                Active1 = 1
            } equals new { CODSTK = codeStatus.CODST_Pk, Active1 = codeStatus.CODST_StatusFlg.Value }
            join subAccount in context.CodeSubAccounts on code.CODI_CodesSubAcctPK equals subAccount.CODSA_Pk into ssTmp
            from subAccount in ssTmp.DefaultIfEmpty()
            join taxOffice in context.PersonTaxOffices on person.PERI_TaxOfficePK equals taxOffice.TAXOI_Pk into ptoTmp
            from taxOffice in ptoTmp.DefaultIfEmpty()
            join meanOfId in context.PersonMeansOfIdentifications on person.PERI_MeansOfIdPK equals meanOfId.POIDI_Pk into pmdTmp
            from meanOfId in pmdTmp.DefaultIfEmpty()
            where context.CodeUsageLogs.Any((CodeUsageLog at) => at.CODUT_CodesPK == code.CODI_Pk) == true
            select new
            {
                // The outer filter requires at least one usage log for each code, and this
                // subquery selects only that code's own key, so the distinct count is 1 on every
                // row. For example, four log rows give four equal keys, which collapse to one. Sex
                // falls back to "BUSINESS" when PERI_Gender is null and either the sub-account
                // description or the entity type is "BUSINESS". Otherwise it falls back to an
                // empty string.
                S_N = (from o in context.CodeUsageLogs
                    where o.CODUT_CodesPK == code.CODI_Pk && context.CodeUsageLogs.Count((CodeUsageLog a) => a.CODUT_CodesPK == code.CODI_Pk) > 0
                    orderby o.CODUT_Pk
                    select o.CODUT_CodesPK).Distinct().Count(),
                Sex = (person.PERI_Gender != null) ? person.PERI_Gender : ((subAccount.COD_Descr == "BUSINESS" || code.CODI_EntityType == "BUSINESS") ? "BUSINESS" : ""),
                CODE = code.CODI_CODE,
                SID = person.PERI_SID,
                NAME = code.CODI_CodesNAME,
                TIN = code.CODI_CodesTIN,
                Gender = person.PERI_BizGender ?? person.PERI_Gender,
                Status = code.CODI_CodesStatus,
                SCatPK = code.CODT_CODSTTI_PK,
                Type = subAccount.COD_Descr,
                State = stateOfOrigin.State_Name,
                Lga = lga.LGA_Name ?? taxOffice.TAXO_Descr,
                Taxoffice = taxOffice.TAXO_Descr,
                PhoneNo = person.PERI_PhoneNo,
                Email = person.PERI_AccessEmail,
                DOB = person.PERI_DateOfBirth,
                MaritalStatus = person.PERI_MaritalStatus,
                Religion = subAccount.COD_Descr == "BUSINESS" ? "" : ((person.PERI_ReligionPk == 1) ? "ISLAM" : (person.PERI_ReligionPk == 2) ? "CHRISTIANITY" : (person.PERI_ReligionPk == 3) ? "TRADITIONAL" : (person.PERI_ReligionPk == 4) ? "ATHEISM" : (person.PERI_ReligionPk == 5 || person.PERI_ReligionPk == 6 || person.PERI_ReligionPk == 7) ? "OTHERS" : null),
                Slave = (from o in context.Codes
                    where o.CODI_SubAccPK == code.CODI_Pk
                    orderby o.CODI_Pk
                    select o.CODI_CodesNAME).FirstOrDefault(),
                OccName = occupation.POCCUC_Name,
                MOfId = meanOfId.POIDC_Name,
                MofIdNo = person.PERI_MeansOfIdNo,
                passportNo = person.PERI_PassportNo,
                driverLicNo = person.PERI_DriversLicenceNo,
                eNINo = person.PERI_ExchequerNo,
                DOA = code.CODI_CodesActivationDate,
                DOM = (from o in context.CodeUsageLogs
                    where o.CODUT_CodesPK == code.CODI_Pk && context.CodeUsageLogs.Count((CodeUsageLog a) => a.CODUT_CodesPK == code.CODI_Pk) > 0
                    orderby o.CODUT_Pk descending
                    select o.CODUT_CreatedAt).FirstOrDefault(),
                Location = (from o in context.CodeUsageLogs
                    where o.CODUT_CodesPK == code.CODI_Pk
                    orderby o.CODUT_Pk descending
                    select o.CODUT_OfficeName).FirstOrDefault(),
                Creator = (from o in context.CodeUsageLogs
                    where o.CODUT_CodesPK == code.CODI_Pk
                    orderby o.CODUT_Pk descending
                    select o.CODUT_UserId).FirstOrDefault()
            };
        // ToQueryString only renders the SQL text and does not execute the query. The resulting
        // string is stored in the log entry below.
        var allSql = source.ToQueryString();
        // This is the single point where the query runs. Every subquery in the projection is
        // translated into the same SQL statement.
        var data = await source.ToListAsync();
        // aOP holds the count from the latest load. ShowSingleValue refuses to draw when this
        // count is zero or less.
        aOP = data.Count;
        DataTable dataTable = ToDataTable(data);
        // The table reaches the grid only after conversion, so every cell holds text rather than a
        // typed value.
        BindActiveCodesGrid(dataTable);
        // Picks the label that goes into CurrentPage and RequestJson of the log entry. Light and
        // Dark each have their own text. Every other listed theme shares one text, and any value
        // not listed falls back to the Dark text.
        string text = CurrentTheme switch
        {
            AppTheme.Light => "Tiếng Việt",
            AppTheme.Dark => "Log: AppSql.txt",
            AppTheme.Blue => "SQL File",
            AppTheme.Purple => "SQL File",
            AppTheme.Orange => "SQL File",
            AppTheme.Green => "SQL File",
            AppTheme.Pink => "SQL File",
            AppTheme.Teal => "SQL File",
            AppTheme.BlackWhite => "SQL File",
            AppTheme.Amber => "SQL File",
            AppTheme.Cyan => "SQL File",
            AppTheme.Indigo => "SQL File",
            AppTheme.Crimson => "SQL File",
            AppTheme.Emerald => "SQL File",
            AppTheme.Violet => "SQL File",
            _ => "Log: AppSql.txt",
        };
        // The log entry records the form name, the user from aBK, the local IP, the rendered SQL
        // in EndpointUrl and the row count formatted with thousands separators in ErrorMessage.
        // For example, 12345 rows give "12,345" under an English culture. The Email tag
        // "profile-watch" separates these entries from those written by the used-codes load.
        aBv(new LogQuery
        {
            Command = FormName,
            StatusFlg = false,
            AccessType = false,
            ApplicationDate = aBF(),
            ApplicationLogDate = DateTime.Now,
            AuthUserId = aBK(),
            ClientIp = Utility.GetLocalIp(),
            CreatedAt = DateTime.Now,
            CurrentPage = text,
            Email = "profile-watch",
            EndpointUrl = allSql,
            ErrorMessage = $"{data.Count:N0}",
            RequestJson = text + " : " + CurrentTheme
        });
        // aBD is called before the using block disposes the context.
        aBD(context);
    }

    /// <summary>
    /// Builds aoF with the same fourteen columns, widths and alignments as the active-codes grid.
    /// Its DataPropertyName values must therefore match the property names projected by
    /// LoadUsedCodesAsync.
    /// </summary>
    private void BindUsedCodesGrid(DataTable table)
    {
        // Clearing first, and switching off automatic columns before binding, keeps repeated loads
        // from duplicating columns. It also keeps fields that have no column here out of view.
        aoF.ShowTotals = false;
        aoF.Columns.Clear();
        aoF.AutoGenerateColumns = false;
        aoF.AllowUserToAddRows = false;
        aoF.ReadOnly = true;
        aoF.Columns.AddRange(new DataGridViewTextBoxColumn
        {
            Name = jfo.BJ(),
            HeaderText = "S/N",
            DataPropertyName = jfo.BJ(),
            Width = 50,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.iA(),
            HeaderText = "Sex",
            DataPropertyName = jfo.iA(),
            Width = 70,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.auF(),
            HeaderText = "Code",
            DataPropertyName = jfo.auF(),
            Width = 80,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.auG(),
            HeaderText = "SID",
            DataPropertyName = jfo.auG(),
            Width = 80,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.auH(),
            HeaderText = "Name",
            DataPropertyName = jfo.auH(),
            Width = 210,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.ia(),
            HeaderText = "TIN",
            DataPropertyName = jfo.ia(),
            Width = 70,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.auh(),
            HeaderText = "Gender",
            DataPropertyName = jfo.auh(),
            Width = 120,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.aui(),
            HeaderText = "Marital status",
            DataPropertyName = jfo.aui(),
            Width = 120,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.iB(),
            HeaderText = "Phone no.",
            DataPropertyName = jfo.iB(),
            Width = 100,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.ib(),
            HeaderText = "Email",
            DataPropertyName = jfo.ib(),
            Width = 120,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.aY(),
            HeaderText = "D.O.B",
            DataPropertyName = jfo.aY(),
            Width = 110,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                Format = jfo.fF()
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.Vi(),
            HeaderText = "D.O.A",
            DataPropertyName = jfo.Vi(),
            Width = 100,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
            DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            }
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.apD(),
            HeaderText = "Date of last movement",
            DataPropertyName = jfo.apD(),
            Width = 150,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        }, new DataGridViewTextBoxColumn
        {
            Name = jfo.aW(),
            HeaderText = "Location",
            DataPropertyName = jfo.aW(),
            Width = 150,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        });
        // The data is bound after the columns are in place, and theme colours are applied last.
        aoF.DataSource = table;
        ThemeManager.SetupAlternatingRows(aoF, CurrentTheme);
    }

    /// <summary>
    /// Runs the same code and person query as LoadActiveCodesAsync, fills aoF, and logs under a
    /// different Email tag. It opens its own context from aBz and disposes it when the method ends.
    /// </summary>
    private async Task LoadUsedCodesAsync()
    {
        using SaLLoSysEntities context = aBz();
        // The usage-log filter placed here, before the joins, is the same as the one applied after
        // them. The rows kept therefore match those of the active-codes query. The status rules
        // remain the same: no flagged status row, and the latest unflagged row must have status 9.
        var source = from b in context.Codes
            where b.COLT_StatusFlg == false && b.DIST_StatusFlg != true
            where context.CodeUsageLogs.Any((CodeUsageLog at) => at.CODUT_CodesPK == b.CODI_Pk) == true
            where !context.CodesStatus.Any((CodesStatus o) => o.CODS_CodePK == b.CODI_Pk && (o.CODS_StatusFlg ?? false))
            join s in (from a in context.CodesStatus
                where a.CODS_StatusFlg == false
                group a by a.CODS_CodePK into g
                select new
                {
                    CODS_CodePK = g.Key,
                    Max_CODS_Pk = g.Max((CodesStatus a) => a.CODS_Pk)
                }) on b.CODI_Pk equals s.CODS_CodePK
            join cs in context.CodesStatus on s.Max_CODS_Pk equals cs.CODS_Pk
            where cs.CODS_CodeStatus == 9
            select b into code
            join person in context.Persons on code.CODI_CODE equals person.PERI_CODE
            join stateOfOrigin in context.LocalityStates on person.PERI_TaxPayerSOOfOrigin equals stateOfOrigin.State_Pk into psTmp
            from stateOfOrigin in psTmp.DefaultIfEmpty()
            join lga in context.LocalityLGAs on person.PERI_TaxPayerLGAOfOrigin equals lga.LGA_Pk into plTmp
            from lga in plTmp.DefaultIfEmpty()
            join occupation in context.PersonOccupations on person.PERI_OccupationPk equals occupation.POCCUPKI_PK into poTmp
            from occupation in poTmp.DefaultIfEmpty()
            join religion in context.PersonReligions on person.PERI_ReligionPk equals religion.PRELPKI_PK into prlTmp
            from religion in prlTmp.DefaultIfEmpty()
            join codeStatus in context.CodeStatus on new
            {
                CODSTK = code.CODT_CODSTTI_PK,
                Active1 = 1
            } equals new { CODSTK = codeStatus.CODST_Pk, Active1 = codeStatus.CODST_StatusFlg.Value }
            join subAccount in context.CodeSubAccounts on code.CODI_CodesSubAcctPK equals subAccount.CODSA_Pk into ssTmp
            from subAccount in ssTmp.DefaultIfEmpty()
            join taxOffice in context.PersonTaxOffices on person.PERI_TaxOfficePK equals taxOffice.TAXOI_Pk into ptoTmp
            from taxOffice in ptoTmp.DefaultIfEmpty()
            join meanOfId in context.PersonMeansOfIdentifications on person.PERI_MeansOfIdPK equals meanOfId.POIDI_Pk into pmdTmp
            from meanOfId in pmdTmp.DefaultIfEmpty()
            where context.CodeUsageLogs.Any((CodeUsageLog at) => at.CODUT_CodesPK == code.CODI_Pk) == true
            select new
            {
                // This projection matches the active-codes one. Lga uses the LGA name and falls
                // back to the tax office description. Religion is empty for "BUSINESS"
                // sub-accounts; otherwise keys 1 to 4 map to fixed names, 5 to 7 map to "OTHERS",
                // and any other key gives null. Slave is the name of the lowest-keyed code whose
                // CODI_SubAccPK points at this code, or null. DOM, Location and Creator come from
                // the usage log with the highest CODUT_Pk.
                S_N = (from o in context.CodeUsageLogs
                    where o.CODUT_CodesPK == code.CODI_Pk && context.CodeUsageLogs.Count((CodeUsageLog a) => a.CODUT_CodesPK == code.CODI_Pk) > 0
                    orderby o.CODUT_Pk
                    select o.CODUT_CodesPK).Distinct().Count(),
                Sex = (person.PERI_Gender != null) ? person.PERI_Gender : ((subAccount.COD_Descr == "BUSINESS" || code.CODI_EntityType == "BUSINESS") ? "BUSINESS" : ""),
                CODE = code.CODI_CODE,
                SID = person.PERI_SID,
                NAME = code.CODI_CodesNAME,
                TIN = code.CODI_CodesTIN,
                Gender = person.PERI_BizGender ?? person.PERI_Gender,
                Status = code.CODI_CodesStatus,
                SCatPK = code.CODT_CODSTTI_PK,
                Type = subAccount.COD_Descr,
                State = stateOfOrigin.State_Name,
                Lga = lga.LGA_Name ?? taxOffice.TAXO_Descr,
                Taxoffice = taxOffice.TAXO_Descr,
                PhoneNo = person.PERI_PhoneNo,
                Email = person.PERI_AccessEmail,
                DOB = person.PERI_DateOfBirth,
                MaritalStatus = person.PERI_MaritalStatus,
                Religion = subAccount.COD_Descr == "BUSINESS" ? "" : ((person.PERI_ReligionPk == 1) ? "ISLAM" : (person.PERI_ReligionPk == 2) ? "CHRISTIANITY" : (person.PERI_ReligionPk == 3) ? "TRADITIONAL" : (person.PERI_ReligionPk == 4) ? "ATHEISM" : (person.PERI_ReligionPk == 5 || person.PERI_ReligionPk == 6 || person.PERI_ReligionPk == 7) ? "OTHERS" : null),
                Slave = (from o in context.Codes
                    where o.CODI_SubAccPK == code.CODI_Pk
                    orderby o.CODI_Pk
                    select o.CODI_CodesNAME).FirstOrDefault(),
                OccName = occupation.POCCUC_Name,
                MOfId = meanOfId.POIDC_Name,
                MofIdNo = person.PERI_MeansOfIdNo,
                passportNo = person.PERI_PassportNo,
                driverLicNo = person.PERI_DriversLicenceNo,
                eNINo = person.PERI_ExchequerNo,
                DOA = code.CODI_CodesActivationDate,
                DOM = (from o in context.CodeUsageLogs
                    where o.CODUT_CodesPK == code.CODI_Pk && context.CodeUsageLogs.Count((CodeUsageLog a) => a.CODUT_CodesPK == code.CODI_Pk) > 0
                    orderby o.CODUT_Pk descending
                    select o.CODUT_CreatedAt).FirstOrDefault(),
                Location = (from o in context.CodeUsageLogs
                    where o.CODUT_CodesPK == code.CODI_Pk
                    orderby o.CODUT_Pk descending
                    select o.CODUT_OfficeName).FirstOrDefault(),
                Creator = (from o in context.CodeUsageLogs
                    where o.CODUT_CodesPK == code.CODI_Pk
                    orderby o.CODUT_Pk descending
                    select o.CODUT_UserId).FirstOrDefault()
            };
        // The SQL text is captured before execution so that it can be stored in the log entry.
        var allSql = source.ToQueryString();
        var data = await source.ToListAsync();
        // This overwrites the count left by any earlier load. ShowSingleValue then depends on this
        // result.
        aOP = data.Count;
        DataTable dataTable = ToDataTable(data);
        BindUsedCodesGrid(dataTable);
        // This uses the same theme-to-label mapping as the active-codes load, including the
        // fallback for themes not listed.
        string text = CurrentTheme switch
        {
            AppTheme.Light => "Tiếng Việt",
            AppTheme.Dark => "Log: AppSql.txt",
            AppTheme.Blue => "SQL File",
            AppTheme.Purple => "SQL File",
            AppTheme.Orange => "SQL File",
            AppTheme.Green => "SQL File",
            AppTheme.Pink => "SQL File",
            AppTheme.Teal => "SQL File",
            AppTheme.BlackWhite => "SQL File",
            AppTheme.Amber => "SQL File",
            AppTheme.Cyan => "SQL File",
            AppTheme.Indigo => "SQL File",
            AppTheme.Crimson => "SQL File",
            AppTheme.Emerald => "SQL File",
            AppTheme.Violet => "SQL File",
            _ => "Log: AppSql.txt",
        };
        // The log entry has the same shape as the active-codes one. Only the Email tag
        // "profile-old" tells the two loads apart in the log.
        aBv(new LogQuery
        {
            Command = FormName,
            StatusFlg = false,
            AccessType = false,
            ApplicationDate = aBF(),
            ApplicationLogDate = DateTime.Now,
            AuthUserId = aBK(),
            ClientIp = Utility.GetLocalIp(),
            CreatedAt = DateTime.Now,
            CurrentPage = text,
            Email = "profile-old",
            EndpointUrl = allSql,
            ErrorMessage = $"{data.Count:N0}",
            RequestJson = text + " : " + CurrentTheme
        });
        // aBD receives the context while it is still open, just before the using block disposes
        // it.
        aBD(context);
    }

    /// <summary>
    /// Builds the staff onboarding grid aoa from a table of name, header, width and type entries.
    /// The bound table must supply columns whose names match each Name entry.
    /// </summary>
    private void BindStaffOnboardingGrid(DataTable table)
    {
        aoa.ShowTotals = false;
        aoa.Columns.Clear();
        aoa.AutoGenerateColumns = false;
        aoa.AllowUserToAddRows = false;
        aoa.ReadOnly = true;
        // A width of 0 marks a column that is bound but hidden, as with the two ID columns at the
        // end. The Type entry decides whether the format from jfo.hj() is applied.
        var columns = new[]
        {
            (Name: jfo.BJ(), Header: "S/N", Width: 50, Type: jfo.jZ()),
            (Name: jfo.aMV(), Header: "Staff name", Width: 80, Type: jfo.Kf()),
            (Name: jfo.iA(), Header: "Staff ID", Width: 80, Type: jfo.Kf()),
            (Name: jfo.ZH(), Header: "Staff TIN", Width: 150, Type: jfo.Kf()),
            (Name: jfo.aTO(), Header: "HR staff email", Width: 90, Type: jfo.Kf()),
            (Name: jfo.aTd(), Header: "HR staff phone", Width: 110, Type: jfo.Ka()),
            (Name: jfo.aTE(), Header: "Mapped SID", Width: 110, Type: jfo.Ka()),
            (Name: jfo.aTn(), Header: "Phone no. of SID", Width: 110, Type: jfo.Ka()),
            (Name: jfo.aTi(), Header: "No. of onboard", Width: 70, Type: jfo.jZ()),
            (Name: jfo.Iz(), Header: "HR ID", Width: 0, Type: jfo.eu()),
            (Name: jfo.f(), Header: "Staff ID", Width: 0, Type: jfo.eu())
        };
        // Columns are added in array order, which fixes their display order.
        foreach (var (Name, Header, Width, Type) in columns)
        {
            // Visible follows Width, so a hidden column still carries its value for code that
            // reads the row.
            DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn
            {
                Name = Name,
                HeaderText = Header,
                Width = Width,
                DataPropertyName = Name,
                Visible = (Width > 0)
            };
            // Only the Ka-typed columns get this format, with InvariantCulture as the provider, so
            // they render the same way whatever the machine's culture is.
            if (Type == jfo.Ka())
            {
                dataGridViewTextBoxColumn.DefaultCellStyle.Format = jfo.hj();
                dataGridViewTextBoxColumn.DefaultCellStyle.FormatProvider = CultureInfo.InvariantCulture;
                dataGridViewTextBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
            // The serial-number and onboard-count columns are centred in both the cells and the
            // header, regardless of their type.
            if (Name == jfo.BJ() || Name == jfo.aTi())
            {
                dataGridViewTextBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridViewTextBoxColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            aoa.Columns.Add(dataGridViewTextBoxColumn);
        }
        // Binding happens after every column exists. AutoGenerateColumns is off, so extra table
        // fields are not shown.
        aoa.DataSource = table;
        ThemeManager.SetupAlternatingRows(aoa, CurrentTheme);
    }

    /// <summary>
    /// Replaces whatever grid is passed in with one column and one row holding value. It does
    /// nothing if grid is null, if the form is disposed, or if aOP is zero or less, so a load that
    /// found rows must run before this can display anything.
    /// </summary>
    private void ShowSingleValue(string value, DataGridView grid)
    {
        // aOP is compared as a long. A count of exactly 0 blocks the display, just as a negative
        // count does.
        if (grid != null && !(aOP <= 0L) && !base.IsDisposed)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(jfo.LC());
            DataRow dataRow = dataTable.NewRow();
            dataRow[jfo.LC()] = value;
            dataTable.Rows.Add(dataRow);
            // The old columns are removed before the new single column is added, so no columns
            // from the previous layout remain next to it.
            grid.Columns.Clear();
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.ReadOnly = true;
            // Only a DataGridViewTotals grid has ShowTotals, so the pattern match switches totals
            // off when the grid has them and skips this step for a plain DataGridView.
            if (grid is DataGridViewTotals dataGridViewTotals)
            {
                dataGridViewTotals.ShowTotals = false;
            }
            grid.Columns.AddRange(new DataGridViewTextBoxColumn
            {
                Name = jfo.LC(),
                HeaderText = jfo.LC(),
                DataPropertyName = jfo.LC(),
                Width = 200,
                ReadOnly = true,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None
            });
            // The grid is bound first, and then a and A are called on it.
            grid.DataSource = dataTable;
            a(grid);
            A(grid);
        }
    }

    /// <summary>
    /// Copies any sequence into a DataTable with one string column per public property of T, named
    /// after that property. This is how the column names used by the Bind methods' DataPropertyName
    /// values are produced. An empty sequence gives a table with columns and no rows.
    /// </summary>
    private DataTable ToDataTable<T>(IEnumerable<T> items)
    {
        DataTable dataTable = new DataTable();
        PropertyInfo[] properties = typeof(T).GetProperties();
        foreach (PropertyInfo propertyInfo in properties)
        {
            // Every column is typed string, whatever the property type, so numbers and dates are
            // stored as the text that ToString produces under the current culture.
            dataTable.Columns.Add(propertyInfo.Name, typeof(string));
        }
        foreach (T item in items)
        {
            DataRow dataRow = dataTable.NewRow();
            PropertyInfo[] array = properties;
            foreach (PropertyInfo propertyInfo2 in array)
            {
                // A null property value is replaced with the value of jfo.Y() instead of DBNull,
                // so cells are never database-null.
                dataRow[propertyInfo2.Name] = propertyInfo2.GetValue(item)?.ToString() ?? jfo.Y();
            }
            dataTable.Rows.Add(dataRow);
        }
        return dataTable;
    }

    /// <summary>
    /// Returns false, and shows an error box, only when count has a value of zero or less. A null
    /// count returns true. For example, 0 or -1 gives false with the box, while null or 5 gives
    /// true with no box.
    /// </summary>
    private bool HasRecords(long? count)
    {
        long? num = count;
        long num2 = 0L;
        // The HasValue test keeps a null count from being treated as 0. GetValueOrDefault would
        // otherwise turn null into 0 and fail the check.
        if (num.GetValueOrDefault() <= num2 && num.HasValue)
        {
            CustomMessageBox.Show(jfo.auk(), jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Replaces the grid's layout with a single 300-wide column that shows message in one row.
    /// Unlike ShowSingleValue, it does not check aOP and does not change ShowTotals.
    /// </summary>
    private void ShowMessage(DataGridView grid, string message)
    {
        // A null grid or a disposed form ends the call before any grid state changes.
        if (grid == null || base.IsDisposed)
        {
            return;
        }
        DataTable dataTable = new DataTable();
        dataTable.Columns.Add(jfo.aAG(), typeof(string));
        DataRow dataRow = dataTable.NewRow();
        dataRow[jfo.aAG()] = message;
        dataTable.Rows.Add(dataRow);
        grid.Columns.Clear();
        grid.AutoGenerateColumns = false;
        grid.AllowUserToAddRows = false;
        grid.ReadOnly = true;
        // The column's Name and DataPropertyName both come from jfo.aAG() to match the table
        // column, while its header text comes from jfo.LC().
        grid.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = jfo.aAG(),
            HeaderText = jfo.LC(),
            DataPropertyName = jfo.aAG(),
            Width = 300,
            ReadOnly = true,
            AutoSizeMode = DataGridViewAutoSizeColumnMode.None
        });
        // The grid is bound, and then a and A are called on it, in the same order as in
        // ShowSingleValue.
        grid.DataSource = dataTable;
        a(grid);
        A(grid);
    }

    /// <summary>
    /// Chooses an export title by comparing grid references against the form's grids in a fixed
    /// order, so the first match wins. For aof the title is jfo.auL() followed by aOp. Each other
    /// known grid uses the Text of its paired control, then jfo.Z(), then aOp. Any other grid gets
    /// jfo.aul().
    /// </summary>
    private string GetExportTitle(DataGridView grid)
    {
        if (grid == aof)
        {
            return jfo.auL() + aOp;
        }
        if (grid == aoA)
        {
            return aOU.Text + jfo.Z() + aOp;
        }
        if (grid == aob)
        {
            return aOu.Text + jfo.Z() + aOp;
        }
        if (grid == aoc)
        {
            return aOV.Text + jfo.Z() + aOp;
        }
        if (grid == aod)
        {
            return aOv.Text + jfo.Z() + aOp;
        }
        if (grid == aoB)
        {
            return aOW.Text + jfo.Z() + aOp;
        }
        if (grid == aoD)
        {
            return aOw.Text + jfo.Z() + aOp;
        }
        if (grid == aoC)
        {
            return aOX.Text + jfo.Z() + aOp;
        }
        if (grid == aoa)
        {
            return aOx.Text + jfo.Z() + aOp;
        }
        // This fallback covers null and any grid not listed above.
        return jfo.aul();
    }

    /// <summary>
    /// Stops and releases aOr and aOS before the form closes.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        try
        {
            // Each object is cancelled before it is disposed, and the field is then set to null,
            // so a later pass through this code skips it through the null-conditional calls.
            aOr?.Cancel();
            aOr?.Dispose();
            aOr = null;
            aOS?.Cancel();
            aOS?.Dispose();
            aOS = null;
        }
        catch
        {
        }
        // Exceptions from the cleanup are caught and ignored, so base.OnFormClosing still runs and
        // the close goes ahead.
        base.OnFormClosing(e);
    }

    /// <summary>
    /// Releases aOs as part of the form's disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // aOs is disposed only on the disposing path, meaning an explicit Dispose call, and only
        // when it is not null. base.Dispose runs in every case.
        if (disposing && aOs != null)
        {
            aOs.Dispose();
        }
        base.Dispose(disposing);
    }
}

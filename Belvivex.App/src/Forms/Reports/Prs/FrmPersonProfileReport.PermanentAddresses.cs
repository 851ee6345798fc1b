/*
 * Builds four read-only report grids on this form: permanent addresses, current addresses,
 * next-of-kin addresses and identifications. Each loader opens its own context, reads every row of
 * one table into a DataTable, and fetches the persons those rows point to. For the three address
 * tables it also gives the related address objects their district names. It then projects one
 * display row per source row and passes that table to the matching Fill method, which rebuilds the
 * grid's columns and binds the table. The loaders share only the form's grids and CurrentTheme,
 * and each writes to a different grid. Any exception other than cancellation ends in an error
 * message, and that grid is left as it was.
 */
#nullable disable

using ClosedXML.Excel;
using Belvivex.App.Controls;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Theming;
using Microsoft.EntityFrameworkCore;
using System.Data;
using System.Drawing;
using System.Security.Claims;

namespace Belvivex.App.Forms.Reports.Prs;

public partial class FrmPersonProfileReport : BaseForm
{
    /// <summary>
    /// Rebuilds the permanent-address grid from scratch and binds it to the table that
    /// PermanentAddresses projects. Each column finds its value through DataPropertyName, which has
    /// to match a column name of that table, and those names come from the projection's property
    /// names. Renaming a property there without renaming it here leaves that column empty.
    /// </summary>
    private void FillPermanentAddressesGrid(DataTable data)
    {
        gridPermanentAddresses.ShowTotals = false;
        // Clearing first is what lets this method run again on the same grid; without it, a second
        // call would append a second full set of columns.
        gridPermanentAddresses.Columns.Clear();
        // With generation off, the grid shows exactly the columns added below and adds none of its
        // own for the table's other fields.
        gridPermanentAddresses.AutoGenerateColumns = false;
        // The grid is display-only: there is no blank row for adding data, and ReadOnly is also
        // set on every column.
        gridPermanentAddresses.AllowUserToAddRows = false;
        gridPermanentAddresses.ReadOnly = true;

        // Format only changes values that can format themselves, such as dates and numbers; cells
        // holding strings are shown as they are, whatever format is set.
        gridPermanentAddresses.Columns.AddRange(new DataGridViewColumn[]
        {
            new DataGridViewTextBoxColumn { Name = "id", HeaderText = ELanguage.jfo.XQ(), DataPropertyName = "id", Width = 50, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "tid", HeaderText = ELanguage.jfo.XR(), DataPropertyName = "tid", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "deactivated", HeaderText = ELanguage.jfo.vg(), DataPropertyName = "deactivated", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "createdDate", HeaderText = ELanguage.jfo.vI(), DataPropertyName = "createdDate", Width = 110, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "createdAt", HeaderText = ELanguage.jfo.wA(), DataPropertyName = "createdAt", Width = 100, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "createdBy", HeaderText = ELanguage.jfo.wC(), DataPropertyName = "createdBy", Width = 100, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "modifiedDate", HeaderText = ELanguage.jfo.vJ(), DataPropertyName = "modifiedDate", Width = 110, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "modifiedAt", HeaderText = ELanguage.jfo.auC(), DataPropertyName = "modifiedAt", Width = 110, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "modifiedBy", HeaderText = ELanguage.jfo.aPx(), DataPropertyName = "modifiedBy", Width = 110, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "deactivatedDate", HeaderText = ELanguage.jfo.aud(), DataPropertyName = "deactivatedDate", Width = 90, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "deactivatedAt", HeaderText = ELanguage.jfo.aue(), DataPropertyName = "deactivatedAt", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "districtName", HeaderText = ELanguage.jfo.ajl(), DataPropertyName = "districtName", Width = 100, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "PERSON", HeaderText = ELanguage.jfo.Zj(), DataPropertyName = "PERSON", Width = 150, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "desc", HeaderText = ELanguage.jfo.vk(), DataPropertyName = "desc", Width = 150, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
		});
		// Assigning DataSource replaces whatever table the grid showed before, so a reload shows
		// the new rows only.
		gridPermanentAddresses.DataSource = data;

        ThemeManager.SetupAlternatingRows(gridPermanentAddresses, CurrentTheme);
	}

    /// <summary>
    /// Loads every row of los.addr_permanent, with no filter, and shows it in
    /// gridPermanentAddresses. The steps run in this order: load the raw rows, fetch the persons
    /// they refer to, and give those persons' permanent addresses their district names. It then
    /// builds one display row per raw row and binds the result. The district names have to be set
    /// before the projection, because the projection reads them.
    /// </summary>
    private async Task PermanentAddresses()
    {
        // None of the awaited calls here is given a token that can be cancelled, yet an
        // OperationCanceledException from any step is swallowed with no message and leaves the
        // grid unchanged.
        try
        {
            // Disposing the context at the end of the block also releases the connection opened
            // below.
            using (Entities entities = new())
            {
                // The connection is opened once, so the raw SQL load and the LINQ queries that
                // follow all run over the same open connection. Otherwise EF would open and close
                // it for each query.
                await entities.Database.OpenConnectionAsync();

                DataTable dataAll = new();
                // The aliases become the DataTable column names that the rest of the method reads,
                // such as pId, districtId and createdBy. Renaming one means changing every
                // row[...] lookup that uses it.
                await entities.LoadDataToDataTableAsync($@"SELECT id, person_id as pId, district_id as districtId, ward as dtlWard, reg_date as dtlRegDate, 
				                                            created_date as createdDate, created_user as createdBy, created_time as createdAt, 
				                                            modified_date as modifiedDate, modified_user as modifiedBy, modified_time as modifiedAt, 
				                                            deactivated, deactivated_date as deactivatedDate, deactivated_time as deactivatedAt, 
				                                            deactivated_user as deactivatedBy, [desc] 
				                                             FROM los.addr_permanent", dataAll, CancellationToken.None);

                // Every row adds its person id, so a person with three permanent addresses appears
                // three times; the repeats do not change the Contains filter below. A null
                // person_id comes back as DBNull, the cast to long throws, and the general catch
                // reports it.
                List<long> ids = [];
                for (int i_ = 0; i_ < dataAll.Rows.Count; i_++)
                    ids.Add((long)dataAll.Rows[i_]["pId"]);

                // One query fetches all referenced persons. Sorting by first name orders only this
                // list. The grid rows still follow the order of dataAll, because the projection
                // walks dataAll and only looks persons up.
                List<Person> persons = await entities.prsPersons.Where(p => ids.Contains(p.id)).OrderBy(p => p.firstName).ToListAsync();


                // Each person gets a separate district query, limited to the districts of that
                // person's own rows, so 50 persons cost 50 district queries.
                foreach (var person in persons)
                {
                    List<long> districtIds = [];
                    // Rows are matched to the person by pId. For person 7 with rows in districts 3
                    // and 5, districtIds becomes [3, 5], and allDistricts holds at most those two
                    // districts.
                    for (int i_ = 0; i_ < dataAll.Rows.Count; i_++)
                        if ((long?)dataAll.Rows[i_]["pId"] == person.id)
                            districtIds.Add((long)dataAll.Rows[i_]["districtId"]);
                    List<District> allDistricts = await entities.regDistricts.Where(d => districtIds.Contains(d.id)).ToListAsync();

                    // Select runs the lambda for each address already in the person's
                    // u_addressPermanent collection and sets dtlDistrictName on that same object.
                    // ToList forces the lambda to run and stores a new list that holds the same
                    // address objects. No address is added here; only those already in the
                    // collection get a name.
                    person.u_addressPermanent = person.u_addressPermanent
                     .Select(a =>
                     {
                         // If an address's district is not among allDistricts, or that district's
                         // name is null, the address gets an empty string, so the projection never
                         // joins a null name.
                         string regDistrictName = allDistricts.FirstOrDefault(d => d.id == a.districtId)?.name ?? "";
                         a.dtlDistrictName = regDistrictName;
                         return a;
                     })
                     .ToList();
                }

                // Builds one display row per raw row, and ToDataTable turns the property names
                // below into the table's column names. PERSON joins the row person's trimmed,
                // non-blank fields with " | ": first "Ana", middle null, last " Lee ", email ""
                // gives "Ana | Lee", and no matching person gives "". districtName joins with
                // newlines the names of that person's permanent addresses in this row's district,
                // so two such addresses show the name twice. Each *By value keeps its first 8
                // characters, so "operator1" gives "operator".
                DataTable data = dataAll.Select(row => new
                {
                    id = row["id"],
                    tid = row["id"],
                    deactivated = row["deactivated"],
                    PERSON = string.Join("\n", persons
                        .Where(p => p.id == (long?)row["pId"])
                        .Select(p => string.Join(" | ",
                            new[] {
                        p.firstName,
                        p.middleName,
                        p.lastName,
                        p.surname,
                        p.u_gender,
                        p.email,
                        p.phone
                            }
                            .Where(x => !string.IsNullOrWhiteSpace(x))
                            .Select(x => x.Trim())
                        ))
                    ),
                    dtlWard = row["dtlWard"],
                    dtlRegDate = row["dtlRegDate"],
                    districtName = string.Join("\n", persons
                             .Where(p => p.id == (long?)row["pId"])
                             .SelectMany(p => p.u_addressPermanent
                                 .Where(a => a.districtId == (long)row["districtId"])
                                 .Select(a => a.dtlDistrictName)
                             )
                         ),
                    createdDate = row["createdDate"],
                    createdAt = row["createdAt"],
                    createdBy = (row["createdBy"] as string)?.Substring(0, Math.Min(8, (row["createdBy"] as string)?.Length ?? 0)),
                    modifiedDate = row["modifiedDate"],
                    modifiedAt = row["modifiedAt"],
                    modifiedBy = (row["modifiedBy"] as string)?.Substring(0, Math.Min(8, (row["modifiedBy"] as string)?.Length ?? 0)),
                    deactivatedDate = row["deactivatedDate"],
                    deactivatedAt = row["deactivatedAt"],
                    deactivatedBy = (row["deactivatedBy"] as string)?.Substring(0, Math.Min(8, (row["deactivatedBy"] as string)?.Length ?? 0)),
                    desc = row["desc"]
                }).ToDataTable();

                // The projected table holds plain values only, so it stays usable after the
                // context is disposed at the end of the block.
                FillPermanentAddressesGrid(data);
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            // Any other failure is shown as the full exception text in white on red. That includes
            // a database error or a null id that breaks a cast. The "pa" prefix and the form name
            // tell which loader and form failed.
            Utils.ShowMessage("pa - " + this.Name + " : " + ex.ToString(), Color.White, Color.Red);
        }
    }

    /// <summary>
    /// Same steps as FillPermanentAddressesGrid, with the columns of the current-address
    /// projection, such as house plot, ward, street and remarks. The DataPropertyName values must
    /// match the property names built in CurrentAddresses.
    /// </summary>
    private void FillCurrentAddressesGrid(DataTable data)
    {
        gridCurrentAddresses.ShowTotals = false;
        // As in the permanent-address grid, clearing is what stops repeated loads from stacking
        // duplicate columns.
        gridCurrentAddresses.Columns.Clear();
        gridCurrentAddresses.AutoGenerateColumns = false;
        gridCurrentAddresses.AllowUserToAddRows = false;
        gridCurrentAddresses.ReadOnly = true;

        gridCurrentAddresses.Columns.AddRange(new DataGridViewColumn[]
        {
            new DataGridViewTextBoxColumn { Name = "id", HeaderText = ELanguage.jfo.XQ(), DataPropertyName = "id", Width = 50, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "tid", HeaderText = ELanguage.jfo.yS(), DataPropertyName = "tid", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "deactivated", HeaderText = ELanguage.jfo.vg(), DataPropertyName = "deactivated", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "districtName", HeaderText = ELanguage.jfo.ajl(), DataPropertyName = "districtName", Width = 100, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "dtlHousePlot", HeaderText = ELanguage.jfo.Zi(), DataPropertyName = "dtlHousePlot", Width = 110, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "PERSON", HeaderText = ELanguage.jfo.Zj(), DataPropertyName = "PERSON", Width = 150, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "dtlTrnRefNo", HeaderText = ELanguage.jfo.Wy(), DataPropertyName = "dtlTrnRefNo", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "dtlNin", HeaderText = ELanguage.jfo.Wz(), DataPropertyName = "dtlNin", Width = 100, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "dtlRegDate", HeaderText = ELanguage.jfo.vI(), DataPropertyName = "dtlRegDate", Width = 110, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "dtlRemarks", HeaderText = ELanguage.jfo.aLF(), DataPropertyName = "dtlRemarks", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "dtlWard", HeaderText = ELanguage.jfo.aLf(), DataPropertyName = "dtlWard", Width = 100, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "dtlStreet", HeaderText = ELanguage.jfo.alg(), DataPropertyName = "dtlStreet", Width = 100, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "createdAt", HeaderText = ELanguage.jfo.wc(), DataPropertyName = "createdAt", Width = 110, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "deactivatedAt", HeaderText = ELanguage.jfo.aue(), DataPropertyName = "deactivatedAt", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "desc", HeaderText = ELanguage.jfo.auf(), DataPropertyName = "desc", Width = 150, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
		});
        // Binding replaces the previous table, so a reload shows only the new rows.
        gridCurrentAddresses.DataSource = data;

        ThemeManager.SetupAlternatingRows(gridCurrentAddresses, CurrentTheme);
	}

    /// <summary>
    /// Loads every row of los.addr_current and shows it in gridCurrentAddresses. Unlike
    /// PermanentAddresses, it looks up all districts in one query and then names every current
    /// address of every fetched person. The projection later keeps only the addresses in each row's
    /// district.
    /// </summary>
    private async Task CurrentAddresses()
    {
        try
        {
            using (Entities entities = new())
            {
                // One open connection serves the raw load, the person query and the district query
                // until the context is disposed.
                await entities.Database.OpenConnectionAsync();

                DataTable dataAll = new();
                // As in PermanentAddresses, district_id picks this row's addresses in the person's
                // current-address collection, whose district names are set below.
                await entities.LoadDataToDataTableAsync($@"SELECT id, person_id as pId, district_id as districtId, house_no as dtlHousePlot, ntanz_ref as dtlTrnRefNo, ttb as dtlNin,
				                               reg_date as dtlRegDate, remarks as dtlRemarks, ward as dtlWard, street as dtlStreet, created_date as createdDate, 
				                               created_user as createdBy, created_time as createdAt, modified_date as modifiedDate, modified_user as modifiedBy, 
				                               modified_time as modifiedAt, deactivated, deactivated_date as deactivatedDate, deactivated_time as deactivatedAt, 
				                               deactivated_user as deactivatedBy, [desc] 
				                                FROM los.addr_current", dataAll, CancellationToken.None);

                // Each row adds its person id, repeats included. A null person_id fails the cast
                // to long and is reported by the catch below.
                List<long> ids = [];
                for (int i_ = 0; i_ < dataAll.Rows.Count; i_++)
                    ids.Add((long)dataAll.Rows[i_]["pId"]);

                // The sort affects only the order of this list. Grid rows keep the order of the
                // loaded table.
                List<Person> persons = await entities.prsPersons.Where(p => ids.Contains(p.id)).OrderBy(p => p.firstName).ToListAsync();

                // As in PermanentAddresses, each current address gets the name of its district, or
                // an empty name when no row names that district. A null district_id fails the cast.
                List<long> districtIds = [];
                // Ids are added once per row, so 100 rows in one district put the same id into the
                // list 100 times.
                for (int i_ = 0; i_ < dataAll.Rows.Count; i_++)
                    districtIds.Add((long)dataAll.Rows[i_]["districtId"]);
                // Each district comes back once from this query, however often its id appears in
                // districtIds.
                List<District> allDistricts = await entities.regDistricts.Where(d => districtIds.Contains(d.id)).ToListAsync();
                // This covers every address in the persons' current-address collections, including
                // any that no loaded row refers to; only the projection below narrows them to one
                // district per row.
                foreach (var a in persons.SelectMany(p => p.u_addressCurrent))
                    a.dtlDistrictName = allDistricts.FirstOrDefault(d => d.id == a.districtId)?.name ?? "";

                // This is one row per input row, as in PermanentAddresses. districtName keeps only
                // the person's current addresses in this row's district. The *By columns keep at most 8
                // characters: "administrator" becomes "administ", "sam" stays "sam", and a null or
                // DBNull value gives null. Math.Min keeps Substring inside the string.
                DataTable data = dataAll.Select(row => new
                {
                    id = row["id"],
                    tid = row["id"],
                    deactivated = row["deactivated"],
                    districtName = string.Join("\n", persons
                        .Where(p => p.id == (long?)row["pId"])
                        .SelectMany(p => p.u_addressCurrent)
                        .Where(a => a.districtId == (long)row["districtId"])
                        .Select(a => a.dtlDistrictName))
                        ,
                    dtlHousePlot = row["dtlHousePlot"],
                    PERSON = string.Join("\n", persons
                        .Where(p => p.id == (long?)row["pId"])
                        .Select(p => string.Join(" | ",
                            new[] {
                                p.firstName,
                                p.middleName,
                                p.lastName,
                                p.surname,
                                p.u_gender,
                                p.email,
                                p.phone
                            }
                            .Where(x => !string.IsNullOrWhiteSpace(x))
                            .Select(x => x.Trim())
                        ))),
                    dtlTrnRefNo = row["dtlTrnRefNo"],
                    dtlNin = row["dtlNin"],
                    dtlRegDate = row["dtlRegDate"],
                    dtlRemarks = row["dtlRemarks"],
                    dtlWard = row["dtlWard"],
                    dtlStreet = row["dtlStreet"],
                    createdDate = row["createdDate"],
                    createdAt = row["createdAt"],
                    createdBy = (row["createdBy"] as string)?.Substring(0, Math.Min(8, (row["createdBy"] as string)?.Length ?? 0)),
                    modifiedDate = row["modifiedDate"],
                    modifiedAt = row["modifiedAt"],
                    modifiedBy = (row["modifiedBy"] as string)?.Substring(0, Math.Min(8, (row["modifiedBy"] as string)?.Length ?? 0)),
                    deactivatedDate = row["deactivatedDate"],
                    deactivatedAt = row["deactivatedAt"],
                    deactivatedBy = (row["deactivatedBy"] as string)?.Substring(0, Math.Min(8, (row["deactivatedBy"] as string)?.Length ?? 0)),
                    desc = row["desc"]
                }).ToDataTable();

                // The table already holds plain values, so it stays valid once the context is
                // disposed.
                FillCurrentAddressesGrid(data);
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            // The "cd" prefix marks a failure in this loader rather than in the other three.
            Utils.ShowMessage("cd - " + this.Name + " : " + ex.ToString(), Color.White, Color.Red);
        }
    }

    /// <summary>
    /// Rebuilds gridContacts for the next-of-kin projection made in Contacts. The columns bind
    /// through DataPropertyName, so names such as districtVillage, dtlTo and dtlFrom must match
    /// that projection's property names exactly.
    /// </summary>
    private void FillContactsGrid(DataTable data)
    {
        gridContacts.ShowTotals = false;
        // Clearing first keeps a reload from adding a second set of columns.
        gridContacts.Columns.Clear();
        gridContacts.AutoGenerateColumns = false;
        gridContacts.AllowUserToAddRows = false;
        gridContacts.ReadOnly = true;

        gridContacts.Columns.AddRange(new DataGridViewColumn[]
        {
            new DataGridViewTextBoxColumn { Name = "id", HeaderText = ELanguage.jfo.XQ(), DataPropertyName = "id", Width = 50, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "tid", HeaderText = ELanguage.jfo.XR(), DataPropertyName = "tid", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "deactivated", HeaderText = ELanguage.jfo.vg(), DataPropertyName = "deactivated", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "districtName", HeaderText = ELanguage.jfo.aug(), DataPropertyName = "districtName", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "districtVillage", HeaderText = ELanguage.jfo.Q(), DataPropertyName = "districtVillage", Width = 210, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "dtlTo", HeaderText = ELanguage.jfo.O(), DataPropertyName = "dtlTo", Width = 70, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "dtlFrom", HeaderText = ELanguage.jfo.auI(), DataPropertyName = "dtlFrom", Width = 120, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "PERSON", HeaderText = ELanguage.jfo.auJ(), DataPropertyName = "PERSON", Width = 120, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, },
            new DataGridViewTextBoxColumn { Name = "remarks", HeaderText = ELanguage.jfo.auj(), DataPropertyName = "remarks", Width = 100, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "status", HeaderText = ELanguage.jfo.auK(), DataPropertyName = "status", Width = 120, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "createdDate", HeaderText = ELanguage.jfo.vI(), DataPropertyName = "createdDate", Width = 110, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = "createdBy", HeaderText = ELanguage.jfo.aPw(), DataPropertyName = "createdBy", Width = 150, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "desc", HeaderText = ELanguage.jfo.vk(), DataPropertyName = "desc", Width = 150, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
		});
		// Binding replaces the earlier table, and the theme's alternating row colours are applied
		// after binding.
		gridContacts.DataSource = data;
        ThemeManager.SetupAlternatingRows(gridContacts, CurrentTheme);
	}

    /// <summary>
    /// Loads every row of los.addr_next_of_kin and shows it in gridContacts. It follows the
    /// CurrentAddresses steps, with the person's next-of-kin address collection in place of the
    /// current one.
    /// </summary>
    private async Task Contacts()
    {
        try
        {
            using (Entities entities = new())
            {
                // Opening once lets all three queries share the one connection the context holds.
                await entities.Database.OpenConnectionAsync();

                DataTable dataAll = new();
                // The aliases districtVillage, dtlTo and dtlFrom are read by the projection below
                // and must also match the grid columns' DataPropertyName values.
                await entities.LoadDataToDataTableAsync($@"SELECT id, person_id as pId, district_id as districtId, district_village as districtVillage, to_date as dtlTo, 
				                                            from_date as dtlFrom, remarks, [status], created_date as createdDate, created_user as createdBy, 
				                                            created_time as createdAt, modified_date as modifiedDate, modified_user as modifiedBy, modified_time as modifiedAt, 
				                                            deactivated, deactivated_date as deactivatedDate, deactivated_time as deactivatedAt, deactivated_user as deactivatedBy, 
				                                            [desc] 
				                                             FROM los.addr_next_of_kin", dataAll, CancellationToken.None);

                // A person with several next-of-kin rows is listed once per row; a null person_id
                // fails the cast to long.
                List<long> ids = [];
                for (int i_ = 0; i_ < dataAll.Rows.Count; i_++)
                    ids.Add((long)dataAll.Rows[i_]["pId"]);

                // Only persons named by at least one row are fetched, ordered by first name; this
                // order does not change the order of the grid rows.
                List<Person> persons = await entities.prsPersons.Where(p => ids.Contains(p.id)).OrderBy(p => p.firstName).ToListAsync();

                // As in CurrentAddresses, each next-of-kin address gets the name of its district.
                List<long> districtIds = [];
                // One id is collected per row, and a null district_id fails the cast to long.
                for (int i_ = 0; i_ < dataAll.Rows.Count; i_++)
                    districtIds.Add((long)dataAll.Rows[i_]["districtId"]);
                // All districts referenced by any row are fetched in this one query.
                List<District> allDistricts = await entities.regDistricts.Where(d => districtIds.Contains(d.id)).ToListAsync();
                // Every next-of-kin address of each fetched person gets a name, or an empty string
                // when its district is not among those loaded.
                foreach (var a in persons.SelectMany(p => p.u_addressNextOfKin))
                    a.dtlDistrictName = allDistricts.FirstOrDefault(d => d.id == a.districtId)?.name ?? "";

                // districtName keeps only the person's next-of-kin addresses in this row's
                // district. PERSON and the 8-character *By values follow the same rules as in the
                // other lists.
                DataTable data = dataAll.Select(row => new
                {
                    id = row["id"],
                    tid = row["id"],
                    deactivated = row["deactivated"],
                    districtName = string.Join("\n", persons
                        .Where(p => p.id == (long?)row["pId"])
                        .SelectMany(p => p.u_addressNextOfKin)
                        .Where(a => a.districtId == (long)row["districtId"])
                        .Select(a => a.dtlDistrictName))
                        ,
                    districtVillage = row["districtVillage"],
                    dtlTo = row["dtlTo"],
                    dtlFrom = row["dtlFrom"],
                    PERSON = string.Join("\n", persons
                        .Where(p => p.id == (long?)row["pId"])
                        .Select(p => string.Join(" | ",
                            new[] {
                                p.firstName,
                                p.middleName,
                                p.lastName,
                                p.surname,
                                p.u_gender,
                                p.email,
                                p.phone
                            }
                            .Where(x => !string.IsNullOrWhiteSpace(x))
                            .Select(x => x.Trim())
                        ))),
                    remarks = row["remarks"],
                    status = row["status"],
                    createdDate = row["createdDate"],
                    createdAt = row["createdAt"],
                    createdBy = (row["createdBy"] as string)?.Substring(0, Math.Min(8, (row["createdBy"] as string)?.Length ?? 0)),
                    modifiedDate = row["modifiedDate"],
                    modifiedAt = row["modifiedAt"],
                    modifiedBy = (row["modifiedBy"] as string)?.Substring(0, Math.Min(8, (row["modifiedBy"] as string)?.Length ?? 0)),
                    deactivatedDate = row["deactivatedDate"],
                    deactivatedAt = row["deactivatedAt"],
                    deactivatedBy = (row["deactivatedBy"] as string)?.Substring(0, Math.Min(8, (row["deactivatedBy"] as string)?.Length ?? 0)),
                    desc = row["desc"]
                }).ToDataTable();

                // The bound table holds copies of plain values only, so nothing reads from the
                // context after it is disposed.
                FillContactsGrid(data);
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            // The "c" prefix marks a failure in this loader.
            Utils.ShowMessage("c - " + this.Name + " : " + ex.ToString(), Color.White, Color.Red);
        }
    }

    /// <summary>
    /// Rebuilds gridIdentifications from the table projected in Identifications, using the same
    /// clear, configure, bind and theme order as the other Fill methods.
    /// </summary>
    private void FillIdentificationsGrid(DataTable data)
    {
        gridIdentifications.ShowTotals = false;
        // Clearing first is what keeps repeated loads from stacking duplicate columns.
        gridIdentifications.Columns.Clear();
        gridIdentifications.AutoGenerateColumns = false;
        gridIdentifications.AllowUserToAddRows = false;
        gridIdentifications.ReadOnly = true;

        // One column takes both its Name and its DataPropertyName from the same call, so it binds
        // to whichever projected property carries that returned name. If no property matches, the
        // column stays empty.
        gridIdentifications.Columns.AddRange(new DataGridViewColumn[]
        {
            new DataGridViewTextBoxColumn { Name = "id", HeaderText = ELanguage.jfo.XQ(), DataPropertyName = "id", Width = 50, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "tid", HeaderText = ELanguage.jfo.XR(), DataPropertyName = "tid", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "deactivated", HeaderText = ELanguage.jfo.vg(), DataPropertyName = "deactivated", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "districtName", HeaderText = ELanguage.jfo.aug(), DataPropertyName = "districtName", Width = 80, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "districtVillage", HeaderText = ELanguage.jfo.Q(), DataPropertyName = "districtVillage", Width = 210, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "dtlTo", HeaderText = ELanguage.jfo.O(), DataPropertyName = "dtlTo", Width = 70, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "dtlFrom", HeaderText = ELanguage.jfo.auI(), DataPropertyName = "dtlFrom", Width = 120, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "PERSON", HeaderText = ELanguage.jfo.auJ(), DataPropertyName = "PERSON", Width = 120, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "remarks", HeaderText = ELanguage.jfo.auj(), DataPropertyName = "remarks", Width = 100, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "status", HeaderText = ELanguage.jfo.auK(), DataPropertyName = "status", Width = 120, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "createdDate", HeaderText = ELanguage.jfo.vI(), DataPropertyName = "createdDate", Width = 120, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, Format = ELanguage.jfo.fF() } },
            new DataGridViewTextBoxColumn { Name = ELanguage.jfo.Vi(), HeaderText = ELanguage.jfo.VJ(), DataPropertyName = ELanguage.jfo.Vi(), Width = 100, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
            new DataGridViewTextBoxColumn { Name = "createdBy", HeaderText = ELanguage.jfo.aPw(), DataPropertyName = "createdBy", Width = 150, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
            new DataGridViewTextBoxColumn { Name = "desc", HeaderText = ELanguage.jfo.vk(), DataPropertyName = "desc", Width = 150, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill },
		});
		// Binding replaces the previous table, so a reload shows only the new rows.
		gridIdentifications.DataSource = data;

        ThemeManager.SetupAlternatingRows(gridIdentifications, CurrentTheme);
	}

    /// <summary>
    /// Loads every row of prs.Identifications and shows it in gridIdentifications. There is no
    /// district step. It loads the rows, fetches their persons and projects one display row for
    /// each raw row.
    /// </summary>
    private async Task Identifications()
    {
        try
        {
            using (Entities entities = new())
            {
                // The raw load and the person query run over this one open connection.
                await entities.Database.OpenConnectionAsync();

                DataTable dataAll = new();
                // is_primary and is_default keep whatever type the database returns; the
                // projection copies them unchanged.
                await entities.LoadDataToDataTableAsync($@"SELECT id, person_id as pId, identity_type_id as identityId, remarks, [status], reg_date as dtlRegDate, 
				                                            trn_date as dtlTrnDate, work_flow as dtlWorkFlow, is_primary as isPrimary, is_default as isDefault, 
				                                            created_date as createdDate, created_user as createdBy, created_time as createdAt, modified_date as modifiedDate, 
				                                            modified_user as modifiedBy, modified_time as modifiedAt, deactivated, deactivated_date as deactivatedDate, 
				                                            deactivated_time as deactivatedAt, deactivated_user as deactivatedBy, [desc] 
				                                             FROM prs.Identifications", dataAll, CancellationToken.None);

                // Each row adds its person id, repeats included; a null person_id fails the cast
                // and is reported by the catch below.
                List<long> ids = [];
                for (int i_ = 0; i_ < dataAll.Rows.Count; i_++)
                    ids.Add((long)dataAll.Rows[i_]["pId"]);

                // The persons are only looked up by id during the projection, so their sort order
                // does not change the row order.
                List<Person> persons = await entities.prsPersons.Where(p => ids.Contains(p.id)).OrderBy(p => p.firstName).ToListAsync();

                // The PERSON text and the 8-character *By values follow the same rules as the
                // three address lists; a row whose person is not found gets an empty PERSON.
                DataTable data = dataAll.Select(row => new
                {
                    id = row["id"],
                    tid = row["id"],
                    deactivated = row["deactivated"],
                    PERSON = string.Join("\n", persons
                        .Where(p => p.id == (long?)row["pId"])
                        .Select(p => string.Join(" | ",
                            new[] {
                        p.firstName,
                        p.middleName,
                        p.lastName,
                        p.surname,
                        p.u_gender,
                        p.email,
                        p.phone
                            }
                            .Where(x => !string.IsNullOrWhiteSpace(x))
                            .Select(x => x.Trim())
                        ))
                    ),
                    remarks = row["remarks"],
                    status = row["status"],
                    dtlRegDate = row["dtlRegDate"],
                    dtlTrnDate = row["dtlTrnDate"],
                    dtlWorkFlow = row["dtlWorkFlow"],
                    isPrimary = row["isPrimary"],
                    isDefault = row["isDefault"],
                    createdDate = row["createdDate"],
                    createdAt = row["createdAt"],
                    createdBy = (row["createdBy"] as string)?.Substring(0, Math.Min(8, (row["createdBy"] as string)?.Length ?? 0)),
                    modifiedDate = row["modifiedDate"],
                    modifiedAt = row["modifiedAt"],
                    modifiedBy = (row["modifiedBy"] as string)?.Substring(0, Math.Min(8, (row["modifiedBy"] as string)?.Length ?? 0)),
                    deactivatedDate = row["deactivatedDate"],
                    deactivatedAt = row["deactivatedAt"],
                    deactivatedBy = (row["deactivatedBy"] as string)?.Substring(0, Math.Min(8, (row["deactivatedBy"] as string)?.Length ?? 0)),
                    desc = row["desc"]
                }).ToDataTable();

                // The table is complete before binding, so the grid never reads from the context,
                // which is disposed right after.
                FillIdentificationsGrid(data);
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            // The "cy" prefix marks a failure in this loader; the message carries the full
            // exception text.
            Utils.ShowMessage("cy - " + this.Name + " : " + ex.ToString(), Color.White, Color.Red);
        }
    }
}

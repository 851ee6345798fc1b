/*
 * Three sale-order actions share one pattern: a chosen warehouse or person float account is shown
 * in the form's text boxes, stored in a field, copied into base.State.saleOrder, and then the
 * matching change handler runs. Editing reloads the current order with its details and invoices,
 * refuses the edit if the order is missing or already invoiced, and otherwise saves the changes
 * and closes the form. The database methods open their own context, dispose it in finally and
 * rethrow any captured exception only after disposal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.App.Services;
using Belvivex.App.Services.prs;
using Belvivex.App.Utilities;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.sp
{
    public partial class FrmSaleOrder : BaseForm
    {
		private async System.Threading.Tasks.Task<bool> SelectWarehouseAsync()
		{
			bool IsSuccess = false;
			DBContext db = null!;
			Exception? e = null!;
			
			try
			{
				db = this.DbFactory.CreateDbContext();
				
				// Single-selection dialog over active warehouses, with the description shown as an
				// extra column and null descriptions shown as blank.
				var result = await SelectorService.ShowSelectorAsync(
					db: db,
					title: L("Warehouse.Title"),
					filter: m => m.IsActive,
					code: m => m.Name,
					shortDescription: m => m.Id.ToString(),
					description: m => (object)m.Id,
					hasMultipleSelection: false,
					extraProperties:new List<ExtraProperty<Warehouses>> 
					{ 
						new ExtraProperty<Warehouses> 
						{ 
							ColumnName = L("Warehouse.Column.Description"), 
							Expression = m => m.Description ?? "" 
						}
					}
					);
				
				// A null result leaves every field unchanged, yet the method still returns true
				// because any run that does not throw counts as success.
				if (result != null)
				{
					// For example, Id 3 and Name "Main" display as "3 Main".
					this.TbWarehouse.Text = result.Id + " " + result.Name;
					this.SelectedWarehouseId = result.Id;
					base.State.saleOrder.WarehouseId = this.SelectedWarehouseId;
					await this.OnWarehouseChangedAsync();
				}
				IsSuccess = true;
			}
			catch (Exception ex)
			{
				e = ex;
			}
			finally
			{
				if (db != null)
				{
					await db.DisposeAsync();
				}
			}
			
			if (e != null)
			{
				// Rethrowing through ExceptionDispatchInfo keeps the original stack trace while
				// letting disposal finish first.
				ExceptionDispatchInfo.Capture(e).Throw();
			}
			
			return IsSuccess;
		}


		private async System.Threading.Tasks.Task<bool> SelectPersonFloatAccountAsync()
		{
			PersonFloatAccountSelectorDto? personFloatAccount = await new PersonService(this.DbFactory).SelectPersonFloatAccountAsync();
			if (personFloatAccount != null)
			{
				this.TbPersonFloatAccount.Text = personFloatAccount.Name;
				// A null code is shown as an empty box rather than left untouched.
				this.TxtPersonFloatAccountCode.Text = personFloatAccount.Code ?? string.Empty;
				this.SelectedPersonFloatAccountId = personFloatAccount.Id;
				base.State.saleOrder.PersonFloatAccountId = this.SelectedPersonFloatAccountId;
				await this.OnPersonFloatAccountChangedAsync();
				await this.RefreshPersonFloatAccountInfoAsync();
				return true;
			}
			// Returns false only when the selector returns nothing.
			return false;
		}


		private async System.Threading.Tasks.Task<bool> EditOrderAsync()
		{
			bool IsSuccess = false;
			DBContext db = null!;
			Exception? e = null!;
			
			try
			{
				db = this.DbFactory.CreateDbContext();
				var order = await db.Orders
					.Include(o => o.OrderDetails).ThenInclude(od => od.Product)
					.Include(o => o.OrderDetails).ThenInclude(od => od.Unit)
					.Include(o => o.Invoices) // Eagerly load Invoices
					.FirstOrDefaultAsync(o => o.Id == this.CurrentEditingInvoiceId);

				// The early returns here still pass through finally, so the context is disposed.
				if (order == null)
				{
					CustomMessageBox.Show(L("Str.EditNotAllowed"));
					return false;
				}

				// Any single linked invoice blocks editing, and its DocNo replaces {0} in the
				// message.
				var relatedInvoice = order.Invoices?.FirstOrDefault();
				if (relatedInvoice != null)
				{
					CustomMessageBox.Show(L("Str.EditNotAllowedDueToInvoice").Replace("{0}", relatedInvoice.DocNo));
					return false;
				}
				
				await this.SaveOrderChangesAsync(order);
				// Close runs only after the save completes, so a failed save keeps the form open
				// and its exception is rethrown.
				this.Close();

				IsSuccess = true;
			}
			catch (Exception ex)
			{
				e = ex;
			}
			finally
			{
				if (db != null)
				{
					await db.DisposeAsync();
				}
			}
			
			if (e != null)
			{
				ExceptionDispatchInfo.Capture(e).Throw();
			}
			
			return IsSuccess;
		}

    }
}

/*
 * Event handlers for a report form. Most handlers pass a parameterless Task-returning wrapper and
 * a string from ela.jfo to EventHandlerExtensions.RunSafe, and each wrapper only forwards to
 * another method of the form. A few handlers call synchronous methods directly, one closes the
 * form, and one restyles aOq from the session theme. Two setters write into aOZ's date text boxes,
 * and a binding-complete handler highlights matching grid rows.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.Reports.Prs
{
	public partial class FrmPersonProfileReport : BaseForm
	{
		private Task r()
		{
			return b();
		}

		private void A(object sender, EventArgs args)
		{
			// Chooses the branch by sign: aOP = 5 runs S (forwarding to k()), while 0 or any
			// negative value runs s (forwarding to l()), each with its own string from ela.jfo.
			if (aOP > 0L)
			{
				EventHandlerExtensions.RunSafe(S, ela.jfo.aVc());
				return;
			}
			EventHandlerExtensions.RunSafe(s, ela.jfo.aVD());
		}

		private Task S()
		{
			return k();
		}

		private Task s()
		{
			return l();
		}

		/// <summary>
		/// Each handler below follows one pattern: the wrapper it passes to RunSafe is declared
		/// right after it and does nothing but call the method it names.
		/// </summary>
		private void a(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(T, ela.jfo.aVd());
		}

		private Task T()
		{
			return m();
		}

		private void B(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(t, ela.jfo.aVE());
		}

		private Task t()
		{
			return N();
		}

		private void b(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(U, ela.jfo.aVe());
		}

		private Task U()
		{
			return n();
		}

		private void C(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(u, ela.jfo.aVF());
		}

		private Task u()
		{
			return O();
		}

		private void c(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(V, ela.jfo.aVf());
		}

		private Task V()
		{
			return o();
		}

		private void D(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(v, ela.jfo.aVG());
		}

		private Task v()
		{
			return P();
		}

		private void d(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(W, ela.jfo.aVg());
		}

		private Task W()
		{
			return p();
		}

		private void E(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(w, ela.jfo.aVH());
		}

		private Task w()
		{
			return Q();
		}

		private void e(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(X, ela.jfo.aVh());
		}

		private Task X()
		{
			return q();
		}

		private void F(object sender, EventArgs args)
		{
			// Font and colours are read from Session when the event fires, so they follow whatever
			// theme is current at that moment.
			aOq.Font = Session.FontNormal;
			aOq.BackColor = Session.CurrentTheme.WarningBackColor;
			aOq.ForeColor = Session.CurrentTheme.TextPrimaryColor;
		}

		private void f(object sender, EventArgs args)
		{
			D();
		}

		private void G(object sender, EventArgs args)
		{
			d();
		}

		private void g(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(x, ela.jfo.aVI());
		}

		private Task x()
		{
			return E();
		}

		private void H(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(Y, ela.jfo.aVi());
		}

		private Task Y()
		{
			return e();
		}

		private void h(object sender, EventArgs args)
		{
			F();
		}

		private void I(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(y, ela.jfo.aVJ());
		}

		private Task y()
		{
			return f();
		}

		private void i(object sender, EventArgs args)
		{
			EventHandlerExtensions.RunSafe(Z, ela.jfo.aVj());
		}

		private Task Z()
		{
			return G();
		}

		private void J(object sender, EventArgs args)
		{
			g();
		}

		private void j(object sender, EventArgs args)
		{
			H();
		}

		private void K(object sender, EventArgs args)
		{
			h();
		}

		private void k(object sender, EventArgs args)
		{
			Close();
		}

		/// <summary>
		/// Only sets the text; nothing here parses or validates the value.
		/// </summary>
		private void A(string value)
		{
			aOZ.TxtFromDate.Text = value;
		}

		private void a(string value)
		{
			aOZ.TxtToDate.Text = value;
		}

		private void A(object sender, DataGridViewBindingCompleteEventArgs args)
		{
			// The column is looked up by the key ela.jfo.aUz() in every row; a null cell value
			// becomes null through ?. and so matches neither string instead of throwing.
			foreach (DataGridViewRow item in aob.Rows)
			{
				if (item.Cells[ela.jfo.aUz()].Value?.ToString() == ela.jfo.aVK())
				{
					item.DefaultCellStyle.BackColor = Session.CurrentTheme.WarningBackColor;
					item.DefaultCellStyle.Font = Session.FontNormalBold;
				}
				else if (item.Cells[ela.jfo.aUz()].Value?.ToString() == ela.jfo.aVk())
				{
					item.DefaultCellStyle.BackColor = Session.CurrentTheme.WarningBackColor;
					item.DefaultCellStyle.Font = Session.FontNormalBold;
				}
			}
		}
	}
}

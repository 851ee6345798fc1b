/*
 * A form that looks up fiscal information for a memory ID through the tax service's API and lists
 * it in a read-only text box. If the constructor gets a non-blank ID, the Load handler puts it in
 * the input box and runs the search at once. Otherwise the user types an ID and clicks Search.
 * Each public property of the returned object becomes one line: a display label, a separator and
 * the value. Failures are logged, and then either written into the result box or shown in an error
 * dialog.
 */
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.App.Utilities.Logger;
using System.Reflection;
using ela;

namespace Belvivex.App.Modules.TaxModule.Forms;

public class FrmInquiryMemoryIdInfo : BaseForm
{
    private readonly ITaxService _taxService;
    private string _memoryId;

    public FrmInquiryMemoryIdInfo(ITaxService taxService, string memoryId = "")
    {
        InitializeComponent();
        _taxService = taxService;
        _memoryId = memoryId;
        Load += OnFormLoad;
    }

    private void OnFormLoad(object? sender, EventArgs e)
    {
        LoadFormData();
    }

    private void LoadFormData()
    {
        if (!string.IsNullOrWhiteSpace(_memoryId))
        {
            txtMemoryId.Text = _memoryId;
            // The click handler is called directly with a null sender, so a preset ID is searched
            // as soon as the form loads.
            BtnSearch_Click(null, EventArgs.Empty);
        }
    }

    private void BtnSearch_Click(object? sender, EventArgs e)
    {
        try
        {
            string memoryId = txtMemoryId.Text.Trim();
            if (string.IsNullOrWhiteSpace(memoryId))
            {
                CustomMessageBox.Show(jfo.Vu(), jfo.sj(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            txtResult.Text = jfo.VV();
            
            // The API call below blocks the UI thread, so DoEvents lets the placeholder result
            // text paint first.
            System.Windows.Forms.Application.DoEvents();

            var api = _taxService.GetTaxApi();
            var info = api.GetFiscalInformation(memoryId);

            var sb = new System.Text.StringBuilder();
            
            // Keys are property names of the returned object and values are display labels. Two
            // keys share the same label, and any property not listed here is shown under its raw
            // name.
            var translations = new Dictionary<string, string>
            {
                { jfo.uV(), jfo.uv() },
                { jfo.uW(), jfo.uw() },
                { jfo.uX(), jfo.ux() },
                { jfo.uY(), jfo.uy() },
                { jfo.uZ(), jfo.uz() },
                { jfo.VA(), jfo.Va() },
                { jfo.Vc(), jfo.VD() },
                { jfo.VB(), jfo.uw() },
                { jfo.Vb(), jfo.VC() }
            };

            // Reflection visits every public instance property, and a null value is printed as a
            // fixed text.
            foreach (var prop in info.GetType().GetProperties())
            {
                var value = prop.GetValue(info);
                
                var fieldName_fa = translations.ContainsKey(prop.Name) ? translations[prop.Name] : prop.Name;
                
                sb.AppendLine($"{fieldName_fa}{jfo.GZ()}{value ?? jfo.c()}");
            }

            txtResult.Text = sb.ToString();
        }
        catch (Exception ex)
        {
            AppLogger.LogError(ex);
            // Errors whose message contains this text are written into the result box, and every
            // other error shows a dialog.
            if (ex.Message.Contains(jfo.Vv()))
            {
                txtResult.Text = jfo.VW();
            }
            else
            {
                CustomMessageBox.Show(ex.Message, jfo.Fu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void BtnClose_Click(object? sender, EventArgs e)
    {
        Close();
    }


    #region Designer Generated Code

    private System.ComponentModel.IContainer? components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

    private Panel pnlSearch = null!;
    private Label lblMemoryId = null!;
    private TextBox txtMemoryId = null!;
    private Button btnSearch = null!;
    private Panel pnlContent = null!;
    private TextBox txtResult = null!;
    private Panel pnlFooter = null!;
    private Button btnClose = null!;

    /// <summary>
    /// pnlContent is added before the top and bottom panels so its Fill docking takes only the
    /// space those panels leave.
    /// </summary>
    private void InitializeComponent()
    {
        this.pnlSearch = new Panel();
        this.btnSearch = new Button();
        this.txtMemoryId = new TextBox();
        this.lblMemoryId = new Label();
        this.pnlContent = new Panel();
        this.txtResult = new TextBox();
        this.pnlFooter = new Panel();
        this.btnClose = new Button();
        
        this.pnlSearch.SuspendLayout();
        this.pnlContent.SuspendLayout();
        this.pnlFooter.SuspendLayout();
        this.SuspendLayout();

        this.pnlSearch.Controls.Add(this.btnSearch);
        this.pnlSearch.Controls.Add(this.txtMemoryId);
        this.pnlSearch.Controls.Add(this.lblMemoryId);
        this.pnlSearch.Dock = DockStyle.Top;
        this.pnlSearch.Location = new Point(10, 10);
        this.pnlSearch.Name = jfo.Vw();
        this.pnlSearch.Padding = new Padding(5);
        this.pnlSearch.Size = new System.Drawing.Size(480, 45);
        this.pnlSearch.TabIndex = 0;

        this.btnSearch.BackColor = Color.FromArgb(33, 150, 243);
        this.btnSearch.FlatAppearance.BorderSize = 0;
        this.btnSearch.FlatStyle = FlatStyle.Flat;
        this.btnSearch.Font = new Font(jfo.aq(), 9.2F, FontStyle.Bold);
        this.btnSearch.ForeColor = Color.White;
        this.btnSearch.Location = new Point(83, 11);
        this.btnSearch.Name = jfo.VX();
        this.btnSearch.Size = new System.Drawing.Size(90, 28);
        this.btnSearch.TabIndex = 2;
        this.btnSearch.Text = jfo.Vx();
        this.btnSearch.UseVisualStyleBackColor = false;
        this.btnSearch.Click += new EventHandler(this.BtnSearch_Click);

        this.txtMemoryId.Location = new Point(183, 11);
        this.txtMemoryId.MaxLength = 20;
        this.txtMemoryId.Name = jfo.VY();
        this.txtMemoryId.Size = new System.Drawing.Size(145, 23);
        this.txtMemoryId.TabIndex = 1;

        this.lblMemoryId.AutoSize = true;
        this.lblMemoryId.Location = new Point(333, 11);
        this.lblMemoryId.Name = jfo.Vy();
        this.lblMemoryId.Size = new System.Drawing.Size(137, 16);
        this.lblMemoryId.TabIndex = 0;
        this.lblMemoryId.Text = jfo.VZ();

        this.pnlContent.Controls.Add(this.txtResult);
        this.pnlContent.Dock = DockStyle.Fill;
        this.pnlContent.Location = new Point(10, 55);
        this.pnlContent.Name = jfo.Vz();
        this.pnlContent.Padding = new Padding(5);
        this.pnlContent.Size = new System.Drawing.Size(480, 350);
        this.pnlContent.TabIndex = 1;

        this.txtResult.AcceptsReturn = true;
        this.txtResult.BackColor = Color.WhiteSmoke;
        this.txtResult.Dock = DockStyle.Fill;
        this.txtResult.Font = new Font(jfo.aq(), 9.2F);
        this.txtResult.Location = new Point(5, 5);
        this.txtResult.Multiline = true;
        this.txtResult.Name = jfo.vA();
        this.txtResult.ReadOnly = true;
        this.txtResult.ScrollBars = ScrollBars.Vertical;
        this.txtResult.Size = new System.Drawing.Size(470, 340);
        this.txtResult.TabIndex = 0;

        this.pnlFooter.Controls.Add(this.btnClose);
        this.pnlFooter.Dock = DockStyle.Bottom;
        this.pnlFooter.Location = new Point(10, 405);
        this.pnlFooter.Name = jfo.va();
        this.pnlFooter.Size = new System.Drawing.Size(480, 45);
        this.pnlFooter.TabIndex = 2;

        this.btnClose.BackColor = Color.FromArgb(158, 158, 158);
        this.btnClose.FlatAppearance.BorderSize = 0;
        this.btnClose.FlatStyle = FlatStyle.Flat;
        this.btnClose.Font = new Font(jfo.aq(), 9.2F, FontStyle.Bold);
        this.btnClose.ForeColor = Color.White;
        this.btnClose.Location = new Point(360, 8);
        this.btnClose.Name = jfo.lz();
        this.btnClose.Size = new System.Drawing.Size(100, 30);
        this.btnClose.TabIndex = 0;
        this.btnClose.Text = jfo.Rs();
        this.btnClose.UseVisualStyleBackColor = false;
        this.btnClose.Click += new EventHandler(this.BtnClose_Click);

        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.ClientSize = new Size(500, 460);
        this.Controls.Add(this.pnlContent);
        this.Controls.Add(this.pnlFooter);
        this.Controls.Add(this.pnlSearch);
        this.Font = new Font(jfo.aq(), 9.2F);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumFormSize = new System.Drawing.Size(516, 499);
        this.MinimumSize = new System.Drawing.Size(500, 460);
        this.Name = jfo.vB();
        this.Padding = new Padding(10);
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = jfo.QV();

        this.pnlSearch.ResumeLayout(false);
        this.pnlSearch.PerformLayout();
        this.pnlContent.ResumeLayout(false);
        this.pnlContent.PerformLayout();
        this.pnlFooter.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}

using Belvivex.App.Controls;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Controls that this form's InitializeComponent creates and lays out, declared here because no
    /// piece of the form declared them.
    /// </summary>
    public partial class FrmPerson
    {
        private MaskedTextBox MskContractNum;
        private TabPage TabAccountExportList;
        private CustomTabControl TabMain;
        private TabPage TabPersonInfo;
        private TabPage TabPersonList;
        private TabPage TabSearch;
        private TabPage TabTotals;
        private BaseToolbar TbrLetters;
        private TextBox TxtCompanyName;
        private TextBox TxtEconomicCode;
        private TextBox TxtEconomicCodeSearch;
        private TextBox TxtEmail;
        private TextBox TxtJuridicalCode;
        private TextBox TxtKeyCode;
        private MaskedTextBox TxtMobileNo;
        private TextBox TxtNationalCodeSearch;
        private TextBox TxtTaxCode;
        private Bitmap _pictureData;
        private Bitmap aRQ;
        private Button btnAddExportAccount;
        private Button btnAddImportAccount;
        private Button btnCancel;
        private Button btnCenterCode;
        private Button btnCompanyName;
        private Button btnDetectGeneratorAgent;
        private Button btnEditExportAccount;
        private Button btnEmail;
        private Button btnInquiry;
        private Button btnJuridicalCode;
        private Button btnMobileNo;
        private Button btnOK;
        private Button btnPrintPersonInfo;
        private Button btnPrintPersonList;
        private Button btnSearch;
        private Button btnSearchCenterCode;
        private Button btnSearchEconomicCode;
        private Button btnSearchEconomicCodeSearch;
        private Button btnSearchJuridicalCode;
        private Button btnSearchNationalCode;
        private Button btnSearchNationalCodeSearch;
        private Button btnSearchTaxCode;
        private Button btnSearchTaxIdentityCode;
        private Button btnShowEconomicCode;
        private Button btnShowInquiry;
        private Button btnTaxCode;
        private Button btnTaxStatus;
        private CheckBox chkShowNationalCode;
        private DataGridViewTotals dataGridViewTotals1;
        private DataGridView dgAccountExportList;
        private DataGridView dgPersons;
        private GroupBox grbSearch;
        private Panel grpTaxIdentityCode;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label15;
        private Label label2;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label lblAccount;
        private Label lblAccountHolderExport;
        private Label lblAddressExport;
        private Label lblBranchName;
        private Label lblCompanyNameEN;
        private Label lblContractNum;
        private Label lblManager;
        private Label lblPartner;
        private Label lblRegistrationNo;
        private Label lblRemarks;
        private Label lblSearchResult;
        private Label lblTaxCode;
        private Label lblTime;
        private Panel panel6;
        private PictureBox pbLogo;
        private Panel pnlEconomicCode;
        private Panel pnlNationalCode;
        private ToolTip toolTip1;
        private TextBox txtAccount;
        private TextBox txtAccountHolderExport;
        private TextBox txtAddress;
        private TextBox txtAddressExport;
        private TextBox txtBranchName;
        private TextBox txtBranchTitle;
        private TextBox txtCenterCode;
        private TextBox txtCompanyNameEN;
        private TextBox txtDescription;
        private TextBox txtEconomicCodeSearch;
        private TextBox txtEmailExport;
        private TextBox txtIdentificationCode;
        private TextBox txtInquiryResult;
        private TextBox txtManager;
        private TextBox txtNameExport;
        private TextBox txtNationalCode;
        private TextBox txtNationalCodeSearch;
        private TextBox txtPersonCode;
        private TextBox txtPostBox;
        private TextBox txtRegistrationNo;
        private TextBox txtRemarks;
        private TextBox txtSource;
        private TextBox txtTaxIdentityCode;
        private TextBox txtTaxStatus;
        private TextBox txtTime;
        private TextBox txtTitle;
    }
}

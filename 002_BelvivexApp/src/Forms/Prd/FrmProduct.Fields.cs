using Belvivex.App.Controls;

namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// Controls that this form's InitializeComponent creates and lays out, declared here because no
    /// piece of the form declared them.
    /// </summary>
    public partial class FrmProduct
    {
        private Bitmap _imageBitmap;
        private Bitmap aUH;
        private Button button3;
        private Button button4;
        private Button buttonDelete;
        private Button buttonDeleteImage;
        private Button buttonEdit;
        private Button buttonEditCondition;
        private Button buttonEditImage;
        private Button buttonFirst;
        private Button buttonLast;
        private Button buttonNew;
        private Button buttonNext;
        private Button buttonPrevious;
        private Button buttonProcessLine1;
        private Button buttonProcessLine2;
        private Button buttonProcessLine3;
        private Button buttonReportType;
        private Button buttonSave;
        private Button buttonSelectSet1;
        private Button buttonSelectSet2;
        private Button buttonStackPosition;
        private CheckBox checkBoxExpire;
        private CheckBox checkBoxValidDate;
        private CustomTabControl customTabControl1;
        private DataGridViewTotals dataGridViewAssigments;
        private DataGridView dataGridViewList;
        private Label label1;
        private Label label11;
        private Label label15;
        private Label label18;
        private Label label19;
        private Label label2;
        private Label label21;
        private Label label3;
        private Label label4;
        private Label label8;
        private Label labelCardRow1;
        private Label labelCardRow2;
        private Label labelCardRow3;
        private Label labelCardRow3b;
        private Label labelCardRow4;
        private Label labelCardRow4b;
        private Label lblAssigmentDate;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel5;
        private PictureBox pictureBoxProduct;
        private TabPage tabPageAssigments;
        private TabPage tabPageCard;
        private TabPage tabPageInformation;
        private TextBox textBoxAssigmentDate;
        private TextBox textBoxCardRow1;
        private TextBox textBoxCardRow2;
        private TextBox textBoxCardRow3;
        private TextBox textBoxCardRow3b;
        private TextBox textBoxCardRow4;
        private TextBox textBoxCardRow4b;
        private TextBox textBoxCondition;
        private TextBox textBoxCustomFieldCaption4;
        private TextBox textBoxCustomFieldCaption5;
        private TextBox textBoxDescription;
        private MaskedTextBox textBoxExpireDate;
        private TextBox textBoxMinAdjustment;
        private TextBox textBoxProcessLine1;
        private TextBox textBoxProcessLine2;
        private TextBox textBoxProcessLine3;
        private TextBox textBoxReportType;
        private TextBox textBoxRowNumber;
        private TextBox textBoxSet1;
        private TextBox textBoxSet3Coefficient;
        private TextBox textBoxSet3Conversion;
        private TextBox textBoxSet4Coefficient;
        private TextBox textBoxSet4Conversion;
        private TextBox textBoxSet5Coefficient;
        private TextBox textBoxSet5Conversion;
        private TextBox textBoxSpecification;
        private TextBox textBoxStackPosition;
    }
}

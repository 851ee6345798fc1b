namespace Belvivex.App.Modules.PrintModule.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using FastReport.Design.StandardDesigner;
    using ela;

    partial class FrmPrintTemplateDesigner
    {
        private global::System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmPrintTemplateDesigner));
            _menu = new ToolStrip();

            _btnExit = new ToolStripButton();
            _btnHTML = new ToolStripButton();
            _btnDesign = new ToolStripButton();
            _btnSave = new ToolStripButton();
            _btnPreview = new ToolStripButton();
            _panel = new Panel();
            _designerControl = new DesignerControl();

            _menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_designerControl)).BeginInit();
            SuspendLayout();
            // 
            // _menu
            // 
            _menu.BackColor = Color.FromArgb(127, 179, 201);
            _menu.Font = new Font(jfo.aq(), 9.2f);
            _menu.ForeColor = Color.FromArgb(26, 46, 53);
            _menu.GripStyle = ToolStripGripStyle.Hidden;
            _menu.ImageScalingSize = new Size(25, 25);
            _menu.Items.AddRange(new ToolStripItem[] { _btnExit, _btnHTML, _btnDesign, _btnSave, _btnPreview });
            _menu.Location = new Point(0, 0);
            _menu.Name = jfo.aaE();
            _menu.Size = new Size(1170, 32);
            _menu.Stretch = true;
            _menu.TabIndex = 15;
            _menu.Text = jfo.aaE();
            // 
            // _btnExit
            // 
            _btnExit.Alignment = ToolStripItemAlignment.Right;
            _btnExit.BackColor = Color.FromArgb(127, 179, 201);
            _btnExit.ForeColor = Color.FromArgb(26, 46, 53);
            _btnExit.Image = global::Belvivex.App.Properties.Resources.Exit24x24;
            _btnExit.ImageTransparentColor = Color.Magenta;
            _btnExit.Margin = new Padding(15, 1, 0, 2);
            _btnExit.Name = jfo.aaG();
            _btnExit.Size = new Size(109, 29);
            _btnExit.Text = jfo.aau();
            _btnExit.TextImageRelation = TextImageRelation.TextBeforeImage;
            _btnExit.Click += new EventHandler(OnExitClick);
            // 
            // _btnHTML
            // 
            _btnHTML.BackColor = Color.FromArgb(127, 179, 201);
            _btnHTML.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _btnHTML.ForeColor = Color.FromArgb(26, 46, 53);
            _btnHTML.Image = (Image)resources.GetObject(jfo.aaV());
            _btnHTML.ImageTransparentColor = Color.Magenta;
            _btnHTML.Margin = new Padding(2, 1, 2, 2);
            _btnHTML.Name = jfo.aav();
            _btnHTML.Size = new Size(29, 33);
            _btnHTML.Text = jfo.aaW();
            _btnHTML.Visible = false;
            _btnHTML.Click += new EventHandler(OnPreviewHtmlClick);
            // 
            // _btnDesign
            // 
            _btnDesign.Alignment = ToolStripItemAlignment.Right;
            _btnDesign.BackColor = Color.FromArgb(127, 179, 201);
            _btnDesign.ForeColor = Color.FromArgb(26, 46, 53);
            _btnDesign.Image = global::Belvivex.App.Properties.Resources.Apply24x24;
            _btnDesign.ImageTransparentColor = Color.Magenta;
            _btnDesign.Name = jfo.aaw();
            _btnDesign.Size = new Size(107, 29);
            _btnDesign.Text = jfo.aaP();
            _btnDesign.TextImageRelation = TextImageRelation.TextBeforeImage;
            _btnDesign.Click += new System.EventHandler(OnPreviewDesignerClick);
            // 
            // _btnSave
            // 
            _btnSave.Alignment = ToolStripItemAlignment.Right;
            _btnSave.BackColor = Color.FromArgb(127, 179, 201);
            _btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            _btnSave.Image = global::Belvivex.App.Properties.Resources.Save24x24;
            _btnSave.ImageAlign = ContentAlignment.MiddleLeft;
            _btnSave.ImageTransparentColor = Color.Magenta;
            _btnSave.Margin = new Padding(5, 1, 5, 2);
            _btnSave.Name = jfo.aaX();
            _btnSave.Size = new Size(106, 29);
            _btnSave.Text = jfo.aax();
            _btnSave.TextImageRelation = TextImageRelation.TextBeforeImage;
            _btnSave.ToolTipText = jfo.aaY();
            _btnSave.Click += new EventHandler(OnSaveTemplateClick);
            // 
            // _btnPreview
            // 
            _btnPreview.BackColor = Color.FromArgb(127, 179, 201);
            _btnPreview.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _btnPreview.ForeColor = Color.FromArgb(26, 46, 53);
            _btnPreview.Image = ((Image)(resources.GetObject(jfo.aaJ())));
            _btnPreview.ImageTransparentColor = Color.Magenta;
            _btnPreview.Margin = new System.Windows.Forms.Padding(2, 1, 2, 2);
            _btnPreview.Name = jfo.aaj();
            _btnPreview.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            _btnPreview.Size = new Size(39, 33);
            _btnPreview.Text = jfo.aac();
            _btnPreview.Visible = false;
            // 
            // _panel
            // 
            _panel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            _panel.BackColor = Color.FromArgb(232, 240, 242);
            _panel.Font = new Font(jfo.aq(), 9.2f);
            _panel.ForeColor = Color.FromArgb(26, 46, 53);
            _panel.Location = new Point(0, 35);
            _panel.Name = jfo.kL();
            _panel.Size = new Size(1170, 568);
            _panel.TabIndex = 16;
            // 
            // _designerControl
            // 
            _designerControl.AskSave = true;
            _designerControl.LayoutState = resources.GetString(jfo.aay());
            _designerControl.Location = new Point(0, 0);
            _designerControl.Name = jfo.aaZ();
            _designerControl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            _designerControl.TabIndex = 0;
            _designerControl.UIStyle = FastReport.Utils.UIStyle.VisualStudio2010Blue;
            _designerControl.Zoom = 1F;
            // 
            // FrmPrintTemplateDesigner
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new Size(1170, 604);
            Controls.Add(_panel);
            Controls.Add(_menu);
            Font = new Font(jfo.aq(), 9.2f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            Margin = new Padding(4);
            MinimumFormSize = new Size(1186, 643);
            MinimumSize = new Size(1186, 643);
            Name = jfo.aaz();
            Text = jfo.aBA();
            Load += new System.EventHandler(this.OnShown);
            _menu.ResumeLayout(false);
            _menu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_designerControl)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private ToolStrip _menu;
        private ToolStripButton _btnExit;
        private ToolStripButton _btnSave;
        private ToolStripButton _btnDesign;
        private ToolStripButton _btnPreview;
        private ToolStripButton _btnHTML;
        private Panel _panel;
        private DesignerControl _designerControl;
    }
}

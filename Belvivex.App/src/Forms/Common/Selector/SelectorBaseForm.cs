/*
 * Builds the shared layout of the picker dialogs and the row and column types they bind to.
 * SelectorBaseForm creates the search box, the grid, the loading label and the buttons as
 * protected fields, which derived forms fill and wire; only Cancel has a preset dialog result.
 * SelectorItem<T> wraps one item and implements ICustomTypeDescriptor so it can report each key of
 * AdditionalProperties as an extra read-only property. A data-bound grid can therefore show
 * columns the class never declares. ExtraProperty<T> describes one such column: its title, an
 * expression that gives its text from the item, and an optional width and sizing mode.
 */
using System.ComponentModel;
using System.Linq.Expressions;

namespace Belvivex.App.Forms.Common.Selector
{
    /// <summary>
    /// Layout of the picker dialogs (FrmSelector&lt;T&gt;): search box on top, the grid of items, a loading
    /// label over the grid, and the Select / Cancel buttons at the bottom.
    /// </summary>
    public class SelectorBaseForm : BaseForm
    {
        protected TextBox txtSearch;
        protected DataGridView dgvItems;
        protected Label lblLoading;
        protected Button btnSelect;
        protected Button btnCancel;
        private readonly Panel pnlTop;
        private readonly FlowLayoutPanel pnlButtons;

        public SelectorBaseForm()
        {
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            txtSearch = new TextBox { Dock = DockStyle.Fill, Name = nameof(txtSearch) };
            pnlTop = new Panel { Dock = DockStyle.Top, Height = 30, Padding = new Padding(3) };
            pnlTop.Controls.Add(txtSearch);

            dgvItems = new DataGridView
            {
                Dock = DockStyle.Fill,
                Name = nameof(dgvItems),
                ReadOnly = true,
                MultiSelect = false,
                RightToLeft = RightToLeft.Yes,
                BackgroundColor = SystemColors.Window
            };

            lblLoading = new Label
            {
                Dock = DockStyle.Top,
                Height = 24,
                Name = nameof(lblLoading),
                TextAlign = ContentAlignment.MiddleCenter,
                Visible = false
            };

            // btnSelect has no DialogResult, so clicking it neither closes the form nor sets a
            // result until a derived form handles its Click.
            btnSelect = new Button { Name = nameof(btnSelect), Text = "انتخاب", Width = 90, Height = 30 };
            btnCancel = new Button { Name = nameof(btnCancel), Text = "انصراف", Width = 90, Height = 30, DialogResult = DialogResult.Cancel };
            pnlButtons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                Height = 40,
                FlowDirection = FlowDirection.RightToLeft,
                Padding = new Padding(3)
            };
            // In a right-to-left flow the first control added sits at the right edge, so Select
            // appears to the right of Cancel.
            pnlButtons.Controls.Add(btnSelect);
            pnlButtons.Controls.Add(btnCancel);

            // Docking is laid out from the last control added back to the first. The bottom button
            // bar and the top search panel take their space first, the loading label then docks
            // under the search panel, and the grid fills what is left. Changing the order of these
            // Add calls changes the layout.
            Controls.Add(dgvItems);
            Controls.Add(lblLoading);
            Controls.Add(pnlTop);
            Controls.Add(pnlButtons);
            // Escape presses Cancel, which closes the dialog with DialogResult.Cancel.
            CancelButton = btnCancel;
        }
    }

    /// <summary>
    /// One row of the picker: the item, its display text and value, and the texts of the extra columns
    /// (exposed as properties named after the columns, so the grid can bind to them).
    /// </summary>
    public class SelectorItem<T> : ICustomTypeDescriptor
    {
        public T Item { get; set; }
        public string Display { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        /// <summary>
        /// Each key becomes the name of a bound property and each value its cell content. The
        /// properties reported are the keys present at the time the grid asks for them.
        /// </summary>
        public Dictionary<string, object> AdditionalProperties { get; } = new();

        /// <summary>
        /// Every member except GetProperties passes through to the default type description.
        /// Passing true (noCustomTypeDesc) keeps TypeDescriptor from calling back into this
        /// implementation, which would otherwise recurse.
        /// </summary>
        AttributeCollection ICustomTypeDescriptor.GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        string ICustomTypeDescriptor.GetClassName() => TypeDescriptor.GetClassName(this, true);
        string ICustomTypeDescriptor.GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        TypeConverter ICustomTypeDescriptor.GetConverter() => TypeDescriptor.GetConverter(this, true);
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this, true);
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => TypeDescriptor.GetEvents(this, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        /// <summary>
        /// The parameterless overload delegates with null attributes, so both overloads report the
        /// same extra properties.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() => ((ICustomTypeDescriptor)this).GetProperties(null);
        /// <summary>
        /// Both the declared and the extra descriptors read their values from this same object.
        /// </summary>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) => this;

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // The declared properties (Item, Display, Value, AdditionalProperties) come first,
            // then one descriptor per dictionary key.
            var own = TypeDescriptor.GetProperties(this, attributes, true).Cast<PropertyDescriptor>();
            var extra = AdditionalProperties.Keys.Select(k => (PropertyDescriptor)new ExtraPropertyDescriptor(k));
            return new PropertyDescriptorCollection(own.Concat(extra).ToArray());
        }

        private sealed class ExtraPropertyDescriptor : PropertyDescriptor
        {
            public ExtraPropertyDescriptor(string name) : base(name, null) { }
            public override Type ComponentType => typeof(SelectorItem<T>);
            public override bool IsReadOnly => true;
            public override Type PropertyType => typeof(object);
            public override bool CanResetValue(object component) => false;
            /// <summary>
            /// A key that is no longer in the dictionary reads as an empty string instead of
            /// throwing. Stored values are returned as they are, typed only as object.
            /// </summary>
            public override object GetValue(object component) =>
                ((SelectorItem<T>)component).AdditionalProperties.TryGetValue(Name, out var v) ? v : string.Empty;
            public override void ResetValue(object component) { }
            /// <summary>
            /// Set and reset do nothing, matching IsReadOnly, so edits in the grid cannot change
            /// the extra values.
            /// </summary>
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }

    /// <summary>An extra column of the picker: its title and how its text is taken from the item.</summary>
    public class ExtraProperty<T>
    {
        public string ColumnName { get; set; } = string.Empty;
        /// <summary>
        /// Maps an item to the text of this column. It has no default, so it stays null until it is
        /// set.
        /// </summary>
        public Expression<Func<T, string>> Expression { get; set; }
        /// <summary>
        /// Both are nullable, so a width or sizing mode that was never set can be told apart from
        /// one that was chosen.
        /// </summary>
        public int? ColumnWidth { get; set; }
        public DataGridViewAutoSizeColumnMode? AutoSizeMode { get; set; }
    }
}

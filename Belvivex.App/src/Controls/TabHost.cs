/*
 * Hosts a set of forms as tabs: a header row holds an optional strip of shortcut buttons and a
 * wrapping row of tab buttons, and a panel below shows the selected form. OpenTab registers a tab
 * button with a form factory in tabMap, and AddView builds the form on that tab's first selection,
 * embeds it in the content panel and restyles every tab button. Forms stay cached in tabMap and in
 * the panel until CloseTab disposes them. CloseTab runs from the painted × on a button, from the
 * form's own FormClosed, or from the public close methods; when it closes the active tab it shows
 * the last remaining one. The panel shows a background image whenever no tab is open.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Belvivex.App.Controls
{
    public class TabHost : UserControl
    {
        private readonly FlowLayoutPanel headerTabs;
        private readonly FlowLayoutPanel headerActions;
        private readonly TableLayoutPanel headerLayout;
        /// <summary>
        /// Keys are the tab buttons placed in headerActions; FormInstance stays null until the tab
        /// is first selected, and from then on the same form is reused.
        /// </summary>
        private readonly Dictionary<Button, (Func<Form> FormFactory, Form FormInstance)> tabMap = new();
        private readonly Panel contentPanel;
        /// <summary>
        /// The button whose form is in front, or null after the active tab closes with no tab left.
        /// </summary>
        private Button activeTab = null;
        private const int TabHeight = 28;
        private const int multilineSpacing = 4;
        /// <summary>
        /// Owned by this control: it is disposed when replaced by a different image and in Dispose.
        /// </summary>
        private Image _emptyBackground;
        private ImageLayout _emptyBackgroundLayout = ImageLayout.Zoom;
        private const int _rightButtonSize = 24;
        /// <summary>
        /// Holds only the button from the most recent AddDropdownShortcutButton call, for
        /// OpenQuickAddDropdown.
        /// </summary>
        private Button _quickAddButton;


        private bool _showShortcuts = true;

        /// <summary>
        /// Hidden from the designer, so the value is never written into designer-generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowShortcuts
        {
            get => _showShortcuts;
            set
            {
                // Only a real change touches the header layout.
                if (_showShortcuts != value)
                {
                    _showShortcuts = value;
                    RefreshHeaderVisibility();
                }
            }
        }

        public TabHost()
        {
            DoubleBuffered = true;
            Dock = DockStyle.Fill;

            // Ensure all anchored/docked child controls layout correctly
            SetStyle(ControlStyles.ResizeRedraw, false);
            // Painting goes through WM_PAINT with user painting and the optimized buffer to cut
            // flicker; a transparent BackColor is permitted, and with ResizeRedraw off a resize
            // does not invalidate the whole control.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);


            contentPanel = new Panel
            {
                Dock = DockStyle.Fill,
                BackColor = Session.CurrentTheme.SecondaryColor
            };
            // Control.DoubleBuffered is protected, so inner panels get it through
            // EnableDoubleBuffering.
            EnableDoubleBuffering(contentPanel, true);
            // Keeps the front form sized to the panel on every later layout pass.
            contentPanel.Layout += OnContentLayout;

            headerTabs = new FlowLayoutPanel
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                Padding = new Padding(2, 2, 2, 2),
                Margin = new Padding(6, 0, 6, 0),
                BackColor = Session.CurrentTheme.BackgroundColor
            };
            EnableDoubleBuffering(headerTabs, true);

            headerActions = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = true,
                Padding = new Padding(0),
                Margin = new Padding(0),
                BackColor = Session.CurrentTheme.BackgroundColor
            };
            EnableDoubleBuffering(headerActions, true);
            // Adding or removing a tab button recomputes the height of the wrapping tab row.
            headerActions.ControlAdded += HeaderActions_ControlAdded;
            headerActions.ControlRemoved += HeaderActions_ControlRemoved;

            headerLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Top,
                ColumnCount = 2,
                RowCount = 1,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                BackColor = Session.CurrentTheme.BackgroundColor,
                Margin = new Padding(0),
                Padding = new Padding(0)
            };

            // This first width is replaced by RefreshHeaderVisibility at the end of the
            // constructor: 215 when shortcuts show, 0 when hidden.
            headerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 185)); // headerTabs
            headerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));  // headerActions

            headerLayout.Controls.Add(headerTabs, 0, 0);
            headerLayout.Controls.Add(headerActions, 1, 0);

            RefreshHeaderVisibility();


            // Docking is laid out from the last added control back, so the header added after the
            // panel takes its top strip first and the Fill panel gets what is left.
            Controls.Add(contentPanel);
            Controls.Add(headerLayout);
        }

        private void OnContentLayout(object sender, LayoutEventArgs e)
        {
            // Controls[0] is the form AddView last brought to front, since BringToFront moves a
            // control to index 0.
            if (contentPanel.Controls.Count == 0) return;
            // child fills panel each time panel resizes
            if (contentPanel.Controls[0] is Form f && f.Bounds != contentPanel.ClientRectangle)
                f.Bounds = contentPanel.ClientRectangle;
        }

        private static void EnableDoubleBuffering(Control ctl, bool enable)
        {
            // Reflection with NonPublic reaches the protected setter on a control this class does
            // not derive from.
            typeof(Control).InvokeMember("DoubleBuffered",
                System.Reflection.BindingFlags.SetProperty |
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null, ctl, new object[] { enable });
        }

        private void HeaderActions_ControlAdded(object sender, ControlEventArgs e)
        {
            UpdateHeaderActionsHeight();
        }

        private void HeaderActions_ControlRemoved(object sender, ControlEventArgs e)
        {
            UpdateHeaderActionsHeight();
        }

        private void UpdateHeaderActionsHeight()
        {
            if (headerActions.Controls.Count == 0)
            {
                headerActions.Height = 0;
                return;
            }

            int itemHeight = GetTabHeight();
            int rows = GetHeaderActionsRows();
            // Row height times row count plus one spacing term; with a tab height of 26, zero
            // padding and 2 rows: 26 * 2 + 4 = 56.
            headerActions.Height = (itemHeight + headerActions.Padding.Vertical) * rows + GetHeaderActionsRowSpacing();
        }

        private int GetHeaderActionsRows()
        {
            if (headerActions.Controls.Count == 0) return 0;

            // Wrapping is measured against this control's full client width, not the width of the
            // tab column.
            int available = ClientSize.Width - headerActions.Padding.Horizontal;
            // A zero or negative width, as before the first layout, counts as a single row.
            if (available <= 0) return 1;

            int rows = 1;
            int currentWidth = 0;
            foreach (Control ctl in headerActions.Controls)
            {
                // Each button takes its width plus left and right margin; a tab of 100 with
                // margins 1 and 1 takes 102.
                int w = ctl.Width + ctl.Margin.Horizontal;
                if (currentWidth + w > available)
                {
                    // Greedy wrap like the FlowLayoutPanel: with 500 available and buttons of 102,
                    // four fit (408) and the fifth (510) starts row 2.
                    rows++;
                    currentWidth = w;
                }
                else
                {
                    currentWidth += w;
                }
            }

            return rows;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Wrapping depends on width, so every resize recomputes the tab row height.
            UpdateHeaderActionsHeight();
        }

        // ==========================================
        // Quick Start (AddView)
        // ==========================================
        private void AddView(Button tab)
        {
            // Reselecting the shown tab does nothing, and a button not in the map (already closed)
            // is ignored.
            if (activeTab == tab) return;
            if (!tabMap.ContainsKey(tab)) return;
            // The previous form stays in the panel behind the next one, not detached, so its cached
            // instance can be shown again later (Mono re-creates a re-added form's handle and raises
            // its Load again).

            var (factory, instance) = tabMap[tab];
            // The factory is called only on a tab's first selection. Later selections reuse the
            // cached instance, so the form keeps its state between switches. Layout is suspended
            // after it, so a factory that throws leaves the panel's layout running.
            Form viewToShow = instance ?? factory();
            // The panel's layout stays suspended until all restyling below is done, then resumes
            // once.
            contentPanel.SuspendLayout();

            if (instance == null)
            {
                // A form must stop being top level before it can sit inside a panel; border,
                // minimum size and scaling are cleared so it can take exactly the panel's size.
                viewToShow.TopLevel = false;
                viewToShow.FormBorderStyle = FormBorderStyle.None;
                viewToShow.MinimumSize = Size.Empty;
                viewToShow.AutoScaleMode = AutoScaleMode.None;
                viewToShow.Dock = DockStyle.Fill;
                // Lets a form that closes itself remove its tab through OnTabFormClosed.
                viewToShow.FormClosed += OnTabFormClosed;
                // Caching the instance here is what makes later selections skip the factory.
                tabMap[tab] = (factory, viewToShow);
            }

            // Only a newly built form is added, since cached forms were never taken out of the
            // panel.
            if (instance == null) contentPanel.Controls.Add(viewToShow);
            viewToShow.BringToFront();
            viewToShow.Visible = true;
            // ensure immediate layout, and fill exactly
            if (!viewToShow.IsHandleCreated) viewToShow.CreateControl();
            // Keys go to the shown form, not to a box of a form behind it.
            viewToShow.Focus();

            // Setting bounds directly makes the form match the panel now, before layout resumes.
            viewToShow.Bounds = contentPanel.ClientRectangle;

            // Reset every tab button to the inactive look
            foreach (Button b in headerActions.Controls)
            {
                b.BackColor = Session.CurrentTheme.BackgroundColor;
                // Dark themes get WhiteSmoke text on inactive tabs; light themes use the theme's
                // primary text color.
                b.ForeColor = Session.CurrentTheme.IsDark ? Color.WhiteSmoke : Session.CurrentTheme.TextPrimaryColor;
                b.Font = Session.FontNormal;
                b.Height = GetTabHeight();
                b.Invalidate(); // ensure close-X repaints with new colors
            }

            // The active tab takes the same SecondaryColor the content panel starts with, so it
            // reads as joined to the form below.
            tab.BackColor = Session.CurrentTheme.SecondaryColor;
            tab.Font = Session.FontNormalBold;
            activeTab = tab;

            contentPanel.ResumeLayout();
            contentPanel.Invalidate();
        }

        public void OpenTab(string title, Func<Form> formFactory, bool replaceIfExists = false)
        {
            // Titles match after trimming and ignoring case, so " Sales" and "sales" find the same
            // tab.
            var existing = tabMap.Keys.FirstOrDefault(b =>
                b.Text.Trim().Equals(title.Trim(), StringComparison.OrdinalIgnoreCase));

            if (existing != null)
            {
                if (!replaceIfExists)
                {
                    // An existing tab is just selected; the factory passed to this call is not
                    // used.
                    AddView(existing);
                    return;
                }

                // Close the existing one before reopening new one
                CloseTab(existing);
            }

            Button button = null;
            try
            {
                // The button is kept outside the try block so the catch can remove it if anything
                // after creation throws.
                button = CreateTabButton(title);
                // Create view lazily when tab is selected
                tabMap[button] = (formFactory, null);
                // This raises ControlAdded, which recomputes the tab row height before the view is
                // shown.
                headerActions.Controls.Add(button);
                AddView(button);
                UpdateContentPanel();
            }
            catch (Exception ex)
            {
                // The tab that could not be opened is taken out of the header and the map again.
                if (button != null) CloseTab(button);
                // Shows an error box with the exception message instead of rethrowing.
                MessageBox.Show("خطا در باز کردن فرم:\n" + ex.Message,
                    "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ==========================================
        // Tab Button (New layout) — small deterministic flat ×
        // ==========================================
        private Button CreateTabButton(string formName)
        {
            int tabHeight = GetTabHeight();
            Font font = Session.FontNormal ?? this.Font;

            Size textSize = TextRenderer.MeasureText(formName, font);

            int closeIconAreaWidth = 22;
            int internalMargin = 8;

            // Text width plus 22 for the × area, 8 of inner margin and 6 spare, so text 50 pixels
            // wide gives 86.
            int totalWidth = textSize.Width + closeIconAreaWidth + internalMargin + 6;

            int minWidth = 100;
            int maxWidth = 280;


            // Clamped to 100..280: the 86 above becomes 100, and text 300 wide (336) becomes 280.
            int finalWidth = Math.Max(minWidth, Math.Min(maxWidth, totalWidth));

            var btn = new Button
            {
                Text = formName,
                AutoSize = false,
                Width = finalWidth,
                Height = tabHeight,
                MinimumSize = new Size(minWidth, tabHeight),
                MaximumSize = new Size(maxWidth, tabHeight),
                Margin = new Padding(1, 0, 1, 0),
                Padding = new Padding(0),
                BackColor = Session.CurrentTheme.BackgroundColor,
                ForeColor = Session.CurrentTheme.IsDark ? Color.WhiteSmoke : Session.CurrentTheme.TextPrimaryColor,
                FlatStyle = FlatStyle.Flat,
                TextAlign = ContentAlignment.MiddleLeft,
                Font = Session.FontNormal,
                UseVisualStyleBackColor = false
            };

            PreserveControlStyle.PreserveStyle(btn, true);

            btn.FlatAppearance.BorderSize = 0;
            btn.FlatAppearance.MouseOverBackColor = Session.CurrentTheme.SecondaryColor;
            btn.FlatAppearance.MouseDownBackColor = Session.CurrentTheme.BackgroundColor;

            // Click selects the tab; MouseDown is what closes it, when it lands on the × area.
            btn.Click += (s, e) => AddView(btn);
            btn.Paint += CloseIcon_Paint;
            // Every mouse move repaints the button so the × hover state follows the cursor.
            btn.MouseMove += (s, e) => btn.Invalidate();
            btn.MouseDown += CloseIcon_MouseDown;

            return btn;
        }


        // ==========================================
        // Close Icon
        // ==========================================
        private void CloseIcon_Paint(object sender, PaintEventArgs e)
        {
            if (!(sender is Button tabBtn)) return;

            // The × sits 4 pixels from the left edge under right-to-left, otherwise 22 from the
            // right; a 120-wide button puts it at x 98.
            int rightBoundary = (RightToLeft == RightToLeft.Yes) ? 4 : tabBtn.Width - 22;
            const int iconSize = 18;
            // Force visually centered vertical positioning regardless of parent AutoSize recalculations
            int yOffset = 5;


            Rectangle closeRect = new Rectangle(rightBoundary, yOffset, iconSize, iconSize);
            // The cross is drawn in a 12 by 12 square inset 3 pixels inside the 18 by 18 hit area,
            // so at x 98 it spans 101..113.
            Rectangle inner = new Rectangle(rightBoundary + 3, yOffset + 3, iconSize - 6, iconSize - 6);

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // The cursor is read at paint time and turned into button coordinates, so hover is
            // decided on each repaint.
            var mouse = tabBtn.PointToClient(Cursor.Position);

            if (closeRect.Contains(mouse))
            {
                // On hover the area gets a translucent danger color (alpha 100) and the cross is
                // drawn in SecondaryColor.
                e.Graphics.FillRectangle(
                    new SolidBrush(Color.FromArgb(100, Session.CurrentTheme.DangerBackColor)),
                    closeRect);

                using (var pen = new Pen(Session.CurrentTheme.SecondaryColor, 2))
                {
                    e.Graphics.DrawLine(pen, inner.Left, inner.Top, inner.Right, inner.Bottom);
                    e.Graphics.DrawLine(pen, inner.Right, inner.Top, inner.Left, inner.Bottom);
                }
            }
            else
            {
                // Away from the cursor the cross is drawn in BackgroundColor.
                using (var pen = new Pen(Session.CurrentTheme.BackgroundColor, 2))
                {
                    e.Graphics.DrawLine(pen, inner.Left, inner.Top, inner.Right, inner.Bottom);
                    e.Graphics.DrawLine(pen, inner.Right, inner.Top, inner.Left, inner.Bottom);
                }
            }
        }

        private void CloseIcon_MouseDown(object sender, MouseEventArgs e)
        {
            if (!(sender is Button tabBtn)) return;
            int rightBoundary = (RightToLeft == RightToLeft.Yes) ? 4 : tabBtn.Width - 22;
            // Uses the same position and 18 by 18 size as the painted area, so a click closes only
            // where the × is drawn.
            Rectangle closeArea = new Rectangle(rightBoundary, 5, 18, 18);
            if (closeArea.Contains(e.Location)) CloseTab(tabBtn);
        }


        private void OnTabFormClosed(object sender, FormClosedEventArgs e)
        {
            if ((sender is Form f))
            {
                // Looks up the button whose cached form raised the event; a form with no entry
                // leaves the tabs unchanged.
                var pair = tabMap.FirstOrDefault(x => x.Value.FormInstance == f);
                if (pair.Key != null) CloseTab(pair.Key);
            }
        }

        private void CloseTab(Button tab)
        {
            if (!tabMap.ContainsKey(tab)) return;

            var instance = tabMap[tab].FormInstance;

            if (instance != null)
            {
                // Unhooked before Close so the form's own FormClosed does not call CloseTab again
                // for the same tab.
                instance.FormClosed -= OnTabFormClosed;
                instance.Close();
                // The form is taken out of the panel and disposed, so reopening the tab runs the
                // factory again.
                contentPanel.Controls.Remove(instance);
                instance.Dispose();
            }

            tabMap.Remove(tab);
            headerActions.Controls.Remove(tab);
            // dispose only this tab button
            tab.Dispose();

            // Only closing the active tab changes the selection; closing a background tab leaves
            // the shown form as it is.
            if (activeTab == tab)
            {
                // Cleared first so nothing refers to the disposed button; AddView then shows the
                // last key in the map's enumeration order.
                activeTab = null;
                // If there are other tabs, open the last one
                if (tabMap.Count > 0)
                    AddView(tabMap.Keys.Last());
            }
            UpdateContentPanel();
        }

        public void CloseAllTabs()
        {
            // Iterates a copy of the keys, since each CloseTab removes its entry and may select
            // another tab meanwhile.
            var tabs = tabMap.Keys.ToList();
            foreach (var tab in tabs)
                CloseTab(tab);

            // Runs even with no tabs, so the empty background shows after closing everything.
            UpdateContentPanel();
        }

        /// <summary>
        /// Configures the tab bar and the content panel with custom colors.
        /// </summary>
        /// <param name="tabBarColor">Background color of the tab bar and inactive tabs.</param>
        /// <param name="contentColor">Background color of the main content panel area.</param>
        public void ApplyCustomColors(Color tabBarColor, Color contentColor)
        {
            // Only the tab row and the content panel are recolored here, not the shortcut strip or
            // the header table.
            headerActions.BackColor = tabBarColor;
            contentPanel.BackColor = contentColor;

            foreach (Button tabBtn in headerActions.Controls)
            {
                // If this is the currently active tab, fuse its background with the content panel
                if (tabBtn == activeTab)
                {
                    tabBtn.BackColor = contentColor;
                }
                else
                {
                    tabBtn.BackColor = tabBarColor;
                }

                // Sync hover/press states
                tabBtn.FlatAppearance.MouseOverBackColor = contentColor;
                // Hover uses the content color and press uses the bar color, matching the active
                // and inactive looks.
                tabBtn.FlatAppearance.MouseDownBackColor = tabBarColor;
            }

            headerActions.Invalidate();
            contentPanel.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing is painted while the control has no area, as when minimized or not yet
            // sized.
            if (ClientSize.Width <= 0 || ClientSize.Height <= 0) return;
            base.OnPaint(e);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new RightToLeft RightToLeft
        {
            get => base.RightToLeft;
            set
            {
                base.RightToLeft = value;
                // The tab row's flow direction follows this control, and CloseIcon_Paint and
                // CloseIcon_MouseDown read this property to place the ×.
                headerActions.RightToLeft = value;

                headerActions.Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose managed resources
                CloseAllTabs();
                // Tabs are closed first so every cached form and tab button is disposed before the
                // panels holding them.
                headerActions.Dispose();
                contentPanel.Dispose();

                // The empty-state image belongs to this control, so it is disposed here along with
                // the panels.
                _emptyBackground?.Dispose();
            }
            base.Dispose(disposing);
        }

        public void RefreshTabBar()
        {
            // Reapplies the current session font and derived height to every tab button after a
            // font or theme change.
            foreach (Button btn in headerActions.Controls)
            {
                btn.Font = Session.FontNormal;
                btn.Height = GetTabHeight();
            }

            // New heights can change how many rows the tab buttons wrap into.
            UpdateHeaderActionsHeight();

            headerActions.Invalidate();
            contentPanel.Invalidate();
        }



        private int GetTabHeight()
        {
            // Tab height is the font height plus 10, never below 25: a 16 pixel font gives 26, a
            // 12 pixel font gives 25, and a null font counts as 16.
            int bodyHeight = Session.FontNormal?.Height ?? 16;
            return Math.Max(25, bodyHeight + 10);
        }

        private int GetHeaderActionsRowSpacing()
        {
            return multilineSpacing;
        }

        /// <summary>
        /// Sets the background image displayed when no tabs are open.
        /// </summary>
        /// <param name="image">The image to display.</param>
        /// <param name="layout">How the image is drawn (default: Zoom).</param>
        public void SetEmptyBackground(Image image, ImageLayout layout = ImageLayout.Zoom)
        {
            // The previous image is disposed only when a different one comes in; passing the same
            // instance keeps it alive.
            if (_emptyBackground != image)
                _emptyBackground?.Dispose();

            _emptyBackground = image;
            _emptyBackgroundLayout = layout;
            UpdateContentPanel();
        }

        /// <summary>
        /// Gets the number of open tabs.
        /// </summary>
        public int TabCount => tabMap.Count;

        /// <summary>
        /// Returns <c>true</c> when no tabs are open.
        /// </summary>
        public bool IsEmpty => tabMap.Count == 0;

        /// <summary>
        /// Refreshes the content panel: shows the background image when empty,
        /// clears it when a tab becomes active.
        /// </summary>
        private void UpdateContentPanel()
        {
            // A call after the panel was disposed does nothing.
            if (contentPanel.IsDisposed) return;

            // The image shows only when no tab is open and one was set; any open tab clears it.
            if (tabMap.Count == 0 && _emptyBackground != null)
            {
                contentPanel.BackgroundImage = _emptyBackground;
                contentPanel.BackgroundImageLayout = _emptyBackgroundLayout;
            }
            else
            {
                contentPanel.BackgroundImage = null;
            }

            contentPanel.Invalidate();
        }

        private void RefreshHeaderVisibility()
        {
            // Returns until both header controls exist.
            if (headerTabs == null || headerLayout == null) return;

            // Hiding the strip also collapses its column to width 0, so the tab row takes the
            // whole header width.
            headerTabs.Visible = _showShortcuts;

            // flickering prevention
            headerLayout.ColumnStyles[0].Width = _showShortcuts ? 215 : 0;
        }

        // ==========================================
        // Section button creation on Top
        // ==========================================

        /// <summary>
        /// Adds a shortcut button to the header shortcut panel.
        /// </summary>
        public void AddShortcutButton(Image icon, string tooltip, Action onClick)
        {
            // With shortcuts hidden the button is never created, and showing them later does not
            // add it.
            if (!_showShortcuts) return;

            var btn = new Button
            {
                Size = new Size(_rightButtonSize + 2, _rightButtonSize),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                Margin = new Padding(2, 0, 0, 0),
                BackColor = Color.Transparent,
                UseVisualStyleBackColor = false,
                ImageAlign = ContentAlignment.MiddleCenter,
                TextAlign = ContentAlignment.MiddleCenter,
                Padding = Padding.Empty
            };

            btn.FlatAppearance.BorderSize = 0;
            btn.Image = icon;

            btn.FlatAppearance.MouseOverBackColor = Session.CurrentTheme.SecondaryColor;
            btn.FlatAppearance.MouseDownBackColor = Session.CurrentTheme.AccentColor;

            // Each shortcut gets its own ToolTip component to show its text on hover.
            var tt = new ToolTip();
            tt.SetToolTip(btn, tooltip);

            // The button runs the caller's action on each click.
            btn.Click += (s, e) => onClick();
            // Shortcut buttons go in the left strip, separate from the tab buttons and from the
            // row height calculation.
            headerTabs.Controls.Add(btn);
        }


        /// <summary>
        /// Adds a dropdown button with custom menu items (ADD BUTTON MENU ITEMS)
        /// </summary>
        public void AddDropdownShortcutButton(Image icon, string tooltip, params (string Text, Action Action, Image icon)[] menuItems)
        {
            if (!_showShortcuts) return;

            var quickAddButton = new Button
            {
                Size = new Size(_rightButtonSize, _rightButtonSize),
                FlatStyle = FlatStyle.Flat,
                Image = icon,
                Cursor = Cursors.Hand,
                Margin = new Padding(4, 0, 4, 0),
                BackColor = Color.Transparent,
                UseVisualStyleBackColor = false,
                ImageAlign = ContentAlignment.MiddleCenter,
                TextAlign = ContentAlignment.MiddleCenter,
                Padding = new Padding(0, 3, 0, 3),
            };

            quickAddButton.FlatAppearance.BorderSize = 0;
            quickAddButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(50, Session.CurrentTheme.SecondaryColor);
            quickAddButton.FlatAppearance.MouseDownBackColor = Session.CurrentTheme.SecondaryColor;

            var tt = new ToolTip();
            tt.SetToolTip(quickAddButton, tooltip);

            // The menu is laid out right to left and uses the session font.
            var dropMenu = new ContextMenuStrip
            {
                RightToLeft = RightToLeft.Yes,
                Font = Session.FontNormal
            };

            dropMenu.ShowImageMargin = true;

            // Each entry gets its own item; every iteration's closure captures that entry's
            // action.
            foreach (var item in menuItems)
            {
                var menuItem = new ToolStripMenuItem(item.Text)
                {
                    Image = item.icon,
                    ImageScaling = ToolStripItemImageScaling.SizeToFit
                };
                menuItem.Click += (s, e) => item.Action();
                dropMenu.Items.Add(menuItem);
            }

            quickAddButton.Click += (s, e) =>
            {
                // The menu opens just under the button, at its left edge.
                dropMenu.Show(quickAddButton, new Point(0, quickAddButton.Height));
            };
            headerTabs.Controls.Add(quickAddButton);
            // A second call replaces this reference, so only the newest dropdown opens
            // programmatically.
            _quickAddButton = quickAddButton;
        }
        /// <summary>
        /// Programmatically opens the dropdown menu
        /// </summary>
        public void OpenQuickAddDropdown()
        {
            if (!_showShortcuts) return;
            // Acts like a user click, opening the menu under the button; does nothing if no
            // dropdown was added.
            _quickAddButton?.PerformClick();
        }

        /// <summary>
        /// Selects the next tab
        /// </summary>
        public void SelectNextTab()
        {
            if (tabMap.Count == 0) return;
            var tabs = tabMap.Keys.ToList();
            // With no active tab, current is -1 so the first tab is chosen.
            int current = activeTab != null ? tabs.IndexOf(activeTab) : -1;
            // Wraps around: with 3 tabs and the last (index 2) active, (2 + 1) % 3 selects index
            // 0.
            int next = (current + 1) % tabs.Count;
            AddView(tabs[next]);
        }

        /// <summary>
        /// Selects the previous tab
        /// </summary>
        public void SelectPreviousTab()
        {
            if (tabMap.Count == 0) return;
            var tabs = tabMap.Keys.ToList();
            // With no active tab, current is 0 so stepping back lands on the last tab.
            int current = activeTab != null ? tabs.IndexOf(activeTab) : 0;
            // Adding the count first keeps the index non-negative: with 3 tabs and index 0 active,
            // (0 - 1 + 3) % 3 = 2.
            int prev = (current - 1 + tabs.Count) % tabs.Count;
            AddView(tabs[prev]);
        }

        /// <summary>
        /// Closes the current active tab
        /// </summary>
        public void CloseCurrentTab()
        {
            // Nothing to close when no tab is active, as when all tabs are closed.
            if (activeTab == null) return;
            CloseTab(activeTab);
        }

    }
}

/*
 * Shows a fixed-size dialog that lists pending reminders from a CombinedReminders object as one
 * coloured row per item: due checks first, then general notes, then hourly reminders. The
 * constructor lays out the static controls, plays a system sound and then builds every row. Each
 * row's buttons record what the user chose as ReminderActionItem entries in a list that code
 * showing the form can read through ActionItems. Only the "Mark" buttons also write to the
 * database, each through its own short-lived context from the injected factory.
 */
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Services.ops.Calendar;

namespace Belvivex.App.Forms.Ops.Calendar
{
    public class FrmReminder : Forms.Common.BaseForm
    {
        /// <summary>
        /// These static colours are read from Session.CurrentTheme once, when the type is first
        /// initialised, so a theme change after that point does not affect later instances of this
        /// form.
        /// </summary>
        private readonly static Color BgColInfo = Belvivex.App.Dtos.Session.CurrentTheme.InfoBackColor;
        private readonly static Color BgColWarning = Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor;
        private readonly static Color BgColDanger = Belvivex.App.Dtos.Session.CurrentTheme.DangerBackColor;
        private readonly static Color BgColSuccess = Belvivex.App.Dtos.Session.CurrentTheme.SuccessBackColor;
        private readonly static Color BgColGray = Belvivex.App.Dtos.Session.CurrentTheme.BackgroundColor;

        /// <summary>
        /// Source of every row: TotalCount feeds the title, and DueChecks, GeneralNotes and
        /// HourlyReminders are walked in that order by BuildReminders.
        /// </summary>
        private readonly Services.ops.Calendar.CombinedReminders data;
        private readonly Font bodyFont;
        /// <summary>
        /// Grows in click order. One row can add more than one entry; for example, pressing OK and
        /// then Mark on a general note records a Dismiss and then a Complete for the same id.
        /// </summary>
        private readonly List<ReminderActionItem> actionItems = new();
        /// <summary>
        /// Each Mark click gets its own DbContext from this factory and disposes it when the save
        /// finishes, so no context outlives a single click.
        /// </summary>
        private readonly IDbContextFactory<DBContext> dbContextFactory;

        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowPanel;
        private Panel panelBottom;
        private Button btnClose;
        private Panel panelTitle;
        private Label lblTotal;

        /// <summary>
        /// Returns the live list, not a snapshot, so it reflects every click made up to the moment
        /// it is read.
        /// </summary>
        public List<ReminderActionItem> ActionItems => actionItems;

        public FrmReminder(Services.ops.Calendar.CombinedReminders data,
            IDbContextFactory<DBContext> dbContextFactory)
        {
            // Must come first: BuildReminders fills flowPanel, lblTotal and panelTitle, and those
            // controls only exist after this call.
            InitializeComponent();

            this.data = data;
            this.bodyFont = Belvivex.App.Dtos.Session.FontNormal;
            this.dbContextFactory = dbContextFactory;

            // The sound plays while the form is still being constructed, before any row exists.
            PlayNotificationSound();
            BuildReminders();
        }

        private void PlayNotificationSound()
        {
            // Any exception from the sound call is swallowed, so a failed sound cannot stop the
            // form from being created.
            try
            {
                System.Media.SystemSounds.Asterisk.Play();
            }
            catch
            {
            }
        }

        //BUTTON FUNCTIONALITY ==============>

        private void btnClose_Click(object sender, EventArgs e)
        {
            // OK is returned whichever row buttons were pressed; the recorded choices are in
            // ActionItems, not in the dialog result.
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only when it was created and disposal is explicit,
            // then lets the base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out an 800x550 client area with a 35px title strip docked at the top, a 50px strip
        /// with the Close button docked at the bottom, and a top-down auto-scrolling flow panel
        /// filling the space between. Close is the AcceptButton, so pressing Enter closes the
        /// dialog.
        /// </summary>
        private void InitializeComponent()
        {
            flowPanel = new FlowLayoutPanel();
            panelBottom = new Panel();
            btnClose = new Button();
            panelTitle = new Panel();
            lblTotal = new Label();
            panelBottom.SuspendLayout();
            panelTitle.SuspendLayout();
            SuspendLayout();
            // 
            // flowPanel
            // 
            flowPanel.AutoScroll = true;
            flowPanel.BackColor = Color.FromArgb(235, 242, 244);
            flowPanel.Dock = DockStyle.Fill;
            flowPanel.FlowDirection = FlowDirection.TopDown;
            flowPanel.Font = new Font(DefaultFont.FontFamily, 9.2f);
            flowPanel.ForeColor = Color.FromArgb(26, 46, 53);
            flowPanel.Location = new Point(0, 35);
            flowPanel.Name = "flowPanel";
            flowPanel.Padding = new Padding(10);
            flowPanel.Size = new Size(800, 465);
            flowPanel.TabIndex = 0;
            // 
            // panelBottom
            // 
            panelBottom.BackColor = Color.FromArgb(235, 242, 244);
            panelBottom.Controls.Add(btnClose);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Font = new Font(DefaultFont.FontFamily, 9.2f);
            panelBottom.ForeColor = Color.FromArgb(26, 46, 53);
            panelBottom.Location = new Point(0, 500);
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new Size(800, 50);
            panelBottom.TabIndex = 1;
            // 
            // btnClose
            // 
            btnClose.BackColor = Color.FromArgb(168, 203, 216);
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnClose.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font(DefaultFont.FontFamily, 9.2f);
            btnClose.ForeColor = Color.FromArgb(26, 46, 53);
            btnClose.Location = new Point(12, 11);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(100, 27);
            btnClose.TabIndex = 0;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += btnClose_Click;
            // 
            // panelTitle
            // 
            panelTitle.BackColor = Color.FromArgb(235, 242, 244);
            panelTitle.Controls.Add(lblTotal);
            panelTitle.Dock = DockStyle.Top;
            panelTitle.Font = new Font(DefaultFont.FontFamily, 9.2f);
            panelTitle.ForeColor = Color.FromArgb(26, 46, 53);
            panelTitle.Location = new Point(0, 0);
            panelTitle.Name = "panelTitle";
            panelTitle.Size = new Size(800, 35);
            panelTitle.TabIndex = 2;
            // 
            // lblTotal
            // 
            lblTotal.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTotal.BackColor = Color.Transparent;
            lblTotal.Font = new Font(DefaultFont.FontFamily, 9.2f);
            lblTotal.ForeColor = Color.FromArgb(26, 46, 53);
            lblTotal.Location = new Point(454, 8);
            lblTotal.Name = "lblTotal";
            lblTotal.Size = new Size(334, 23);
            lblTotal.TabIndex = 0;
            lblTotal.Text = "Reminders";
            lblTotal.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // FrmReminder
            // 
            AcceptButton = btnClose;
            AutoScaleDimensions = new SizeF(7f, 21f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(800, 550);
            Controls.Add(flowPanel);
            Controls.Add(panelTitle);
            Controls.Add(panelBottom);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumFormSize = new Size(816, 589);
            MinimumSize = new Size(816, 589);
            Name = "FrmReminder";
            Text = "Reminders";
            panelBottom.ResumeLayout(false);
            panelTitle.ResumeLayout(false);
            ResumeLayout(false);
        }


        // REMINDER HELPERS FUNCTIONALITY ==============>
        private void MarkAsCompletedHourly(long noteId, bool val)
        {
            // Failures are logged and shown to the user but not rethrown, so the calling click
            // handler goes on to record a Complete action and update the row even when the save
            // failed.
            try
            {
                // A fresh context per call, disposed when the method returns.
                using var db = dbContextFactory.CreateDbContext();

                // Looks the row up by primary key; if no row matches, nothing is saved and no
                // message is shown.
                var dbnote = db.HourlyNotes.Find(noteId);

                if (dbnote != null)
                {
                    dbnote.IsCompleted = val;
                    // Passing true stamps the local time; passing false clears the date. The
                    // handlers in this form only ever pass true.
                    dbnote.CompletedDate = val ? DateTime.Now : null;
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Failed to mark hourly reminder as completed.");
                MessageBox.Show("Failed to mark reminder as completed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same flow as MarkAsCompletedHourly, but against the GeneralNotes set.
        /// </summary>
        private void MarkAsCompletedGeneral(long noteId, bool val)
        {
            try
            {
                using var db = dbContextFactory.CreateDbContext();

                var dbnote = db.GeneralNotes.Find(noteId);

                if (dbnote != null)
                {
                    dbnote.IsCompleted = val;
                    dbnote.CompletedDate = val ? DateTime.Now : null;
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex, "Failed to mark general reminder as completed.");
                MessageBox.Show("Failed to mark reminder as completed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Each iteration of the three loops builds one panel: a right-hand label plus buttons on
        /// the left. It then appends the panel to flowPanel. Because the foreach variables and the
        /// per-row locals are fresh on every pass, each click lambda captures its own row's label.
        /// </summary>
        private void BuildReminders()
        {
            PreserveControlStyle.PreserveStyle(lblTotal, true);
            // For example, a TotalCount of 5 gives "You have (5) Reminders". The count comes from
            // data, not from the rows built below, so hourly entries without a Note are still
            // counted here.
            lblTotal.Text = $"You have ({data.TotalCount}) Reminders";
            lblTotal.Font = Belvivex.App.Dtos.Session.FontBigBold;

            PreserveControlStyle.PreserveStyle(panelTitle, true);
            panelTitle.BackColor = Belvivex.App.Dtos.Session.CurrentTheme.AccentColor;

            // Row width, chosen to fit inside the 800px flow panel after its 10px padding on each
            // side.
            int panelWidth = 760;

            foreach (var item in data.DueChecks)
            {
                // base check panel to be amended irrespective of button selection
                var panel = new Panel
                {
                    Height = 40,
                    Width = panelWidth,
                    Padding = new Padding(5),
                    Margin = new Padding(0, 0, 0, 5),
                    BorderStyle = BorderStyle.None,
                    BackColor = BgColDanger
                };
                // Each control has PreserveStyle applied before it is added to its row.
                PreserveControlStyle.PreserveStyle(panel, true);

                // title contains check amount and currency.
                var lbl = new Label
                {
                    Text = $"💳 Due Check | {item.Amount.ToString("N2")}: {Belvivex.Core.Dtos.AppSettingsHolder.GetCurrencyName()}",
                    Location = new Point(panel.Width - 650, 8),
                    AutoSize = false,
                    Size = new Size(650, 24),
                    Font = bodyFont,
                    BackColor = BgColDanger
                };
                PreserveControlStyle.PreserveStyle(lbl, true);
                panel.Controls.Add(lbl);

                // we say will do later. follow up later.
                var btnLater = new Button
                {
                    Text = "OK",
                    Size = new Size(70, 28),
                    FlatStyle = FlatStyle.Flat,
                    Location = new Point(5, 5),
                    Tag = 0L
                };
                btnLater.FlatAppearance.BorderSize = 0;
                btnLater.Click += (s, e) =>
                {
                    if (s is Button b)
                    {
                        // Due checks carry no id in this form, so every due-check dismissal is
                        // recorded with NoteId 0; the button's Tag is not read.
                        actionItems.Add(new ReminderActionItem
                        {
                            NoteId = 0,
                            ActionType = ReminderActionType.Dismiss
                        });
                        b.Enabled = false;
                        b.Text = "Done";
                        // Only the row background and label turn grey; the row itself stays
                        // enabled.
                        if (b.Parent is Panel p) 
                        { 
                            p.BackColor = BgColGray; lbl.BackColor = BgColGray;
                        }
                    }
                };
                panel.Controls.Add(btnLater);

                flowPanel.Controls.Add(panel);

            }
            foreach (var item in data.GeneralNotes)
            {
                var panel = new Panel
                {
                    Height = 40,
                    Width = panelWidth,
                    Padding = new Padding(10),
                    Margin = new Padding(0, 0, 0, 5),
                    BorderStyle = BorderStyle.None,
                    BackColor = BgColInfo
                };
                PreserveControlStyle.PreserveStyle(panel, true);


                // NoteType values 0 to 3 each pick a marker; any other value falls back to the
                // same marker as 0.
                string color = item.NoteType switch
                {
                    0 => "🔵",
                    1 => "🟢",
                    2 => "🟡",
                    3 => "🟣",
                    _ => "🔵"
                };

                var lblTitle = new Label
                {
                    Text = color + " | " + item.Title,
                    Location = new Point(panel.Width - 600, 8),
                    AutoSize = false,
                    Size = new Size(600, 24),
                    Font = bodyFont,
                    BackColor = BgColInfo
                };
                PreserveControlStyle.PreserveStyle(lblTitle, true);
                panel.Controls.Add(lblTitle);

                // Running x position for the row's buttons: OK sits at 5 and Mark at 80.
                int hPos = 5;

                var btnLater = new Button
                {
                    Text = "OK",
                    Size = new Size(70, 28),
                    FlatStyle = FlatStyle.Flat,
                    Location = new Point(hPos, 5),
                    Tag = item.Id
                };
                btnLater.FlatAppearance.BorderSize = 0;
                btnLater.Click += (s, e) =>
                {
                    if (s is Button b)
                    {
                        // Proceeds only when the boxed Tag is a long. The row's Id was stored in
                        // the Tag when the button was created.
                        if (b.Tag is long id)
                        {
                            actionItems.Add(new ReminderActionItem
                            {
                                NoteId = id,
                                ActionType = ReminderActionType.Dismiss
                            });
                            b.Enabled = false;
                            b.Text = "Done";
                            if (b.Parent is Panel p) { p.BackColor = BgColGray; lblTitle.BackColor = BgColGray; }
                        }
                    }
                };
                panel.Controls.Add(btnLater);


                // mark the current general note as completed
                hPos += 75;
                // The Tag holds the whole note entity rather than its id, so the handler reads Id
                // from it.
                var btnIdt = new Button
                {
                    Text = "Mark",
                    Size = new Size(70, 28),
                    FlatStyle = FlatStyle.Flat,
                    Location = new Point(hPos, 5),
                    Tag = item
                };
                btnIdt.FlatAppearance.BorderSize = 0;
                btnIdt.Click += (s, e) =>
                {
                    if (s is Button b)
                    {
                        if (b.Tag is Belvivex.Core.Data.Models.GeneralNotes n)
                        {
                            // The database write happens immediately on click, before the form
                            // closes, and is followed by recording a Complete action.
                            MarkAsCompletedGeneral(n.Id, true);
                            actionItems.Add(new ReminderActionItem
                            {
                                NoteId = n.Id,
                                ActionType = ReminderActionType.Complete
                            });
                            b.Enabled = false;
                            b.Text = "Marked";
                            b.BackColor = Belvivex.App.Dtos.Session.CurrentTheme.SuccessBackColor;
                            if (b.Parent is Panel fp)
                            {
                                fp.BackColor = BgColSuccess;
                                lblTitle.BackColor = BgColSuccess;

                                // Every other button in the row is disabled, but the row panel
                                // stays enabled, unlike the hourly rows below.
                                foreach (var control in fp.Controls)
                                {
                                    if (control is Button button && button != b)
                                    {
                                        button.Enabled = false;
                                    }
                                }
                            }
                        }
                    }
                };
                panel.Controls.Add(btnIdt);

                flowPanel.Controls.Add(panel);
            }

            // Hourly entries whose Note is null produce no row.
            foreach (var hour in data.HourlyReminders)
            {
                // Hourly reminder panel ==========>

                if (hour.Note != null)
                {
                    var hourlyNote = hour.Note;
                    var bgColGeneric = BgColWarning;

                    var panel = new Panel
                    {
                        Height = 40,
                        Width = panelWidth,
                        Padding = new Padding(10),
                        Margin = new Padding(0, 0, 0, 5),
                        BorderStyle = BorderStyle.None,
                        BackColor = bgColGeneric,
                        Tag = hourlyNote.Id
                    };
                    PreserveControlStyle.PreserveStyle(panel, true);


                    string? statusText, dueText;

                    // A running reminder shows "Running" instead of a countdown.
                    if (hour.IsRunning)
                    {
                        dueText = "Running"; statusText= "🟠";
                    }else
                    {
                        DateTime now = DateTime.Now;
                        // The schedule combines today's date with the note's StartTime. EndTime is
                        // only displayed; it plays no part in the countdown.
                        DateTime scheduled = new DateTime(now.Year, now.Month, now.Day, hourlyNote.StartTime.Hours, hourlyNote.StartTime.Minutes, hourlyNote.StartTime.Seconds);
                        TimeSpan timeUntil = scheduled - now;

                        // Zero or negative minutes means the start time has passed today, so the
                        // row shows "Due Now!".
                        if (timeUntil.TotalMinutes <= 0)
                        {
                            dueText = "Due Now!"; statusText = "🔴";
                        }
                        else if (timeUntil.TotalMinutes < 1)
                        {
                            // Reached only when the start is between zero and one minute away.
                            dueText = "In"; statusText = "<1 min";
                        }
                        else if (timeUntil.TotalMinutes < 60)
                        {
                            // Rounds up, so 12.2 minutes away shows "13 min".
                            dueText = "In"; var tm = (int)Math.Ceiling(timeUntil.TotalMinutes); statusText = $"{tm} min";
                        }
                        else
                        {
                            // Whole hours plus leftover minutes. For example, 135.5 minutes gives
                            // 2 hours and (int)15.5 = 15, so "2h 15 min"; 120.4 minutes leaves 0
                            // minutes and shows just "2h".
                            dueText = "In"; int hours = (int)timeUntil.TotalHours; int minutes = (int)(timeUntil.TotalMinutes % 60); if (minutes > 0) { statusText = $"{hours}h {minutes} min"; } else { statusText = $"{hours}h"; }
                        }
                    }

                    // TimeSpan custom format with an escaped colon, so a start of 9:30 and an end
                    // of 10:00 render as "09:30 - 10:00".
                    string timeLabel = $"{hourlyNote.StartTime:hh\\:mm} - {hourlyNote.EndTime:hh\\:mm}";

                    var lbl = new Label
                    {
                        Text = $"⏰ {hourlyNote.Title} | {timeLabel} ({dueText}: {statusText}",
                        Location = new Point(panel.Width - 400, 8),
                        AutoSize = false,
                        Width = 400,
                        Height = 30,
                        Font = bodyFont,
                        BackColor = bgColGeneric,
                        TextAlign = ContentAlignment.MiddleLeft
                    };
                    PreserveControlStyle.PreserveStyle(lbl, true);
                    panel.Controls.Add(lbl);

                    int xPos = 5;

                    // Three snooze buttons, 55px wide, at x 5, 65 and 125; after the loop xPos is
                    // 185, where OK is placed.
                    foreach (var minutes in new[] { 10, 20, 30 })
                    {
                        var btnSnooze = new Button
                        {
                            Text = $"{minutes}m",
                            Size = new Size(55, 28),
                            Location = new Point(xPos, 8),
                            Tag = new SnoozeTag { HourId = hourlyNote.Id, SnoozeMinutes = minutes }
                        };
                        btnSnooze.FlatAppearance.BorderSize = 0;
                        btnSnooze.Click += (s, e) =>
                        {
                            if (s is Button b)
                            {
                                if (b.Tag is SnoozeTag t)
                                {
                                    actionItems.Add(new ReminderActionItem
                                    {
                                        NoteId = t.HourId,
                                        ActionType = ReminderActionType.Snooze,
                                        SnoozeMinutes = t.SnoozeMinutes
                                    });
                                    if (b.Parent is Panel p)
                                    {
                                        // Disabling the panel and every button locks the whole row
                                        // after one choice.
                                        p.Enabled = false;
                                        p.BackColor = BgColGray;
                                        lbl.BackColor = BgColGray;

                                        foreach (var control in p.Controls)
                                        {
                                            if (control is Button button)
                                            {
                                                button.Enabled = false;
                                            }
                                        }
                                    }
                                    b.Text = $"Snoozed {t.SnoozeMinutes}m";
                                    b.BackColor = Belvivex.App.Dtos.Session.CurrentTheme.SuccessBackColor;
                                    // The clicked button is re-enabled so its "Snoozed" text and
                                    // success colour stand out. Its parent panel is disabled, so
                                    // WinForms still treats it as not clickable.
                                    b.Enabled = true;
                                }
                            }
                        };
                        panel.Controls.Add(btnSnooze);
                        xPos += 60;
                    }

                    var btnLater = new Button
                    {
                        Text = "OK",
                        Size = new Size(70, 28),
                        FlatStyle = FlatStyle.Flat,
                        Location = new Point(xPos, 8),
                        Tag = hourlyNote.Id
                    };
                    btnLater.FlatAppearance.BorderSize = 0;
                    btnLater.Click += (s, e) =>
                    {
                        if (s is Button b)
                        {
                            if (b.Tag is long hourId)
                            {
                                actionItems.Add(new ReminderActionItem
                                {
                                    NoteId = hourId,
                                    ActionType = ReminderActionType.Dismiss
                                });
                                if (b.Parent is Panel p)
                                {
                                    p.Enabled = false;
                                    p.BackColor = BgColGray;
                                    lbl.BackColor = BgColGray;

                                    foreach (var control in p.Controls)
                                    {
                                        if (control is Button button)
                                        {
                                            button.Enabled = false;
                                        }
                                    }
                                }

                                b.Text = "Done";
                                // As with snooze, the row is locked first and then the clicked
                                // button alone is re-enabled for display.
                                b.BackColor = Belvivex.App.Dtos.Session.CurrentTheme.WarningBackColor;
                                b.Enabled = true;

                            }
                        }
                    };
                    panel.Controls.Add(btnLater);

                    // Mark goes at 185 + 75 = 260.
                    xPos += 75;
                    var btnIdt = new Button
                    {
                        Text = "Mark",
                        Size = new Size(70, 28),
                        FlatStyle = FlatStyle.Flat,
                        Location = new Point(xPos, 8),
                        Tag = hourlyNote
                    };
                    btnIdt.FlatAppearance.BorderSize = 0;
                    btnIdt.Click += (s, e) =>
                    {
                        if (s is Button b)
                        {
                            if (b.Tag is Belvivex.Core.Data.Models.HourlyNotes n)
                            {
                                // Saves the completion first, then records Complete. A failed save
                                // is reported inside MarkAsCompletedHourly but does not stop the
                                // row from being marked here.
                                MarkAsCompletedHourly(n.Id, true);
                                actionItems.Add(new ReminderActionItem
                                {
                                    NoteId = n.Id,
                                    ActionType = ReminderActionType.Complete
                                });
                                if (b.Parent is Panel fp)
                                {
                                    fp.Enabled = false;
                                    fp.BackColor = BgColSuccess;
                                    lbl.BackColor = BgColSuccess;

                                    foreach (var control in fp.Controls)
                                    {
                                        if (control is Button button)
                                        {
                                            button.Enabled = false;
                                        }
                                    }
                                }
                                b.Text = "Done";
                                b.BackColor = BgColSuccess;
                                b.Enabled = true;
                            }
                        }
                    };
                    panel.Controls.Add(btnIdt);

                    flowPanel.Controls.Add(panel);
                }


            }

            // When all three sources produced no rows, a single message label is added instead.
            // The flow panel positions it by its own layout, so its Location has no effect.
            if(flowPanel.Controls.Count == 0)
            {
                var nopanel = new Label
                {
                    Text = "You have no pending reminders. You can close this section now.",
                    AutoSize = true,
                    Font = bodyFont,
                    Padding = new Padding(20),
                    Location = new Point(300, 10)
                };
                flowPanel.Controls.Add(nopanel);
            }
        }

        /// <summary>
        /// Private carrier stored in each snooze button's Tag, pairing the hourly note id with that
        /// button's minute count.
        /// </summary>
        private class SnoozeTag
        {
            public long HourId { get; set; }
            public int SnoozeMinutes { get; set; }
        }
    
    }
}

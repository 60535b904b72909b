/*
 * Lists the sessions between two picked dates in a grid and stores edited comments on the server.
 * Each refresh awaits UserClient.GetReport and refills the rows, keeping each DetailedSession in
 * its row's Tag. An edit in the comment column goes to UserClient.ChangeSessionComment and, once
 * accepted, updates that Tag's session. The isLoading flag keeps the refill itself from being
 * taken for user edits.
 */
using CentralizedAPI.Reports;
using Common.Client;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RemoteSupport.Forms
{
    /// <summary>
    /// The full report: the sessions of a date range (whole days), each with its start, duration,
    /// participants and a comment that is stored on the server when edited.
    /// </summary>
    public class ReportingForm : Form
    {
        private static readonly ILog log = LogManager.GetLogger("ReportingForm");
        // Set while the rows are filled, so that filling them stores no comment.
        private bool isLoading;

        private FlowLayoutPanel flowLayoutPanelRange;
        private Label labelFrom;
        private DateTimePicker dateTimePickerFrom;
        private Label labelTo;
        private DateTimePicker dateTimePickerTo;
        private DataGridView dataGridViewSessions;
        private DataGridViewTextBoxColumn columnStart;
        private DataGridViewTextBoxColumn columnDuration;
        private DataGridViewTextBoxColumn columnParticipants;
        private DataGridViewTextBoxColumn columnComment;

        public ReportingForm()
        {
            InitializeComponent();

            // The last 30 days, like the overview; the handlers come after, so setting them
            // loads the report once.
            dateTimePickerTo.Value = DateTime.Today;
            dateTimePickerFrom.Value = DateTime.Today.AddDays(-30);
            dateTimePickerFrom.ValueChanged += dateTimePicker_ValueChanged;
            dateTimePickerTo.ValueChanged += dateTimePicker_ValueChanged;

            Text = Lang.Translate("V3", "Reporting");
            labelFrom.Text = Lang.Translate("V3", "From");
            labelTo.Text = Lang.Translate("V3", "To");
            columnStart.HeaderText = Lang.Translate("V3", "Start");
            columnDuration.HeaderText = Lang.Translate("V3", "Duration");
            columnParticipants.HeaderText = Lang.Translate("V3", "Participants");
            columnComment.HeaderText = Lang.Translate("V3", "Comment");

            RefreshReport();
        }

        /// <summary>
        /// Asks the server for the sessions from the first day's midnight to the end of the last
        /// day (sent in UTC, as the server records them) and lists them.
        /// </summary>
        internal async void RefreshReport()
        {
            // Whole days in local time: From on day 1 and To on day 3 ask for day 1 00:00 up to
            // day 4 00:00, both converted to UTC, so the whole last day is included.
            List<DetailedSession> sessions = await UserClient.GetReport(dateTimePickerFrom.Value.Date.ToUniversalTime(), dateTimePickerTo.Value.Date.AddDays(1).ToUniversalTime());
            // The await can end after the form was closed, and a disposed grid must not be filled.
            if (IsDisposed) return;

            isLoading = true;
            dataGridViewSessions.Rows.Clear();
            // A null list counts as no sessions and leaves the grid empty. Duration is in minutes,
            // rounded to one decimal: 75.46 becomes 75.5 minutes, shown as 1:15:30.
            foreach (DetailedSession session in sessions ?? new List<DetailedSession>())
            {
                // Durations are shown like the overview's connection times.
                int index = dataGridViewSessions.Rows.Add(
                    session.StartedAt.ToLocalTime().ToString("g"),
                    TimeSpan.FromMinutes(Math.Round(session.Duration, 1)).ToString("g", System.Globalization.CultureInfo.CurrentCulture),
                    string.Join(", ", session.ParticipantConnections.Select(participant => participant.Username)),
                    session.Comment);
                // The row keeps its session, so a later comment edit knows which Id to send and
                // which object to update.
                dataGridViewSessions.Rows[index].Tag = session;
            }
            isLoading = false;
        }

        private void dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            RefreshReport();
        }

        private async void dataGridViewSessions_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips changes made while RefreshReport fills the rows, header cells (row -1) and
            // every column but the comment.
            if (isLoading || e.RowIndex < 0 || e.ColumnIndex != columnComment.Index)
                return;

            DataGridViewRow row = dataGridViewSessions.Rows[e.RowIndex];
            DetailedSession session = (DetailedSession)row.Tag;
            // An emptied cell can hold null, which is sent as an empty comment.
            string comment = (string)row.Cells[e.ColumnIndex].Value ?? "";
            // session.Comment changes only after the server accepts; on refusal the cell keeps the
            // typed text while the Tag keeps the old comment.
            if (await UserClient.ChangeSessionComment(session.Id, comment))
            {
                session.Comment = comment;
            }
            else
            {
                log.Error("Cannot store the comment of session " + session.Id);
                MessageBox.Show(this, Lang.Translate("V3", "CommentNotSaved"), Lang.Translate("V1", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeComponent()
        {
            flowLayoutPanelRange = new FlowLayoutPanel();
            labelFrom = new Label();
            dateTimePickerFrom = new DateTimePicker();
            labelTo = new Label();
            dateTimePickerTo = new DateTimePicker();
            dataGridViewSessions = new DataGridView();
            columnStart = new DataGridViewTextBoxColumn();
            columnDuration = new DataGridViewTextBoxColumn();
            columnParticipants = new DataGridViewTextBoxColumn();
            columnComment = new DataGridViewTextBoxColumn();
            flowLayoutPanelRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridViewSessions).BeginInit();
            SuspendLayout();
            // 
            // flowLayoutPanelRange
            // 
            flowLayoutPanelRange.AutoSize = true;
            flowLayoutPanelRange.Controls.Add(labelFrom);
            flowLayoutPanelRange.Controls.Add(dateTimePickerFrom);
            flowLayoutPanelRange.Controls.Add(labelTo);
            flowLayoutPanelRange.Controls.Add(dateTimePickerTo);
            flowLayoutPanelRange.Dock = DockStyle.Top;
            flowLayoutPanelRange.Name = "flowLayoutPanelRange";
            flowLayoutPanelRange.Padding = new Padding(10);
            // 
            // labelFrom
            // 
            labelFrom.Anchor = AnchorStyles.Left;
            labelFrom.AutoSize = true;
            labelFrom.Font = new Font("Segoe UI", 9.75F);
            labelFrom.Name = "labelFrom";
            // 
            // dateTimePickerFrom
            // 
            dateTimePickerFrom.Format = DateTimePickerFormat.Short;
            dateTimePickerFrom.Margin = new Padding(3, 3, 20, 3);
            dateTimePickerFrom.Name = "dateTimePickerFrom";
            dateTimePickerFrom.Size = new Size(130, 23);
            // 
            // labelTo
            // 
            labelTo.Anchor = AnchorStyles.Left;
            labelTo.AutoSize = true;
            labelTo.Font = new Font("Segoe UI", 9.75F);
            labelTo.Name = "labelTo";
            // 
            // dateTimePickerTo
            // 
            dateTimePickerTo.Format = DateTimePickerFormat.Short;
            dateTimePickerTo.Name = "dateTimePickerTo";
            dateTimePickerTo.Size = new Size(130, 23);
            // 
            // dataGridViewSessions
            // 
            dataGridViewSessions.AllowUserToAddRows = false;
            dataGridViewSessions.AllowUserToDeleteRows = false;
            dataGridViewSessions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewSessions.BackgroundColor = Color.White;
            dataGridViewSessions.BorderStyle = BorderStyle.None;
            dataGridViewSessions.Columns.AddRange(new DataGridViewColumn[] { columnStart, columnDuration, columnParticipants, columnComment });
            dataGridViewSessions.Dock = DockStyle.Fill;
            dataGridViewSessions.Name = "dataGridViewSessions";
            dataGridViewSessions.RowHeadersVisible = false;
            dataGridViewSessions.CellValueChanged += dataGridViewSessions_CellValueChanged;
            // 
            // columns: only the comment can be edited
            // 
            columnStart.Name = "columnStart";
            columnStart.ReadOnly = true;
            columnDuration.Name = "columnDuration";
            columnDuration.ReadOnly = true;
            columnParticipants.Name = "columnParticipants";
            columnParticipants.ReadOnly = true;
            columnComment.Name = "columnComment";
            // 
            // ReportingForm
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ClientSize = new Size(800, 450);
            Controls.Add(dataGridViewSessions);
            Controls.Add(flowLayoutPanelRange);
            Name = "ReportingForm";
            StartPosition = FormStartPosition.CenterScreen;
            flowLayoutPanelRange.ResumeLayout(false);
            flowLayoutPanelRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridViewSessions).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

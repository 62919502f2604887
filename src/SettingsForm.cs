/*
 * Modal dialog that edits the four gang start dates and the save-on-close flag of the Form1 it is
 * given, writing straight into that form's public fields. OK stores the dates with their time
 * cleared, marks them as set and redraws the schedule. Anuluj closes without touching Form1.
 */
using System;
using System.Windows.Forms;

namespace Harmonogram4
{
    public class SettingsForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private MenuItem mi_ok;
        private MenuItem mi_cancel;
        private Label label1;
        private DateTimePicker date_startA;
        private CheckBox cb_save;
        private Label label3;
        private DateTimePicker date_startB;
        private Label label4;
        private DateTimePicker date_startC;
        private Label label2;
        private DateTimePicker date_startD;
        private Label label5;
        private Form1 mf;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mi_ok = new System.Windows.Forms.MenuItem();
            this.mi_cancel = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.date_startA = new System.Windows.Forms.DateTimePicker();
            this.cb_save = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.date_startB = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.date_startC = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.date_startD = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mi_ok);
            this.mainMenu1.MenuItems.Add(this.mi_cancel);
            // 
            // mi_ok
            // 
            this.mi_ok.Text = "OK";
            this.mi_ok.Click += new System.EventHandler(this.mi_ok_Click);
            // 
            // mi_cancel
            // 
            this.mi_cancel.Text = "Anuluj";
            this.mi_cancel.Click += new System.EventHandler(this.mi_cancel_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(234, 18);
            this.label1.Text = "Pierwszy dzień I zmiany brygady A:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // date_startA
            // 
            this.date_startA.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.date_startA.CustomFormat = "yyyy-MM-dd";
            this.date_startA.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.date_startA.Location = new System.Drawing.Point(68, 21);
            this.date_startA.Name = "date_startA";
            this.date_startA.Size = new System.Drawing.Size(104, 22);
            this.date_startA.TabIndex = 1;
            // 
            // cb_save
            // 
            this.cb_save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cb_save.Checked = true;
            this.cb_save.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_save.Location = new System.Drawing.Point(0, 204);
            this.cb_save.Name = "cb_save";
            this.cb_save.Size = new System.Drawing.Size(237, 24);
            this.cb_save.TabIndex = 3;
            this.cb_save.Text = "Po zamknięciu programu zapamiętaj";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(25, 231);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(212, 20);
            this.label3.Text = "wszystkie ustawienia";
            // 
            // date_startB
            // 
            this.date_startB.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.date_startB.CustomFormat = "yyyy-MM-dd";
            this.date_startB.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.date_startB.Location = new System.Drawing.Point(68, 67);
            this.date_startB.Name = "date_startB";
            this.date_startB.Size = new System.Drawing.Size(104, 22);
            this.date_startB.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Location = new System.Drawing.Point(3, 46);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(234, 18);
            this.label4.Text = "Pierwszy dzień I zmiany brygady B:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // date_startC
            // 
            this.date_startC.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.date_startC.CustomFormat = "yyyy-MM-dd";
            this.date_startC.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.date_startC.Location = new System.Drawing.Point(68, 113);
            this.date_startC.Name = "date_startC";
            this.date_startC.Size = new System.Drawing.Size(104, 22);
            this.date_startC.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(3, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(234, 18);
            this.label2.Text = "Pierwszy dzień I zmiany brygady C:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // date_startD
            // 
            this.date_startD.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.date_startD.CustomFormat = "yyyy-MM-dd";
            this.date_startD.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.date_startD.Location = new System.Drawing.Point(68, 159);
            this.date_startD.Name = "date_startD";
            this.date_startD.Size = new System.Drawing.Size(104, 22);
            this.date_startD.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.Location = new System.Drawing.Point(3, 138);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(234, 18);
            this.label5.Text = "Pierwszy dzień I zmiany brygady D:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.date_startD);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.date_startC);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.date_startB);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cb_save);
            this.Controls.Add(this.date_startA);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.Name = "SettingsForm";
            this.Text = "Harmonogram4 - Ustawienia";
            this.ResumeLayout(false);
        }
        #endregion

        public SettingsForm(Form1 MainForm)
        {
            InitializeComponent();

            mf = MainForm;

            if (mf.dateset)
            {
                date_startA.Value = mf.dt_startA;
                date_startB.Value = mf.dt_startB;
                date_startC.Value = mf.dt_startC;
                date_startD.Value = mf.dt_startD;
            }
            else
            {
                // With no saved dates, the gangs are staggered by 4 days from today. Traced
                // through get_table_index for today: A is at index 0 (shift 1), B at 12 (shift 3),
                // C at 8 (shift 2) and D at 4 (free).
                date_startA.Value = DateTime.Now;
                date_startB.Value = date_startA.Value.AddDays(4);
                date_startC.Value = date_startA.Value.AddDays(8);
                date_startD.Value = date_startA.Value.AddDays(12);
            }

            cb_save.Checked = mf.savesettings;
        }

        private void mi_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void mi_ok_Click(object sender, EventArgs e)
        {
            // Only the date part is kept, so each start is midnight like the days in
            // show_schedule. If the time of day were kept, TimeSpan.Days would truncate and the
            // day after a start would land at index 0 again.
            mf.dt_startA = new DateTime(date_startA.Value.Year, date_startA.Value.Month, date_startA.Value.Day);

            mf.dt_startB = new DateTime(date_startB.Value.Year, date_startB.Value.Month, date_startB.Value.Day);
            mf.dt_startC = new DateTime(date_startC.Value.Year, date_startC.Value.Month, date_startC.Value.Day);
            mf.dt_startD = new DateTime(date_startD.Value.Year, date_startD.Value.Month, date_startD.Value.Day);

            mf.dateset = true;

            mf.savesettings = cb_save.Checked;

            this.Close();

            // dateset is already true here, so later year or month changes in Form1 redraw as
            // well.
            mf.show_schedule();
        }
    }
}

/*
 * Shows one month of a four-gang shift schedule in a list view. For each day of the chosen year
 * and month, every gang A..D gets a shift number or "-" from a fixed 16-day cycle, offset by that
 * gang's start date; show_schedule walks the days and get_table_index finds each gang's place in
 * the cycle. The start dates, the visible-gang flags and the save flag are fields that
 * SettingsForm writes directly. They are loaded from an XML file in the user's application data
 * folder at construction and written back when the form closes, so loading must happen before the
 * constructor decides whether to draw the schedule or open the settings dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace Harmonogram4
{
    public class Form1 : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        private MainMenu mainMenu1;
        private NumericUpDown year;
        private MenuItem mi_options;
        private MenuItem mi_close;
        private ComboBox month;
        private ListView listView;
        private ColumnHeader columnHeader1;
        private ColumnHeader colA;
        private ColumnHeader colB;
        private ColumnHeader colC;
        private ColumnHeader colD;
        private ColumnHeader dayname;
        private MenuItem mi_settings;
        private MenuItem menuItem5;
        private MenuItem mi_about;
        private MenuItem mi_show;
        private MenuItem mi_A;
        private MenuItem mi_B;
        private MenuItem mi_C;
        private MenuItem mi_D;
        // date start brygad
        // startA..startD to początek nowego cyklu schematu brygad A..D
        public DateTime dt_startA, dt_startB, dt_startC, dt_startD;
        
        /// <summary>
        /// Becomes true once start dates exist, either read from the config file or confirmed in
        /// SettingsForm. Until then the year and month handlers do not redraw and nothing is saved
        /// on close.
        /// </summary>
        public bool dateset; 
        /// <summary>
        /// Mirrors the settings dialog's checkbox. It starts true, so a first run saves once the
        /// dates are confirmed.
        /// </summary>
        public bool savesettings = true;
        
        /// <summary>
        /// Hidden gangs keep their data but get zero column width in show_gangColumns. These flags
        /// are saved and loaded with the start dates.
        /// </summary>
        private bool showA = true, showB = true, showC = true, showD = true;

        /// <summary>
        /// True while the constructor sets year and month, whose change events would otherwise try
        /// to redraw before the config is loaded.
        /// </summary>
        private bool start = true;
        /// <summary>
        /// Captured from colA's designer width (35) before any column is hidden, and used to
        /// restore a column that was set to width 0.
        /// </summary>
        private int colWidth;

        // schemat brygad:
        // 0 - brak zmiany
        // 1 - 1 zmiana
        // 2 - 2 zmiana
        // 3 - 3 zmiana
        private int[] zmiany = new int[16] { 1,1,1,1,0,2,2,2,2,0,3,3,3,3,0,0 };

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
            this.mi_options = new System.Windows.Forms.MenuItem();
            this.mi_show = new System.Windows.Forms.MenuItem();
            this.mi_A = new System.Windows.Forms.MenuItem();
            this.mi_B = new System.Windows.Forms.MenuItem();
            this.mi_C = new System.Windows.Forms.MenuItem();
            this.mi_D = new System.Windows.Forms.MenuItem();
            this.mi_settings = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.mi_about = new System.Windows.Forms.MenuItem();
            this.mi_close = new System.Windows.Forms.MenuItem();
            this.year = new System.Windows.Forms.NumericUpDown();
            this.month = new System.Windows.Forms.ComboBox();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.dayname = new System.Windows.Forms.ColumnHeader();
            this.colA = new System.Windows.Forms.ColumnHeader();
            this.colB = new System.Windows.Forms.ColumnHeader();
            this.colC = new System.Windows.Forms.ColumnHeader();
            this.colD = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mi_options);
            this.mainMenu1.MenuItems.Add(this.mi_close);
            // 
            // mi_options
            // 
            this.mi_options.MenuItems.Add(this.mi_show);
            this.mi_options.MenuItems.Add(this.mi_settings);
            this.mi_options.MenuItems.Add(this.menuItem5);
            this.mi_options.MenuItems.Add(this.mi_about);
            this.mi_options.Text = "Opcje";
            // 
            // mi_show
            // 
            this.mi_show.MenuItems.Add(this.mi_A);
            this.mi_show.MenuItems.Add(this.mi_B);
            this.mi_show.MenuItems.Add(this.mi_C);
            this.mi_show.MenuItems.Add(this.mi_D);
            this.mi_show.Text = "Wyświetl brygady";
            // 
            // mi_A
            // 
            this.mi_A.Checked = true;
            this.mi_A.Text = "A";
            this.mi_A.Click += new System.EventHandler(this.mi_gang_Click);
            // 
            // mi_B
            // 
            this.mi_B.Checked = true;
            this.mi_B.Text = "B";
            this.mi_B.Click += new System.EventHandler(this.mi_gang_Click);
            // 
            // mi_C
            // 
            this.mi_C.Checked = true;
            this.mi_C.Text = "C";
            this.mi_C.Click += new System.EventHandler(this.mi_gang_Click);
            // 
            // mi_D
            // 
            this.mi_D.Checked = true;
            this.mi_D.Text = "D";
            this.mi_D.Click += new System.EventHandler(this.mi_gang_Click);
            // 
            // mi_settings
            // 
            this.mi_settings.Text = "Ustawienia...";
            this.mi_settings.Click += new System.EventHandler(this.mi_settings_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "-";
            // 
            // mi_about
            // 
            this.mi_about.Text = "O programie...";
            this.mi_about.Click += new System.EventHandler(this.mi_about_Click);
            // 
            // mi_close
            // 
            this.mi_close.Text = "Zamknij";
            this.mi_close.Click += new System.EventHandler(this.mi_close_Click);
            // 
            // year
            // 
            this.year.Location = new System.Drawing.Point(3, 3);
            this.year.Maximum = new decimal(new int[] { 2050, 0, 0, 0 });
            this.year.Minimum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.year.Name = "year";
            this.year.Size = new System.Drawing.Size(70, 22);
            this.year.TabIndex = 0;
            this.year.Value = new decimal(new int[] { 2000, 0, 0, 0 });
            this.year.ValueChanged += new System.EventHandler(this.year_ValueChanged);
            // 
            // month
            // 
            this.month.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.month.Location = new System.Drawing.Point(79, 3);
            this.month.Name = "month";
            this.month.Size = new System.Drawing.Size(158, 22);
            this.month.TabIndex = 1;
            this.month.SelectedIndexChanged += new System.EventHandler(this.month_SelectedIndexChanged);
            // 
            // listView
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.Columns.Add(this.columnHeader1);
            this.listView.Columns.Add(this.dayname);
            this.listView.Columns.Add(this.colA);
            this.listView.Columns.Add(this.colB);
            this.listView.Columns.Add(this.colC);
            this.listView.Columns.Add(this.colD);
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.Location = new System.Drawing.Point(3, 31);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(234, 234);
            this.listView.TabIndex = 2;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 25;
            // 
            // dayname
            // 
            this.dayname.Text = "";
            this.dayname.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.dayname.Width = 45;
            // 
            // colA
            // 
            this.colA.Text = "A";
            this.colA.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colA.Width = 35;
            // 
            // colB
            // 
            this.colB.Text = "B";
            this.colB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colB.Width = 35;
            // 
            // colC
            // 
            this.colC.Text = "C";
            this.colC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colC.Width = 35;
            // 
            // colD
            // 
            this.colD.Text = "D";
            this.colD.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colD.Width = 35;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.month);
            this.Controls.Add(this.year);
            this.Menu = this.mainMenu1;
            this.Name = "Form1";
            this.Text = "Harmonogram4";
            this.Closed += new System.EventHandler(this.Form1_Closed);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Order matters. Year and month are set to today while start blocks redraws, then the
        /// config is loaded. Only then is the schedule drawn or, with no saved dates, the settings
        /// dialog opened modally; its OK button draws the schedule itself, and if it is cancelled
        /// the list stays empty.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            DateTime dt = DateTime.Now;

            year.Value = dt.Year;

            // Twelve month names in the current culture, January first, so SelectedIndex 0..11
            // maps to months 1..12.
            DateTime m = new DateTime(2010, 1, 1);
            for (int i = 1; i < 13; i++)
            {
                month.Items.Add(m.ToString("MMMM"));
                m = m.AddMonths(1);
            }

            month.SelectedIndex = dt.Month - 1;

            start = false;

            colWidth = colA.Width;

            loadProgramConfig();

            if (dateset)
                show_schedule();
            else
            {
                SettingsForm sf = new SettingsForm(this);
                sf.ShowDialog();
            }

            show_gangColumns();

            mi_A.Checked = showA;
            mi_B.Checked = showB;
            mi_C.Checked = showC;
            mi_D.Checked = showD;
        }

        private void mi_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Rebuilds the list with one row per day: day number, short day name and the four gang
        /// cells. Colours are applied in order, so today's green-yellow background replaces the
        /// grey weekend background while a Sunday keeps its red text.
        /// </summary>
        public void show_schedule()
        {
            listView.Items.Clear();

            int m = month.SelectedIndex + 1;
            int y = (int)year.Value;

            DateTime tnow = DateTime.Now;

            // The loop stops when adding a day moves into the next month, giving 28 to 31 rows.
            for (DateTime dt = new DateTime(y, m, 1); dt.Month == m; dt = dt.AddDays(1))
            {
                ListViewItem listViewItem = new ListViewItem(dt.Day.ToString());
                listViewItem.SubItems.Add(dt.ToString("ddd"));

                if (dt.DayOfWeek == DayOfWeek.Sunday)
                {
                    listViewItem.ForeColor = Color.Red;
                    listViewItem.BackColor = Color.LightGray;
                }

                if (dt.DayOfWeek == DayOfWeek.Saturday)
                {
                    listViewItem.BackColor = Color.LightGray;
                }

                if (dt.Year == tnow.Year && dt.Month == tnow.Month && dt.Day == tnow.Day)
                {
                    listViewItem.BackColor = Color.GreenYellow;
                }

                // Each index is 0..15 and picks the gang's entry in zmiany. An entry of 0 is shown
                // as "-" and 1..3 as the shift number.
                int ia = get_table_index(dt_startA, dt);
                int ib = get_table_index(dt_startB, dt);
                int ic = get_table_index(dt_startC, dt);
                int id = get_table_index(dt_startD, dt);

                string a;
                if (zmiany[ia] == 0)
                    a = "-";
                else
                    a = zmiany[ia].ToString();
                string b;
                if (zmiany[ib] == 0)
                    b = "-";
                else
                    b = zmiany[ib].ToString();
                string c;
                if (zmiany[ic] == 0)
                    c = "-";
                else
                    c = zmiany[ic].ToString();
                string d;
                if (zmiany[id] == 0)
                    d = "-";
                else
                    d = zmiany[id].ToString();

                listViewItem.SubItems.Add(a);
                listViewItem.SubItems.Add(b);
                listViewItem.SubItems.Add(c);
                listViewItem.SubItems.Add(d);

                listView.Items.Add(listViewItem);
            }
        }

        /// <summary>
        /// Returns dt's position in the 16-day cycle, where startdt is index 0. After the start it
        /// is the day difference modulo 16, so 20 days after gives 4, a free day. Before the start
        /// it counts back with wrap-around, so 3 days before gives 16 - 3 = 13. Both dates are
        /// expected at midnight, since TimeSpan.Days drops partial days.
        /// </summary>
        private int get_table_index(DateTime startdt, DateTime dt)
        {
            int km = 0, ia = 0;
            TimeSpan dts;

            if (dt > startdt)
            {
                dts = dt - startdt;
                km = dts.Days % 16;
                ia = km;
            }
            else if (dt < startdt)
            {
                dts = startdt - dt;
                km = dts.Days % 16;
                ia = 15 - km + 1;
                // When km is 0, 15 - km + 1 gives 16, which lies outside the 16-entry table, so it
                // wraps to 0.
                if (ia == 16)
                    ia = 0;
            }
            else
            {
                ia = 0;
            }
            return ia;
        }

        /// <summary>
        /// Redraws only after construction and only once start dates exist;
        /// month_SelectedIndexChanged uses the same guard.
        /// </summary>
        private void year_ValueChanged(object sender, EventArgs e)
        {
            if (!start)
                if (dateset)
                    show_schedule();
        }

        private void month_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!start)
                if (dateset)
                    show_schedule();
        }

        private void mi_about_Click(object sender, EventArgs e)
        {
            AboutForm af = new AboutForm();
            af.ShowDialog();
        }

        private void mi_settings_Click(object sender, EventArgs e)
        {
            SettingsForm sf = new SettingsForm(this);
            sf.ShowDialog();
        }

        /// <summary>
        /// Loading and saving both use this path in the user's roaming application data folder.
        /// </summary>
        public string GetConfigFileName()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "harmonogram4.config");
        }

        /// <summary>
        /// Takes the start dates (stored as DateTime ticks) and show flags from each element named
        /// ProgramConfig. A missing file leaves dateset false. Any read or parse error is shown in
        /// a message box and stops loading. Because dateset is set after the four dates but before
        /// the flags, a bad flag attribute still leaves the dates in effect.
        /// </summary>
        private void loadProgramConfig()
        {
            try
            {
                string fileName = GetConfigFileName();
                if (File.Exists(fileName))
                {
                    using (XmlTextReader xmlReader = new XmlTextReader(fileName))
                    {
                        // DTDs are skipped and no external resources are resolved while reading.
                        xmlReader.DtdProcessing = DtdProcessing.Ignore;
                        xmlReader.XmlResolver = null;

                        while (xmlReader.Read())
                        {
                            if (xmlReader.Name == "ProgramConfig")
                            {
                                dt_startA = new DateTime(long.Parse(xmlReader.GetAttribute("Start1ADate")));
                                dt_startB = new DateTime(long.Parse(xmlReader.GetAttribute("Start1BDate")));
                                dt_startC = new DateTime(long.Parse(xmlReader.GetAttribute("Start1CDate")));
                                dt_startD = new DateTime(long.Parse(xmlReader.GetAttribute("Start1DDate")));

                                dateset = true;
                                showA = bool.Parse(xmlReader.GetAttribute("ShowA"));
                                showB = bool.Parse(xmlReader.GetAttribute("ShowB"));
                                showC = bool.Parse(xmlReader.GetAttribute("ShowC"));
                                showD = bool.Parse(xmlReader.GetAttribute("ShowD"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Overwrites the file with a Harmonogram4 root holding one ProgramConfig element. Dates
        /// are written as tick counts and flags as bool.ToString text ("True"/"False"), which
        /// loadProgramConfig parses back. The Version attribute is not read by the loader. Errors
        /// go to a message box and are not rethrown.
        /// </summary>
        private void saveProgramConfig()
        {
            try
            {
                string fileName = GetConfigFileName();
                // Makes sure the application data folder exists before the writer opens the file.
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));

                XmlTextWriter xmlWriter = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("Harmonogram4");

                xmlWriter.WriteStartElement("ProgramConfig");
                xmlWriter.WriteAttributeString("Version", "1");
                xmlWriter.WriteAttributeString("Start1ADate", dt_startA.Ticks.ToString());
                xmlWriter.WriteAttributeString("Start1BDate", dt_startB.Ticks.ToString());
                xmlWriter.WriteAttributeString("Start1CDate", dt_startC.Ticks.ToString());
                xmlWriter.WriteAttributeString("Start1DDate", dt_startD.Ticks.ToString());
                xmlWriter.WriteAttributeString("ShowA", showA.ToString());
                xmlWriter.WriteAttributeString("ShowB", showB.ToString());
                xmlWriter.WriteAttributeString("ShowC", showC.ToString());
                xmlWriter.WriteAttributeString("ShowD", showD.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                xmlWriter.Flush();
                xmlWriter.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Form1_Closed(object sender, EventArgs e)
        {
            // Depends on the checkbox from the settings dialog; when unchecked, or while the start
            // dates were never set, the previous file is left as it was.
            if (savesettings && dateset)
                saveProgramConfig();
        }

        /// <summary>
        /// Shared by the four gang menu items. It toggles the clicked item's check and copies it
        /// into the flag chosen by the item's text, so the texts must stay "A".."D". The change is
        /// persisted only on close.
        /// </summary>
        private void mi_gang_Click(object sender, EventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            if (mi.Checked == true)
                mi.Checked = false;
            else
                mi.Checked = true;

            if (mi.Text == "A")
                showA = mi.Checked;
            else if (mi.Text == "B")
                showB = mi.Checked;
            else if (mi.Text == "C")
                showC = mi.Checked;
            else if (mi.Text == "D")
                showD = mi.Checked;

            show_gangColumns();
        }

        /// <summary>
        /// A gang is hidden by setting its column width to 0 and shown again with colWidth; the
        /// rows are not rebuilt.
        /// </summary>
        private void show_gangColumns()
        {
            if (showA == false)
                colA.Width = 0;
            else
                colA.Width = colWidth;

            if (showB == false)
                colB.Width = 0;
            else
                colB.Width = colWidth;

            if (showC == false)
                colC.Width = 0;
            else
                colC.Width = colWidth;

            if (showD == false)
                colD.Width = 0;
            else
                colD.Width = colWidth;
        }
    }
}

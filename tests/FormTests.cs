using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Harmonogram4.Tests
{
    // One class, so the forms are driven one test at a time.
    public class FormTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string config;
        private readonly DateTime today = DateTime.Today;

        public FormTests()
        {
            // Moves Environment.SpecialFolder.ApplicationData under Mono; the folder is not created,
            // as on an account that has never had one.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            config = Path.Combine(dir, "harmonogram4.config");
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Dispose();
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        private void WriteConfig(DateTime a, DateTime b, DateTime c, DateTime d)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(config, string.Format(
                "<Harmonogram4><ProgramConfig Version=\"1\" Start1ADate=\"{0}\" Start1BDate=\"{1}\" Start1CDate=\"{2}\" Start1DDate=\"{3}\" ShowA=\"True\" ShowB=\"True\" ShowC=\"True\" ShowD=\"True\" /></Harmonogram4>",
                a.Ticks, b.Ticks, c.Ticks, d.Ticks));
        }

        /// <summary>Runs act on the next modal form of type T once its loop is idle.</summary>
        private static void OnDialog<T>(Action<T> act) where T : Form
        {
            EventHandler h = null;
            h = (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Modal && x.Visible);
                if (f == null)
                    return;
                Application.Idle -= h;
                act(f);
            };
            Application.Idle += h;
        }

        private static ListView List(Form f) => (ListView)f.Controls["listView"];
        private static MenuItem Options(Form1 f) => f.Menu.MenuItems[0];
        private static MenuItem Crew(Form1 f, int i) => Options(f).MenuItems[0].MenuItems[i];
        private static DateTimePicker Picker(SettingsForm sf, string crew) => (DateTimePicker)sf.Controls["date_start" + crew];
        private static string Shift(ListView lv, int day, int crew) => lv.Items[day - 1].SubItems[2 + crew].Text;

        [Fact]
        public void Start_ShowsTodaysMonthWithEachCrewsShift()
        {
            WriteConfig(today, today.AddDays(3), today.AddDays(-4), today.AddDays(16));
            Form1 f = new Form1();

            Assert.Equal(today.Year, (int)((NumericUpDown)f.Controls["year"]).Value);
            Assert.Equal(today.Month - 1, ((ComboBox)f.Controls["month"]).SelectedIndex);
            ListView lv = List(f);
            Assert.Equal(DateTime.DaysInMonth(today.Year, today.Month), lv.Items.Count);
            ListViewItem row = lv.Items[today.Day - 1];
            Assert.Equal(today.ToString("ddd"), row.SubItems[1].Text);
            Assert.Equal(Color.GreenYellow, row.BackColor);
            // On its start day, 3 days before it (cycle day 13), 4 days after it (rest day), and
            // 16 days before it (a whole cycle back).
            Assert.Equal(new[] { "1", "3", "-", "1" }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(2).Select(x => x.Text));
        }

        [Fact]
        public void Browse_RedrawsForTheChosenYearAndMonth()
        {
            WriteConfig(today, today, today, today);
            Form1 f = new Form1();
            ListView lv = List(f);

            ((NumericUpDown)f.Controls["year"]).Value = 2026;
            ((ComboBox)f.Controls["month"]).SelectedIndex = 1;
            Assert.Equal(28, lv.Items.Count);
            // 2026-02-01 is a Sunday, 2026-02-07 a Saturday.
            Assert.Equal(Color.Red, lv.Items[0].ForeColor);
            Assert.Equal(Color.LightGray, lv.Items[0].BackColor);
            Assert.Equal(Color.LightGray, lv.Items[6].BackColor);
            Assert.NotEqual(Color.Red, lv.Items[6].ForeColor);

            ((NumericUpDown)f.Controls["year"]).Value = 2024;
            Assert.Equal(29, lv.Items.Count);
        }

        [Fact]
        public void FirstRun_OkWithPrefilledDatesDrawsTheSchedule()
        {
            OnDialog<SettingsForm>(sf =>
            {
                Assert.Equal(new[] { today, today.AddDays(4), today.AddDays(8), today.AddDays(12) },
                    "ABCD".Select(c => Picker(sf, c.ToString()).Value.Date));
                sf.Menu.MenuItems[0].PerformClick();
            });
            Form1 f = new Form1();

            Assert.Equal(DateTime.DaysInMonth(today.Year, today.Month), List(f).Items.Count);
            Assert.Equal("1", Shift(List(f), today.Day, 0));
        }

        [Fact]
        public void FirstRun_CancelDrawsNothingAndSavesNoUnsetDates()
        {
            OnDialog<SettingsForm>(sf => sf.Menu.MenuItems[1].PerformClick());
            Form1 f = new Form1();

            ((ComboBox)f.Controls["month"]).SelectedIndex = (today.Month % 12);
            ((NumericUpDown)f.Controls["year"]).Value = 2030;
            Assert.Empty(List(f).Items);

            f.Show();
            f.Menu.MenuItems[1].PerformClick();
            Assert.False(File.Exists(config));
        }

        [Fact]
        public void Settings_OkStoresMidnightDatesAndRedraws_CancelKeepsThem()
        {
            DateTime first = new DateTime(today.Year, today.Month, 1);
            WriteConfig(first.AddDays(1), first, first, first);
            Form1 f = new Form1();
            Assert.Equal("-", Shift(List(f), 1, 0));

            OnDialog<SettingsForm>(sf =>
            {
                Assert.Equal(first.AddDays(1), Picker(sf, "A").Value);
                Picker(sf, "A").Value = first.AddHours(15);
                ((CheckBox)sf.Controls["cb_save"]).Checked = false;
                sf.Menu.MenuItems[0].PerformClick();
            });
            Options(f).MenuItems[1].PerformClick();
            Assert.Equal(first, f.dt_startA);
            Assert.False(f.savesettings);
            Assert.Equal("1", Shift(List(f), 1, 0));

            OnDialog<SettingsForm>(sf =>
            {
                Picker(sf, "A").Value = first.AddDays(5);
                sf.Menu.MenuItems[1].PerformClick();
            });
            Options(f).MenuItems[1].PerformClick();
            Assert.Equal(first, f.dt_startA);
        }

        [Fact]
        public void Crews_ToggleHidesAndShowsTheColumn()
        {
            WriteConfig(today, today, today, today);
            Form1 f = new Form1();
            ListView lv = List(f);

            Crew(f, 1).PerformClick();
            Assert.False(Crew(f, 1).Checked);
            Assert.Equal(0, lv.Columns[3].Width);
            Assert.NotEqual(0, lv.Columns[2].Width);

            Crew(f, 1).PerformClick();
            Assert.True(Crew(f, 1).Checked);
            Assert.Equal(lv.Columns[2].Width, lv.Columns[3].Width);
        }

        [Fact]
        public void KeepSettings_CloseWritesConfigThatTheNextStartReads()
        {
            OnDialog<SettingsForm>(sf => sf.Menu.MenuItems[0].PerformClick());
            Form1 f = new Form1();
            Crew(f, 2).PerformClick();
            f.Show();
            f.Menu.MenuItems[1].PerformClick();
            Assert.True(File.Exists(config));

            Form1 next = new Form1();
            Assert.Equal(today.AddDays(8), next.dt_startC);
            Assert.False(Crew(next, 2).Checked);
            Assert.Equal(0, List(next).Columns[4].Width);

            // Unticked: the file stays as it was.
            byte[] saved = File.ReadAllBytes(config);
            OnDialog<SettingsForm>(sf =>
            {
                ((CheckBox)sf.Controls["cb_save"]).Checked = false;
                sf.Menu.MenuItems[0].PerformClick();
            });
            Options(next).MenuItems[1].PerformClick();
            Crew(next, 3).PerformClick();
            next.Show();
            next.Close();
            Assert.Equal(saved, File.ReadAllBytes(config));
        }

        [Fact]
        public void KeepSettings_MissingAttributeShowsMessageAndGoesOn()
        {
            WriteConfig(today, today, today, today);
            File.WriteAllText(config, File.ReadAllText(config).Replace(" ShowB=\"True\"", ""));
            bool shown = false;
            OnDialog<Form>(mb => { shown = true; mb.Close(); });
            Form1 f = new Form1();

            Assert.True(shown);
            Assert.NotEmpty(List(f).Items);

            // The file read at start is closed again, so closing can write it whole.
            f.Show();
            f.Menu.MenuItems[1].PerformClick();
            Assert.Contains("ShowB=\"True\"", File.ReadAllText(config));
        }

        [Fact]
        public void About_OpensFromTheMenuAndClosesOnOk()
        {
            WriteConfig(today, today, today, today);
            Form1 f = new Form1();
            f.Show();
            AboutForm about = null;
            OnDialog<AboutForm>(af =>
            {
                about = af;
                af.Menu.MenuItems[0].PerformClick();
            });
            Options(f).MenuItems[3].PerformClick();

            Assert.False(about.Visible);
            Assert.Contains(typeof(Form1).Assembly.GetName().Version.ToString(), about.Controls["label2"].Text);
        }
    }
}

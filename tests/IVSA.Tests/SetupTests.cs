using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IVSASetup;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IVSA.Tests
{
    /// <summary>
    /// Tests run one at a time because they share static state: clsHandlers.closing, FPL.Language,
    /// Application.OpenForms and the registry keys they write.
    /// </summary>
    public class SetupTests : IDisposable
    {
        readonly string temp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // This is set the way the Yes answer to the cancel prompt leaves it, and reset
            // afterwards so the next test starts with the prompt active.
            clsHandlers.closing = true;
            // The list is a snapshot, since disposing a form removes it from OpenForms while the
            // loop is still running.
            foreach (Form oForm in Application.OpenForms.Cast<Form>().ToList()) oForm.Dispose();
            clsHandlers.closing = false;
            // Tests change the language, so it is put back to the default each time.
            FPL.Language = "0x0409";
            Directory.Delete(temp, true);
        }

        /// <summary>
        /// Runs action while a timer answers the first message box with the button of that text.
        /// Returns the box's caption and message, or null when none opened.
        /// </summary>
        static string Answer(string button, Action action)
        {
            string seen = null;
            // This is the Windows Forms timer, so Tick runs on the UI thread inside the modal loop
            // of MessageBox.Show while action is blocked in it. It checks every 50 ms.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // The box's form type and its message field are internal, so they are found by
                // name through reflection.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                // The timer stops before the click so only the first box is answered; the click
                // ends the modal loop and lets action return.
                timer.Stop();
                seen = box.Text + "|" + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                ((Button)box.Controls.Cast<Control>().First(c => c.Text == button)).PerformClick();
            };
            timer.Start();
            // The timer stops even when no box opened or action threw, so it cannot answer a box
            // in a later test.
            try { action(); }
            finally { timer.Stop(); }
            return seen;
        }

        static void Click(Form oForm, string button)
        {
            ((Button)oForm.Controls[button]).PerformClick();
        }

        /// <summary>
        /// A folder holding a GTAIV.exe whose product version is version.
        /// </summary>
        string Game(string name, string version)
        {
            // Each name gets its own folder under temp, so a test may build several games.
            string folder = Directory.CreateDirectory(Path.Combine(temp, name)).FullName;
            string source = Path.Combine(temp, name + ".cs");
            File.WriteAllText(source, "[assembly: System.Reflection.AssemblyInformationalVersion(\"" + version + "\")] class P { static void Main() { } }");
            // This needs mcs on the PATH. A failed compile fails the test at the assert below.
            Process mcs = Process.Start(new ProcessStartInfo("mcs", "-out:" + Path.Combine(folder, "GTAIV.exe") + " " + source) { UseShellExecute = false });
            mcs.WaitForExit();
            Assert.Equal(0, mcs.ExitCode);
            return folder;
        }

        [Fact]
        public void Wizard_goes_forward_and_back_through_its_pages()
        {
            frmMain main = new frmMain();
            main.Show();
            Click(main, "buttonNext");
            Form step1 = clsHandlers.GetForm("frmStep1");
            Assert.True(step1.Visible);
            Assert.False(main.Visible);
            Assert.Equal(FPL.Get("frmStep1"), step1.Text);
            Assert.Equal(FPL.Get("frmStep1label3"), step1.Controls["label3"].Text);

            Click(step1, "buttonNext");
            Assert.True(clsHandlers.GetForm("frmStep2a").Visible);
            Click(clsHandlers.GetForm("frmStep2a"), "buttonBack");
            ((RadioButton)step1.Controls["radioButtonPrepare"]).Checked = true;
            Click(step1, "buttonNext");
            Assert.True(clsHandlers.GetForm("frmStep2b").Visible);
            Assert.False(step1.Visible);
            Click(clsHandlers.GetForm("frmStep2b"), "buttonBack");
            Click(step1, "buttonBack");
            Assert.True(main.Visible);
            Assert.False(step1.Visible);
        }

        [Fact]
        public void Texts_come_from_the_language_file_and_a_missing_key_keeps_the_designer_text()
        {
            // The language file is looked up beside the test assembly and named by the language
            // code. It is deleted in finally so other tests see the default texts.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "0x0C09.lng");
            File.WriteAllText(file, "frmStep1=Title from file\nfrmStep1label1=Heading from file\n");
            try
            {
                FPL.Language = "0x0C09";
                frmStep1 step1 = new frmStep1();
                step1.Show();
                Assert.Equal("Title from file", step1.Text);
                Assert.Equal("Heading from file", step1.Controls["label1"].Text);
                // label2 has no key in the file, so it keeps its designer text, while FPL.Get
                // throws for that key.
                Assert.Equal("Setup will prepare your GTA folder for the installation.", step1.Controls["label2"].Text);
                Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => FPL.Get("frmStep1label2"));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void Right_to_left_language_mirrors_step_1()
        {
            Assert.Equal(RightToLeft.No, new frmStep1().RightToLeft);
            FPL.Language = "0x040D";
            frmStep1 step1 = new frmStep1();
            Assert.Equal(RightToLeft.Yes, step1.RightToLeft);
            Assert.True(step1.RightToLeftLayout);
        }

        [Fact]
        public void Cancel_asks_first_and_Yes_ends_the_setup()
        {
            frmMain main = new frmMain();
            main.Show();
            Assert.Equal("Warning|" + FPL.Get("CancelSetup"), Answer("No", () => Click(main, "buttonCancel")));
            Assert.True(main.Visible);
            Assert.Equal("Warning|" + FPL.Get("CancelSetup"), Answer("No", () => main.Close()));
            Assert.True(main.Visible);

            Form step1 = clsHandlers.GetForm("frmStep1");
            step1.Show();
            Answer("Yes", () => step1.Close());
            Assert.True(clsHandlers.closing);
            Assert.Empty(Application.OpenForms);
            // Application.Exit leaves a quit for the next message loop under Mono; take it here.
            Application.DoEvents();
        }

        [Fact]
        public void Step_2a_copies_a_valid_game_folder()
        {
            string game = Game("game", "1, 0, 7, 0");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(game, "pc")).FullName, "data.txt"), "data");
            string copy = Path.Combine(temp, "copy");
            new frmMain().Show();
            Form step2a = clsHandlers.GetForm("frmStep2a");
            step2a.Show();
            step2a.Controls["textBoxSource"].Text = game;
            step2a.Controls["textBoxDestination"].Text = copy;

            Assert.Equal(step2a.Text + "|" + string.Format(FPL.Get("FolderReady"), copy), Answer("OK", () => Click(step2a, "buttonNext")));
            Assert.True(File.Exists(Path.Combine(copy, "GTAIV.exe")));
            Assert.Equal("data", File.ReadAllText(Path.Combine(copy, "pc", "data.txt")));
        }

        [Fact]
        public void Step_2a_shows_a_copy_error_in_a_message()
        {
            new frmMain().Show();
            Form step2a = clsHandlers.GetForm("frmStep2a");
            step2a.Show();
            step2a.Controls["textBoxSource"].Text = Game("game", "1, 0, 7, 0");
            // An empty destination makes the copy fail, which is reported as a warning box instead
            // of an exception.
            step2a.Controls["textBoxDestination"].Text = "";

            Assert.StartsWith("Warning|", Answer("OK", () => Click(step2a, "buttonNext")));
        }

        [Fact]
        public void Step_2b_reports_each_outcome_of_the_check()
        {
            new frmMain().Show();
            Form step2b = clsHandlers.GetForm("frmStep2b");
            step2b.Show();
            // temp holds the other games' folders and sources but no GTAIV.exe at its top level,
            // so it is the not-found case.
            string[] folders = { Game("ok", "1, 0, 7, 0"), Game("old", "1, 0, 8, 0"), temp };
            string[] expected = {
                step2b.Text + "|" + string.Format(FPL.Get("FolderReady"), folders[0]),
                "Warning|" + string.Format(FPL.Get("GTAVersion"), "IV", "1.0.8.0"),
                "Warning|" + string.Format(FPL.Get("GTANotFound"), temp) };
            for (int i = 0; i < folders.Length; i++)
            {
                step2b.Controls["textBoxFolder"].Text = folders[i];
                Assert.Equal(expected[i], Answer("OK", () => Click(step2b, "buttonNext")));
            }
        }

        [Fact]
        public void CheckGTA_accepts_listed_versions_only()
        {
            Assert.Equal("OKE|IV|1.0.7.0", clsHandlers.checkGTA(Game("ok", "1, 0, 7, 0")));
            Assert.Equal("VSN|IV|1.0.8.0", clsHandlers.checkGTA(Game("old", "1, 0, 8, 0")));
            File.WriteAllText(Path.Combine(temp, "other.exe"), "");
            // Results read "code|edition|version". Any exe other than GTAIV.exe still gives FND
            // with both fields empty.
            Assert.Equal("FND||", clsHandlers.checkGTA(temp));
            Assert.Equal("FND||", clsHandlers.checkGTA(Path.Combine(temp, "missing")));
        }

        [Fact]
        public void Install_folder_comes_from_the_registry_or_the_default()
        {
            string fallback = Environment.GetEnvironmentVariable("ProgramFiles") + @"\Rockstar Games\Grand Theft Auto IV";
            // The key is expected to be absent before the test, so the default is returned.
            Assert.Equal(fallback, clsHandlers.getInstallFolder());
            RegistryKey oKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Rockstar Games\Grand Theft Auto IV");
            try
            {
                oKey.SetValue("InstallFolder", temp);
                Assert.Equal(temp, clsHandlers.getInstallFolder());
                oKey.DeleteValue("InstallFolder");
                Assert.Equal(fallback, clsHandlers.getInstallFolder());
            }
            finally
            {
                oKey.Close();
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Rockstar Games\Grand Theft Auto IV");
            }
        }

        [Fact]
        public void Save_game_and_settings_folders_come_from_the_shell_folders_key()
        {
            const string shellFolders = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";
            Assert.Equal(0, clsHandlers.countSaveGames("Personal"));
            // With no Personal value the result is only the suffix, with an empty prefix.
            Assert.Equal(@"\Rockstar Games\GTA IV\savegames", clsHandlers.getSaveGamesFolder("Personal"));
            Assert.Equal(Environment.GetEnvironmentVariable("LOCALAPPDATA") + @"\Rockstar Games\GTA IV\Settings", clsHandlers.getSettingsFolder());

            string saves = Directory.CreateDirectory(Path.Combine(temp, "Rockstar Games", "GTA IV", "savegames", "user")).FullName;
            // Files are counted in savegames and its subfolders: SGTA001 and SGTA002 count,
            // "other" does not, so the count is 2.
            File.WriteAllText(Path.Combine(saves, "SGTA001"), "");
            File.WriteAllText(Path.Combine(saves, "..", "SGTA002"), "");
            File.WriteAllText(Path.Combine(saves, "other"), "");
            RegistryKey oKey = Registry.CurrentUser.CreateSubKey(shellFolders);
            try
            {
                oKey.SetValue("Personal", temp);
                oKey.SetValue("Local AppData", temp);
                Assert.Equal(2, clsHandlers.countSaveGames("Personal"));
                Assert.Equal(temp + @"\Rockstar Games\GTA IV\savegames", clsHandlers.getSaveGamesFolder("Personal"));
                Assert.Equal(temp + @"\Rockstar Games\GTA IV\Settings", clsHandlers.getSettingsFolder());
                // A value name that is not set returns "" here, not the bare suffix.
                Assert.Equal("", clsHandlers.getSaveGamesFolder("My Music"));
                Assert.Equal(0, clsHandlers.countSaveGames("My Music"));
            }
            finally
            {
                oKey.Close();
                Registry.CurrentUser.DeleteSubKeyTree(shellFolders);
            }
        }
    }
}

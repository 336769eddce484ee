/*
 * Checks that the language classes rewrite the texts of a live Windows Forms form when the
 * language changes, fill placeholders in messages, and bring the original texts back when
 * switching back. LanguageForm offers one control of each kind the helper handles, and
 * MakeLanguageFiles writes matching ENG and GER INI-style files into a fresh temporary folder.
 * IxmeLix5Tests uses both, so control names and keys must stay in step.
 */
using System;
using System.IO;
using System.Windows.Forms;
using IxmeLix.Language.Classes;
using Xunit;

namespace IxmeLix.Tests
{
    /// <summary>
    /// Control names are the keys looked up in the [LanguageForm] section; lblKeep has no entry
    /// there and must keep its text.
    /// </summary>
    public class LanguageForm : Form
    {
        public Label lblTitle = new Label { Name = "lblTitle", Text = "Title" };
        public Label lblKeep = new Label { Name = "lblKeep", Text = "Kept" };
        public TabControl tabMain = new TabControl { Name = "tabMain" };
        public TabPage tabFirst = new TabPage { Name = "tabFirst", Text = "First" };
        public ListView lvwData = new ListView { Name = "lvwData" };
        public ComboBox cboMode = new ComboBox { Name = "cboMode" };
        public ToolStrip tsMain = new ToolStrip { Name = "tsMain" };
        public ToolStripButton tsbSave = new ToolStripButton { Name = "tsbSave", Text = "Save" };

        public LanguageForm()
        {
            tabMain.TabPages.Add(tabFirst);
            lvwData.Columns.Add("Name");
            cboMode.Items.AddRange(new object[] { "Slow", "Fast" });
            tsMain.Items.Add(tsbSave);
            Controls.AddRange(new Control[] { lblTitle, lblKeep, tabMain, lvwData, cboMode, tsMain });
        }
    }

    public class LanguageTests
    {
        internal static string MakeLanguageFiles(string basename)
        {
            string dir = Path.Combine(Path.GetTempPath(), "IxmeLixTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The ENG file has only a [Main] section, so every lookup in English falls back to the
            // default text the caller passes.
            File.WriteAllText(Path.Combine(dir, basename + ".ENG"), "[Main]\nLanguage=English\nFile=" + basename + ".ENG\nLCID=409\n");
            // The keys show how nested items are named: lvwData_ColumnHeader0 for the first list
            // column, cboMode1 for the second combo item; %s1 and %s2 are placeholders filled by
            // GetString's extra arguments.
            File.WriteAllText(Path.Combine(dir, basename + ".GER"), "[Main]\nLanguage=Deutsch\nFile=" + basename + ".GER\nLCID=407\n" +
                "[LanguageForm]\nlblTitle=Titel\ntabFirst=Erste\nlvwData_ColumnHeader0=Bezeichnung\ncboMode1=Schnell\ntsbSave=Speichern\n" +
                "[Messages]\nCount=%s1 von %s2 Geräten\n");
            return dir;
        }

        [Fact]
        public void SwitchingLanguage_RewritesFormTexts_KeepsMissingKeys()
        {
            var language = new IxmeLix.Language.Classes.Language(MakeLanguageFiles("TESTLNG"), "TESTLNG", "ENG", "English", 0x409);
            using (var form = new LanguageForm())
            using (var helper = new ControlLanguageHelper(language, form))
            {
                Assert.True(language.SetLanguage("GER"));
                Assert.Equal("Titel", form.lblTitle.Text);
                Assert.Equal("Kept", form.lblKeep.Text);
                Assert.Equal("Erste", form.tabFirst.Text);
                Assert.Equal("Bezeichnung", form.lvwData.Columns[0].Text);
                // The GER file has no cboMode0 key, so the first item stays "Slow" while the
                // second item changes.
                Assert.Equal("Slow", form.cboMode.Items[0]);
                Assert.Equal("Schnell", form.cboMode.Items[1]);
                Assert.Equal("Speichern", form.tsbSave.Text);
                // Worked example: "%s1 von %s2 Geräten" with "2" and "5" gives "2 von 5 Geräten".
                Assert.Equal("2 von 5 Geräten", language.GetString("Messages", "Count", "%s1 of %s2", "2", "5"));

                // The ENG file has no form keys, so the helper brings back the original texts; the
                // default format then gives "2 of 5".
                Assert.True(language.SetLanguageLCID(0x409));
                Assert.Equal("Title", form.lblTitle.Text);
                Assert.Equal("Fast", form.cboMode.Items[1]);
                Assert.Equal("2 of 5", language.GetString("Messages", "Count", "%s1 of %s2", "2", "5"));
            }
        }
    }
}

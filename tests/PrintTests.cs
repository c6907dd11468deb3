/*
 * Tests the printed Instrument Health Report end to end. Each test opens the notes dialog through
 * the printLabel link, and a Watcher fills in the dialog when it appears. The printer output is
 * then picked up as a PDF from the HOME/PDF folder and turned back into text with pdftotext. The
 * checks cover which sections appear, how the report splits into pages (pdftotext separates pages
 * with form feeds) and whether every page is printed at the same scale. The Print helper also
 * deletes each PDF it reads, so the next print's search finds only its own file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Agilent.Analytical.GC7890;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Agilent.Analytical.WS7890.Client;
using EMFHost;
using Xunit;

namespace EMFModule.Tests
{
    /// <summary>The report, printed on the PDF printer that stands in for the default printer.</summary>
    public class PrintTests
    {
        /// <summary>
        /// The folder the tests read the PDF printer's output from.
        /// </summary>
        private static readonly string PdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

        /// <summary>Prints through the notes dialog with the given choices; returns the printed text in the given pdftotext format, or null.</summary>
        internal static string Print(App app, string option, string notes, string format = "-layout")
        {
            // One second is taken off so that a file stamped at the very moment printing starts
            // still counts. PDFs older than this, left by earlier prints, are ignored.
            DateTime before = DateTime.Now.AddSeconds(-1);
            using (new Watcher("EMFNotes", dialog =>
            {
                // optionEMF is cleared first so that only the requested option ends up checked. A
                // null option cancels the dialog instead of confirming it.
                App.Named<RadioButton>(dialog, "optionEMF").Checked = false;
                if (option != null)
                    App.Named<RadioButton>(dialog, option).Checked = true;
                App.Named<TextBox>(dialog, "txtNotes").Text = notes;
                App.Named<Button>(dialog, option == null ? "btnCancel" : "btnOk").PerformClick();
            }))
            {
                App.Click(App.Named<LinkLabel>(app.Window, "printLabel"));
            }
            // A cancelled dialog prints nothing, so there is no PDF to wait for.
            if (option == null)
                return null;
            string pdf = null;
            // Polls for up to 30 s for a PDF that is newer than `before` and not empty. The length
            // check skips a file that has been created but not yet written.
            App.Pump(() => (pdf = Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder, "*.pdf").FirstOrDefault(f => File.GetLastWriteTime(f) >= before && new FileInfo(f).Length > 0) : null) != null, 30000);
            Assert.NotNull(pdf);
            // Waits a further half second before reading the PDF that was found.
            App.Pump(() => false, 500);
            // The trailing "-" sends the text to standard output. "-layout" keeps each table row
            // on one line, which the regular expressions rely on, while "-bbox" gives word
            // positions instead of plain text.
            Process text = Process.Start(new ProcessStartInfo("pdftotext", format + " \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string printed = text.StandardOutput.ReadToEnd();
            text.WaitForExit();
            File.Delete(pdf);
            return printed;
        }

        [Fact]
        public void PrintsCountersUserActionsNotesAndSignature()
        {
            using (App app = App.Start())
            {
                // Confirms the reset message box. The reset then appears in the report's user
                // actions as "(was 150)".
                using (App.Answer("OK"))
                    App.Named<Button>(app.Expand("Septum Injections"), "ResetEMFBtn").PerformClick();
                App.Pump(() => App.Named<Label>(app.Display("Septum Injections"), "EMFValueLabel").Text == "0");

                string printed = Print(app, "optionBoth", "Replaced the septum");
                Assert.Contains("Instrument Health Report", printed);
                Assert.Contains(app.Instrument.State.SerialNumber, printed);
                Assert.Contains("localhost", printed);
                // Every part of the Liner Injections row must fall on one line, in the order 80,
                // 100, 200.
                Assert.Matches(@"Front inlet Liner Injections\s+80 Inj\.\s+100 Inj\.\s+200 Inj\.", printed);
                Assert.Contains("Reset: Front inlet Septum Injections (was 150)", printed);
                Assert.Contains("Replaced the septum", printed);
                Assert.Contains("Signature", printed);
            }
        }

        [Fact]
        public void EachPartOfTheReportCanBeLeftOutAndNothingPrintsWithoutAChoice()
        {
            using (App app = App.Start())
            {
                string counters = Print(app, "optionEMF", "only counters");
                Assert.Contains("Front inlet Liner Injections", counters);
                Assert.DoesNotContain("User Action Items", counters);

                string actions = Print(app, "optionEMFUserAction", "only actions");
                Assert.Contains("User Action Items", actions);
                Assert.DoesNotContain("Front inlet Liner Injections", actions);

                // Counts the files now present so the check below can show that no new PDF
                // appeared.
                int pdfs = Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder).Length : 0;
                using (Watcher ok = App.Answer("OK"))
                {
                    using (new Watcher("EMFNotes", dialog =>
                    {
                        // With no option checked, OK raises a message box, which the outer watcher
                        // answers. Cancel then closes the dialog, and Assert.Single shows exactly
                        // one message box was raised.
                        App.Named<RadioButton>(dialog, "optionEMF").Checked = false;
                        App.Named<Button>(dialog, "btnOk").PerformClick();
                        App.Named<Button>(dialog, "btnCancel").PerformClick();
                    }))
                    {
                        App.Click(App.Named<LinkLabel>(app.Window, "printLabel"));
                    }
                    Assert.Single(ok.Texts);
                }
                App.Pump(() => false, 3000);
                Assert.Equal(pdfs, Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder).Length : 0);
            }
        }

        [Fact]
        public void ALongReportContinuesOnTheNextPage()
        {
            using (App app = App.Start())
            {
                // Forty note lines after the counters are enough to push all of the notes onto a
                // second page.
                string notes = string.Join(Environment.NewLine, Enumerable.Range(1, 40).Select(i => "Note line " + i));
                string[] pages = Print(app, "optionBoth", notes).Split('\f');
                Assert.Contains("Front inlet Liner Injections", pages[0]);
                Assert.DoesNotContain("Note line 1", pages[0]);
                Assert.Contains("Note line 40", pages[1]);
                Assert.Contains("Signature", pages[1]);
            }
        }

        [Fact]
        public void NotesTallerThanAPageContinueOnTheNextPages()
        {
            using (App app = App.Start())
            {
                // 150 lines are taller than one page. Counting the matches across all pages shows
                // no note line is lost or printed twice.
                string notes = string.Join(Environment.NewLine, Enumerable.Range(1, 150).Select(i => "Note line " + i));
                string[] pages = Print(app, "optionEMF", notes).Split('\f');
                Assert.Equal(150, Regex.Matches(string.Join("", pages), @"Note line \d+").Count);
                // The last piece of the split may be empty after a trailing form feed, so the last
                // non-empty page is checked.
                Assert.Contains("Note line 150", pages.Last(p => p.Trim().Length > 0));
                Assert.Contains("Signature", pages.Last(p => p.Trim().Length > 0));
            }
        }

        [Fact]
        public void AResetOfAMillisecondCounterIsReportedInItsTime()
        {
            // 5400000 ms is 90 minutes, which is 1:30 in hours and minutes. The millisecond type
            // should make the report show the value as a time.
            UserAction reset = new UserAction { ActionType = ControlRequestItemType.EMFReset, ID = new _EMF_ID_Type { Device_ID = "3", EMF_ID = "3", Type = _EMF_Type.UINT_MILLISECONDS_TYPE }, Value = new _EMF_ValueType { UIntValue = 5400000, UIntValueSpecified = true } };

            Assert.Contains("(Hours : Minutes)", reset.ReportString());
        }

        [Fact]
        public void EveryPageOfAThreePageReportIsPrintedAtOneScale()
        {
            using (App app = App.Start(setup: s =>
            {
                // Adds 45 copies of the second counter, with EMF_IDs 100 to 144, to make the
                // report three pages long. The XML round trip gives independent copies, and the
                // metadata ID is changed along with the counter ID so the two still match.
                for (int i = 100; i < 145; i++)
                {
                    CounterRecord copy = s.Counters[1].PutToXml().GetFromXml<CounterRecord>();
                    copy.Counter.Id.EMF_ID = copy.MetaData.ID.EMF_ID = i.ToString();
                    s.Counters.Add(copy);
                }
            }))
            {
                // In the -bbox output each word carries its xMin. This collects the position of
                // every "Name" header, and the test expects exactly three identical values, one
                // per page.
                string[] x = Regex.Matches(Print(app, "optionEMF", "", "-bbox"), "xMin=\"([0-9.]+)\"[^>]*>Name<").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
                Assert.Equal(new[] { x[0], x[0], x[0] }, x);
            }
        }

        [Fact]
        public void PrintsACounterTheUserAdded()
        {
            using (App app = App.Start())
            {
                // Fills in and confirms the add dialog when it opens, then waits for the "User
                // defined" tab before printing.
                using (new Watcher("AddUserDefEMFUI", add =>
                {
                    App.Named<TextBox>(add, "EMFNameText").Text = "Wash";
                    App.Named<Button>(add, "AddButton").PerformClick();
                }))
                {
                    App.Click(App.Named<LinkLabel>(app.Window, "AddEMF_Lable"));
                    Assert.True(App.Pump(() => App.All<TabPage>(app.Window).Any(p => p.Text == "User defined")));
                }
                // The stub instrument creates user-defined counters with the value 0.
                Assert.Matches(@"Wash\s+0", Print(app, "optionEMF", ""));
            }
        }
    }
}

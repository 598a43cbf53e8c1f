/*
 * Runs the long-term measurement end to end on the shared main window. OpenLongTermSetup presses
 * Analysis and then Long Term, and fills the modal setup window from an Application.Idle handler
 * that runs while the click is still inside the dialog. TickParameter picks one parameter of an
 * analysis, and Column reads one column back from a streamed CSV file. The main test counts
 * spectra while the measurement runs and swaps lasers between Stop and Continue. It then checks
 * the streamed rows against that count, checks that a second setup inherits the first, and checks
 * how the plot stack lays out. Two smaller tests cover reading the configuration back under a
 * decimal-comma culture and checkbox placement in a scrolled list.
 */
extern alias gui;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTSCommon;
using FTSTimeSeries;
using gui::FTSGUI;

using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// F5, the long-term measurement: the Analysis strip's Long Term button, its setup window and
    /// its result window, fed by the main window's repeat sweep.
    /// </summary>
    public partial class FTSGUITests
    {
        /// <summary>
        /// Presses Long Term; the modal setup window is handed to fill once it shows.
        /// </summary>
        static void OpenLongTermSetup(Action<Form> fill)
        {
            // Declared null first so the delegate can refer to itself and unsubscribe.
            EventHandler onIdle = null;
            onIdle = delegate
            {
                // Idle fires many times before the dialog becomes visible, so the handler returns
                // early and stays subscribed until one is shown.
                Form setup = Application.OpenForms.OfType<TimeSeriesSetupWindow>().FirstOrDefault(f => f.Visible);
                if (setup == null) return;
                // Unsubscribing before fill runs keeps later idle passes from filling the same
                // window again while it is still open.
                Application.Idle -= onIdle;
                fill(setup);
            };
            Application.Idle += onIdle;
            // Switches to the Analysis strip, which holds the Long Term button.
            s_form.m_menu.tsbAnalysis.PerformClick();
            // This click opens the modal setup window, so it returns only after fill has pressed
            // OK and the window has closed.
            s_form.m_menu.tsbTimeSeries.PerformClick();
        }

        /// <summary>
        /// Ticks the analysis' node in the setup tree, which shows its parameters, and keeps only
        /// the named parameter.
        /// </summary>
        static void TickParameter(Form setup, string analysis, string parameter)
        {
            // Tab 1 holds the parameter tree; the 200 ms pump lets the tab switch finish before
            // the tree and list are searched.
            Find<TabControl>(setup, "tabCtrl_Main").SelectedIndex = 1;
            Pump(() => false, 200);
            // Ticks the first child of the analysis node, whose text must match exactly or First
            // throws.
            Find<TreeView>(setup, "tree_Parameters").Nodes.Cast<TreeNode>().First(n => n.Text == analysis).Nodes[0].Checked = true;
            // A null name takes the first ListBox found in the window.
            ListBox list = Find<ListBox>(setup, null);
            // Each list item has a CheckBox at the same index in the list's Controls; only the
            // item whose text equals parameter stays checked and every other box is cleared.
            for (int i = 0; i < list.Items.Count; i++)
                ((CheckBox)list.Controls[i]).Checked = list.Items[i].ToString() == parameter;
        }

        /// <summary>
        /// Skips the first two lines and parses the given semicolon-separated column with the
        /// invariant culture, so a row "3;543.02" gives 543.02 for column 1 under any culture.
        /// </summary>
        static double[] Column(string csvFile, int column)
        {
            return File.ReadAllLines(csvFile).Skip(2).Select(l => double.Parse(l.Split(';')[column], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        [Test, Order(1700)]
        public void F5_LongTerm_OneRowPerSpectrum_PeakFollowsTheSource_StopContinue()
        {
            // Kept so the active instrument can be put back at the end.
            ISpectrumDevice previous = GlobalData.DeviceManager().GetActiveISpectrumDevice();
            Traces.ActiveTraceIdx = 0;
            // Two virtual OSA201 lasers, so the peak column has to move from about 543 nm to about
            // 633 nm.
            ISpectrumDevice green = VirtualLaser("OSA201", "543.0 nm"), red = VirtualLaser("OSA201", "633.0 nm");
            GlobalData.DeviceManager().SetActiveInstrument(green);
            s_form.m_menu.tsbSingle.PerformClick();
            // A single sweep fills trace A before the long-term test starts.
            Pump(() => !((IAcquisitionDevice)green).IsRunningAcquisition() && !Traces.IsEmpty(0), 10000);
            // Fresh folder per run; it ends with a separator because the result file names are
            // appended to it by plain concatenation.
            string dir = Path.Combine(Path.GetTempPath(), "ftsgui-longterm-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            // Colors can be set before a window has its plots.
            using (TimeSeriesWindow unshown = new TimeSeriesWindow())
                Assert.DoesNotThrow(() => unshown.PlotColor = System.Drawing.Color.Red);
            OpenLongTermSetup(setup =>
            {
                TickParameter(setup, "OSNR Analysis", "Peak Position");
                TickParameter(setup, "Power Analysis", "Calculated Power");
                Find<CheckBox>(setup, "cbEnableDataStreamToFile").Checked = true;
                Find<Label>(setup, "lbl_StreamFolderName").Text = dir;
                Find<Button>(setup, "btnOk").PerformClick();
            });
            TimeSeriesWindow window = Application.OpenForms.OfType<TimeSeriesWindow>().Single();
            LongTermTest test = window.m_longTermTest;
            ToolStripItem startStop = Find<ToolStrip>(window, "toolStripMenu").Items["tsbStartStop"];
            // A spectrum is counted once: a late notification can find the same spectrum again.
            int recorded = 0;
            // Time of the last counted spectrum; a notification carrying the same Time is not
            // counted again.
            uint last = 0;
            // Counts only while the test runs, so spectra that arrive after Stop do not add to
            // recorded.
            TraceArrivalNotification count = delegate { if (test.Running && Traces.GetSpectrum(0).Time != last) { recorded++; last = Traces.GetSpectrum(0).Time; } };
            s_form.m_data.NewSpectrumArrived += count;
            try
            {
                // Start set the repeat sweep going; Stop and Continue, with the other laser between.
                Pump(() => recorded >= 3, 20000);
                startStop.PerformClick();
                Assert.IsFalse(test.Running);
                // Stop halts recording but not the repeat sweep, which the Sweep strip's Repeat
                // button turns off here.
                s_form.m_menu.tsbSweep.PerformClick();
                s_form.m_menu.tsbRepeat.PerformClick();
                Pump(() => !((IAcquisitionDevice)green).IsRunningAcquisition(), 5000);
                // The red laser becomes active while stopped, so every row recorded after Continue
                // comes from 633 nm.
                GlobalData.DeviceManager().SetActiveInstrument(red);
                // Count at the point of Continue, so the next wait asks for three new spectra.
                int before = recorded;
                startStop.PerformClick();
                Pump(() => recorded >= before + 3, 20000);
                startStop.PerformClick();
                s_form.m_menu.tsbRepeat.PerformClick();
                Pump(() => !((IAcquisitionDevice)red).IsRunningAcquisition(), 5000);
            }
            finally { s_form.m_data.NewSpectrumArrived -= count; }

            double[] peak = Column(dir + "OSNR_Analysis_Result.csv", 1), power = Column(dir + "Power_Analysis_Results.csv", 1);
            // Each result file holds exactly one row per counted spectrum, and the test's element
            // 0 holds the same count.
            Assert.AreEqual(recorded, peak.Length);
            Assert.AreEqual(recorded, power.Length);
            Assert.AreEqual(recorded, (int)test[0]);
            // The first row comes from the green laser and the last from the red one, each within
            // 1 nm.
            Assert.AreEqual(543.0, peak.First(), 1.0);
            Assert.AreEqual(633.0, peak.Last(), 1.0);
            Assert.IsTrue(power.All(p => p > 0));
            // The plot's curve 0 must reach above 633, so rows recorded after the swap reached the
            // plot.
            Assert.Greater(Find<LinePlot.LinePlotControl>(window, "graphCtrl").MaxY(0), 633.0);

            window.Close();
            // The finish callback must still run without throwing after its window has closed.
            Assert.DoesNotThrow(window.OnLongTermTestFinished);
            // The next setup starts from the last one, with every parameter of its analyses; an
            // analysis added there streams into a file of its own, named and titled after its
            // result; spectra after the close leave the spent test alone.
            OpenLongTermSetup(setup =>
            {
                // The OSNR node is still ticked from the previous setup.
                Assert.IsTrue(Find<TreeView>(setup, "tree_Parameters").Nodes.Cast<TreeNode>().First(n => n.Text == "OSNR Analysis").Nodes[0].Checked);
                TickParameter(setup, "Wavelength Meter Analysis", "Wavelength Meter Value");
                Find<Button>(setup, "btnOk").PerformClick();
            });
            window = Application.OpenForms.OfType<TimeSeriesWindow>().Single();
            // Five parameters across the three ticked analyses.
            Assert.AreEqual(5u, window.m_longTermTest.ParameterNum);
            // Scrolled to the end, a plot collapsed: the stack is laid out under the scroll position.
            window.Height = 400;
            Panel scroll = Find<Panel>(window, "scrollPanel");
            // 10000 is past the end; WinForms clamps it to the bottom and reports the offset as a
            // negative Y.
            scroll.AutoScrollPosition = new System.Drawing.Point(0, 10000);
            // OnTitleClick is non-public and is invoked through reflection with a null sender, as
            // a click on plot 1's title would call it.
            typeof(CollapsiblePanel).GetMethod("OnTitleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(Find<CollapsiblePanel>(window, "collapsiblePanel1"), new object[] { null, EventArgs.Empty });
            Assert.Less(scroll.AutoScrollPosition.Y, 0);
            // Plot 0 sits at the negative scroll offset, so the collapsed stack starts from the
            // scrolled origin.
            Assert.AreEqual(scroll.AutoScrollPosition.Y, Find<CollapsiblePanel>(window, "collapsiblePanel0").Top);
            // Waits up to 10 s for the wavemeter stream file to appear.
            Pump(() => File.Exists(dir + "FTSCommon.WavemeterData.csv"), 10000);
            window.Close();
            // Exactly the two earlier files plus the new one; nothing else may be written into the
            // folder.
            CollectionAssert.AreEquivalent(new[] { "OSNR_Analysis_Result.csv", "Power_Analysis_Results.csv", "FTSCommon.WavemeterData.csv" },
                Directory.GetFiles(dir).Select(Path.GetFileName));
            Assert.AreEqual("FTSCommon.WavemeterData", File.ReadLines(dir + "FTSCommon.WavemeterData.csv").First());
            // Continue set the repeat sweep going again on the red laser; Repeat stops it.
            s_form.m_menu.tsbSweep.PerformClick();
            s_form.m_menu.tsbRepeat.PerformClick();
            Pump(() => !((IAcquisitionDevice)red).IsRunningAcquisition(), 5000);
            Assert.IsEmpty(Application.OpenForms.OfType<TimeSeriesWindow>());
            // A single sweep after both windows have closed must not throw.
            Assert.DoesNotThrow(() => { s_form.m_menu.tsbSingle.PerformClick(); Pump(() => !((IAcquisitionDevice)red).IsRunningAcquisition(), 10000); });
            // Switches off the three analysis modes these runs turned on.
            foreach (Type analysis in new[] { typeof(OSNRAnalysis), typeof(PowerAnalysis), typeof(WavemeterAnalysis) })
                s_form.EnableAnalysisMode(s_form.m_analysisModels.GetAllAnalysisModes().First(m => m.GetType() == analysis), false);
            GlobalData.DeviceManager().SetActiveInstrument(previous);
            Traces.Clear(0);
        }

        [Test, Order(1701)]
        public void F5_LongTermSetup_ReadBackUnderACommaCulture()
        {
            // Duration limit of 90.5, which reads back below as 1 hour and 30 minutes.
            TimeSeriesSetupController saved = new TimeSeriesSetupController(s_form.m_analysisModels, GlobalData.DeviceManager());
            saved.AcquisitionInterval = 2.5;
            saved.LimitDuration(90.5);
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so reading the configuration here exercises
            // parsing under a culture other than the one it was saved in.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                TimeSeriesSetupController read = new TimeSeriesSetupController(s_form.m_analysisModels, GlobalData.DeviceManager());
                read.Configuration = saved.Configuration;
                Assert.AreEqual(2.5, read.AcquisitionInterval);
                Assert.AreEqual(1, read.DurationLimit_Hours);
                Assert.AreEqual(30, read.DurationLimit_Minutes);
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Test, Order(1702)]
        public void F5_LongTermSetup_ScrolledParameterList_KeepsEachCheckboxOnItsRow()
        {
            using (Form form = new Form())
            {
                // The panel is tested on a bare form, with no setup window around it.
                LongTermParameterSetupPanel panel = new LongTermParameterSetupPanel();
                form.Controls.Add(panel);
                form.Show();
                // Forty parameters, enough that the list has to scroll.
                panel.Parameters = new LinkedList<ParameterIdentifyer>(Enumerable.Range(0, 40).Select(i => new ParameterIdentifyer("Test", "Parameter " + i, "p" + i, typeof(double), 0)));
                ListBox list = Find<ListBox>(panel, null);
                list.TopIndex = 30;
                Pump(() => false, 200);
                // The ListBox may lower a TopIndex of 30 to fit the list, but it must still be
                // scrolled.
                Assert.Greater(list.TopIndex, 0);
                // The top visible item's CheckBox sits at the list's top edge, and the checkbox of
                // the item above it is scrolled out of view with a negative Top.
                Assert.AreEqual(0, list.Controls[list.TopIndex].Top);
                Assert.Less(list.Controls[list.TopIndex - 1].Top, 0);
            }
        }
    }
}

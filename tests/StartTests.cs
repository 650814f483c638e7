/*
 * Tests of the form's start-up state, the branch filter, Reset and Exit, each opening its own
 * Form1. Parallel test runs are turned off for the whole assembly because the tests share one
 * database, the folders named in settings and the log files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Xunit;
using static DataQualityCheck.Tests.Helpers;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataQualityCheck.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_FillsListsAndPickers()
        {
            // The list's data binding swallows a failing branch query, so the values that the branch
            // list's selection takes at start, each running that query, are watched.
            List<object> branchValues = new List<object>();
            // The handler is attached in Open's hook, before Show, so that selection changes made
            // while the lists are first filled are also recorded.
            using (Form1 form = Open(opening => Get<ComboBox>(opening, "cmbBranch").SelectedValueChanged += (sender, e) => branchValues.Add(((ComboBox)sender).SelectedValue)))
            {
                // A DataRowView here would be a row object passed in place of a branch value, the
                // case whose failing query the binding hides.
                Assert.DoesNotContain(branchValues, value => value is DataRowView);
                Assert.Equal(new[] { "Select Branch", "North", "South" }, Items(form, "cmbBranch"));
                Assert.Equal(new[] { "Select Distributor", "Alpha Traders", "Beta Stores", "Gamma Agencies" }, Items(form, "cmbDistributor"));
                // Only the date part is compared, so the pickers' time of day doesn't matter.
                Assert.Equal(new DateTime(2020, 1, 1), Get<DateTimePicker>(form, "dtpFromDate").Value.Date);
                Assert.Equal(new DateTime(2020, 1, 3), Get<DateTimePicker>(form, "dtpToDate").Value.Date);
                Assert.Contains("Application Start", TodaysLog("DataQualityCheckLog"));
            }
        }

        [Fact]
        public void BranchFilter_NarrowsDistributorsToTheBranch()
        {
            using (Form1 form = Open())
            {
                Pick(form, "cmbBranch", "South");
                Assert.Equal(new[] { "Select Distributor", "Beta Stores", "Gamma Agencies" }, Items(form, "cmbDistributor"));
                Pick(form, "cmbBranch", "Select Branch");
                // Going back to the placeholder keeps the South list rather than restoring all
                // distributors.
                Assert.Equal(new[] { "Select Distributor", "Beta Stores", "Gamma Agencies" }, Items(form, "cmbDistributor"));
            }
        }

        [Fact]
        public void Reset_RestoresPlaceholdersDatesAndMessage()
        {
            using (Form1 form = Open())
            {
                Pick(form, "cmbBranch", "North");
                Pick(form, "cmbDistributor", "Alpha Traders");
                Get<DateTimePicker>(form, "dtpFromDate").Value = new DateTime(2020, 2, 1);
                Get<DateTimePicker>(form, "dtpToDate").Value = new DateTime(2020, 2, 5);
                // Set by hand so that the test can check Reset clears it.
                Get<Label>(form, "lblMessage").Text = "Files created successfully for Alpha Traders";
                Click(form, "btnReset");
                Assert.Equal("Select Branch", Get<ComboBox>(form, "cmbBranch").Text);
                Assert.Equal("Select Distributor", Get<ComboBox>(form, "cmbDistributor").Text);
                Assert.Equal(new DateTime(2020, 1, 1), Get<DateTimePicker>(form, "dtpFromDate").Value.Date);
                Assert.Equal(new DateTime(2020, 1, 3), Get<DateTimePicker>(form, "dtpToDate").Value.Date);
                Assert.Equal("", Get<Label>(form, "lblMessage").Text);
            }
        }

        [Fact]
        public void Exit_EndsTheProgram()
        {
            Form1 form = new Form1();
            bool exited = true;
            // A System.Windows.Forms.Timer, which ticks on the message loop that Application.Run
            // starts below.
            Timer giveUp = new Timer { Interval = 10000 };
            // If Exit hasn't closed the form within 10 seconds, the tick marks the run as failed
            // and closes the form, so the test fails instead of hanging.
            giveUp.Tick += (sender, e) => { exited = false; form.Close(); };
            // The click comes from Shown, once the form is running under Application.Run.
            form.Shown += (sender, e) => { giveUp.Start(); Click(form, "btnExit"); };
            Application.Run(form);
            giveUp.Dispose();
            Assert.True(exited);
            // Closing a form run by Application.Run disposes it.
            Assert.True(form.IsDisposed);
        }
    }
}

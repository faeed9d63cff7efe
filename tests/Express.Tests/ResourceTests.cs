using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalleNix.Data;
using RalleNix.Forms;
using Xunit;

namespace Express.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void SharedStringsReadEveryLabelFromTheStringResourcesTable()
        {
            // a key missing from StringResources.Shared.Resource comes back null
            foreach (PropertyInfo p in typeof(SharedStrings).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                Assert.False(string.IsNullOrEmpty((string)p.GetValue(null, null)), p.Name);
            }
            Assert.Equal("Express settings", SharedStrings.ExpressSettings);
            // the weather parsers test ExpressSettings.DefaultUnits, picked from these labels, against "Metric"
            Assert.Equal("Metric", SharedStrings.Metric);
            Assert.Equal("Joe's Diner added to Contacts.", string.Format(SharedStrings.AddedToContactsFormat, "Joe's Diner"));
        }

        [Fact]
        public void PageOneLabelsAndTabImagesLoad()
        {
            Assert.Equal("Share", PageOne.Data.Strings.Share);
            Assert.Equal("Check for upgrades", PageOne.Data.Strings.CheckForUpgrades);

            // the two tabs PageOne's MainForm adds, loaded as the control does before its first paint
            using (PageOne.Controls.PageOneTabControl tabs = new PageOne.Controls.PageOneTabControl())
            {
                tabs.Items.Add(new PageOne.Controls.PageOneTabItem(SharedStrings.PageOne, "ExpressResources.Shared.PageOne_tab_sel.png", "ExpressResources.Shared.PageOne_tab.png", "ExpressResources.Shared.PageOne_tab_foc.png"));
                tabs.Items.Add(new PageOne.Controls.PageOneTabItem("Extras", "ExpressResources.Shared.EXTRAS_tab_sel.png", "ExpressResources.Shared.EXTRAS_tab.png", "ExpressResources.Shared.EXTRAS_tab_foc.png"));
                tabs.LoadImages();
                foreach (PageOne.Controls.PageOneTabItem tab in tabs.Items)
                {
                    Assert.NotNull(tab.Selected);
                    Assert.NotNull(tab.FocusedUnsel);
                }
            }
        }

        [Fact]
        public void ExpressSettingsScreenOpensWithItsLabelsAndTabImages()
        {
            List<Exception> errors = new List<Exception>();
            ThreadExceptionEventHandler onError = delegate(object s, ThreadExceptionEventArgs e) { errors.Add(e.Exception); };
            Application.ThreadException += onError;
            try
            {
                ExpressSettings settings = ExpressSettings.Instance;
                using (ExpressSettingsForm form = new ExpressSettingsForm())
                {
                    form.Show();
                    // painting the settings tab loads its sixteen images through Utility.LoadImage
                    form.Refresh();
                    Application.DoEvents();
                    Assert.Equal(SharedStrings.ExpressSettings, form.Text);
                    form.Close();
                }
            }
            finally
            {
                Application.ThreadException -= onError;
            }
            Assert.Empty(errors);
        }
    }
}

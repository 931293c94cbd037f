/*
 * Drives the dialog that picks data for the internet load. It fills the year's nick list, then
 * reads the private combo box and calls the private OK handler by reflection. The test checks that
 * picking a nick sets the nick and the dates the dialog gives for it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Evredex.Analytics.Outside.RTSkonkurs;
using Xunit;

namespace Evredex.Tests
{
    public class RtsTests
    {
        [Fact]
        public void DialogListsTheNicksAndDatesOfTheYear()
        {
            using (FormSelectDataForInternetLoad dialog = new FormSelectDataForInternetLoad())
            {
                dialog.SetValuesToYear(FormSelectDataForInternetLoad.currentYear.Y2010);
                ComboBox nicks = (ComboBox)typeof(FormSelectDataForInternetLoad)
                    .GetField("comboBoxListStocks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                Assert.Contains("trader562", nicks.Items.Cast<string>());
                Assert.DoesNotContain("trader001", nicks.Items.Cast<string>());

                nicks.Text = "trader562";
                typeof(FormSelectDataForInternetLoad).GetMethod("buttonOk_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(dialog, new object[] { null, EventArgs.Empty });
                // trader562 is expected to map to a single day, so both ends of the range are the
                // same date.
                Assert.Equal(new DateTime(2010, 9, 16), dialog.DateFrom);
                Assert.Equal(new DateTime(2010, 9, 16), dialog.DateTo);
                Assert.Equal("trader562", dialog.Nick);
            }
        }
    }
}

/*
 * Checks two windows: that the support form's labels contain every configured contact value, and
 * that FormSteps keeps only one status line per message and step.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenleNo.UI.Custom;
using ZenleNo.Utility;

namespace ZenleNo.Tests
{
    public class FormTests
    {
        public FormTests()
        {
            Setup.Init();
        }

        [Fact]
        public void SupportWindowShowsContactValues()
        {
            using (var form = new FormSupport())
            {
                // Label texts are joined, so each value only has to appear somewhere after its
                // caption. The null-or-empty check matters because Contains with an empty string
                // is always true.
                string texts = string.Join("\n", form.Controls.OfType<Label>().Select(l => l.Text));
                foreach (string value in new[] { ConfigManager.SupportMail, ConfigManager.PhoneCustomerSupport, ConfigManager.PhoneActions,
                    ConfigManager.PhoneTechSupport, ConfigManager.ActivityTime1, ConfigManager.ActivityTime2, ConfigManager.WebsiteUrl })
                {
                    Assert.False(string.IsNullOrEmpty(value));
                    Assert.Contains(value, texts);
                }
            }
        }

        [Fact]
        public void StepKeepsOneLinePerMessageWithLaterStatus()
        {
            using (var form = new FormSteps())
            {
                var statuses = Setup.Find<FlowLayoutPanel>(form, "flowLayoutStatuses");
                // The message repeats in step 2 with false, and a third line belongs to step 3.
                // Refreshing step 2 must then leave a single line with the later false status and
                // the Stringz.NotOk text.
                form.UI_AddStatusLine("התיקייה נגישה", true, 2);
                form.UI_AddStatusLine("התיקייה נגישה", false, 2);
                form.UI_AddStatusLine("הורדה", true, 3);

                form.ClearStatusLines();
                form.RefreshStatusLinesByStep(2);

                var line = Assert.IsType<StatusLine>(Assert.Single(statuses.Controls.Cast<Control>()));
                Assert.False(line.GetStatus());
                Assert.Equal(new[] { "התיקייה נגישה", Stringz.NotOk }, line.Controls.Cast<Control>().Select(c => c.Text));
            }
        }
    }
}

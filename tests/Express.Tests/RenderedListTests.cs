/*
 * Checks RenderedListControl's two events when it is bound to a DefaultListHandler of three
 * strings. Moving the selection raises ListItemChanged with the newly selected item, and Action
 * raises ListItemSelected with the item selected at that moment.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using RalleNix.Controls;
using RalleNix.Handler_Support;
using Xunit;

namespace Express.Tests
{
    public class RenderedListTests
    {
        [Fact]
        public void SelectionMovesAndActionReportsTheSelectedItem()
        {
            // The list is placed on a Form so it has a parent, and disposing the form at the end
            // of the using block also disposes the list.
            using (Form form = new Form())
            {
                DefaultListHandler handler = new DefaultListHandler();
                handler.Items.Add("News");
                handler.Items.Add("Weather");
                handler.Items.Add("Money");

                RenderedListControl list = new RenderedListControl();
                list.Size = new System.Drawing.Size(240, 60);
                list.SupportRenderedListHandler = handler;
                form.Controls.Add(list);

                List<object> changed = new List<object>();
                object selected = null;
                list.ListItemChanged += delegate(object s, RenderedListEventArgs e) { changed.Add(e.Item); };
                list.ListItemSelected += delegate(object s, RenderedListEventArgs e) { selected = e.Item; };

                list.MoveDown();
                list.MoveDown();
                // The expected events assume the list starts on its first row, so the two earlier
                // MoveDown calls reach the third row.
                list.MoveDown(); // already on the last row: no change
                list.MoveUp();

                // Four moves produce three events: News→Weather, Weather→Money, no event at the
                // bottom, then Money→Weather.
                Assert.Equal(new object[] { "Weather", "Money", "Weather" }, changed.ToArray());
                Assert.True(list.Action());
                Assert.Equal("Weather", selected);
            }
        }
    }
}

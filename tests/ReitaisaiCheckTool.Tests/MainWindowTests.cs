/*
 * Checks the main window's behaviour through its controls and handlers, which Ui.Get and Ui.Call
 * reach by name, starting each test from a fresh window made by Ui.Start. Circles are checked by
 * choosing a toolbar colour and double-clicking a check cell, and results are read from the data
 * tables, the grids of both views, and pixels of drawn maps and colour-box items. Dialogs and
 * message boxes are answered before the action that opens them, so no test waits on a user.
 * Parallel test runs are disabled for the whole assembly, so these tests run one at a time.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReitaisaiCheckTool.Tests
{
    /// <summary>
    /// The main window's jobs, each from a fresh start on the sample data in data/.
    /// </summary>
    public class MainWindowTests
    {
        internal static string TempFile(string name)
        {
            // The name is 32 hex digits of a new GUID before the given name; the file itself is
            // not created here.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + name);
        }

        static CheckToolTabControl View(MainForm form, int index)
        {
            // Index 0 is the main view and index 1 the second view of the split window.
            return Ui.Get<CheckToolTabControl[]>(form, "check_tool_tab_controls")[index];
        }

        static DataTable Table(MainForm form, string name)
        {
            return Ui.Get<DataTable>(form, name);
        }

        /// <summary>
        /// Double-clicks the チェック cell of a circle list row, in the colour chosen in the toolbar.
        /// </summary>
        internal static void Check(MainForm form, int row, int color_index)
        {
            // The colour is chosen first because the double-click on column 0, the check cell,
            // checks in the selected colour.
            Ui.Get<ToolStripComboBox>(form, "color_combo_box").SelectedIndex = color_index;
            Ui.Call(View(form, 0), "circle_list_dgv1_CellDoubleClick", null, new DataGridViewCellEventArgs(0, row));
        }

        internal static void Click(object owner, string item)
        {
            Ui.Get<ToolStripItem>(owner, item).PerformClick();
        }

        internal static Color MapColorAt(MainForm form, int map_id, int x, int y)
        {
            // Drawn at scale 1.0, so pixel coordinates equal map coordinates.
            return Ui.Get<Map>(form, "map").Draw(map_id, 1.0).GetPixel(x, y);
        }

        static void ClickContextItem(CheckToolTabControl view, string grid, int row, string menu, string item)
        {
            var dgv = Ui.Get<DataGridView>(view, grid);
            // The current cell picks the row the context item will act on.
            dgv.CurrentCell = dgv.Rows[row].Cells[1];
            // The menu is shown over the grid, as a right-click would show it, before its item is
            // clicked.
            Ui.Get<ContextMenuStrip>(view, menu).Show(dgv, new Point(5, 5));
            Click(view, item);
        }

        /// <summary>
        /// Sample data gives six circles, an empty check list and map 0 shown with an image.
        /// </summary>
        [Fact]
        public void StartFillsTheCircleListAndShowsMapZero()
        {
            using (var form = Ui.Start())
            {
                Assert.Equal(6, Ui.Get<DataGridView>(View(form, 0), "circle_list_dgv1").Rows.Count);
                Assert.Equal("青空工房", Table(form, "circle_list_table").Rows[0]["name"]);
                Assert.Equal("あ01a", Table(form, "circle_list_table").Rows[0]["space"]);
                Assert.Equal(0, Ui.Get<DataGridView>(View(form, 0), "check_list_dgv1").Rows.Count);
                var map_control = Ui.Get<MapControl>(View(form, 0), "map_control");
                Assert.Equal(0, Ui.Get<int>(map_control, "map_id"));
                Assert.Equal("東ホール", Ui.Get<ToolStripComboBox>(map_control, "mapSelectComboBox2").Text);
                Assert.NotNull(Ui.Get<PictureBox>(map_control, "pictureBox1").Image);
            }
        }

        /// <summary>
        /// The navigator moves the current row, and the search box filters on name, pen name and
        /// URL, treating special characters as plain text and blank text as no filter.
        /// </summary>
        [Fact]
        public void NavigatorMovesAndSearchFiltersOnNamePenNameAndUrl()
        {
            using (var form = Ui.Start())
            {
                var view = View(form, 0);
                var dgv = Ui.Get<DataGridView>(view, "circle_list_dgv1");
                var search = Ui.Get<ToolStripTextBox>(view, "SearchCircleStripTextBox1");

                Click(view, "bindingNavigatorMoveNextItem");
                Click(view, "bindingNavigatorMoveNextItem");
                Assert.Equal(2, Ui.Get<BindingNavigator>(view, "circleListBindingNavigator").BindingSource.Position);
                Click(view, "bindingNavigatorMoveLastItem");
                Assert.Equal("雪うさぎ", dgv.CurrentRow.Cells["name"].Value);

                Assert.Equal(100, search.TextBox.Width);
                search.Text = "星屑";
                Assert.Equal(1, dgv.Rows.Count);
                search.Text = "伊藤";
                Assert.Equal("雪うさぎ", dgv.Rows[0].Cells["name"].Value);
                search.Text = "example.org";
                Assert.Equal(3, dgv.Rows.Count);
                // A percent sign and a quote match no row and must not make the search fail.
                search.Text = "50%'";
                Assert.Equal(0, dgv.Rows.Count);
                search.Text = " ";
                Assert.Equal(6, dgv.Rows.Count);
            }
        }

        /// <summary>
        /// Checking writes the colour index to the circle's color column and recolours the map;
        /// checking an already checked circle changes only its colour and adds no second row.
        /// </summary>
        [Fact]
        public void CheckTakesTheToolbarColourAndCheckingAgainOnlyRecolours()
        {
            using (var form = Ui.Start())
            {
                var colors = Ui.Get<CheckList>(form, "check_list").Colors;
                Check(form, 0, 3);
                Assert.Equal(3, Table(form, "circle_list_table").Rows[0]["color"]);
                Assert.Equal(colors[3].DisplayColor.ToArgb(), MapColorAt(form, 0, 50, 50).ToArgb());
                var check_list_dgv = Ui.Get<DataGridView>(View(form, 0), "check_list_dgv1");
                Assert.Equal("青空工房", check_list_dgv.Rows[0].Cells["name2"].Value);

                Check(form, 0, 5);
                Assert.Equal(1, check_list_dgv.Rows.Count);
                Assert.Equal(5, check_list_dgv.Rows[0].Cells["check_color"].Value);
                Assert.Equal(colors[5].DisplayColor.ToArgb(), MapColorAt(form, 0, 50, 50).ToArgb());

                // The context menu of an unchecked row offers チェックする.
                Ui.Get<ToolStripComboBox>(form, "color_combo_box").SelectedIndex = 2;
                // Circle 3, on map 1 at (50, 50), is checked in colour 2 through the context menu.
                ClickContextItem(View(form, 0), "circle_list_dgv1", 3, "circle_list_context_menu", "circle_check_or_uncheck_context_item");
                Assert.Equal(2, Table(form, "circle_list_table").Rows[3]["color"]);
                Assert.Equal(colors[2].DisplayColor.ToArgb(), MapColorAt(form, 1, 50, 50).ToArgb());
            }
        }

        /// <summary>
        /// Only the checked row's check cell is painted: circle 1 in colour 4, while circle 0 is
        /// unchecked.
        /// </summary>
        [Fact]
        public void CheckCellIsPaintedInTheCheckColour()
        {
            using (var form = Ui.Start())
            {
                Check(form, 1, 4);
                var dgv = Ui.Get<DataGridView>(View(form, 0), "circle_list_dgv1");
                // The grid is sized and drawn to a 600x300 bitmap so the cells have display
                // rectangles to sample.
                dgv.Size = new Size(600, 300);
                var image = new Bitmap(600, 300);
                dgv.DrawToBitmap(image, new Rectangle(0, 0, 600, 300));
                var cell = dgv.GetCellDisplayRectangle(0, 1, false);
                var colors = Ui.Get<CheckList>(form, "check_list").Colors;
                Assert.Equal(colors[4].DisplayColor.ToArgb(), image.GetPixel(cell.Left + 3, cell.Top + cell.Height / 2).ToArgb());
                cell = dgv.GetCellDisplayRectangle(0, 0, false);
                Assert.NotEqual(colors[4].DisplayColor.ToArgb(), image.GetPixel(cell.Left + 3, cell.Top + cell.Height / 2).ToArgb());
            }
        }

        /// <summary>
        /// Recolouring works from the check list, and unchecking from either list clears the
        /// circle's color to DBNull and drops its check list row.
        /// </summary>
        [Fact]
        public void UncheckFromEitherListAndRecolourFromTheCheckList()
        {
            using (var form = Ui.Start())
            {
                Check(form, 0, 1);
                Check(form, 1, 1);
                var view = View(form, 0);
                var check_list_dgv = Ui.Get<DataGridView>(view, "check_list_dgv1");

                Ui.Get<ToolStripComboBox>(form, "color_combo_box").SelectedIndex = 6;
                // Check list row 1 is circle 1, checked second, so the double-click gives circle 1
                // colour 6.
                Ui.Call(view, "check_list_dgv1_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 1));
                Assert.Equal(6, Table(form, "circle_list_table").Rows[1]["color"]);

                ClickContextItem(view, "circle_list_dgv1", 0, "circle_list_context_menu", "circle_check_or_uncheck_context_item");
                Assert.Equal(DBNull.Value, Table(form, "circle_list_table").Rows[0]["color"]);
                Assert.Equal(1, check_list_dgv.Rows.Count);
                // With circle 0 unchecked, its space on map 0 goes back to white.
                Assert.Equal(Color.White.ToArgb(), MapColorAt(form, 0, 50, 50).ToArgb());

                ClickContextItem(view, "check_list_dgv1", 0, "check_list_context_menu", "checklist_uncheck_context_item");
                Assert.Equal(0, check_list_dgv.Rows.Count);
                Assert.Equal(DBNull.Value, Table(form, "circle_list_table").Rows[1]["color"]);
            }
        }

        /// <summary>
        /// The colour box lists eight colours, item 7 named チェック色8, each drawn with its display
        /// colour.
        /// </summary>
        [Fact]
        public void ColourBoxListsTheColoursWithSwatches()
        {
            using (var form = Ui.Start())
            {
                var combo_box = Ui.Get<ToolStripComboBox>(form, "color_combo_box");
                Assert.Equal(8, combo_box.Items.Count);
                Assert.Equal("チェック色8", combo_box.Items[7]);
                Assert.Equal(Ui.Get<CheckList>(form, "check_list").Colors[7].DisplayColor.ToArgb(), Swatch(combo_box, 7).ToArgb());
            }
        }

        /// <summary>
        /// Draws one item of the colour box as the combo box does, and reads its swatch's middle.
        /// </summary>
        internal static Color Swatch(ToolStripComboBox combo_box, int index)
        {
            // A new bitmap each call, so nothing drawn before shows through the sampled pixel.
            var image = new Bitmap(100, 20);
            using (var graphics = Graphics.FromImage(image))
            {
                var e = new DrawItemEventArgs(graphics, SystemFonts.DefaultFont, new Rectangle(0, 0, 100, 20), index, DrawItemState.None);
                // OnDrawItem is called on the hosted ComboBox, the control that draws the items.
                Ui.Call(combo_box.ComboBox, "OnDrawItem", e);
            }
            return image.GetPixel(10, 10);
        }

        /// <summary>
        /// Zoom changes the image width, the map box switches map_id, and a click on a space shows
        /// a tool tip titled with it while a click elsewhere hides it.
        /// </summary>
        [Fact]
        public void MapZoomsSwitchesAndShowsTheCircleOfAClickedSpace()
        {
            using (var form = Ui.Start())
            {
                var map_control = Ui.Get<MapControl>(View(form, 0), "map_control");
                var picture = Ui.Get<PictureBox>(map_control, "pictureBox1");
                var zoom = Ui.Get<ToolStripComboBox>(map_control, "zoomSelectComboBox1");
                // Index 2 is half scale, as the click below assumes, so width 200 means a
                // 400-pixel map and 800 at index 1 is double scale.
                zoom.SelectedIndex = 1;
                Assert.Equal(800, picture.Image.Width);
                zoom.SelectedIndex = 2;
                Assert.Equal(200, picture.Image.Width);

                Ui.Get<ToolStripComboBox>(map_control, "mapSelectComboBox2").SelectedIndex = 1;
                Assert.Equal(1, Ui.Get<int>(map_control, "map_id"));

                // At x1/2 a click at (60, 30) is map point (120, 60), inside い01b.
                var tool_tip = Ui.Get<ToolTip>(map_control, "toolTip1");
                Ui.Call(map_control, "pictureBox1_MouseClick", picture, new MouseEventArgs(MouseButtons.Left, 1, 60, 30, 0));
                Assert.True(tool_tip.Active);
                Assert.Equal("い01b", tool_tip.ToolTipTitle);
                // (5, 5) is map point (10, 10) at half scale, in no space, so the tool tip is
                // turned off.
                Ui.Call(map_control, "pictureBox1_MouseClick", picture, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.False(tool_tip.Active);
            }
        }

        /// <summary>
        /// The split menu item toggles the second view, which shows checks made in the first.
        /// </summary>
        [Fact]
        public void SplitWindowShowsASecondViewKeptInStep()
        {
            using (var form = Ui.Start())
            {
                var split = Ui.Get<SplitContainer>(form, "splitContainer1");
                Assert.True(split.Panel2Collapsed);
                Click(form, "split_window_memu_item");
                Assert.False(split.Panel2Collapsed);

                Check(form, 2, 1);
                Assert.Equal("月夜堂", Ui.Get<DataGridView>(View(form, 1), "check_list_dgv1").Rows[0].Cells["name2"].Value);
                Click(form, "split_window_memu_item");
                Assert.True(split.Panel2Collapsed);
            }
        }

        /// <summary>
        /// Save, New and open keep the check list, the circles' colours and the file path in step,
        /// with the save prompt's three answers.
        /// </summary>
        [Fact]
        public void SaveOpenAndNewWithTheSavePrompt()
        {
            string file_path = TempFile("checklist.csv");
            using (var form = Ui.Start())
            {
                Check(form, 0, 1);
                Check(form, 4, 2);
                Ui.AnswerFile(file_path);
                Click(form, "SaveChecklistToolStripMenuItem");
                Assert.True(File.Exists(file_path));
                Assert.False(Ui.Get<bool>(form, "checklist_is_dirty"));

                // New, with a changed list: キャンセル keeps it, いいえ drops it unsaved.
                Check(form, 1, 1);
                Ui.AnswerMessage(DialogResult.Cancel);
                Click(form, "NewChecklistToolStripMenuItem");
                // Three rows: the two saved plus circle 1, checked after the save.
                Assert.Equal(3, Table(form, "check_list_table").Rows.Count);
                Ui.AnswerMessage(DialogResult.No);
                Click(form, "NewChecklistToolStripMenuItem");
                Assert.Equal(0, Table(form, "check_list_table").Rows.Count);
                Assert.Equal(DBNull.Value, Table(form, "circle_list_table").Rows[0]["color"]);
                Assert.Null(Ui.Get<string>(form, "checklist_file_path"));

                Ui.AnswerFile(file_path);
                Click(form, "OpenChecklistToolStripMenuItem");
                Assert.Equal(2, Table(form, "check_list_table").Rows.Count);
                // Opening restores both rows and the circle colours, circle 4 back in colour 2.
                Assert.Equal(2, Table(form, "circle_list_table").Rows[4]["color"]);

                // Open, with a changed list: はい saves it to its file first.
                Check(form, 5, 3);
                Ui.AnswerMessage(DialogResult.Yes);
                // はい saves to the file the list came from, without a dialog; the answer here
                // cancels the open dialog that follows, so the list stays.
                Ui.Answer("DialogForm", dialog => dialog.DialogResult = DialogResult.Cancel);
                Click(form, "OpenChecklistToolStripMenuItem");
                // The save before the open wrote all three rows, so the file has 12 lines.
                Assert.Equal(3, File.ReadAllLines(file_path).Length - 9);
                Assert.Equal(3, Table(form, "check_list_table").Rows.Count);

                string copy_path = TempFile("copy.csv");
                Ui.AnswerFile(copy_path);
                Click(form, "SaveAsToolStripMenuItem");
                // Save As writes the same content and moves the file path to the new file.
                Assert.Equal(File.ReadAllText(file_path), File.ReadAllText(copy_path));
                Assert.Equal(copy_path, Ui.Get<string>(form, "checklist_file_path"));
            }
        }

        /// <summary>
        /// When a save fails or its dialog is cancelled, the list stays marked changed and New
        /// keeps it.
        /// </summary>
        [Fact]
        public void AFailedOrCancelledSaveKeepsTheListMarkedChanged()
        {
            using (var form = Ui.Start())
            {
                Check(form, 0, 1);
                // A folder cannot be written as a file.
                var path_field = typeof(MainForm).GetField("checklist_file_path", BindingFlags.NonPublic | BindingFlags.Instance);
                // Reflection points the private path at the temp folder so the save fails; its
                // error message is answered OK.
                path_field.SetValue(form, Path.GetTempPath());
                Ui.AnswerMessage(DialogResult.OK);
                Click(form, "SaveChecklistToolStripMenuItem");
                Assert.True(Ui.Get<bool>(form, "checklist_is_dirty"));

                // はい to the save prompt of New, then the save fails: the list stays.
                Ui.Answer("MessageBoxForm", prompt =>
                {
                    prompt.DialogResult = DialogResult.Yes;
                    // The error message's answer is arranged from inside the prompt's answer,
                    // ready for the message shown once the prompt closes.
                    Ui.AnswerMessage(DialogResult.OK);
                });
                Click(form, "NewChecklistToolStripMenuItem");
                Assert.Equal(1, Table(form, "check_list_table").Rows.Count);

                // はい, then キャンセル in the save dialog: the list stays too.
                path_field.SetValue(form, null);
                Ui.AnswerMessage(DialogResult.Yes);
                Ui.Answer("DialogForm", dialog => dialog.DialogResult = DialogResult.Cancel);
                Click(form, "NewChecklistToolStripMenuItem");
                Assert.Equal(1, Table(form, "check_list_table").Rows.Count);
                Assert.True(Ui.Get<bool>(form, "checklist_is_dirty"));
            }
        }

        /// <summary>
        /// A refused file leaves the list and its unset path as they were.
        /// </summary>
        [Fact]
        public void OpeningAFileThatIsNotAChecklistKeepsTheList()
        {
            using (var form = Ui.Start())
            {
                Check(form, 0, 1);
                // いいえ to the save prompt, then the error message once the file is refused.
                Ui.Answer("MessageBoxForm", prompt =>
                {
                    prompt.DialogResult = DialogResult.No;
                    // The sample circle list is a CSV file but not a checklist, so opening it is
                    // refused.
                    Ui.AnswerFile(Path.Combine(Application.StartupPath, "data", "circle-list.csv"));
                    Ui.AnswerMessage(DialogResult.OK);
                });
                Click(form, "OpenChecklistToolStripMenuItem");
                Assert.Equal(1, Table(form, "check_list_table").Rows.Count);
                Assert.Null(Ui.Get<string>(form, "checklist_file_path"));
            }
        }

        /// <summary>
        /// Cancel at the exit prompt keeps the window; はい saves, closes and disposes it, and stores
        /// the file path in the settings the next window opens from.
        /// </summary>
        [Fact]
        public void ClosingPromptsThenRemembersTheChecklistForTheNextStart()
        {
            string file_path = TempFile("checklist.csv");
            var form = Ui.Start();
            Check(form, 3, 4);
            Ui.AnswerMessage(DialogResult.Cancel);
            Click(form, "exit_menu_item");
            Assert.False(form.IsDisposed);

            Ui.AnswerMessage(DialogResult.Yes);
            Ui.AnswerFile(file_path);
            // はい on close needs a file name, as the list has no path yet.
            form.Close();
            Assert.True(form.IsDisposed);
            Assert.Equal(file_path, Ui.Settings["DefaultCheckListFilePath"]);

            using (var next = new MainForm())
            {
                // The next window loads the remembered checklist: circle 3 is back in colour 4 and
                // the path is set.
                Assert.Equal(4, Table(next, "circle_list_table").Rows[3]["color"]);
                Assert.Equal(file_path, Ui.Get<string>(next, "checklist_file_path"));
            }
        }
    }
}

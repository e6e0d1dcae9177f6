/*
 * Drives the memo, colour and image-output dialogs from the main window and checks where each
 * result lands. Every dialog is answered by a handler given to Ui.Answer before the click that
 * opens it, and the handler fills in fields and presses the form's AcceptButton or CancelButton.
 * Results are read from the grids of both views, the toolbar swatches, a drawn map, written PNG
 * files and a checklist saved, cleared and opened again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ReitaisaiCheckTool.Tests
{
    /// <summary>
    /// The jobs of the three dialogs, each opened from the main window as a user opens it.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// Going through AcceptButton and CancelButton presses whichever buttons the form declares
        /// as its defaults; with ok false the typed text must not reach the list.
        /// </summary>
        static void AnswerMemo(string memo, bool ok)
        {
            Ui.Answer("EditMemoDialog", dialog =>
            {
                Ui.Get<TextBox>(dialog, "memo_text_box").Text = memo;
                ((Button)(ok ? dialog.AcceptButton : dialog.CancelButton)).PerformClick();
            });
        }

        /// <summary>
        /// A memo edited in the first view must appear in the second and survive a save, New and
        /// open, including line breaks, commas and quotes.
        /// </summary>
        [Fact]
        public void MemoShowsInBothViewsAndIsSavedAndOpened()
        {
            string file_path = MainWindowTests.TempFile("memo.csv");
            string two_lines = "一行目" + Environment.NewLine + "二行目";
            using (var form = Ui.Start())
            {
                MainWindowTests.Check(form, 0, 1);
                MainWindowTests.Check(form, 1, 2);
                // views[1] is the second view; reading memos there shows the edit reached the
                // shared data and not only the grid it was made in.
                var views = Ui.Get<CheckToolTabControl[]>(form, "check_tool_tab_controls");
                var dgv = Ui.Get<DataGridView>(views[0], "check_list_dgv1");
                var other = Ui.Get<DataGridView>(views[1], "check_list_dgv1");

                AnswerMemo(two_lines, true);
                // Calls the grid's double-click handler on the memo column of row 0, which opens
                // the memo dialog answered just above.
                Ui.Call(views[0], "check_list_dgv1_CellDoubleClick", null, new DataGridViewCellEventArgs(dgv.Columns["memo"].Index, 0));
                Assert.Equal(two_lines, other.Rows[0].Cells["memo"].Value);

                dgv.CurrentCell = dgv.Rows[1].Cells[1];
                AnswerMemo("a, \"b\"", true);
                MainWindowTests.Click(views[0], "EditMemoToolStripMenuItem");
                AnswerMemo("x", false);
                MainWindowTests.Click(views[0], "EditMemoToolStripMenuItem");
                Assert.Equal("a, \"b\"", other.Rows[1].Cells["memo"].Value);

                Ui.AnswerFile(file_path);
                MainWindowTests.Click(form, "SaveChecklistToolStripMenuItem");
                // No message answer is arranged here: right after the save the list counts as
                // unchanged, so New asks nothing.
                MainWindowTests.Click(form, "NewChecklistToolStripMenuItem");
                Assert.Equal(0, other.Rows.Count);
                Ui.AnswerFile(file_path);
                MainWindowTests.Click(form, "OpenChecklistToolStripMenuItem");
                Assert.Equal(two_lines, other.Rows[0].Cells["memo"].Value);
                Assert.Equal("a, \"b\"", other.Rows[1].Cells["memo"].Value);
            }
        }

        /// <summary>
        /// Clicks a colour button of the colour dialog and picks the colour in the standard
        /// colour dialog that it opens.
        /// </summary>
        static void PickColor(Form dialog, int column, int row, Color color)
        {
            // Column 1 holds display colours and column 2 print colours, and row 1 + i belongs to
            // colour i, since row 0 holds the headings.
            Ui.Answer("DialogForm", color_form =>
            {
                // The colour is set while the standard dialog is open, because the button's click
                // handler overwrites color_dialog.Color before showing it and reads it back only
                // after OK.
                Ui.Get<ColorDialog>(dialog, "color_dialog").Color = color;
                color_form.DialogResult = DialogResult.OK;
            });
            ((Button)Ui.Get<TableLayoutPanel>(dialog, "color_table").GetControlFromPosition(column, row)).PerformClick();
        }

        /// <summary>
        /// Cancel must discard picked colours; OK must carry them to the toolbar swatch, the map,
        /// the checklist image and the saved file, and New then open must reset and restore them.
        /// </summary>
        [Fact]
        public void EditedColoursReachTheSwatchesMapImageAndFile()
        {
            string file_path = MainWindowTests.TempFile("colors.csv");
            string folder = MainWindowTests.TempFile("images");
            Directory.CreateDirectory(folder);
            using (var form = Ui.Start())
            {
                MainWindowTests.Check(form, 0, 0);
                MainWindowTests.Check(form, 1, 1);
                var combo_box = Ui.Get<ToolStripComboBox>(form, "color_combo_box");
                Color black = Ui.Get<CheckList>(form, "check_list").Colors[0].DisplayColor;

                Ui.Answer("CheckColorDialog", dialog =>
                {
                    PickColor(dialog, 1, 1, Color.Blue);
                    ((Button)dialog.CancelButton).PerformClick();
                });
                MainWindowTests.Click(form, "EditColorToolStripMenuItem");
                Assert.Equal(black.ToArgb(), MainWindowTests.Swatch(combo_box, 0).ToArgb());

                Ui.Answer("CheckColorDialog", dialog =>
                {
                    // (2, 8) is colour 7's print button, so the table has a row for each of the
                    // eight colours.
                    Assert.NotNull(Ui.Get<TableLayoutPanel>(dialog, "color_table").GetControlFromPosition(2, 8));
                    PickColor(dialog, 1, 1, Color.Blue);
                    PickColor(dialog, 2, 2, Color.Green);
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                MainWindowTests.Click(form, "EditColorToolStripMenuItem");
                Assert.Equal(Color.Blue.ToArgb(), MainWindowTests.Swatch(combo_box, 0).ToArgb());
                // Point (50, 50) of map 0 lies in circle 0's space, drawn in the new display
                // colour.
                Assert.Equal(Color.Blue.ToArgb(), MainWindowTests.MapColorAt(form, 0, 50, 50).ToArgb());

                Ui.Answer("OutputImageDialog", dialog =>
                {
                    Ui.Get<TextBox>(dialog, "output_path_text_box").Text = folder;
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                // The checklist format is used, as its radio button starts checked.
                MainWindowTests.Click(form, "OutputAsImageIToolStripMenuItem");
                var image = new Bitmap(Directory.GetFiles(folder)[0]);
                // Three quarters down the image falls in the second of the two rows, circle 1's,
                // drawn in colour 1's print colour, now green.
                Assert.Equal(Color.Green.ToArgb(), image.GetPixel(10, image.Height * 3 / 4).ToArgb());

                Ui.AnswerFile(file_path);
                MainWindowTests.Click(form, "SaveChecklistToolStripMenuItem");
                // Colours are saved as decimal ARGB numbers, colour 0 in the file's second line
                // and colour 1 in its third.
                Assert.Contains(Color.Blue.ToArgb().ToString(), File.ReadAllLines(file_path)[1]);
                Assert.Contains(Color.Green.ToArgb().ToString(), File.ReadAllLines(file_path)[2]);
                MainWindowTests.Click(form, "NewChecklistToolStripMenuItem");
                Assert.Equal(black.ToArgb(), MainWindowTests.Swatch(combo_box, 0).ToArgb());
                Ui.AnswerFile(file_path);
                MainWindowTests.Click(form, "OpenChecklistToolStripMenuItem");
                Assert.Equal(Color.Blue.ToArgb(), MainWindowTests.Swatch(combo_box, 0).ToArgb());
                Assert.Equal(Color.Green.ToArgb(), Ui.Get<CheckList>(form, "check_list").Colors[1].PrintColor.ToArgb());
            }
        }

        /// <summary>
        /// Unchecking the map button is enough for the checklist format, since OutputFormat returns
        /// CheckList whenever the map button is unchecked.
        /// </summary>
        static void AnswerImage(string folder, string prefix, bool map, bool ok)
        {
            Ui.Answer("OutputImageDialog", dialog =>
            {
                Ui.Get<TextBox>(dialog, "output_path_text_box").Text = folder;
                Ui.Get<TextBox>(dialog, "prefix_text_box").Text = prefix;
                Ui.Get<RadioButton>(dialog, "map_radio_button").Checked = map;
                ((Button)(ok ? dialog.AcceptButton : dialog.CancelButton)).PerformClick();
            });
        }

        /// <summary>
        /// Images use print colours, one checklist row per checked circle and one map file per map;
        /// cancelling writes nothing, and an empty list still gives a file.
        /// </summary>
        [Fact]
        public void ChecklistAndMapImagesAreWrittenInPrintColours()
        {
            string folder = MainWindowTests.TempFile("images");
            Directory.CreateDirectory(folder);
            using (var form = Ui.Start())
            {
                // An empty checklist still gives an image.
                AnswerImage(folder, "e_", false, true);
                MainWindowTests.Click(form, "OutputAsImageIToolStripMenuItem");
                Assert.True(File.Exists(Path.Combine(folder, "e_checklist.png")));

                MainWindowTests.Check(form, 0, 1);
                MainWindowTests.Check(form, 2, 3);
                MainWindowTests.Check(form, 3, 5);
                var colors = Ui.Get<CheckList>(form, "check_list").Colors;

                AnswerImage(folder, "r_", false, false);
                MainWindowTests.Click(form, "OutputAsImageIToolStripMenuItem");
                Assert.Single(Directory.GetFiles(folder));

                AnswerImage(folder, "r_", false, true);
                MainWindowTests.Click(form, "OutputAsImageIToolStripMenuItem");
                var image = new Bitmap(Path.Combine(folder, "r_checklist.png"));
                // Three rows share the height less one pixel; for a height of 301, rows are 100
                // high and the probes below fall at y 50, 150 and 250.
                int row_height = (image.Height - 1) / 3;
                // Circles 0, 2 and 3 were checked in colours 1, 3 and 5, and the rows follow that
                // order.
                int[] color_indexes = { 1, 3, 5 };
                for (int i = 0; i < 3; ++i)
                {
                    Assert.Equal(colors[color_indexes[i]].PrintColor.ToArgb(), image.GetPixel(10, row_height * i + row_height / 2).ToArgb());
                }

                // The folder and prefix are offered again.
                Ui.Answer("OutputImageDialog", dialog =>
                {
                    Assert.Equal(folder, ((OutputImageDialog)dialog).OutputPath);
                    Assert.Equal("r_", ((OutputImageDialog)dialog).OutputFilePrefix);
                    Ui.Get<RadioButton>(dialog, "map_radio_button").Checked = true;
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                MainWindowTests.Click(form, "OutputAsImageIToolStripMenuItem");
                // A 400x300 map turned a quarter is 300x400, drawn 10/3 times as large: the middle
                // of space (40, 40, 60, 40) lands at (796, 233), of (40, 120, 60, 40) at (530, 233).
                var map0 = new Bitmap(Path.Combine(folder, "r_0.png"));
                Assert.Equal(colors[1].PrintColor.ToArgb(), map0.GetPixel(796, 233).ToArgb());
                Assert.Equal(colors[3].PrintColor.ToArgb(), map0.GetPixel(530, 233).ToArgb());
                Assert.Equal(Color.White.ToArgb(), map0.GetPixel(300, 100).ToArgb());
                var map1 = new Bitmap(Path.Combine(folder, "r_1.png"));
                // Circle 3 sits on map 1 where circle 0 sits on map 0, so the same point shows
                // colour 5.
                Assert.Equal(colors[5].PrintColor.ToArgb(), map1.GetPixel(796, 233).ToArgb());
            }
        }
    }
}

/*
 * Main window of the checklist tool. The constructor loads the space, circle and map data from the
 * data folder beside the program, then the checklist remembered from the last session. It mirrors
 * the circle list and the checklist into two DataTables that feed both tab-control panes through
 * BindingSources. The Checked, Unchecked and MemoChanged events raised by either pane update the
 * CheckList model and both tables together, then redraw every pane. Save, open, new and close go
 * through SaveIfDirty, which keeps checklist_is_dirty and checklist_file_path consistent, and
 * closing stores the current path in the user settings.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ReitaisaiCheckTool
{
    public partial class MainForm : Form
    {
        private CircleList circle_list;
        private CheckList check_list;
        private SpaceList space_list;
        private Map map;

        /// <summary>
        /// Index into check_list.Colors that newly checked circles receive. The color combo box
        /// sets it, and InitializeColorComboBox reads it to pick the initially shown entry.
        /// </summary>
        private int current_color_index;

        /// <summary>
        /// Null while the current checklist has no file yet, so a plain save falls through to the
        /// save-as dialog.
        /// </summary>
        private string checklist_file_path;

        /// <summary>
        /// Set by every check, uncheck, memo or color edit, and cleared by a successful save or by
        /// loading a checklist.
        /// </summary>
        private bool checklist_is_dirty;

        /// <summary>
        /// Holds two panes, one for each side of splitContainer1. It is null until InitializeUI
        /// runs, which is why LoadCheckList and the color editor check it before use.
        /// </summary>
        CheckToolTabControl[] check_tool_tab_controls;

        /// <summary>
        /// Row-level mirrors of circle_list and check_list for data binding, both keyed by
        /// circle_id. A null color in circle_list_table marks a circle that is not on the
        /// checklist.
        /// </summary>
        DataTable circle_list_table, check_list_table;

        public MainForm()
        {
            InitializeComponent();

            // The tables must exist before the circle list is loaded, because loading adds one row
            // per circle.
            DefineTables();

            string data_directory = Application.StartupPath + "/data/";

            space_list = new SpaceList();
            circle_list = new CircleList();
            check_list = new CheckList();
            map = new Map();

            space_list.LoadFromCSVFile(data_directory + "space.csv");
            // The circle list has to be loaded before any checklist, since checklist entries are
            // resolved against it and their colors are written into circle_list_table rows.
            LoadCircleListFromFile(data_directory + "circle-list.csv");
            map.LoadFromCSVFile(data_directory + "map.csv", data_directory + "img/");
            map.SetCircleList(circle_list);
            map.SetCheckList(check_list);
            map.SetSpaceList(space_list);

            // If there is no remembered path, or reading it throws, the empty CheckList created
            // above is installed instead, so the tables and map still start in a consistent state.
            if (!LoadDefaultCheckList())
            {
                LoadCheckList(check_list);
            }

            current_color_index = 0;

            // Runs after the checklist load, so the panes are bound to tables that already hold
            // the loaded rows.
            InitializeUI();
        }

        void DefineTables()
        {
            circle_list_table = new DataTable("circle_list");
            DefineCircleListTable(circle_list_table);

            check_list_table = new DataTable("check_list");
            DefineCheckListTable(check_list_table);
        }

        void DefineCircleListTable(DataTable data_table)
        {
            data_table.Columns.Add("color", typeof(int));
            data_table.Columns.Add("space", typeof(string));
            data_table.Columns.Add("name", typeof(string));
            data_table.Columns.Add("pen_name", typeof(string));
            data_table.Columns.Add("url", typeof(string));
            data_table.Columns.Add("circle_id", typeof(int));

            // Because circle_id is the primary key, Rows.Add throws if two circles share an id.
            data_table.PrimaryKey = new DataColumn[] { data_table.Columns["circle_id"] };
        }

        void DefineCheckListTable(DataTable data_table)
        {
            data_table.Columns.Add("color", typeof(int));
            data_table.Columns.Add("space", typeof(string));
            data_table.Columns.Add("name", typeof(string));
            data_table.Columns.Add("pen_name", typeof(string));
            data_table.Columns.Add("url", typeof(string));
            data_table.Columns.Add("memo", typeof(string));
            data_table.Columns.Add("circle_id", typeof(int));

            // Keyed like the circle table, so a circle can appear in the checklist table at most
            // once; the Checked handler relies on this and updates the existing row instead of
            // adding a second one.
            data_table.PrimaryKey = new DataColumn[] { data_table.Columns["circle_id"] };
        }

        void AddToCheckListTable(CheckList.CheckListNode node)
        {
            DataRow row = check_list_table.NewRow();

            row["color"] = node.ColorIndex;
            row["space"] = node.Circle.Space(space_list);
            row["name"] = node.Circle.Name;
            row["pen_name"] = node.Circle.PenName;
            row["url"] = node.Circle.Url;
            row["memo"] = node.Memo;

            // Stores the id assigned by circle_list, not a field of the node, so the row can later
            // be matched with the same filter used against circle_list_table.
            row["circle_id"] = circle_list.GetCircleId(node.Circle);

            check_list_table.Rows.Add(row);
        }

        void AddToCircleListTable(Circle circle, int id)
        {
            // Circles already on the checklist get its color; for all others the color cell is
            // DBNull.
            CheckList.CheckListNode node = check_list.GetCheckListNodeByCircle(circle);

            DataRow row = circle_list_table.NewRow();

            if (node != null)
            {
                row["color"] = node.ColorIndex;
            }
            else
            {
                row["color"] = DBNull.Value;
            }
            row["space"] = circle.Space(space_list);
            row["name"] = circle.Name;
            row["pen_name"] = circle.PenName;
            row["url"] = circle.Url;
            row["circle_id"] = id;

            circle_list_table.Rows.Add(row);
        }

        private void InitializeColorComboBox()
        {
            for (int i = 0; i < check_list.Colors.Length; ++i)
            {
                color_combo_box.Items.Add("チェック色" + (1 + i));
            }

            // Items must be added before this line, since it indexes them with
            // current_color_index.
            color_combo_box.Text = (string)color_combo_box.Items[current_color_index];

            // Owner drawing shows a filled square in each check color in front of the item text.
            color_combo_box.ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            color_combo_box.ComboBox.DrawItem += (object sender, DrawItemEventArgs e) =>
            {
                // An index of -1 is passed when there is no item to paint, for example with an
                // empty selection.
                if (e.Index < 0)
                {
                    return;
                }

                e.DrawBackground();

                Color color = check_list.Colors[e.Index].DisplayColor;
                // The swatch is 80% of the row height and centred vertically. With a height of 15
                // it is 12 pixels wide with a margin of 1, so the text starts 14 pixels from the
                // left edge.
                int rectangle_width = e.Bounds.Height * 8 / 10;
                int rectangle_margin = (e.Bounds.Height - rectangle_width) / 2;
                using (var brush = new SolidBrush(color))
                {
                    e.Graphics.FillRectangle(
                        brush,
                        e.Bounds.Left + rectangle_margin, e.Bounds.Top + rectangle_margin, rectangle_width, rectangle_width);
                }
                e.Graphics.DrawString(
                    color_combo_box.Items[e.Index].ToString(), e.Font, Brushes.Black,
                    e.Bounds.Left + rectangle_width + 2 * rectangle_margin, e.Bounds.Top);

                e.DrawFocusRectangle();
            };
        }

        private void InitializeTabControls(BindingSource circle_list_bs, BindingSource check_list_bs)
        {
            // Both panes share the same two BindingSources, so an edit made in either one shows up
            // in the other.
            check_tool_tab_controls = new CheckToolTabControl[2];

            for (int i = 0; i < check_tool_tab_controls.Length; ++i)
            {
                check_tool_tab_controls[i] = new CheckToolTabControl();
                check_tool_tab_controls[i].Dock = DockStyle.Fill;
                check_tool_tab_controls[i].SetColors(check_list.Colors);
                check_tool_tab_controls[i].SetMap(map);
                check_tool_tab_controls[i].SetDataSource(circle_list_bs, check_list_bs, space_list);
                check_tool_tab_controls[i].Checked += (object sender, CheckEventArgs e) =>
                {
                    // The event carries only the circle id; the model is updated first, then the
                    // tables are updated to match. For id 42 the filter string is "circle_id=42".
                    int id = e.ID;
                    Circle circle = circle_list.GetCircleById(id);
                    // Add returns the circle's node, which is then given the current color. When
                    // the circle is already checked, the lookup below finds its existing table row
                    // and recolors it instead of adding a duplicate.
                    CheckList.CheckListNode node = check_list.Add(circle);
                    node.ColorIndex = current_color_index;

                    circle_list_table.Select("circle_id=" + id)[0].SetField<int?>("color", node.ColorIndex);
                    DataRow[] rows = check_list_table.Select("circle_id=" + id);
                    if (rows.Length > 0)
                    {
                        rows[0].SetField<int?>("color", node.ColorIndex);
                    }
                    else
                    {
                        AddToCheckListTable(node);
                    }


                    // Every pane is redrawn, not only the sender, because the second pane may show
                    // the same circle.
                    foreach (CheckToolTabControl control in check_tool_tab_controls)
                    {
                        control.Redraw();
                    }

                    checklist_is_dirty = true;
                };
                check_tool_tab_controls[i].Unchecked += (object sender, UncheckEventArgs e) =>
                {
                    int id = e.ID;
                    Circle circle = circle_list.GetCircleById(id);
                    check_list.Remove(circle);

                    // The circle stays in the circle table; only its color goes back to null. The
                    // checklist row is expected to exist, because the circle was checked.
                    circle_list_table.Select("circle_id=" + id)[0].SetField<int?>("color", null);
                    check_list_table.Select("circle_id=" + id)[0].Delete();

                    foreach (CheckToolTabControl control in check_tool_tab_controls)
                    {
                        control.Redraw();
                    }

                    checklist_is_dirty = true;
                };
                check_tool_tab_controls[i].MemoChanged += (object sender, MemoChangedEventArg e) =>
                {
                    int id = e.ID;
                    Circle circle = circle_list.GetCircleById(id);
                    // A memo can only be edited on a checked circle, so the node and its checklist
                    // row are expected to exist.
                    CheckList.CheckListNode node = check_list.GetCheckListNodeByCircle(circle);
                    node.Memo = e.Memo;

                    check_list_table.Select("circle_id=" + id)[0].SetField<string>("memo", node.Memo);

                    foreach (CheckToolTabControl control in check_tool_tab_controls)
                    {
                        control.Redraw();
                    }

                    checklist_is_dirty = true;
                };
            }
            // Layout is suspended so both panes are placed in a single layout pass.
            splitContainer1.SuspendLayout();
            splitContainer1.Panel1.Controls.Add(check_tool_tab_controls[0]);
            splitContainer1.Panel2.Controls.Add(check_tool_tab_controls[1]);
            splitContainer1.ResumeLayout(false);
        }

        private void InitializeUI()
        {
            InitializeColorComboBox();

            BindingSource circle_list_bs = new BindingSource();
            circle_list_bs.DataSource = circle_list_table;
            BindingSource check_list_bs = new BindingSource();
            check_list_bs.DataSource = check_list_table;

            InitializeTabControls(circle_list_bs, check_list_bs);

            // Applies the menu item's initial check state, so the second pane starts hidden unless
            // the item is checked.
            if (IsRequiredSplitWindow())
            {
                SplitWindow();
            }
            else
            {
                UnsplitWindow();
            }
        }

        private void SplitWindow()
        {
            // The split is done by collapsing Panel2, so the second pane keeps its state while
            // hidden.
            splitContainer1.Panel2Collapsed = false;
        }

        private void UnsplitWindow()
        {
            splitContainer1.Panel2Collapsed = true;
        }

        private bool IsRequiredSplitWindow()
        {
            return split_window_memu_item.CheckState == CheckState.Checked;
        }

        private void split_window_memu_item_CheckStateChanged(object sender, EventArgs e)
        {
            if (IsRequiredSplitWindow())
            {
                SplitWindow();
            }
            else
            {
                UnsplitWindow();
            }
        }

        private void exit_menu_item_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void color_combo_box_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reads -1 when nothing is selected; every later check would then store -1 as its
            // color index.
            current_color_index = color_combo_box.SelectedIndex;
        }
        private void SaveChecklistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (checklist_file_path == null)
            {
                SaveCheckListAs();
                return;
            }
            SaveCheckListToFile(checklist_file_path);
        }

        private void SaveCheckListToFile(string file_path)
        {
            try
            {
                // The path and the clean flag change only after StoreToCSVFile returns without
                // throwing. A failed write therefore keeps the old path and leaves the list marked
                // as changed, which SaveIfDirty checks.
                check_list.StoreToCSVFile(file_path, circle_list);
                checklist_file_path = file_path;
                checklist_is_dirty = false;
            }
            catch (Exception)
            {
                MessageBox.Show("ファイルの保存に失敗しました。", "ファイルの保存に失敗しました。", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// 変更されていれば保存する。
        /// </summary>
        /// <returns>処理の成否。保存を促す画面でユーザがキャンセルするか、保存しなかったときは失敗。</returns>
        private bool SaveIfDirty()
        {
            if (checklist_is_dirty)
            {
                // Yes saves, Cancel aborts the caller, and No drops through to clear the flag and
                // return true, so the caller goes on and discards the changes.
                var answer = MessageBox.Show("チェックリストが変更されています。保存しますか？", "変更の保存の確認", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
                if (answer == DialogResult.Yes)
                {
                    if (checklist_file_path != null)
                    {
                        SaveCheckListToFile(checklist_file_path);
                    }
                    else
                    {
                        SaveCheckListAs();
                    }
                    // A failed or cancelled save leaves the checklist marked as changed.
                    if (checklist_is_dirty)
                    {
                        return false;
                    }
                }
                else if (answer == DialogResult.Cancel)
                {
                    return false;
                }
                checklist_is_dirty = false;
            }
            return true;
        }

        private void SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCheckListAs();
        }

        private void SaveCheckListAs()
        {
            // Closing the dialog without OK saves nothing, so checklist_is_dirty stays as it was.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string file_path = saveFileDialog1.FileName;
                SaveCheckListToFile(file_path);
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!SaveIfDirty())
            {
                // Cancelling the close keeps the window open with the unsaved checklist still in
                // place.
                e.Cancel = true;
                return;
            }
            // A null path is also stored, so after closing an unsaved new list the next start has
            // nothing remembered and begins with an empty checklist.
            RemindCheckListPath(checklist_file_path);
        }

        private void OpenChecklistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!SaveIfDirty())
            {
                return;
            }

            // SaveIfDirty runs before the dialog, so unsaved edits are handled before the list can
            // be replaced.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string file_path = openFileDialog1.FileName;
                // A file that is not a checklist leaves the current one as it was.
                try
                {
                    LoadCheckListFromFile(file_path);
                }
                catch (Exception)
                {
                    MessageBox.Show("ファイルの読み込みに失敗しました。", "ファイルの読み込みに失敗しました。", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private bool LoadDefaultCheckList()
        {
            // The setting is null when no checklist path has been remembered.
            var file_path = Properties.Settings.Default.DefaultCheckListFilePath;
            if (file_path == null)
            {
                return false;
            }

            try
            {
                LoadCheckListFromFile(file_path);
            }
            catch (Exception)
            {
                // Any read failure is treated like a missing path, and the caller falls back to an
                // empty checklist.
                return false;
            }
            return true;
        }

        private void RemindCheckListPath(string file_path)
        {
            Properties.Settings.Default.DefaultCheckListFilePath = file_path;
            // Save writes every user setting, including the image output values stored by
            // RemindOutputImageConfig.
            Properties.Settings.Default.Save();
        }

        private void LoadCheckListFromFile(string file_path)
        {
            // The file is parsed into a separate list first, so a throwing load leaves the current
            // checklist, its path and the tables unchanged.
            CheckList new_check_list = new CheckList();
            new_check_list.LoadFromCSVFile(file_path, circle_list);
            checklist_file_path = file_path;
            LoadCheckList(new_check_list);
        }

        /// <summary>
        /// チェックリストを再設定して各コントロールをリセットする。
        /// </summary>
        private void LoadCheckList(CheckList new_check_list)
        {
            // Called both from the constructor, before the panes exist, and from menu handlers,
            // which is why the panes and their array are checked for null below.
            checklist_is_dirty = false;

            check_list = new_check_list;
            // The map holds its own reference to the checklist and must be given the new one, or
            // it would keep drawing the old colors.
            map.SetCheckList(check_list);

            check_list_table.Clear();
            // All circle colors are cleared before the new entries are applied, so circles missing
            // from the new list lose the color left over from the old one.
            foreach (DataRow row in circle_list_table.Select())
            {
                row.SetField<int?>("color", null);
            }
            check_list.ForEach((CheckList.CheckListNode node, int id) =>
            {
                AddToCheckListTable(node);

                // Every checklist node is expected to have a matching row here, because both lists
                // take their ids from the same circle_list.
                circle_list_table.Select("circle_id=" + circle_list.GetCircleId(node.Circle))[0].SetField<int?>("color", node.ColorIndex);
            });

            if (check_tool_tab_controls != null)
            {
                foreach (var control in check_tool_tab_controls)
                {
                    if (control != null)
                    {
                        control.SetColors(check_list.Colors);
                        control.Redraw();
                    }
                }
            }

            // Repaints the swatches, since the new checklist may carry different colors.
            color_combo_box.Invalidate();
        }

        private void LoadCircleListFromFile(string file_path)
        {
            circle_list.LoadFromCSVFile(file_path);
            // The id passed here becomes the circle_id key used by every later table lookup.
            circle_list.ForEach((Circle circle, int id) =>
            {
                AddToCircleListTable(circle, id);
            });
        }

        private void NewChecklistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!SaveIfDirty())
            {
                return;
            }

            // The new list has no file yet, so saving it asks for one.
            checklist_file_path = null;
            LoadCheckList(new CheckList());
        }

        private void EditColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CheckColorDialog dialog = new CheckColorDialog();
            // The dialog starts from the current colors; they are replaced only if the user
            // confirms with OK.
            dialog.Colors = check_list.Colors;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                check_list.Colors = dialog.Colors;
                // The colors belong to the checklist, so changing them counts as an unsaved
                // change.
                checklist_is_dirty = true;

                if (check_tool_tab_controls != null)
                {
                    foreach (var control in check_tool_tab_controls)
                    {
                        if (control != null)
                        {
                            control.SetColors(check_list.Colors);
                            control.Redraw();
                        }
                    }
                }

                color_combo_box.Invalidate();
            }
        }

        private void OutputAsImageIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OutputImageDialog dialog = new OutputImageDialog();
            dialog.OutputFilePrefix = ReitaisaiCheckTool.Properties.Settings.Default.OutputImagePrefix;
            dialog.OutputPath = ReitaisaiCheckTool.Properties.Settings.Default.OutputImageDirectory;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // RemindOutputImageConfig only sets the values in memory; they persist when the
                // settings are next saved, as happens on closing.
                BitmapPrinter printer = new BitmapPrinter(circle_list, check_list, map);
                RemindOutputImageConfig(dialog.OutputPath, dialog.OutputFilePrefix);
                switch (dialog.OutputFormat)
                {
                    case OutputImageDialog.OutputFormats.CheckList:
                        // The font is used only for this render and is disposed once the image is
                        // saved.
                        var font = new Font("MS PGothic", 12);
                        var image = printer.PrintCheckList(font);

                        string file_path = Path.Combine(
                            dialog.OutputPath,
                            dialog.OutputFilePrefix + "checklist.png");

                        image.Save(file_path);
                        image.Dispose();
                        font.Dispose();
                        break;
                    case OutputImageDialog.OutputFormats.Map:
                        // Writes one PNG per map id. With prefix "A" and map id 3 the file is
                        // A3.png, and each bitmap is disposed right after it is saved.
                        map.ForEach((int map_id) =>
                        {
                            Bitmap map_image = printer.PrintMap(map_id);


                            string map_file_path = Path.Combine(
                                dialog.OutputPath,
                                dialog.OutputFilePrefix + map_id + ".png");

                            map_image.Save(map_file_path);
                            map_image.Dispose();
                        });
                        break;
                }
            }
        }

        private void RemindOutputImageConfig(string output_directory, string file_prefix)
        {
            Properties.Settings.Default.OutputImageDirectory = output_directory;
            Properties.Settings.Default.OutputImagePrefix = file_prefix;
        }
    }
}

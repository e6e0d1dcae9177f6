/*
 * Hosts a circle-list grid, a check-list grid and a map tab, and turns user actions into Checked,
 * Unchecked and MemoChanged events that carry a circle_id, leaving every data change to the
 * subscriber. The host supplies the grids' BindingSources through SetDataSource, the check colours
 * through SetColors and the map through SetMap. Both grids paint their check column through
 * PaintCheckCell, which indexes the colour array with the row's "color" value, so SetColors must
 * run before any checked row is drawn. The circle-list context menu's Opening handler stores a
 * flag in should_uncheck, and the menu item's Click handler reads it to choose which event to
 * raise.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ReitaisaiCheckTool
{
    /// <summary>
    /// Carries the circle_id of a row to be checked, taken from the grid's hidden circle_id column.
    /// </summary>
    public class CheckEventArgs : EventArgs
    {
        public int ID { get; set; }
    }

    /// <summary>
    /// Carries the circle_id of a row whose check should be removed.
    /// </summary>
    public class UncheckEventArgs : EventArgs
    {
        public int ID { get; set; }
    }

    /// <summary>
    /// Carries the circle_id and the text the user confirmed in EditMemoDialog; Memo may be null
    /// when the dialog returns null.
    /// </summary>
    public class MemoChangedEventArg : EventArgs
    {
        public int ID { get; set; }
        public string Memo { get; set; }
    }

    public partial class CheckToolTabControl : UserControl
    {
        public delegate void CheckEventHandler(object sender, CheckEventArgs e);
        public delegate void UncheckEventHandler(object sender, UncheckEventArgs e);
        public delegate void MemoChangedEvendHandler(object sender, MemoChangedEventArg e);

        /// <summary>
        /// Raised by a double-click on either grid's check-colour cell and by the circle-list
        /// context item, whether or not the row already has a colour.
        /// </summary>
        public event CheckEventHandler Checked;

        void OnChecked(CheckEventArgs e)
        {
            // With no subscriber the event is silently dropped.
            if (Checked != null) Checked(this, e);
        }

        public event UncheckEventHandler Unchecked;

        void OnUnchecked(UncheckEventArgs e)
        {
            if (Unchecked != null) Unchecked(this, e);
        }


        public event MemoChangedEvendHandler MemoChanged;

        void OnMemoChanged(MemoChangedEventArg e)
        {
            if (MemoChanged != null) MemoChanged(this, e);
        }

        /// <summary>
        /// Indexed by the integer in a row's "color" column; a value outside the array throws while
        /// painting.
        /// </summary>
        private CheckList.Color[] colors;

        private MapControl map_control;

        /// <summary>
        /// Written by circle_list_context_menu_Opening and read by the next item click, so it
        /// reflects the row that was current when the menu opened.
        /// </summary>
        private bool should_uncheck;

        public CheckToolTabControl()
        {
            InitializeComponent();

            // Mono sizes a ToolStripTextBox to its text, which leaves the empty search box no
            // width to click into. The minimum keeps the designer's size.
            this.SearchCircleStripTextBox1.TextBox.MinimumSize = this.SearchCircleStripTextBox1.Size;

            // Layout is suspended while the map control is added and docked, then performed once.
            this.map_tab1.SuspendLayout();

            this.map_control = new MapControl();
            this.map_tab1.Controls.Add(this.map_control);
            this.map_control.Dock = System.Windows.Forms.DockStyle.Fill;

            this.map_tab1.ResumeLayout(false);
            this.map_tab1.PerformLayout();
        }

        public void Redraw()
        {
            this.map_control.Redraw();
        }

        /// <summary>
        /// AutoGenerateColumns is turned off so only the designer columns appear, each bound
        /// through its DataPropertyName; the navigator shares the circle-list source, so its
        /// position and count follow that grid.
        /// </summary>
        public void SetDataSource(BindingSource circle_list_source, BindingSource check_list_source, SpaceList space_list)
        {
            this.circle_list_dgv1.AutoGenerateColumns = false;
            this.circle_list_dgv1.DataSource = circle_list_source;
            this.circleListBindingNavigator.BindingSource = circle_list_source;

            this.check_list_dgv1.AutoGenerateColumns = false;
            this.check_list_dgv1.DataSource = check_list_source;
        }

        public void SetColors(CheckList.Color[] colors)
        {
            this.colors = colors;
        }

        public void SetMap(Map map)
        {
            this.map_control.LoadMap(map);
        }

        /// <summary>
        /// Reacts only to the "color" column; a header double-click has RowIndex -1 and is ignored.
        /// </summary>
        private void circle_list_dgv1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (this.circle_list_dgv1.Columns["color"].Index != e.ColumnIndex || e.RowIndex < 0)
            {
                return;
            }

            var view = this.circle_list_dgv1.Rows[e.RowIndex].DataBoundItem as DataRowView;

            // The as int? cast yields null for DBNull or a value of another type, and the handler
            // then raises nothing.
            var id = view["circle_id"] as int?;
            if (id == null) return;

            var args = new CheckEventArgs();
            args.ID = id.Value;

            OnChecked(args);
        }

        /// <summary>
        /// Rows whose colour is DBNull fall through to default painting. For a checked row the cell
        /// is filled white, the cell content is drawn without its background, and the left half is
        /// filled with the colour; a 61-pixel-wide cell gets a 30-pixel swatch.
        /// </summary>
        private void PaintCheckCell(DataGridViewCellPaintingEventArgs e, DataGridView dgv)
        {
            var view = dgv.Rows[e.RowIndex].DataBoundItem as DataRowView;

            var check_color = view["color"] as int?;

            if (check_color != null)
            {
                e.Graphics.FillRectangle(System.Drawing.Brushes.White, e.CellBounds);

                var paint_parts = e.PaintParts;
                // Removing Background keeps the default painter from drawing over the white fill.
                paint_parts &= ~(DataGridViewPaintParts.Background);
                e.Paint(e.CellBounds, paint_parts);

                using (var brush = new System.Drawing.SolidBrush(this.colors[check_color.Value].DisplayColor))
                {
                    e.Graphics.FillRectangle(brush,
                        e.CellBounds.Left,
                        e.CellBounds.Top,
                        e.CellBounds.Width / 2,
                        e.CellBounds.Height);
                }

                // Handled stops the grid from painting the cell again over the swatch.
                e.Handled = true;
            }
        }

        private void circle_list_dgv1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == this.circle_list_dgv1.Columns["color"].Index && e.RowIndex >= 0)
            {
                this.PaintCheckCell(e, this.circle_list_dgv1);
            }
        }

        /// <summary>
        /// The check-colour column raises Checked as in the circle list, and the memo column opens
        /// the memo editor; other columns do nothing.
        /// </summary>
        private void check_list_dgv1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (this.check_list_dgv1.Columns["check_color"].Index == e.ColumnIndex && e.RowIndex >= 0)
            {
                var view = this.check_list_dgv1.Rows[e.RowIndex].DataBoundItem as DataRowView;

                var id = view["circle_id"] as int?;
                if (id == null) return;

                var args = new CheckEventArgs();
                args.ID = id.Value;

                OnChecked(args);
            }
            else if (e.ColumnIndex == this.check_list_dgv1.Columns["memo"].Index && e.RowIndex >= 0)
            {
                var view = this.check_list_dgv1.Rows[e.RowIndex].DataBoundItem as DataRowView;

                using (var dialog = new EditMemoDialog())
                {
                    dialog.Memo = view["memo"] as string;
                    // Cancelling the dialog ends the handler without raising MemoChanged.
                    if (dialog.ShowDialog() != DialogResult.OK) return;

                    var id = view["circle_id"] as int?;
                    if (id == null) return;

                    var args = new MemoChangedEventArg();
                    args.ID = id.Value;
                    args.Memo = dialog.Memo;

                    OnMemoChanged(args);
                }
            }
        }

        private void check_list_dgv1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == this.check_list_dgv1.Columns["check_color"].Index && e.RowIndex >= 0)
            {
                this.PaintCheckCell(e, this.check_list_dgv1);
            }
        }

        /// <summary>
        /// Opens the row's URL only if it is non-empty and, after trimming, parses as an absolute
        /// http or https URI; relative text or other schemes are ignored.
        /// </summary>
        private void OpenLinkUrlFor(DataGridViewCellEventArgs e, DataGridView dgv)
        {
            var view = dgv.Rows[e.RowIndex].DataBoundItem as DataRowView;

            var url = view["url"] as string;

            if (url != null && url != "")
            {
                Uri uri;
                if (Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(uri.AbsoluteUri);
                }
            }
        }

        private void SearchByGoogle(DataGridViewCellEventArgs e, DataGridView dgv)
        {
            var view = dgv.Rows[e.RowIndex].DataBoundItem as DataRowView;

            // DBNull converts to an empty string, so a missing part leaves just the separating
            // space; UrlEncode turns spaces into '+', so a name "A B" and pen name "C" give
            // q=A+B+C.
            var handle = view["name"].ToString() + " " + view["pen_name"].ToString();

            if (handle != null && handle != "")
            {
                System.Diagnostics.Process.Start("http://www.google.co.jp/search?q=" + System.Web.HttpUtility.UrlEncode(handle));
            }
        }

        /// <summary>
        /// The two column tests are independent, so each click reaches at most one of the two
        /// actions.
        /// </summary>
        private void circle_list_dgv1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == this.circle_list_dgv1.Columns["url"].Index && e.RowIndex >= 0)
            {
                OpenLinkUrlFor(e, this.circle_list_dgv1);
            }

            if (e.ColumnIndex == this.circle_list_dgv1.Columns["google_button"].Index && e.RowIndex >= 0)
            {
                SearchByGoogle(e, this.circle_list_dgv1);
            }
        }

        /// <summary>
        /// The check list has no search button, so only its link column is handled.
        /// </summary>
        private void check_list_dgv1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == this.check_list_dgv1.Columns["url2"].Index && e.RowIndex >= 0)
            {
                OpenLinkUrlFor(e, this.check_list_dgv1);
            }
        }

        /// <summary>
        /// With no current row the item is disabled and should_uncheck keeps its previous value;
        /// otherwise a non-DBNull colour makes the item remove the check, and a DBNull colour makes
        /// it add one.
        /// </summary>
        private void circle_list_context_menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.circle_list_dgv1.CurrentRow == null)
            {
                this.circle_check_or_uncheck_context_item.Enabled = false;
                return;
            }

            this.circle_check_or_uncheck_context_item.Enabled = true;

            var view = this.circle_list_dgv1.CurrentRow.DataBoundItem as DataRowView;

            if (view["color"] != DBNull.Value)
            {
                circle_check_or_uncheck_context_item.Text = "チェックを外す";
                should_uncheck = true;
            }
            else
            {
                circle_check_or_uncheck_context_item.Text = "チェックする";
                should_uncheck = false;
            }
        }

        /// <summary>
        /// Uses CurrentRow without a null test and relies on Opening having disabled the item when
        /// there is no row.
        /// </summary>
        private void circle_check_or_uncheck_context_item_Click(object sender, EventArgs e)
        {
            var view = this.circle_list_dgv1.CurrentRow.DataBoundItem as DataRowView;

            var id = view["circle_id"] as int?;
            if (id == null) return;

            if (should_uncheck)
            {
                var args = new UncheckEventArgs();
                args.ID = id.Value;

                OnUnchecked(args);
            }
            else
            {
                var args = new CheckEventArgs();
                args.ID = id.Value;

                OnChecked(args);
            }
        }

        /// <summary>
        /// Always raises Unchecked, because every row in the check list is checked.
        /// </summary>
        private void checklist_uncheck_context_item_Click(object sender, EventArgs e)
        {
            if (this.check_list_dgv1.CurrentRow == null) return;

            var view = this.check_list_dgv1.CurrentRow.DataBoundItem as DataRowView;

            var id = view["circle_id"] as int?;
            if (id == null) return;

            var args = new UncheckEventArgs();
            args.ID = id.Value;

            OnUnchecked(args);
        }

        /// <summary>
        /// Repeats the memo-column double-click path for the current row, so the two must be
        /// changed together.
        /// </summary>
        private void EditMemoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.check_list_dgv1.CurrentRow == null) return;

            var view = this.check_list_dgv1.CurrentRow.DataBoundItem as DataRowView;

            using (var dialog = new EditMemoDialog())
            {
                dialog.Memo = view["memo"] as string;
                if (dialog.ShowDialog() != DialogResult.OK) return;

                var id = view["circle_id"] as int?;
                if (id == null) return;

                var args = new MemoChangedEventArg();
                args.ID = id.Value;
                args.Memo = dialog.Memo;

                OnMemoChanged(args);
            }
        }
        /// <summary>
        /// Escapes text for a DataColumn LIKE expression: '*', '%', '[' and ']' are wrapped in
        /// brackets to match literally, and a single quote is doubled to stay inside the quoted
        /// literal; "a%b'c" becomes "a[%]b''c".
        /// </summary>
        private static string EscapeLikeValue(string valueWithoutWildcards)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < valueWithoutWildcards.Length; i++)
            {
                char c = valueWithoutWildcards[i];
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append("[").Append(c).Append("]");
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        private void SearchCircleStripTextBox1_TextChanged(object sender, EventArgs e)
        {
            string searchValue = this.SearchCircleStripTextBox1.Text;
            // Empty or whitespace-only text clears the filter, so every row is shown again.
            if (string.IsNullOrWhiteSpace(searchValue))
            {
                (this.circle_list_dgv1.DataSource as BindingSource).RemoveFilter();
            }
            else
            {
                // The escaped text fills all three {0} slots, so a row matches when the text
                // occurs anywhere in its name, pen name or URL.
                string filterPattern = "name LIKE '%{0}%' OR pen_name LIKE '%{0}%' OR url LIKE '%{0}%'";

                string escaped = EscapeLikeValue(searchValue);

                (this.circle_list_dgv1.DataSource as BindingSource).Filter = string.Format(filterPattern, escaped);
            }
        }
    }
}

/*
 * A user control that shows a map image in a scrolling panel, lets the user pick a zoom and a
 * sub-map, and shows circle details in a tool tip on click. LoadMap stores the map and fills the
 * map list. Each combo handler changes either scale or map_id and then calls Redraw, which asks
 * the map for a new image at the current map_id and scale. Click positions are divided by scale to
 * get map coordinates before asking the map which circles lie there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ReitaisaiCheckTool
{
    public partial class MapControl : UserControl
    {
        /// <summary>
        /// ZoomここでComboItemの表示名も決まるよ。
        /// </summary>
        class ZoomComboItem
        {
            string str;
            public double Zoom { get; set; }

            public ZoomComboItem(string str, double zoom)
            {
                this.str = str;
                this.Zoom = zoom;
            }

            public override string ToString()
            {
                return str;
            }
        }

        int map_id;
        Map map;

        public MapControl()
        {
            InitializeComponent();
            this.zoomSelectComboBox1.Items.AddRange(new ZoomComboItem[] { new ZoomComboItem("x1", 1.0), new ZoomComboItem("x2", 2.0), new ZoomComboItem("x1/2", 0.5) });
            // Shows "x1" as the starting choice; scale itself starts at 1.0 from its field
            // initializer.
            this.zoomSelectComboBox1.Text = this.zoomSelectComboBox1.Items[0].ToString();
        }

        public void LoadMap(Map map)
        {
            this.map = map;
            // Starts on the map with id 0, and the combo box below is set to the matching entry.
            this.map_id = 0;
            Redraw();

            var list = this.map.GetMapSelectItems();
            mapSelectComboBox2.Items.AddRange(list.ToArray());
            mapSelectComboBox2.Text = list.Find(item => item.MapID == map_id).ToString();
        }

        void SetCenter(Point new_center)
        {
            var client_size = panel1.ClientSize;

            // Converts a map point to scaled image pixels, then subtracts half the visible area so
            // the point lands in the middle. Example: center (400,300), scale 2 and client size
            // 200x100 give scroll position (700,550).
            var scaledcenter = new Point((int)(new_center.X * scale - client_size.Width / 2.0), (int)(new_center.Y * scale - client_size.Height / 2.0));
            panel1.AutoScrollPosition = scaledcenter;
        }
        Point GetCenter()
        {
            // AutoScrollPosition reads back as negative values, so they are negated before half
            // the client size is added and the result divided by scale. Reading (-700,-550) with
            // the example above returns (400,300).
            var point = panel1.AutoScrollPosition;
            point.X = -point.X + panel1.ClientSize.Width / 2;
            point.Y = -point.Y + panel1.ClientSize.Height / 2;
            point.X = (int)(point.X / scale);
            point.Y = (int)(point.Y / scale);
            return point;
        }

        double scale = 1.0;
        /// <summary>
        /// Only stores the factor; the image changes only when Redraw is called afterward.
        /// </summary>
        void Scale(double scale)
        {
            this.scale = scale;
        }

        public void Redraw()
        {
            if(map != null)
                pictureBox1.Image = map.Draw(map_id, scale, false);
            // The picture box sizes itself to the image, so the panel's scroll range follows the
            // zoom.
            pictureBox1.Refresh();
        }

        void Draw(Bitmap bitmap, double scale = 1.0)
        {
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // Converts image pixels to map coordinates: at scale 2, a click at (300,120) becomes
            // (150,60).
            int x = (int)(e.X / scale);
            int y = (int)(e.Y / scale);
         
            bool tip_required  = false;
            string tip_text = "";
            string tip_title = "";

            // Before LoadMap there is no map, and so no circle to show.
            if (map == null) return;

            var circle_list = map.GetCirclesAt(x, y, map_id);
            // Adds every circle at the point. Their space texts are joined into the title with no
            // separator, and each circle's details take their own lines.
            circle_list.ForEach(circle => {
                tip_required = true;
                tip_title += circle.Space(map.GetSpaceList()).ToString(); 
                tip_text += "サークル：" + circle.Name + "\n" + "ペンネーム：" + circle.PenName + "\n";
            });

            if (tip_required)
            {
                toolTip1.Active = true;
                toolTip1.ToolTipTitle = tip_title;
                // Hiding first makes the tip show again at the new click position, for five
                // seconds.
                toolTip1.Hide(pictureBox1);
                toolTip1.Show(tip_text, pictureBox1, e.X, e.Y, 5000);
            }
            else
            {
                // Deactivating keeps an old tip from showing when the click hits no circle.
                toolTip1.Active = false;
            }
        }

        private void zoomSelectComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            var combo_item = (ZoomComboItem)this.zoomSelectComboBox1.Items[this.zoomSelectComboBox1.SelectedIndex];
            Scale(combo_item.Zoom);
            Redraw();
        }

        private void mapSelectComboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            var combo_item = (Map.MapSelectItem)mapSelectComboBox2.Items[mapSelectComboBox2.SelectedIndex];
            this.map_id = combo_item.MapID;
            Redraw();
        }
    }
}

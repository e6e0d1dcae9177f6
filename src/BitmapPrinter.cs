/*
 * Renders the check list and the map into bitmaps sized for printing. Both table methods walk the
 * check list in the same order and use the same row-height rule, so a measuring pass and a drawing
 * pass agree on the layout. The sized PrintCheckList overload can also be called directly with
 * bounds of the caller's choosing. Map images come from Map.Draw in print colors and are scaled to
 * fit the requested bounds.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace ReitaisaiCheckTool
{
    public class BitmapPrinter
    {
        private CircleList circle_list;
        private CheckList check_list;
        private Map map;

        /// <summary>
        /// クラス初期化
        /// </summary>
        public BitmapPrinter(CircleList circle_list, CheckList check_list, Map map)
        {
            this.check_list = check_list;
            this.circle_list = circle_list;
            this.map = map;
        }

        /// <summary>
        /// 地図の印刷用画像を取得
        /// </summary>
        /// <param name="map_id"></param>
        /// <returns></returns>
        public Bitmap PrintMap(int map_id)
        {
            return PrintMap(new Rectangle(0, 0, 1000, 2000), map_id);
        }

        /// <summary>
        /// 地図の印刷用画像を取得
        /// </summary>
        /// <param name="view_bounds"></param>
        /// <param name="map_id"></param>
        /// <returns></returns>
        public Bitmap PrintMap(Rectangle view_bounds, int map_id)
        {
            // The map is drawn at scale 1.0 and then turned a quarter turn. It is shrunk or
            // enlarged by the smaller of the two axis ratios, so it keeps its shape and is drawn
            // from the top-left corner. Example: a 1500x1000 rotated image in the default
            // 1000x2000 bounds gives wr 0.667 and hr 2, so r is 0.667 and the drawn area is
            // 1000x666.
            var res = new Bitmap(view_bounds.Width, view_bounds.Height);
            var img = map.Draw(map_id, 1.0, true);
            img.RotateFlip(RotateFlipType.Rotate90FlipNone);
            var wr = (double)view_bounds.Width / img.Width;
            var hr = (double)view_bounds.Height / img.Height;
            var r = (wr > hr) ? hr : wr;

            var graph = Graphics.FromImage(res);
            graph.DrawImage(img, new Rectangle(0, 0, (int)(r * img.Width), (int)(r * img.Height)));
            graph.Dispose();
            // Map.Draw returns a new bitmap, so it is disposed here once it has been copied into
            // the result.
            img.Dispose();

            return res;
        }
        
        /// <summary>
        /// チェックリストの印刷用画像を取得
        /// </summary>
        public Bitmap PrintCheckList(Font font)
        {
            // The scratch bitmap only supplies a Graphics for MeasureString; its size does not
            // affect the measurements.
            var dummy = new Bitmap(1000, 1000);
            var graph = Graphics.FromImage(dummy);
            var widthes = MeasureCheckListColumnWidthes(graph, font);
            var total = widthes.Sum();
            var height = MeasureCheckListHeight(graph, font);
            graph.Dispose();
            dummy.Dispose();
            // One extra pixel keeps the right border of the table inside the image, as
            // MeasureCheckListHeight does for the bottom one.
            return PrintCheckList(new Rectangle(0, 0, (int)Math.Ceiling(total) + 1, (int)Math.Ceiling(height)), font);
        }

        /// <summary>
        /// チェックリストの印刷用画像を取得
        /// </summary>
        public Bitmap PrintCheckList(Rectangle view_bounds, Font font)
        {
            var res = new Bitmap(view_bounds.Width, view_bounds.Height);
            var graph = Graphics.FromImage(res);

            var widthes = MeasureCheckListColumnWidthes(graph, font);
            // When the columns do not fit, a message is shown and the measured widths are kept
            // unchanged. Otherwise the memo column takes all spare width but one pixel, so the
            // right border stays inside the image. Example: with bounds 602 wide and columns
            // summing to 600.4, the memo column grows by 0.6.
            if (widthes.Sum() >= view_bounds.Width)
            {
                MessageBox.Show("サイズあふれる・・・" + widthes.Sum().ToString() + ">" + view_bounds.Width.ToString());
            }
            else
            {
                widthes[4] += (view_bounds.Width - widthes.Sum() - 1);
            }
            double y = 0;

            check_list.ForEach((node, id) =>
            {
                // Row height is the taller of the memo and the circle name; the other columns are
                // not measured. This must match MeasureCheckListHeight, or the rows will not fit
                // the computed image height.
                var mh = graph.MeasureString(node.Memo, font);
                var th = Math.Max(mh.Height, graph.MeasureString(node.Circle.Name, font).Height);

                // The null at index 0 marks the color swatch column, which is filled instead of
                // written. The array's five entries line up with the five column widths.
                var strs = new string[]{
                    null, node.Circle.Space(map.GetSpaceList()).ToString(), node.Circle.Name, node.Circle.PenName, node.Memo
                };

                //print
                double x = 0;

                for (int i = 0; i < widthes.Length; i++)
                {
                    if (strs[i] == null)
                    {
                        // ColorIndex must have a value; otherwise reading Value throws.
                        using (var brush = new SolidBrush(check_list.Colors[node.ColorIndex.Value].PrintColor))
                        {
                            graph.FillRectangle(brush, (float)x, (float)y, (float)widthes[i], (float)th);
                        }
                    }
                    else
                    {
                        graph.DrawString(strs[i], font, Brushes.Black, (float)x, (float)y);
                    }

                    graph.DrawRectangle(Pens.Black, (float)x, (float)y, (float)widthes[i], (float)th);
                    x += widthes[i];
                }
                y += th;
            });
            graph.Dispose();

            return res;
        }

        private double[] MeasureCheckListColumnWidthes(Graphics graph, Font font)
        {
            // Each column keeps the widest value found across all nodes. Column 0 is a fixed
            // 20-pixel swatch. With an empty list, every width stays 0.
            double[] widthes = new double[5];
            check_list.ForEach((node, id) =>
            {
                var w = new double[widthes.Length];
                w[0] = 20;
                w[1] = graph.MeasureString(node.Circle.Space(map.GetSpaceList()).ToString(), font).Width;
                w[2] = graph.MeasureString(node.Circle.Name, font).Width;
                w[3] = graph.MeasureString(node.Circle.PenName, font).Width;
                w[4] = graph.MeasureString(node.Memo, font).Width;

                for (int i = 0; i < w.Length; i++)
                {
                    if (widthes[i] <= w[i])
                    {
                        widthes[i] = w[i];
                    }
                }
            });
            return widthes;
        }

        private double MeasureCheckListHeight(Graphics graph, Font font)
        {
            double y = 0;
            check_list.ForEach((node, id) =>
            {
                var mh = graph.MeasureString(node.Memo, font);
                var th = Math.Max(mh.Height, graph.MeasureString(node.Circle.Name, font).Height);

                y += th;
            });
            // One extra pixel keeps the bottom border of the last row inside the image. An empty
            // list gives height 1, as a bitmap cannot be 0 pixels high.
            y += 1;
            return y;
        }
    }
}

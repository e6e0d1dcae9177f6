using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace ReitaisaiCheckTool
{
    /// <summary>
    /// Holds the map images and their menu entries read from a CSV file, together with the space,
    /// circle and check lists attached by the setters. It answers two kinds of request from those:
    /// which circles sit at a point, and an image with checked spaces filled in their color. Draw,
    /// ForEach and the images use the map id as a position in load order. MapSelectItem keeps the
    /// id parsed from the file.
    /// </summary>
    public class Map
    {
        /// <summary>
        /// ToString returns the map name, so a control that lists items by ToString shows the name.
        /// </summary>
        public class MapSelectItem
        {
            public int MapID { get; set; }
            private string str;

            public MapSelectItem(string str, int id)
            {
                this.str = str;
                this.MapID = id;
            }
            public override string ToString()
            {
                return str;
            }
        }

        private List<Bitmap> map_images;
        private SpaceList space_list;
        private CircleList circle_list;
        private CheckList check_list;
        private List<MapSelectItem> map_select_items;

        /// <summary>
        /// クラス初期化
        /// </summary>
        public Map()
        {

        }

        /// <summary>
        /// 地図データをCSVファイルから読み取る
        /// 1行に各地図IDと、地図名と、ファイル名がこの順に','で区切られている
        /// </summary>
        /// <param name="file_path">地図データCSVファイルのファイルパス</param>
        /// <param name="img_root">画像ファイルのルートパス</param>
        public void LoadFromCSVFile(string file_path, string img_root)
        {
            // Both lists are replaced before reading. If a line fails, the entries read before it
            // stay loaded.
            map_images = new List<Bitmap>();
            map_select_items = new List<MapSelectItem>();

            CSV csv = new CSV(file_path);
            using (var reader = csv.GetReader())
            {
                for (string[] line; (line = reader.ReadLine()) != null;)
                {
                    if (line.Length != 3)
                    {
                        throw new InvalidMapFileException();
                    }

                    // img_root is joined to the file name as-is, so it must end with any separator
                    // needed. A non-numeric id makes Int32.Parse throw.
                    map_images.Add(new Bitmap(img_root + line[2]));
                    map_select_items.Add(new MapSelectItem(line[1], Int32.Parse(line[0])));
                }
            }
        }

        /// <summary>
        /// スペースリストを接続
        /// </summary>
        public void SetSpaceList(SpaceList space_list)
        {
            this.space_list = space_list;
        }

        /// <summary>
        /// SpaceListを取得
        /// </summary>
        public SpaceList GetSpaceList()
        {
            return space_list;
        }

        /// <summary>
        /// サークルリストを接続
        /// </summary>
        public void SetCircleList(CircleList circle_list)
        {
            this.circle_list = circle_list;
        }

        /// <summary>
        /// チェックリストを接続
        /// </summary>
        public void SetCheckList(CheckList check_list)
        {
            this.check_list = check_list;
        }

        /// <summary>
        /// 地図上の位置と、地図のidを指定して、そこに表示されたサークルのリストを取り出す
        /// </summary>
        public List<Circle> GetCirclesAt(double x, double y, int map_id)
        {
            // Needs circle_list and space_list attached first. x and y are in unscaled map
            // coordinates and are truncated to int. Rectangle.Contains excludes the right and
            // bottom edges.
            var res = new List<Circle>();
            circle_list.ForEach((circle, id) =>
            {
                var space = circle.Space(space_list);
                if (space.MapID == map_id && space.Rect.Contains((int)x, (int)y))
                {
                    res.Add(circle);
                }
            });
            return res;
        }

        /// <summary>
        /// 地図と色の着いたスペースを描画した画像を取得
        /// </summary>
        public Bitmap Draw(int map_id, double scale, bool use_print_color = false)
        {
            var img = map_images[map_id];
            // Scaling into a new bitmap leaves the loaded image untouched; the caller owns the
            // result.
            img = new Bitmap(img, (int)(img.Width * scale), (int)(img.Height * scale));

            // With no check list or space list attached, only the scaled map is returned.
            if (check_list != null && space_list != null)
            {
                using (var graph = Graphics.FromImage(img))
                {
                    // Space rectangles are stored in unscaled map coordinates, so the transform
                    // maps them onto the scaled image. Example: at scale 0.5, a space at
                    // (100,100,40,20) is filled at (50,50,20,10).
                    graph.ScaleTransform((float)scale, (float)scale);

                    check_list.ForEach((node, id) =>
                    {
                        var space = node.Circle.Space(space_list);
                        if (space.MapID == map_id)
                        {
                            var color = check_list.Colors[node.ColorIndex.Value];

                            using (var brush = new SolidBrush(use_print_color ? color.PrintColor : color.DisplayColor))
                            {
                                graph.FillRectangle(brush, space.Rect);
                            }
                        }
                    });
                }
            }
            return img;
        }

        /// <summary>
        /// 各地図に対して処理を行う
        /// </summary>
        /// <param name="action"></param>
        public void ForEach(Action<int> action)
        {
            // Passes positions 0 to Count-1, the same values Draw accepts as map_id.
            for (int i = 0; i < map_images.Count; i++)
            {
                action(i);
            }
        }

        public List<MapSelectItem> GetMapSelectItems()
        {
            return map_select_items;
        }
    }

    internal class InvalidMapFileException : Exception { }
}

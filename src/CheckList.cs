/*
 * Keeps the user's checked circles, each with a memo and an optional index into a palette of
 * colors, and saves both to one CSV file. Nodes are matched to circles by reference, so the Circle
 * objects must come from the CircleList used to load and store. In the file, circles are written
 * as their index in that list. The file holds a color count, then that many rows of two ARGB
 * integers, then one row per node with circle index, color index and memo. Loading adds to or
 * updates the current nodes and does not clear them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ReitaisaiCheckTool
{
    public class CheckList
    {
        public class CheckListNode
        {
            Circle circle;
            string memo;
            /// <summary>
            /// Null means no color has been chosen yet; Add creates nodes in this state.
            /// </summary>
            int? color_index;

            public Circle Circle
            {
                get { return circle; }
            }
            public string Memo
            {
                get { return memo; }
                set { memo = value; }
            }
            public int? ColorIndex
            {
                get { return color_index; }
                set { color_index = value; }
            }

            public CheckListNode(Circle circle, string memo, int? color_index)
            {
                this.circle = circle;
                this.memo = memo;
                this.color_index = color_index;
            }

            public override string ToString()
            {
                return circle.ToString() + "|" + color_index.ToString() + "|" + memo;
            }
        }

        public class Color
        {
            public System.Drawing.Color DisplayColor { get; set; }
            public System.Drawing.Color PrintColor { get; set; }

            public override string ToString()
            {
                return DisplayColor.ToString() + ":" + PrintColor.ToString();
            }

            public Color Copy()
            {
                // System.Drawing.Color is a value type, so the copy shares nothing with this
                // instance.
                return new Color() { PrintColor = this.PrintColor, DisplayColor = this.DisplayColor };
            }
        }

        List<CheckListNode> checked_circles;

        public Color[] Colors { get; set; }

        public CheckList()
        {
            checked_circles = new List <CheckListNode>();
            // There are eight entries by default, but LoadCheckColor can replace the array with
            // one of any size.
            Colors = new Color[8];
            SetDefaultColors();
        }

        void SetDefaultColors()
        {
            for (int i=0; i<Colors.Length; i++)
            {
                Colors[i] = new Color();
                // Makes shades from black toward red with R = (255*i)/8. Index 1 gives 31 and
                // index 7 gives 223, so no entry reaches 255.
                Colors[i].DisplayColor = System.Drawing.Color.FromArgb((255*i)/Colors.Length, 0,0);
                Colors[i].PrintColor = System.Drawing.Color.FromArgb((255*i)/Colors.Length, 0,0);
            }
        }

        Predicate<CheckListNode> GetIsSameCirclePredicate(Circle circle)
        {
            // Circle does not overload ==, so this compares references.
            return node => node.Circle == circle;
        }

        /// <summary>
        /// すでに同一なCircleが登録されている場合は、新規に要素を追加することは行わずに、
        /// 登録済みのCircleを返す
        /// </summary>
        /// <param name="circle"></param>
        /// <returns></returns>
        public CheckListNode Add(Circle circle)
        {
            CheckListNode node = checked_circles.Find(GetIsSameCirclePredicate(circle));
            if (node == null)
            {
                node = new CheckListNode(circle, "", null);
                checked_circles.Add(node);
            }
            return node;
        }

        public void Remove(Circle circle)
        {
            int idx = checked_circles.FindIndex(GetIsSameCirclePredicate(circle));
            if (idx >= 0)
                checked_circles.RemoveAt(idx);
        }

        public void CheckCircle(Circle circle, int color_index)
        {
            // Add reuses an existing node, so checking a circle that is already checked only
            // changes its color and keeps its memo.
            CheckListNode node = Add(circle);
            node.ColorIndex = color_index;
        }

        public void UncheckCircle(Circle circle)
        {
            Remove(circle);
        }

        public CheckListNode GetCheckListNodeByCircle(Circle circle)
        {
            return checked_circles.Find(GetIsSameCirclePredicate(circle));
        }

        /// <summary>
        /// Builds the palette in a local array and assigns Colors only after every row has parsed,
        /// so a bad file leaves the current palette unchanged. A wrong field count throws
        /// InvalidCheckListFileException, and non-numeric text throws from int.Parse.
        /// </summary>
        void LoadCheckColor(CSV.CSVReader reader)
        {
            string[] array = reader.ReadLine();
            if (array == null || array.Length != 1)
                throw new InvalidCheckListFileException();

            Color[] colors = new Color[int.Parse(array[0])];

            for (int i=0; i<colors.Length; i++)
            {
                array = reader.ReadLine();
                if (array == null || array.Length != 2)
                    throw new InvalidCheckListFileException();

                colors[i] = new Color();
                colors[i].DisplayColor = System.Drawing.Color.FromArgb(int.Parse(array[0]));
                colors[i].PrintColor = System.Drawing.Color.FromArgb(int.Parse(array[1]));
            }

            Colors = colors;
        }

        void StoreCheckColor(CSV.CSVWriter writer)
        {
            writer.WriteLine(Colors.Length);
            foreach (Color color in Colors)
            {
                writer.WriteLine(color.DisplayColor.ToArgb(), color.PrintColor.ToArgb());
            }
        }

        public void LoadFromCSVFile(string file_path, CircleList circle_list)
        {
            CSV csv = new CSV(file_path);
            using (CSV.CSVReader sr = csv.GetReader())
            {
                LoadCheckColor(sr);
                string[] line = null;
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.Length != 3)
                        throw new InvalidCheckListFileException();
                    // The first column is the circle's index in circle_list, as written by
                    // StoreToCSVFile.
                    Circle c = circle_list.GetCircleById(int.Parse(line[0]));
                    // Add merges with any node already present, so duplicate rows update the same
                    // node and the last row wins.
                    CheckListNode node = Add(c);
                    node.ColorIndex = int.Parse(line[1]);
                    node.Memo = line[2];
                }
            }
        }

        public void StoreToCSVFile(string file_path, CircleList circle_list)
        {
            CSV csv = new CSV(file_path);
            using (CSV.CSVWriter sw = csv.GetWriter())
            {
                StoreCheckColor(sw);
                foreach (CheckListNode node in checked_circles)
                {
                    // The id is the circle's position in circle_list. Loading turns it back into
                    // the same circle only if the circle list is loaded in the same order.
                    int id = circle_list.GetCircleId(node.Circle);
                    sw.WriteLine(id, node.ColorIndex, node.Memo);
                }
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            checked_circles.ForEach(node =>
                {
                    sb.AppendLine(node.ToString());
                });
            return sb.ToString();
        }

        /// <summary>
        /// Passes each node with its position, in insertion order. Removals close the gaps.
        /// </summary>
        public void ForEach(Action<CheckListNode, int> action)
        {
            for (int i = 0; i < checked_circles.Count; i++)
            {
                action(checked_circles[i], i);
            }
        }

    }

    class InvalidCheckListFileException : Exception
    {
        public InvalidCheckListFileException() : base() { }
    }
}

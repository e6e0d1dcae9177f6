/*
 * Holds circles loaded from a CSV file, one per row, and identifies each by its row position,
 * which is the id the check list file stores. Each Circle keeps a space id and resolves it to a
 * Space only when given a SpaceList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ReitaisaiCheckTool
{
    public class Circle
    {
        int space_id;
        string name;
        string pen_name;
        string url;

        public Circle(int space_id, string name, string pen_name, string url)
        {
            this.space_id = space_id;
            this.name = name;
            this.pen_name = pen_name;
            this.url = url;
        }

        /// <summary>
        /// The space id is the space's row in the space list.
        /// </summary>
        public Space Space(SpaceList space_list)
        {
            return space_list.GetSpaceById(space_id);
        }

        public string Name { get { return name; } }
        public string PenName { get { return pen_name; } }
        public string Url { get { return url; } }
    }

    public class CircleList
    {
        const int initial_circle_list_capacity = 5003;

        List<Circle> circle_list;

        public CircleList()
        {            
            circle_list = new List<Circle>(initial_circle_list_capacity);

        }

        public void LoadFromCSVFile(string file_path)
        {
            CSV csv = new CSV(file_path);
            using (CSV.CSVReader sr = csv.GetReader())
            {
                string[] line = null;
                while ((line = sr.ReadLine()) != null)
                {
                    // Each row has five fields. Index 1 is the space id, 2 the URL, 3 the name and
                    // 4 the pen name; field 0 is not read.
                    if (line.Length != 5)
                        throw new InvalidCircleListFileException();
                    circle_list.Add(new Circle(int.Parse(line[1]), line[3], line[4], line[2]));
                }
            }
        }

        public Circle GetCircleById(int id)
        {
            // The id is a zero-based position; a value outside 0..Length-1 makes List throw
            // ArgumentOutOfRangeException.
            return circle_list[id];
        }

        public int GetCircleId(Circle circle)
        {
            // Matches by reference, since Circle does not override Equals. Returns -1 for a circle
            // not in this list.
            return circle_list.IndexOf(circle);
        }

        public int Length
        {
            get { return circle_list.Count; }
        }

        public void ForEach(Action<Circle, int> action)
        {
            for (int i = 0; i < circle_list.Count; i++)
            {
                action(circle_list[i], i);
            }
        }
    }

    class InvalidCircleListFileException : Exception
    {
        public InvalidCircleListFileException() : base() { }
    }
}

/*
 * Loads map spaces from a CSV file, each with a label, the id of the map it belongs to and a
 * rectangle in map coordinates. A space's id is its row position in load order, and GetSpaceById
 * and Circle.Space look spaces up by that id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ReitaisaiCheckTool
{
    public class Space
    {
        string space_text;
        int map_id;
        Rectangle rect;

        public Space(string space_text, int map_id, int x, int y, int width, int height)
        {
            this.space_text = space_text;
            this.map_id = map_id;
            rect = new Rectangle(x, y, width, height);
        }

        public override string ToString()
        {
            return space_text;
        }

        public Rectangle Rect { get { return rect; } }
        public int MapID { get { return map_id; } }
    }

    public class SpaceList
    {
        List<Space> space_list;

        public SpaceList()
        {
            space_list = new List<Space>();
        }

        public void LoadFromCSVFile(string file_path)
        {
            CSV csv = new CSV(file_path);
            using (CSV.CSVReader sr = csv.GetReader())
            {
                string[] line = null;
                while ((line = sr.ReadLine()) != null)
                {
                    // Each row has seven fields: 1 is the label, 2 the map id, then x, y, width
                    // and height; field 0 is not read. A non-numeric value throws from int.Parse.
                    if (line.Length != 7)
                        throw new InvalidSpaceListFileException();
                    space_list.Add(new Space(line[1], int.Parse(line[2]), int.Parse(line[3]), int.Parse(line[4]), int.Parse(line[5]), int.Parse(line[6])));
                }
            }
        }

        public Space GetSpaceById(int id)
        {
            // The id is zero-based; an id outside the loaded rows throws
            // ArgumentOutOfRangeException.
            return space_list[id];
        }

        public void ForEach(Action<Space, int> action)
        {
            for (int i = 0; i < space_list.Count; i++)
            {
                action(space_list[i], i);
            }
        }
    }


    public class InvalidSpaceListFileException : Exception
    {
        public InvalidSpaceListFileException() : base() { }
    }
}

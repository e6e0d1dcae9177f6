/*
 * Tests the program's CSV handling by writing small CSV texts to temporary files and loading them
 * through the circle, space, map and check lists. Check lists are loaded against the sample circle
 * list, because their rows refer to circles by id. Loaders are expected to reject bad files by
 * throwing, and the exception type is checked by its name. The merge test seeds a check list first
 * and then loads a file over it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ReitaisaiCheckTool.Tests
{
    /// <summary>
    /// The rules under the jobs: the CSV format, the loaders' column checks and the checklist's
    /// merge on load.
    /// </summary>
    public class RuleTests
    {
        static string DataFile(string name)
        {
            // Sample files are looked up in a data folder beside the test executable, so they must
            // be copied there with the build.
            return Path.Combine(Application.StartupPath, "data", name);
        }

        static string WriteTemp(string text)
        {
            string file_path = MainWindowTests.TempFile(".csv");
            File.WriteAllText(file_path, text);
            return file_path;
        }

        static CircleList SampleCircles()
        {
            var circle_list = new CircleList();
            circle_list.LoadFromCSVFile(DataFile("circle-list.csv"));
            return circle_list;
        }

        [Fact]
        public void QuotedFieldsKeepCommasQuotesAndLineBreaks()
        {
            var circle_list = new CircleList();
            // Row 0 holds a name with a comma and doubled quotes, and a quoted pen name with a
            // line break. Row 1 holds empty quoted fields.
            circle_list.LoadFromCSVFile(WriteTemp("1,0,,\"a,\"\"b\"\"\",\"x\ny\"\n2,1,\"\",plain,\"\"\n"));
            Assert.Equal(2, circle_list.Length);
            Assert.Equal("a,\"b\"", circle_list.GetCircleById(0).Name);
            // A line break inside quotes comes back as Environment.NewLine, not as the file's bare
            // newline.
            Assert.Equal("x" + Environment.NewLine + "y", circle_list.GetCircleById(0).PenName);
            Assert.Equal("", circle_list.GetCircleById(1).PenName);

            var check_list = new CheckList();
            check_list.CheckCircle(circle_list.GetCircleById(1), 2);
            check_list.GetCheckListNodeByCircle(circle_list.GetCircleById(1)).Memo = "\"1\",\n\n,2\"";
            string file_path = MainWindowTests.TempFile(".csv");
            // Round-trips a memo of quotes, commas and blank lines through store and load, so the
            // writer must quote what the reader expects.
            check_list.StoreToCSVFile(file_path, circle_list);
            var loaded = new CheckList();
            loaded.LoadFromCSVFile(file_path, circle_list);
            Assert.Equal("\"1\"," + Environment.NewLine + Environment.NewLine + ",2\"", loaded.GetCheckListNodeByCircle(circle_list.GetCircleById(1)).Memo);
        }

        [Fact]
        public void LoadersRefuseLinesWithTheWrongNumberOfColumns()
        {
            // The two rows have different column counts, so this file is expected to be refused.
            Assert.Throws<InvalidSpaceListFileException>(() => new SpaceList().LoadFromCSVFile(WriteTemp("1,あ01a,0,40,40,60,40\n2,あ01b,0,100,40,60\n")));
            Assert.Equal("InvalidCircleListFileException", Assert.ThrowsAny<Exception>(() => new CircleList().LoadFromCSVFile(WriteTemp("1,0,,name\n"))).GetType().Name);
            Assert.Equal("InvalidMapFileException", Assert.ThrowsAny<Exception>(() => new Map().LoadFromCSVFile(WriteTemp("0,東ホール\n"), DataFile("img/"))).GetType().Name);

            var circle_list = SampleCircles();
            // A bad colour header or colour line leaves the palette as it was.
            foreach (string text in new[] { "1,2\n", "1\n1\n" })
            {
                var check_list = new CheckList();
                var colors = check_list.Colors;
                Assert.Equal("InvalidCheckListFileException", Assert.ThrowsAny<Exception>(() => check_list.LoadFromCSVFile(WriteTemp(text), circle_list)).GetType().Name);
                Assert.Same(colors, check_list.Colors);
            }
            // The header and colour line are like those in the merge test, but the circle row has
            // two columns where three are expected.
            Assert.Equal("InvalidCheckListFileException", Assert.ThrowsAny<Exception>(() => new CheckList().LoadFromCSVFile(WriteTemp("1\n1,1\n0,0\n"), circle_list)).GetType().Name);
        }

        [Fact]
        public void LoadingMergesIntoTheListAndOverwritesListedCircles()
        {
            var circle_list = SampleCircles();
            var check_list = new CheckList();
            check_list.CheckCircle(circle_list.GetCircleById(0), 1);
            check_list.GetCheckListNodeByCircle(circle_list.GetCircleById(0)).Memo = "old";
            check_list.CheckCircle(circle_list.GetCircleById(1), 2);

            // Header says one colour, then the colour line, then circle 0 gets colour 4 and memo
            // "new", and circle 5 gets colour 3 with an empty memo.
            check_list.LoadFromCSVFile(WriteTemp("1\n0,0\n0,4,new\n5,3,\n"), circle_list);
            Assert.Single(check_list.Colors);
            var node = check_list.GetCheckListNodeByCircle(circle_list.GetCircleById(0));
            Assert.Equal(4, node.ColorIndex);
            Assert.Equal("new", node.Memo);
            Assert.Equal(2, check_list.GetCheckListNodeByCircle(circle_list.GetCircleById(1)).ColorIndex);
            Assert.Equal(3, check_list.GetCheckListNodeByCircle(circle_list.GetCircleById(5)).ColorIndex);
            // Circle 0 is overwritten, circle 1 is kept and circle 5 is added, which makes three
            // nodes in all.
            int count = 0;
            check_list.ForEach((n, i) => ++count);
            Assert.Equal(3, count);
        }
    }
}

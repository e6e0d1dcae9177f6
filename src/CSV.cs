/*
 * Reads and writes comma-separated text files in UTF-8 for the list classes. A CSV object only
 * remembers a path. GetReader and GetWriter each open a new stream on that path, so the caller
 * owns the returned object and must dispose it, usually with using. CSVReader.ReadLine turns one
 * record into a string array, joining physical lines while a quoted field is still open. CSVWriter
 * quotes every field so the reader can parse it back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ReitaisaiCheckTool
{
    class CSV
    {
        public class CSVReader : IDisposable
        {
            StreamReader sr;

            public CSVReader(string file_path)
            {
                sr = new StreamReader(file_path, Encoding.UTF8);
            }

            public void Dispose()
            {
                sr.Dispose();
            }

            /// <summary>
            /// Scans the text one character at a time with two flags. is_inner_doublequote is true
            /// while inside a quoted field. is_in_word is set just after a closing quote, so a
            /// quote that follows at once is taken as an escaped quote. Example: "a""b" parses as
            /// a"b, and "x,y" keeps its comma. Returns null only when no line could be read, and an
            /// empty line yields one empty field.
            /// </summary>
            public string[] ReadLine()
            {
                bool is_inner_doublequote = false;
                bool is_in_word = false;
                List<string> values = new List<string>();
                // The first field exists before any character is read, so a returned record always
                // has at least one value.
                values.Add("");
                int position = 0;  

                bool is_loaded = false;  
                while (true)
                {
                    string nextLine = sr.ReadLine();
                    if (nextLine == null)
                        break;

                    is_loaded = true;
                    for (int i = 0; i < nextLine.Length; i++)
                    {
                        char c = nextLine[i];
                        switch (c)
                        {
                            // Quote characters are not added to the value, except the second quote
                            // of a doubled pair.
                            case '"':
                                if (is_inner_doublequote)
                                {
                                    is_inner_doublequote = false;
                                    is_in_word = true;
                                    continue;
                                }
                                else if (is_in_word)
                                {
                                    values[position] += '"';
                                    is_in_word = false;
                                }

                                is_inner_doublequote = true;
                                break;
                            case ',':
                                is_in_word = false;
                                if (is_inner_doublequote)
                                    values[position] += nextLine[i];
                                else
                                {
                                    ++position;
                                    values.Add("");
                                }
                                break;
                            default:
                                is_in_word = false;
                                values[position] += nextLine[i];
                                break;
                        }
                    }
                    // A quote still open at the end of the line means the field spans lines, so
                    // the line break is kept and the next line is read into the same field.
                    if (!is_inner_doublequote)
                        break;

                    values[position] += Environment.NewLine;
                }

                if (!is_loaded)
                    return null;
                return values.ToArray();
            }
        }

        public class CSVWriter : IDisposable
        {
            StreamWriter sw;

            public CSVWriter(string file_path)
            {
                // Passing false truncates an existing file, so the output replaces the old
                // contents.
                sw = new StreamWriter(file_path, false, Encoding.UTF8);
            }

            public void Dispose()
            {
                sw.Dispose();
            }

            /// <summary>
            /// Each field is wrapped in quotes with inner quotes doubled, so commas, quotes and
            /// line breaks survive a round trip through CSVReader.
            /// </summary>
            public void WriteLine(string[] strs)
            {
                string line = "";
                bool is_first = true;

                foreach (string s in strs)
                {
                    if (is_first)
                        is_first = false;
                    else
                        line += ",";

                    line += "\"" + s.Replace("\"", "\"\"") + "\"";
                }

                sw.WriteLine(line);
            }

            /// <summary>
            /// Writes the ToString text of each argument. An argument that is already a string[]
            /// binds to the other overload instead.
            /// </summary>
            public void WriteLine(params object[] args)
            {
                string[] strs = new string[args.Length];
                for (int i=0; i<strs.Length; i++)
                {
                    strs[i] = args[i].ToString();
                }
                WriteLine(strs);
            }

        }

        private string file_path;

        public CSV(string file_path)
        {
            this.file_path = file_path;
        }

        public CSVReader GetReader()
        {
            return new CSVReader(file_path);
        }

        public CSVWriter GetWriter()
        {
            return new CSVWriter(file_path);
        }
    }
}

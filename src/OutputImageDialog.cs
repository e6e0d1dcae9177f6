/*
 * Collects an output folder, a file-name prefix and an image format, each property reading or
 * writing its control directly.
 */
using System;
using System.Windows.Forms;

namespace ReitaisaiCheckTool
{
    public partial class OutputImageDialog : Form
    {
        public enum OutputFormats
        {
            CheckList,
            Map
        }

        public OutputImageDialog()
        {
            InitializeComponent();
        }

        public string OutputPath
        {
            get { return output_path_text_box.Text; }
            set { output_path_text_box.Text = value; }
        }

        public string OutputFilePrefix
        {
            get { return prefix_text_box.Text; }
            set { prefix_text_box.Text = value; }
        }

        public OutputFormats OutputFormat
        {
            // Anything but the map button checked counts as CheckList, including neither button
            // checked.
            get { return map_radio_button.Checked ? OutputFormats.Map : OutputFormats.CheckList; }
        }

        private void browse_button_Click(object sender, EventArgs e)
        {
            // Browsing starts at the typed path; a cancelled browse keeps the text.
            folder_browser_dialog.SelectedPath = output_path_text_box.Text;
            if (folder_browser_dialog.ShowDialog(this) == DialogResult.OK)
            {
                output_path_text_box.Text = folder_browser_dialog.SelectedPath;
            }
        }
    }
}

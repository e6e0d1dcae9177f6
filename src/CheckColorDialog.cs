using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ReitaisaiCheckTool
{
    public partial class CheckColorDialog : Form
    {
        private CheckList.Color[] colors;

        public CheckColorDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dialog edits copies, so the caller's colours change only when it takes these back
        /// after OK. One row is added per colour, so the number of colours stays as given.
        /// </summary>
        public CheckList.Color[] Colors
        {
            get { return colors; }
            set
            {
                colors = value.Select(color => color.Copy()).ToArray();

                color_table.SuspendLayout();
                for (int i = 0; i < colors.Length; ++i)
                {
                    var color = colors[i];
                    var label = new Label();
                    label.Anchor = AnchorStyles.Left;
                    label.AutoSize = true;
                    label.Text = "チェック色" + (1 + i);
                    color_table.Controls.Add(label, 0, 1 + i);
                    color_table.Controls.Add(CreateColorButton(() => color.DisplayColor, (Color c) => color.DisplayColor = c), 1, 1 + i);
                    color_table.Controls.Add(CreateColorButton(() => color.PrintColor, (Color c) => color.PrintColor = c), 2, 1 + i);
                }
                color_table.ResumeLayout();
            }
        }

        /// <summary>
        /// The button shows the colour as its background, and a click changes it through the
        /// standard colour dialog.
        /// </summary>
        private Button CreateColorButton(Func<Color> get_color, Action<Color> set_color)
        {
            var button = new Button();
            button.BackColor = get_color();
            button.Size = new Size(60, 23);
            button.Click += (object sender, EventArgs e) =>
            {
                color_dialog.Color = get_color();
                if (color_dialog.ShowDialog(this) == DialogResult.OK)
                {
                    set_color(color_dialog.Color);
                    button.BackColor = color_dialog.Color;
                }
            };
            return button;
        }
    }
}

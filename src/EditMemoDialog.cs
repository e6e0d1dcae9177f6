/*
 * Edits one memo: Memo reads and writes the multiline text box's text directly, keeping no
 * separate copy.
 */
using System;
using System.Windows.Forms;

namespace ReitaisaiCheckTool
{
    public partial class EditMemoDialog : Form
    {
        public EditMemoDialog()
        {
            InitializeComponent();
        }

        public string Memo
        {
            get { return memo_text_box.Text; }
            set { memo_text_box.Text = value; }
        }
    }
}

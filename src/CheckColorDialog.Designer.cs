namespace ReitaisaiCheckTool
{
    partial class CheckColorDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.color_table = new System.Windows.Forms.TableLayoutPanel();
            this.display_color_label = new System.Windows.Forms.Label();
            this.print_color_label = new System.Windows.Forms.Label();
            this.button_panel = new System.Windows.Forms.Panel();
            this.ok_button = new System.Windows.Forms.Button();
            this.cancel_button = new System.Windows.Forms.Button();
            this.color_dialog = new System.Windows.Forms.ColorDialog();
            this.color_table.SuspendLayout();
            this.button_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // color_table
            // 
            this.color_table.AutoSize = true;
            this.color_table.ColumnCount = 3;
            this.color_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.color_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.color_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.color_table.Controls.Add(this.display_color_label, 1, 0);
            this.color_table.Controls.Add(this.print_color_label, 2, 0);
            this.color_table.Dock = System.Windows.Forms.DockStyle.Top;
            this.color_table.Location = new System.Drawing.Point(0, 0);
            this.color_table.Name = "color_table";
            this.color_table.Padding = new System.Windows.Forms.Padding(9);
            this.color_table.Size = new System.Drawing.Size(264, 289);
            this.color_table.TabIndex = 0;
            // 
            // display_color_label
            // 
            this.display_color_label.AutoSize = true;
            this.display_color_label.Name = "display_color_label";
            this.display_color_label.Text = "表示色";
            // 
            // print_color_label
            // 
            this.print_color_label.AutoSize = true;
            this.print_color_label.Name = "print_color_label";
            this.print_color_label.Text = "印刷色";
            // 
            // button_panel
            // 
            this.button_panel.Controls.Add(this.ok_button);
            this.button_panel.Controls.Add(this.cancel_button);
            this.button_panel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.button_panel.Location = new System.Drawing.Point(0, 289);
            this.button_panel.Name = "button_panel";
            this.button_panel.Size = new System.Drawing.Size(264, 35);
            this.button_panel.TabIndex = 1;
            // 
            // ok_button
            // 
            this.ok_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ok_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok_button.Location = new System.Drawing.Point(96, 6);
            this.ok_button.Name = "ok_button";
            this.ok_button.Size = new System.Drawing.Size(75, 23);
            this.ok_button.TabIndex = 0;
            this.ok_button.Text = "OK";
            this.ok_button.UseVisualStyleBackColor = true;
            // 
            // cancel_button
            // 
            this.cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_button.Location = new System.Drawing.Point(177, 6);
            this.cancel_button.Name = "cancel_button";
            this.cancel_button.Size = new System.Drawing.Size(75, 23);
            this.cancel_button.TabIndex = 1;
            this.cancel_button.Text = "キャンセル";
            this.cancel_button.UseVisualStyleBackColor = true;
            // 
            // CheckColorDialog
            // 
            this.AcceptButton = this.ok_button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel_button;
            this.ClientSize = new System.Drawing.Size(264, 324);
            this.Controls.Add(this.color_table);
            this.Controls.Add(this.button_panel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckColorDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "チェック色の編集";
            this.color_table.ResumeLayout(false);
            this.color_table.PerformLayout();
            this.button_panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel color_table;
        private System.Windows.Forms.Label display_color_label;
        private System.Windows.Forms.Label print_color_label;
        private System.Windows.Forms.Panel button_panel;
        private System.Windows.Forms.Button ok_button;
        private System.Windows.Forms.Button cancel_button;
        private System.Windows.Forms.ColorDialog color_dialog;
    }
}

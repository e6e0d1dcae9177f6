namespace ReitaisaiCheckTool
{
    partial class OutputImageDialog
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
            this.output_path_label = new System.Windows.Forms.Label();
            this.output_path_text_box = new System.Windows.Forms.TextBox();
            this.browse_button = new System.Windows.Forms.Button();
            this.prefix_label = new System.Windows.Forms.Label();
            this.prefix_text_box = new System.Windows.Forms.TextBox();
            this.format_group_box = new System.Windows.Forms.GroupBox();
            this.checklist_radio_button = new System.Windows.Forms.RadioButton();
            this.map_radio_button = new System.Windows.Forms.RadioButton();
            this.ok_button = new System.Windows.Forms.Button();
            this.cancel_button = new System.Windows.Forms.Button();
            this.folder_browser_dialog = new System.Windows.Forms.FolderBrowserDialog();
            this.format_group_box.SuspendLayout();
            this.SuspendLayout();
            // 
            // output_path_label
            // 
            this.output_path_label.AutoSize = true;
            this.output_path_label.Location = new System.Drawing.Point(12, 15);
            this.output_path_label.Name = "output_path_label";
            this.output_path_label.Text = "出力先フォルダ";
            // 
            // output_path_text_box
            // 
            this.output_path_text_box.Location = new System.Drawing.Point(110, 12);
            this.output_path_text_box.Name = "output_path_text_box";
            this.output_path_text_box.Size = new System.Drawing.Size(200, 19);
            this.output_path_text_box.TabIndex = 0;
            // 
            // browse_button
            // 
            this.browse_button.Location = new System.Drawing.Point(316, 10);
            this.browse_button.Name = "browse_button";
            this.browse_button.Size = new System.Drawing.Size(60, 23);
            this.browse_button.TabIndex = 1;
            this.browse_button.Text = "参照...";
            this.browse_button.UseVisualStyleBackColor = true;
            this.browse_button.Click += new System.EventHandler(this.browse_button_Click);
            // 
            // prefix_label
            // 
            this.prefix_label.AutoSize = true;
            this.prefix_label.Location = new System.Drawing.Point(12, 45);
            this.prefix_label.Name = "prefix_label";
            this.prefix_label.Text = "ファイル名の接頭辞";
            // 
            // prefix_text_box
            // 
            this.prefix_text_box.Location = new System.Drawing.Point(110, 42);
            this.prefix_text_box.Name = "prefix_text_box";
            this.prefix_text_box.Size = new System.Drawing.Size(100, 19);
            this.prefix_text_box.TabIndex = 2;
            // 
            // format_group_box
            // 
            this.format_group_box.Controls.Add(this.checklist_radio_button);
            this.format_group_box.Controls.Add(this.map_radio_button);
            this.format_group_box.Location = new System.Drawing.Point(12, 72);
            this.format_group_box.Name = "format_group_box";
            this.format_group_box.Size = new System.Drawing.Size(364, 48);
            this.format_group_box.TabIndex = 3;
            this.format_group_box.TabStop = false;
            this.format_group_box.Text = "出力形式";
            // 
            // checklist_radio_button
            // 
            this.checklist_radio_button.AutoSize = true;
            this.checklist_radio_button.Checked = true;
            this.checklist_radio_button.Location = new System.Drawing.Point(12, 20);
            this.checklist_radio_button.Name = "checklist_radio_button";
            this.checklist_radio_button.TabIndex = 0;
            this.checklist_radio_button.TabStop = true;
            this.checklist_radio_button.Text = "チェックリスト";
            this.checklist_radio_button.UseVisualStyleBackColor = true;
            // 
            // map_radio_button
            // 
            this.map_radio_button.AutoSize = true;
            this.map_radio_button.Location = new System.Drawing.Point(140, 20);
            this.map_radio_button.Name = "map_radio_button";
            this.map_radio_button.TabIndex = 1;
            this.map_radio_button.Text = "マップ";
            this.map_radio_button.UseVisualStyleBackColor = true;
            // 
            // ok_button
            // 
            this.ok_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok_button.Location = new System.Drawing.Point(220, 130);
            this.ok_button.Name = "ok_button";
            this.ok_button.Size = new System.Drawing.Size(75, 23);
            this.ok_button.TabIndex = 4;
            this.ok_button.Text = "OK";
            this.ok_button.UseVisualStyleBackColor = true;
            // 
            // cancel_button
            // 
            this.cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_button.Location = new System.Drawing.Point(301, 130);
            this.cancel_button.Name = "cancel_button";
            this.cancel_button.Size = new System.Drawing.Size(75, 23);
            this.cancel_button.TabIndex = 5;
            this.cancel_button.Text = "キャンセル";
            this.cancel_button.UseVisualStyleBackColor = true;
            // 
            // OutputImageDialog
            // 
            this.AcceptButton = this.ok_button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel_button;
            this.ClientSize = new System.Drawing.Size(388, 165);
            this.Controls.Add(this.output_path_label);
            this.Controls.Add(this.output_path_text_box);
            this.Controls.Add(this.browse_button);
            this.Controls.Add(this.prefix_label);
            this.Controls.Add(this.prefix_text_box);
            this.Controls.Add(this.format_group_box);
            this.Controls.Add(this.ok_button);
            this.Controls.Add(this.cancel_button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OutputImageDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "画像を出力";
            this.format_group_box.ResumeLayout(false);
            this.format_group_box.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label output_path_label;
        private System.Windows.Forms.TextBox output_path_text_box;
        private System.Windows.Forms.Button browse_button;
        private System.Windows.Forms.Label prefix_label;
        private System.Windows.Forms.TextBox prefix_text_box;
        private System.Windows.Forms.GroupBox format_group_box;
        private System.Windows.Forms.RadioButton checklist_radio_button;
        private System.Windows.Forms.RadioButton map_radio_button;
        private System.Windows.Forms.Button ok_button;
        private System.Windows.Forms.Button cancel_button;
        private System.Windows.Forms.FolderBrowserDialog folder_browser_dialog;
    }
}

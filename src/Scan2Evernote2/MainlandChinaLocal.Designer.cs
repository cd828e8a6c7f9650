namespace Scan2Evernote2
{
    partial class MainlandChinaLocal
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
            this.label_Local = new System.Windows.Forms.Label();
            this.comboBox_Local = new System.Windows.Forms.ComboBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Local
            // 
            this.label_Local.AutoSize = true;
            this.label_Local.Location = new System.Drawing.Point(12, 12);
            this.label_Local.Name = "label_Local";
            this.label_Local.TabIndex = 0;
            // 
            // comboBox_Local
            // 
            this.comboBox_Local.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Local.Location = new System.Drawing.Point(12, 36);
            this.comboBox_Local.Name = "comboBox_Local";
            this.comboBox_Local.Size = new System.Drawing.Size(270, 20);
            this.comboBox_Local.TabIndex = 1;
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(192, 68);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(90, 23);
            this.button_OK.TabIndex = 2;
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // MainlandChinaLocal
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 103);
            this.ControlBox = false;
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.comboBox_Local);
            this.Controls.Add(this.label_Local);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MainlandChinaLocal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.MainlandChinaLocal_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label_Local;
        private System.Windows.Forms.ComboBox comboBox_Local;
        private System.Windows.Forms.Button button_OK;
    }
}

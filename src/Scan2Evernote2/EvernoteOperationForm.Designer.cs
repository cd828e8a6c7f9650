namespace Scan2Evernote2
{
    partial class EvernoteOperationForm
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
            this.pictureBox_Spinner = new System.Windows.Forms.PictureBox();
            this.label_Description = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.button_interruption = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Spinner)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox_Spinner
            // 
            this.pictureBox_Spinner.Location = new System.Drawing.Point(12, 11);
            this.pictureBox_Spinner.Name = "pictureBox_Spinner";
            this.pictureBox_Spinner.Size = new System.Drawing.Size(55, 55);
            this.pictureBox_Spinner.TabIndex = 0;
            this.pictureBox_Spinner.TabStop = false;
            // 
            // label_Description
            // 
            this.label_Description.AutoSize = true;
            this.label_Description.Location = new System.Drawing.Point(73, 12);
            this.label_Description.Name = "label_Description";
            this.label_Description.Size = new System.Drawing.Size(35, 12);
            this.label_Description.TabIndex = 0;
            this.label_Description.Text = "label1";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(73, 27);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(314, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // button_interruption
            // 
            this.button_interruption.Location = new System.Drawing.Point(393, 27);
            this.button_interruption.Name = "button_interruption";
            this.button_interruption.Size = new System.Drawing.Size(90, 23);
            this.button_interruption.TabIndex = 2;
            this.button_interruption.Text = "button1";
            this.button_interruption.UseVisualStyleBackColor = true;
            this.button_interruption.Click += new System.EventHandler(this.button_interruption_Click);
            // 
            // EvernoteOperationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 78);
            this.ControlBox = false;
            this.Controls.Add(this.button_interruption);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label_Description);
            this.Controls.Add(this.pictureBox_Spinner);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(506, 116);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(506, 116);
            this.Name = "EvernoteOperationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EvernoteOperationForm_FormClosing);
            this.Load += new System.EventHandler(this.EvernoteOperationForm_Load);
            this.Shown += new System.EventHandler(this.EvernoteOperationForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Spinner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBox_Spinner;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button button_interruption;
        public System.Windows.Forms.Label label_Description;
    }
}

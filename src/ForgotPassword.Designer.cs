namespace talnenor
{
    partial class ForgotPassword
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForgotPassword));
            this.label2 = new System.Windows.Forms.Label();
            this.txt_FPEmailAddress = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txt_FPRetypeEmailAddress = new System.Windows.Forms.TextBox();
            this.btn_FPSendRequest = new System.Windows.Forms.Button();
            this.btn_FPCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Your Email address:";
            // 
            // txt_FPEmailAddress
            // 
            this.txt_FPEmailAddress.Location = new System.Drawing.Point(123, 38);
            this.txt_FPEmailAddress.Name = "txt_FPEmailAddress";
            this.txt_FPEmailAddress.Size = new System.Drawing.Size(200, 20);
            this.txt_FPEmailAddress.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(317, 25);
            this.label1.TabIndex = 10;
            this.label1.Text = "Please type your email address";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Re-type Email address:";
            // 
            // txt_FPRetypeEmailAddress
            // 
            this.txt_FPRetypeEmailAddress.Location = new System.Drawing.Point(123, 66);
            this.txt_FPRetypeEmailAddress.Name = "txt_FPRetypeEmailAddress";
            this.txt_FPRetypeEmailAddress.Size = new System.Drawing.Size(200, 20);
            this.txt_FPRetypeEmailAddress.TabIndex = 12;
            // 
            // btn_FPSendRequest
            // 
            this.btn_FPSendRequest.Location = new System.Drawing.Point(123, 99);
            this.btn_FPSendRequest.Name = "btn_FPSendRequest";
            this.btn_FPSendRequest.Size = new System.Drawing.Size(83, 23);
            this.btn_FPSendRequest.TabIndex = 14;
            this.btn_FPSendRequest.Text = "Send Request";
            this.btn_FPSendRequest.UseVisualStyleBackColor = true;
            this.btn_FPSendRequest.Click += new System.EventHandler(this.btn_FPSendRequest_Click);
            // 
            // btn_FPCancel
            // 
            this.btn_FPCancel.Location = new System.Drawing.Point(209, 98);
            this.btn_FPCancel.Name = "btn_FPCancel";
            this.btn_FPCancel.Size = new System.Drawing.Size(75, 23);
            this.btn_FPCancel.TabIndex = 15;
            this.btn_FPCancel.Text = "Cancel";
            this.btn_FPCancel.UseVisualStyleBackColor = true;
            this.btn_FPCancel.Click += new System.EventHandler(this.btn_FPCancel_Click);
            // 
            // ForgotPassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 131);
            this.Controls.Add(this.btn_FPCancel);
            this.Controls.Add(this.btn_FPSendRequest);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txt_FPRetypeEmailAddress);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txt_FPEmailAddress);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ForgotPassword";
            this.Text = "Forgot Password";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_FPEmailAddress;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txt_FPRetypeEmailAddress;
        private System.Windows.Forms.Button btn_FPSendRequest;
        private System.Windows.Forms.Button btn_FPCancel;
    }
}

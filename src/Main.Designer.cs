using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Launcher
{
    partial class Main
    {
        private IContainer components;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Launcher.Main));
            this.progressBar1 = new Launcher.ColorProgressBar();
            this.txtnetworkinfo = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblServerVersion = new System.Windows.Forms.Label();
            this.lblClientVersion = new System.Windows.Forms.Label();
            this.downloadLbl = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.closeBtn = new System.Windows.Forms.Button();
            this.checkInfo = new System.ComponentModel.BackgroundWorker();
            this.minimizeBtn = new System.Windows.Forms.Button();
            this.downloadUpdate = new System.ComponentModel.BackgroundWorker();
            this.downloadClient = new System.ComponentModel.BackgroundWorker();
            this.XuLyViRut = new System.ComponentModel.BackgroundWorker();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            this.progressBar1.BarColor = System.Drawing.Color.DarkOrange;
            this.progressBar1.BorderColor = System.Drawing.Color.Black;
            this.progressBar1.FillStyle = Launcher.ColorProgressBar.FillStyles.Solid;
            this.progressBar1.Location = new System.Drawing.Point(26, 381);
            this.progressBar1.Maximum = 100;
            this.progressBar1.Minimum = 0;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(508, 15);
            this.progressBar1.Step = 10;
            this.progressBar1.TabIndex = 1;
            this.progressBar1.Value = 0;
            this.txtnetworkinfo.AutoSize = true;
            this.txtnetworkinfo.BackColor = System.Drawing.Color.Transparent;
            this.txtnetworkinfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtnetworkinfo.ForeColor = System.Drawing.Color.Transparent;
            this.txtnetworkinfo.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtnetworkinfo.Location = new System.Drawing.Point(430, 401);
            this.txtnetworkinfo.Name = "txtnetworkinfo";
            this.txtnetworkinfo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtnetworkinfo.Size = new System.Drawing.Size(105, 13);
            this.txtnetworkinfo.TabIndex = 31;
            this.txtnetworkinfo.Text = "Tốc độ tải: 1,2 Mb/s";
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(24, 401);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 30;
            this.label1.Text = "Tiến trình:";
            this.lblServerVersion.AutoSize = true;
            this.lblServerVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblServerVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblServerVersion.ForeColor = System.Drawing.Color.White;
            this.lblServerVersion.Location = new System.Drawing.Point(369, 362);
            this.lblServerVersion.Name = "lblServerVersion";
            this.lblServerVersion.Size = new System.Drawing.Size(97, 13);
            this.lblServerVersion.TabIndex = 29;
            this.lblServerVersion.Text = "Current version:";
            this.lblClientVersion.AutoSize = true;
            this.lblClientVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblClientVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblClientVersion.ForeColor = System.Drawing.Color.White;
            this.lblClientVersion.Location = new System.Drawing.Point(24, 362);
            this.lblClientVersion.Name = "lblClientVersion";
            this.lblClientVersion.Size = new System.Drawing.Size(91, 13);
            this.lblClientVersion.TabIndex = 28;
            this.lblClientVersion.Text = "Latest version:";
            this.downloadLbl.AutoSize = true;
            this.downloadLbl.BackColor = System.Drawing.Color.Transparent;
            this.downloadLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.downloadLbl.ForeColor = System.Drawing.Color.Transparent;
            this.downloadLbl.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.downloadLbl.Location = new System.Drawing.Point(84, 401);
            this.downloadLbl.Name = "downloadLbl";
            this.downloadLbl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.downloadLbl.Size = new System.Drawing.Size(225, 13);
            this.downloadLbl.TabIndex = 27;
            this.downloadLbl.Text = "updated successfully! Using the latest version!";
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Location = new System.Drawing.Point(586, 360);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(166, 68);
            this.pictureBox1.TabIndex = 32;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.closeBtn.BackColor = System.Drawing.Color.Transparent;
            this.closeBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.closeBtn.FlatAppearance.BorderSize = 0;
            this.closeBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeBtn.Image = global::Launcher.Properties.Resources.close1;
            this.closeBtn.Location = new System.Drawing.Point(773, 2);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(25, 22);
            this.closeBtn.TabIndex = 34;
            this.closeBtn.UseVisualStyleBackColor = false;
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            this.closeBtn.MouseEnter += new System.EventHandler(this.closeBtn_MouseEnter);
            this.closeBtn.MouseLeave += new System.EventHandler(this.closeBtn_MouseLeave);
            this.checkInfo.DoWork += new System.ComponentModel.DoWorkEventHandler(this.checkInfo_DoWork);
            this.checkInfo.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.checkInfo_RunWorkerCompleted);
            this.minimizeBtn.BackColor = System.Drawing.Color.Transparent;
            this.minimizeBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.minimizeBtn.FlatAppearance.BorderSize = 0;
            this.minimizeBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.minimizeBtn.Image = global::Launcher.Properties.Resources.mini2;
            this.minimizeBtn.Location = new System.Drawing.Point(745, 2);
            this.minimizeBtn.Name = "minimizeBtn";
            this.minimizeBtn.Size = new System.Drawing.Size(25, 22);
            this.minimizeBtn.TabIndex = 35;
            this.minimizeBtn.UseVisualStyleBackColor = false;
            this.minimizeBtn.Click += new System.EventHandler(this.minimizeBtn_Click);
            this.minimizeBtn.MouseEnter += new System.EventHandler(this.minimizeBtn_MouseEnter);
            this.minimizeBtn.MouseLeave += new System.EventHandler(this.minimizeBtn_MouseLeave);
            this.downloadUpdate.WorkerReportsProgress = true;
            this.downloadUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.downloadUpdate_DoWork);
            this.downloadUpdate.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.downloadUpdate_ProgressChanged);
            this.downloadUpdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.downloadUpdate_RunWorkerCompleted);
            this.downloadClient.WorkerReportsProgress = true;
            this.downloadClient.DoWork += new System.ComponentModel.DoWorkEventHandler(this.downloadClient_DoWork);
            this.downloadClient.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.downloadClient_ProgressChanged);
            this.downloadClient.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.downloadClient_RunWorkerCompleted);
            this.XuLyViRut.DoWork += new System.ComponentModel.DoWorkEventHandler(this.XuLyViRut_DoWork);
            this.XuLyViRut.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.XuLyViRut_RunWorkerCompleted);
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(800, 348);
            this.webBrowser1.TabIndex = 33;
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(72, 72, 72);
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.minimizeBtn);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.txtnetworkinfo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblServerVersion);
            this.Controls.Add(this.lblClientVersion);
            this.Controls.Add(this.downloadLbl);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Launcher";
            this.Load += new System.EventHandler(this.Main_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Main_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private Launcher.ColorProgressBar progressBar1;
        private System.Windows.Forms.Label txtnetworkinfo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblServerVersion;
        private System.Windows.Forms.Label lblClientVersion;
        private System.Windows.Forms.Label downloadLbl;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button closeBtn;
        private System.ComponentModel.BackgroundWorker checkInfo;
        private System.Windows.Forms.Button minimizeBtn;
        private System.ComponentModel.BackgroundWorker downloadUpdate;
        private System.ComponentModel.BackgroundWorker downloadClient;
        private System.ComponentModel.BackgroundWorker XuLyViRut;
        private System.Windows.Forms.WebBrowser webBrowser1;
    }
}

/*
 * Captures a photo record for each barcode seen by a camera. Frames from one camera are searched
 * for Code 128 barcodes. Each confirmed new code saves a still from that camera and, when a second
 * camera is chosen, one from it too, along with a list row and a line in a daily text file. The
 * constructor fills the camera and mode combo boxes and restores the saved settings.
 * btnStart_Click opens the grabbers and barcode model and starts one display thread per camera,
 * and the scan thread hands confirmed codes to shotThreadFunc on the thread pool. stopScan clears
 * the running flags, joins the threads, closes the grabbers and re-enables the settings controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using HalconDotNet;
using System.Drawing.Imaging;
using System.Threading;
using System.IO;

namespace ExpressScan
{
    public class MainForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the designer's component container only when disposing is true, then lets the
        /// base form dispose its own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.hScanVideo = new HalconDotNet.HWindowControl();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnScanSet = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.combScanSpeed = new System.Windows.Forms.ComboBox();
			this.combScanResolution = new System.Windows.Forms.ComboBox();
			this.combScanCamera = new System.Windows.Forms.ComboBox();
			this.btnStart = new System.Windows.Forms.Button();
			this.btnStop = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.combPersonResolution = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.combPersonSpeed = new System.Windows.Forms.ComboBox();
			this.combPersonCamera = new System.Windows.Forms.ComboBox();
			this.hPersonVideo = new HalconDotNet.HWindowControl();
			this.label1 = new System.Windows.Forms.Label();
			this.labelBarcode = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textSavePath = new System.Windows.Forms.TextBox();
			this.btnOpenPath = new System.Windows.Forms.Button();
			this.btnManualShot = new System.Windows.Forms.Button();
			this.listViewCode = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.btnViewPicture = new System.Windows.Forms.Button();
			this.textManualCode = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// hScanVideo
			// 
			this.hScanVideo.BackColor = System.Drawing.Color.Black;
			this.hScanVideo.BorderColor = System.Drawing.Color.Black;
			this.hScanVideo.ImagePart = new System.Drawing.Rectangle(0, 0, 640, 480);
			this.hScanVideo.Location = new System.Drawing.Point(4, 44);
			this.hScanVideo.Margin = new System.Windows.Forms.Padding(2);
			this.hScanVideo.Name = "hScanVideo";
			this.hScanVideo.Size = new System.Drawing.Size(580, 518);
			this.hScanVideo.TabIndex = 0;
			this.hScanVideo.WindowSize = new System.Drawing.Size(580, 518);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnScanSet);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.combScanSpeed);
			this.groupBox1.Controls.Add(this.combScanResolution);
			this.groupBox1.Controls.Add(this.combScanCamera);
			this.groupBox1.Controls.Add(this.hScanVideo);
			this.groupBox1.Location = new System.Drawing.Point(8, 46);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
			this.groupBox1.Size = new System.Drawing.Size(593, 565);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "扫码相机 (快递出库设备 诚招代理 13800000000 QQ:10000）";
			// 
			// btnScanSet
			// 
			this.btnScanSet.Location = new System.Drawing.Point(540, 17);
			this.btnScanSet.Margin = new System.Windows.Forms.Padding(2);
			this.btnScanSet.Name = "btnScanSet";
			this.btnScanSet.Size = new System.Drawing.Size(44, 23);
			this.btnScanSet.TabIndex = 3;
			this.btnScanSet.Text = "调试";
			this.btnScanSet.UseVisualStyleBackColor = true;
			this.btnScanSet.Click += new System.EventHandler(this.btnScanSet_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(252, 23);
			this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(53, 12);
			this.label4.TabIndex = 2;
			this.label4.Text = "分辨率：";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(4, 22);
			this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(41, 12);
			this.label3.TabIndex = 2;
			this.label3.Text = "相机：";
			// 
			// combScanSpeed
			// 
			this.combScanSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combScanSpeed.FormattingEnabled = true;
			this.combScanSpeed.Items.AddRange(new object[] {
            "快速识别",
            "中速识别",
            "正常速度",
            "低速降频",
            "慢频卡顿"});
			this.combScanSpeed.Location = new System.Drawing.Point(440, 19);
			this.combScanSpeed.Margin = new System.Windows.Forms.Padding(2);
			this.combScanSpeed.Name = "combScanSpeed";
			this.combScanSpeed.Size = new System.Drawing.Size(88, 20);
			this.combScanSpeed.TabIndex = 1;
			this.combScanSpeed.SelectedIndexChanged += new System.EventHandler(this.combScanSpeed_SelectedIndexChanged);
			// 
			// combScanResolution
			// 
			this.combScanResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combScanResolution.FormattingEnabled = true;
			this.combScanResolution.Location = new System.Drawing.Point(308, 20);
			this.combScanResolution.Margin = new System.Windows.Forms.Padding(2);
			this.combScanResolution.Name = "combScanResolution";
			this.combScanResolution.Size = new System.Drawing.Size(118, 20);
			this.combScanResolution.TabIndex = 1;
			// 
			// combScanCamera
			// 
			this.combScanCamera.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combScanCamera.FormattingEnabled = true;
			this.combScanCamera.Location = new System.Drawing.Point(48, 20);
			this.combScanCamera.Margin = new System.Windows.Forms.Padding(2);
			this.combScanCamera.Name = "combScanCamera";
			this.combScanCamera.Size = new System.Drawing.Size(200, 20);
			this.combScanCamera.TabIndex = 1;
			this.combScanCamera.SelectedIndexChanged += new System.EventHandler(this.combScanCamera_SelectedIndexChanged);
			// 
			// btnStart
			// 
			this.btnStart.Location = new System.Drawing.Point(428, 11);
			this.btnStart.Margin = new System.Windows.Forms.Padding(2);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(70, 37);
			this.btnStart.TabIndex = 2;
			this.btnStart.Text = "开始扫描";
			this.btnStart.UseVisualStyleBackColor = true;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// btnStop
			// 
			this.btnStop.Location = new System.Drawing.Point(512, 11);
			this.btnStop.Margin = new System.Windows.Forms.Padding(2);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(70, 37);
			this.btnStop.TabIndex = 2;
			this.btnStop.Text = "停止扫描";
			this.btnStop.UseVisualStyleBackColor = true;
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.combPersonResolution);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.combPersonSpeed);
			this.groupBox2.Controls.Add(this.combPersonCamera);
			this.groupBox2.Controls.Add(this.hPersonVideo);
			this.groupBox2.Location = new System.Drawing.Point(607, 271);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
			this.groupBox2.Size = new System.Drawing.Size(376, 340);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "人像相机";
			// 
			// label6
			// 
			this.label6.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(170, 25);
			this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(53, 12);
			this.label6.TabIndex = 2;
			this.label6.Text = "分辨率：";
			// 
			// combPersonResolution
			// 
			this.combPersonResolution.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.combPersonResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combPersonResolution.FormattingEnabled = true;
			this.combPersonResolution.Location = new System.Drawing.Point(227, 22);
			this.combPersonResolution.Margin = new System.Windows.Forms.Padding(2);
			this.combPersonResolution.Name = "combPersonResolution";
			this.combPersonResolution.Size = new System.Drawing.Size(86, 20);
			this.combPersonResolution.TabIndex = 1;
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(4, 25);
			this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(41, 12);
			this.label5.TabIndex = 2;
			this.label5.Text = "相机：";
			// 
			// combPersonSpeed
			// 
			this.combPersonSpeed.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.combPersonSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combPersonSpeed.FormattingEnabled = true;
			this.combPersonSpeed.Items.AddRange(new object[] {
            "快速",
            "中速",
            "正常",
            "低速",
            "慢频"});
			this.combPersonSpeed.Location = new System.Drawing.Point(317, 22);
			this.combPersonSpeed.Margin = new System.Windows.Forms.Padding(2);
			this.combPersonSpeed.Name = "combPersonSpeed";
			this.combPersonSpeed.Size = new System.Drawing.Size(48, 20);
			this.combPersonSpeed.TabIndex = 1;
			this.combPersonSpeed.SelectedIndexChanged += new System.EventHandler(this.combPersonSpeed_SelectedIndexChanged);
			// 
			// combPersonCamera
			// 
			this.combPersonCamera.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.combPersonCamera.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combPersonCamera.FormattingEnabled = true;
			this.combPersonCamera.Location = new System.Drawing.Point(49, 22);
			this.combPersonCamera.Margin = new System.Windows.Forms.Padding(2);
			this.combPersonCamera.Name = "combPersonCamera";
			this.combPersonCamera.Size = new System.Drawing.Size(113, 20);
			this.combPersonCamera.TabIndex = 1;
			this.combPersonCamera.SelectedIndexChanged += new System.EventHandler(this.combPersonCamera_SelectedIndexChanged);
			// 
			// hPersonVideo
			// 
			this.hPersonVideo.BackColor = System.Drawing.Color.Black;
			this.hPersonVideo.BorderColor = System.Drawing.Color.Black;
			this.hPersonVideo.ImagePart = new System.Drawing.Rectangle(0, 0, 480, 300);
			this.hPersonVideo.Location = new System.Drawing.Point(5, 46);
			this.hPersonVideo.Margin = new System.Windows.Forms.Padding(2);
			this.hPersonVideo.Name = "hPersonVideo";
			this.hPersonVideo.Size = new System.Drawing.Size(367, 292);
			this.hPersonVideo.TabIndex = 0;
			this.hPersonVideo.WindowSize = new System.Drawing.Size(367, 292);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 20);
			this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 12);
			this.label1.TabIndex = 3;
			this.label1.Text = "条码：";
			// 
			// labelBarcode
			// 
			this.labelBarcode.AutoSize = true;
			this.labelBarcode.Font = new System.Drawing.Font("宋体", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.labelBarcode.ForeColor = System.Drawing.Color.Red;
			this.labelBarcode.Location = new System.Drawing.Point(38, 5);
			this.labelBarcode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelBarcode.Name = "labelBarcode";
			this.labelBarcode.Size = new System.Drawing.Size(300, 35);
			this.labelBarcode.TabIndex = 4;
			this.labelBarcode.Text = "Tel:13800000000";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(602, 11);
			this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 12);
			this.label2.TabIndex = 5;
			this.label2.Text = "保存路径：";
			// 
			// textSavePath
			// 
			this.textSavePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textSavePath.Location = new System.Drawing.Point(668, 8);
			this.textSavePath.Margin = new System.Windows.Forms.Padding(2);
			this.textSavePath.Name = "textSavePath";
			this.textSavePath.ReadOnly = true;
			this.textSavePath.Size = new System.Drawing.Size(192, 21);
			this.textSavePath.TabIndex = 6;
			// 
			// btnOpenPath
			// 
			this.btnOpenPath.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnOpenPath.Location = new System.Drawing.Point(865, 7);
			this.btnOpenPath.Margin = new System.Windows.Forms.Padding(2);
			this.btnOpenPath.Name = "btnOpenPath";
			this.btnOpenPath.Size = new System.Drawing.Size(50, 20);
			this.btnOpenPath.TabIndex = 7;
			this.btnOpenPath.Text = "选择";
			this.btnOpenPath.UseVisualStyleBackColor = true;
			this.btnOpenPath.Click += new System.EventHandler(this.btnOpenPath_Click);
			// 
			// btnManualShot
			// 
			this.btnManualShot.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnManualShot.Location = new System.Drawing.Point(919, 32);
			this.btnManualShot.Margin = new System.Windows.Forms.Padding(2);
			this.btnManualShot.Name = "btnManualShot";
			this.btnManualShot.Size = new System.Drawing.Size(64, 28);
			this.btnManualShot.TabIndex = 2;
			this.btnManualShot.Text = "点击拍照";
			this.btnManualShot.UseVisualStyleBackColor = true;
			this.btnManualShot.Click += new System.EventHandler(this.btnManualShot_Click);
			// 
			// listViewCode
			// 
			this.listViewCode.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.listViewCode.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
			this.listViewCode.FullRowSelect = true;
			this.listViewCode.GridLines = true;
			this.listViewCode.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewCode.HideSelection = false;
			this.listViewCode.Location = new System.Drawing.Point(606, 70);
			this.listViewCode.Margin = new System.Windows.Forms.Padding(2);
			this.listViewCode.MultiSelect = false;
			this.listViewCode.Name = "listViewCode";
			this.listViewCode.Size = new System.Drawing.Size(377, 197);
			this.listViewCode.TabIndex = 8;
			this.listViewCode.UseCompatibleStateImageBehavior = false;
			this.listViewCode.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "序号";
			this.columnHeader1.Width = 50;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "快递单号";
			this.columnHeader2.Width = 203;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "扫描时间";
			this.columnHeader3.Width = 130;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "扫描次数";
			this.columnHeader4.Width = 76;
			// 
			// btnViewPicture
			// 
			this.btnViewPicture.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnViewPicture.Location = new System.Drawing.Point(919, 7);
			this.btnViewPicture.Margin = new System.Windows.Forms.Padding(2);
			this.btnViewPicture.Name = "btnViewPicture";
			this.btnViewPicture.Size = new System.Drawing.Size(64, 20);
			this.btnViewPicture.TabIndex = 7;
			this.btnViewPicture.Text = "查看图片";
			this.btnViewPicture.UseVisualStyleBackColor = true;
			this.btnViewPicture.Click += new System.EventHandler(this.btnViewPicture_Click);
			// 
			// textManualCode
			// 
			this.textManualCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textManualCode.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.textManualCode.Location = new System.Drawing.Point(668, 31);
			this.textManualCode.Margin = new System.Windows.Forms.Padding(2);
			this.textManualCode.Name = "textManualCode";
			this.textManualCode.Size = new System.Drawing.Size(245, 29);
			this.textManualCode.TabIndex = 9;
			// 
			// label7
			// 
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(602, 40);
			this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(65, 12);
			this.label7.TabIndex = 5;
			this.label7.Text = "手动单号：";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(994, 622);
			this.Controls.Add(this.textManualCode);
			this.Controls.Add(this.listViewCode);
			this.Controls.Add(this.btnViewPicture);
			this.Controls.Add(this.btnOpenPath);
			this.Controls.Add(this.textSavePath);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelBarcode);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnManualShot);
			this.Controls.Add(this.btnStop);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "快递识别自动拍照出库系统 - 永久免费版 支持6个平台同时出库  (官方网站：WWW.SCANVENDOR.EXAMPLE)";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        private HalconDotNet.HWindowControl hScanVideo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox combScanCamera;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox combPersonCamera;
        private HalconDotNet.HWindowControl hPersonVideo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelBarcode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textSavePath;
        private System.Windows.Forms.Button btnOpenPath;
        private System.Windows.Forms.ComboBox combScanResolution;
        private System.Windows.Forms.ComboBox combPersonResolution;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnManualShot;
        private System.Windows.Forms.ListView listViewCode;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Button btnViewPicture;
        private System.Windows.Forms.Button btnScanSet;
        private System.Windows.Forms.ComboBox combPersonSpeed;
        private System.Windows.Forms.ComboBox combScanSpeed;
        private System.Windows.Forms.TextBox textManualCode;
        private System.Windows.Forms.Label label7;

        #region Halcon 变量
        /// <summary>
        /// Halcon image and region objects are shared between the UI thread, the display threads
        /// and shotThreadFunc; each display loop disposes the previous frame before grabbing the
        /// next.
        /// </summary>
        HObject ho_ScanImage = null, ho_PersonImage = null, ho_SymbolRegions = null;
        /// <summary>
        /// Barcode model created in btnStart_Click and cleared in stopScan, or in the start
        /// handler's failure path.
        /// </summary>
        HTuple hv_BarCodeHandle = null;
        HTuple hv_ScanAcqHandle = null;
        /// <summary>
        /// Stays null when no person camera is selected; several methods test it for null to decide
        /// whether a second camera is in use.
        /// </summary>
        HTuple hv_PersonAcqHandle = null;
        /// <summary>
        /// Written by every FindBarCode call in the scan loop; only its first string is used.
        /// </summary>
        HTuple hv_DecodedDataStrings = new HTuple();
        #endregion

        Thread scanThread = null;  //视频显示线程
        Thread personThread = null;  //视频显示线程
        /// <summary>
        /// Last code that passed the two-frame check; a code equal to it is not queued again until
        /// a different code has been confirmed.
        /// </summary>
        string lastCode = "";
        /// <summary>
        /// Running row number shown in the first list column; it only grows while the form is open.
        /// </summary>
        int totalNum = 0;
        /// <summary>
        /// Counts frames whose decoded code differs from lastCode; it returns to zero only on a
        /// frame where no code is found.
        /// </summary>
        int shotCount = 0;
        /// <summary>
        /// The loop flags are cleared by stopScan; a loop that exits by break with its flag still
        /// set calls stopScan itself.
        /// </summary>
        bool scanRunning = false;
        bool personRunning = false;
        /// <summary>
        /// Maps each camera's index in the camera combo boxes to its distinct mode names, which
        /// fill the resolution combo boxes.
        /// </summary>
        Dictionary<int, List<string>> devices = null;
        /// <summary>
        /// Codes already photographed this session, checked and added under mutex so that pool
        /// threads and the UI thread agree.
        /// </summary>
        List<string> listBarcodes = new List<string>();
        /// <summary>
        /// Frame rates reported by the grabbers; the display loops divide by them to get their
        /// sleep time, and 25 is used until a grabber is opened.
        /// </summary>
        double scanRate = 25;
        double personRate = 25;
        /// <summary>
        /// Per-day folder under the save path, set by createDir; images and the text record are
        /// written here.
        /// </summary>
        string subPath = "";
        /// <summary>
        /// Frame-skip factors chosen by the speed combo boxes; a factor of 4 at 25 fps gives a 160
        /// ms sleep per loop.
        /// </summary>
        int scanSpeedDiv = 1;
        int personSpeedDiv = 1;
        Mutex mutex = new Mutex();

        #region 窗体构造函数

        public MainForm()
        {
            this.InitializeComponent();
            // The form is closed straight away when this file is missing from the startup folder,
            // so none of the camera setup below runs.
            if (!File.Exists(Application.StartupPath + "\\wksc.dll"))
            {
                this.Close();
                return;
            }
            // The stored settings must be read before createDir and before the combo boxes are
            // restored from them.
            SystemConfig.ReadConfig();
            this.columnHeader1.Width = 45;
            this.columnHeader2.Width = 120;
            this.columnHeader3.Width = 140;
            this.columnHeader4.Width = 65;
            this.btnStop.Enabled = false;
            this.btnStart.Enabled = true;
            this.btnManualShot.Enabled = false;
            createDir();

            HTuple hv_device = null;
            HTuple hv_deviceName = null;
            try
            {
                // The DirectShow device query throws when no camera is present; the early return
                // leaves devices null and the combo boxes empty.
                HOperatorSet.InfoFramegrabber("DirectShow", "device", out hv_device, out hv_deviceName);
            }
            catch
            {
                MessageBox.Show("无法获得摄像头列表，请确定你已经把摄像头插入电脑！");
                return;
            }
            string[] deviceName = hv_deviceName.ToSArr();
            int num = deviceName.Length;
            devices = new Dictionary<int, List<string>>();
            int i, j;
            string name;
            // Dictionary keys are the loop index, so they match the item index in both camera
            // combo boxes.
            for (i = 0; i < num; i++)
            {
                name = deviceName[i];
                devices.Add(i, new List<string>());
                this.combScanCamera.Items.Add(name);
                this.combPersonCamera.Items.Add(name);
            }
            // An extra empty entry at the end of the person list means "no person camera";
            // btnStart_Click skips that camera when its text is empty.
            this.combPersonCamera.Items.Add("");

            //获得所有摄像头的模式
            HOperatorSet.InfoFramegrabber("DirectShow", "info_boards", out hv_device, out hv_deviceName);
            string[] modeNames = hv_deviceName.ToSArr();
            char[] separators = { ']', '(' };
            string[] parts;
            num = modeNames.Length;
            for (i = 0; i < num; i++)
            {
                // Mode names containing "yuv" or "default" are skipped, so only the remaining
                // modes are offered.
                if (modeNames[i].Contains("yuv") || modeNames[i].Contains("default")) continue;
                // Example: "[0] mjpg (640x480)" splits on ']' and '(' into "[0", " mjpg " and
                // "640x480)". This gives device 0 and mode "640x480", which is the same pattern
                // btnStart_Click builds to open a camera. Only the single character before ']' is
                // read as the device index.
                parts = modeNames[i].Split(separators);
                j = int.Parse(parts[0].Substring(parts[0].Length - 1, 1));
                name = parts[2].Substring(0, parts[2].Length - 1);
                if (!devices[j].Contains(name)) devices[j].Add(name);
            }
            //默认选上次摄像头
            if (SystemConfig.SCAN_CAMERA != "")
            {
                // Setting SelectedIndex fires the camera handler, which fills the resolution list,
                // so the saved resolution can be looked up on the next line.
                if (-1 != (i = this.combScanCamera.FindStringExact(SystemConfig.SCAN_CAMERA)))
                {
                    this.combScanCamera.SelectedIndex = i;
                    if (-1 != (j = this.combScanResolution.FindStringExact(SystemConfig.SCAN_RESOLUTION))) this.combScanResolution.SelectedIndex = j;
                }
            }
            if (SystemConfig.PERSON_CAMERA != "")
            {
                if (-1 != (i = this.combPersonCamera.FindStringExact(SystemConfig.PERSON_CAMERA)))
                {
                    this.combPersonCamera.SelectedIndex = i;
                    if (-1 != (j = this.combPersonResolution.FindStringExact(SystemConfig.PERSON_RESOLUTION))) this.combPersonResolution.SelectedIndex = j;
                }
            }
            // The saved speed is the item index as text; setting it fires the speed handler, which
            // sets the frame-skip factor.
            this.combScanSpeed.SelectedIndex = int.Parse(SystemConfig.SCAN_SPEED);
            this.combPersonSpeed.SelectedIndex = int.Parse(SystemConfig.PERSON_SPEED);
        }


        #endregion

        //创建保存的目录
        private void createDir()
        {
            // With an empty save path nothing is created and subPath stays as it was, so
            // btnStart_Click refuses to start until a folder is chosen.
            if (SystemConfig.IMAGE_SAVE_PATH != "")
            {
                if (!Directory.Exists(SystemConfig.IMAGE_SAVE_PATH))
                {
                    try
                    {
                        Directory.CreateDirectory(SystemConfig.IMAGE_SAVE_PATH);
                    }
                    catch
                    {
                        MessageBox.Show("无法创建输出目录，请给予软件写入权限！");
                        return;
                    }
                }
                //填充原来的目录
                this.textSavePath.Text = SystemConfig.IMAGE_SAVE_PATH;
                //创建子目录
                subPath = string.Format("{0}\\{1}", SystemConfig.IMAGE_SAVE_PATH, DateTime.Now.ToString("yyyy-M-d"));
                if (!Directory.Exists(subPath))
                {
                    try
                    {
                        Directory.CreateDirectory(subPath);
                    }
                    catch
                    {
                        MessageBox.Show("无法创建输出目录，请给予软件写入权限！");
                        return;
                    }
                }
            }
        }

        //开始扫描
        private void btnStart_Click(object sender, EventArgs e)
        {
            // Start is refused without a scan camera, without a save folder, or when both combo
            // boxes name the same camera.
            if (this.combScanCamera.Text == "")
            {
                MessageBox.Show("请选择快递单扫码相机");
                return;
            }
            if (this.textSavePath.Text == "")
            {
                MessageBox.Show("请选择照片保存的输出目录");
                this.textSavePath.Focus();
                return;
            }
            if (this.combScanCamera.Text == this.combPersonCamera.Text)
            {
                MessageBox.Show("扫码相机和人像相机不能为同一相机");
                return;
            }
            //打开相机
            try
            {
                HOperatorSet.GenEmptyObj(out ho_ScanImage);
                HOperatorSet.GenEmptyObj(out ho_SymbolRegions);
                //生成条形码模型
                HOperatorSet.CreateBarCodeModel(new HTuple(), new HTuple(), out hv_BarCodeHandle);
                HOperatorSet.SetBarCodeParam(hv_BarCodeHandle, "min_code_length", 10);
                HOperatorSet.SetBarCodeParam(hv_BarCodeHandle, "stop_after_result_num", 1);
                HOperatorSet.SetBarCodeParam(hv_BarCodeHandle, "check_char", "present");
                HOperatorSet.SetBarCodeParam(hv_BarCodeHandle, "min_identical_scanlines", 5);
                HOperatorSet.SetBarCodeParam(hv_BarCodeHandle, "element_size_variable", "true");
                HOperatorSet.SetBarCodeParam(hv_BarCodeHandle, "majority_voting", "true");
                HOperatorSet.SetBarCodeParam(hv_BarCodeHandle, "meas_param_estimation", "true");
                // Found regions are drawn as 4-pixel yellow outlines over the scan video.
                HOperatorSet.SetDraw(this.hScanVideo.HalconWindow, "margin");
                HOperatorSet.SetLineWidth(this.hScanVideo.HalconWindow, 4);
                HOperatorSet.SetColor(this.hScanVideo.HalconWindow, "yellow");
                //打开扫码摄像头
                string str = string.Format("[{0}] mjpg ({1})", this.combScanCamera.SelectedIndex, this.combScanResolution.Text);
                HOperatorSet.OpenFramegrabber("DirectShow", 1, 1, 0, 0, 0, 0, "default", 8, "rgb", -1, "false", str, this.combScanCamera.Text, 0, -1, out hv_ScanAcqHandle);
                HTuple hv_FrameRate = null;
                HOperatorSet.GetFramegrabberParam(hv_ScanAcqHandle, "frame_rate", out hv_FrameRate);
                scanRate = hv_FrameRate.D;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                // Both Halcon objects were created before the failing call, so they are released
                // here before returning.
                ho_ScanImage.Dispose();
                ho_SymbolRegions.Dispose();
                MessageBox.Show("无法打开扫码相机，请确定USB摄像头连接正常！");
                return;
            }
            //打开个人摄像头
            if (this.combPersonCamera.Text != "")
            {
                try
                {
                    HOperatorSet.GenEmptyObj(out ho_PersonImage);
                    string str = string.Format("[{0}] mjpg ({1})", this.combPersonCamera.SelectedIndex, this.combPersonResolution.Text);
                    HOperatorSet.OpenFramegrabber("DirectShow", 1, 1, 0, 0, 0, 0, "default", 8, "rgb", -1, "false", str, this.combPersonCamera.Text, 0, -1, out hv_PersonAcqHandle);
                    HTuple hv_FrameRate = null;
                    HOperatorSet.GetFramegrabberParam(hv_PersonAcqHandle, "frame_rate", out hv_FrameRate);
                    personRate = hv_FrameRate.D;
                }
                catch (Exception)
                {
                    ho_PersonImage.Dispose();
                    // The scan camera opened above is closed again, so that the next start can
                    // open it.
                    ho_ScanImage.Dispose();
                    ho_SymbolRegions.Dispose();
                    HOperatorSet.CloseFramegrabber(hv_ScanAcqHandle);
                    HOperatorSet.ClearBarCodeModel(hv_BarCodeHandle);
                    MessageBox.Show("无法打开人像相机，请确定USB摄像头连接正常！");
                    return;
                }
            }
            else
            {
                // A null handle tells the thread start below, shotThreadFunc and stopScan that
                // there is no person camera.
                hv_PersonAcqHandle = null;
            }
            Console.WriteLine("Frame rate: {0}, {1}", scanRate, personRate);
            // The flag must be set before the thread starts, or its while loop would exit at once.
            this.scanRunning = true;
            //开始显示
            this.scanThread = new Thread(new ThreadStart(this.showScanVideo));
            this.scanThread.Start();
            if (hv_PersonAcqHandle != null)
            {
                this.personRunning = true;
                this.personThread = new Thread(new ThreadStart(this.showPersonVideo));
                this.personThread.Start();
            }
            this.btnStart.Enabled = false;
            this.btnStop.Enabled = true;
            this.btnManualShot.Enabled = true;

            // Camera, resolution and folder controls stay locked while grabbing, because the open
            // handles and subPath depend on them.
            this.combPersonCamera.Enabled = false;
            this.combPersonResolution.Enabled = false;
            this.combScanCamera.Enabled = false;
            this.combScanResolution.Enabled = false;
            this.textSavePath.Enabled = false;
            this.btnOpenPath.Enabled = false;
            //记录最近一次设置
            SystemConfig.SCAN_CAMERA = this.combScanCamera.Text;
            SystemConfig.SCAN_RESOLUTION = this.combScanResolution.Text;
            SystemConfig.PERSON_CAMERA = this.combPersonCamera.Text;
            SystemConfig.PERSON_RESOLUTION = this.combPersonResolution.Text;
            SystemConfig.WriteConfig();
        }

        private void btnOpenPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (DialogResult.OK == dialog.ShowDialog())
            {
                // The new folder is stored and written to the settings first, because createDir
                // reads it from SystemConfig.
                textSavePath.Text = dialog.SelectedPath;
                SystemConfig.IMAGE_SAVE_PATH = dialog.SelectedPath;
                SystemConfig.WriteConfig();
                createDir();
            }
        }

        //显示视频
        private void showPersonVideo()
        {
            // The first frame sets the window part to the image size, so later frames fill the
            // control whatever mode was chosen.
            HOperatorSet.GrabImageStart(hv_PersonAcqHandle, -1);
            HOperatorSet.GrabImageAsync(out ho_PersonImage, hv_PersonAcqHandle, -1);
            HTuple hv_Width = null;
            HTuple hv_Height = null;
            HOperatorSet.GetImageSize(ho_PersonImage, out hv_Width, out hv_Height);
            HOperatorSet.SetPart(this.hPersonVideo.HalconWindow, 0, 0, hv_Height - 1, hv_Width - 1);
            while (personRunning)
            {
                // Each frame is disposed before the next grab overwrites the shared field.
                ho_PersonImage.Dispose();
                try
                {
                    HOperatorSet.GrabImageAsync(out ho_PersonImage, hv_PersonAcqHandle, -1);
                }
                catch
                {
                    // On a grab failure the loop breaks with personRunning still true, which
                    // triggers stopScan below.
                    MessageBox.Show("无法获得人像摄像头数据，请确定USB摄像头传输正常！");
                    break;
                }
                HOperatorSet.DispObj(ho_PersonImage, this.hPersonVideo.HalconWindow);
                // Sleep is 1000 × factor / frame rate in milliseconds; at 30 fps with factor 5
                // this is 166 ms.
                int sleepTime = (int)((1000 * personSpeedDiv) / personRate);
                Thread.Sleep(sleepTime);
            }
            // After a button stop the flag is already false, so stopScan is not run twice; a
            // failing grab leaves it true.
            if (personRunning)
                this.stopScan();
        }

        //显示视频
        private void showScanVideo()
        {
            HOperatorSet.GrabImageStart(hv_ScanAcqHandle, -1);
            HOperatorSet.GrabImageAsync(out ho_ScanImage, hv_ScanAcqHandle, -1);
            HTuple hv_Width = null, hv_Height = null;
            HOperatorSet.GetImageSize(ho_ScanImage, out hv_Width, out hv_Height);
            HOperatorSet.SetPart(this.hScanVideo.HalconWindow, 0, 0, hv_Height - 1, hv_Width - 1);
            while (scanRunning)
            {
                ho_ScanImage.Dispose();
                try
                {
                    HOperatorSet.GrabImageAsync(out ho_ScanImage, hv_ScanAcqHandle, -1);
                }
                catch
                {
                    MessageBox.Show("无法获得扫码摄像头数据!请确定USB摄像头传输正常！");
                    break;
                }
                //开始识别
                ho_SymbolRegions.Dispose();
                // Only Code 128 is searched; the regions are drawn on top of the frame only when a
                // code was decoded.
                HOperatorSet.FindBarCode(ho_ScanImage, out ho_SymbolRegions, hv_BarCodeHandle, "Code 128", out hv_DecodedDataStrings);
                if (hv_DecodedDataStrings.Length > 0)
                {
                    HOperatorSet.DispObj(ho_ScanImage, this.hScanVideo.HalconWindow);
                    HOperatorSet.DispObj(ho_SymbolRegions, this.hScanVideo.HalconWindow);
                    string barcode = hv_DecodedDataStrings[0].S;
                    // A code must differ from lastCode on two frames (shotCount above 1) before a
                    // photo is queued. This guards against single-frame misreads, and setting
                    // lastCode stops the same code being queued again on every later frame.
                    if (lastCode != barcode)
                    {
                        shotCount++;
                        if (shotCount > 1)  //连续拍摄多次防止误识别
                        {
                            lastCode = barcode;
                            // The photo work runs on a pool thread so that the one-second wait and
                            // file writes do not stall the video loop.
                            ThreadPool.QueueUserWorkItem(new WaitCallback(this.shotThreadFunc), barcode.Clone());
                        }
                    }
                }
                else
                {
                    shotCount = 0;
                    HOperatorSet.DispObj(ho_ScanImage, this.hScanVideo.HalconWindow);
                }
                int sleepTime = (int)((1000 * scanSpeedDiv) / scanRate);
                Thread.Sleep(sleepTime);
            }
            if (scanRunning)
                this.stopScan();
        }

        /// <summary>
        /// Takes a barcode from the scan loop or the manual button. For a code not yet in
        /// listBarcodes it waits one second, saves a scan-camera still and, when a person camera is
        /// open, a second still. It then adds a list row and a record line on the UI thread, plays
        /// a sound and stamps the time and code onto the scan image. For a repeated code it only
        /// raises that row's count, writes a repeat record and plays a different sound. Any
        /// exception is written to the log and dropped.
        /// </summary>
        private void shotThreadFunc(object obj)
        {
            string barcode = (string)obj;
            try
            {
                //判断是否是已经识别的图片
                bool have = false;
                // The mutex makes the Contains check and the later Add in the UI delegate
                // exclusive with other pool threads. Two threads holding the same new code can
                // still both pass this check, because the lock is released between them.
                mutex.WaitOne();
                have = listBarcodes.Contains(barcode);
                mutex.ReleaseMutex();
                if (!have)
                {
                    Thread.Sleep(1000);   //延时1秒拍摄不然会驱动会出错
                    //拍摄一张扫码图片
                    HObject ho_image = null;
                    // File names carry a fixed prefix and a timestamp to the second; the barcode
                    // argument is not placed in the name.
                    string saveImgPath = string.Format("{0}\\正式版购买QQ10000_{2}.jpg", subPath, barcode, DateTime.Now.ToString("yyyy年MM月dd日_HH时mm分ss秒"));
                    HOperatorSet.GenEmptyObj(out ho_image);
                    // The image is grabbed from the same handle the display thread is reading; a
                    // null handle after stopScan throws and ends up in the log.
                    HOperatorSet.GrabImageAsync(out ho_image, hv_ScanAcqHandle, -1);
                    HOperatorSet.WriteImage(ho_image, "jpeg", 0, saveImgPath);
                    ho_image.Dispose();
                    //拍摄一张人像照片
                    string savePersonPath = string.Format("{0}\\正式版购买QQ10000_取件人照片_{2}.jpg", subPath, barcode, DateTime.Now.ToString("yyyy年MM月dd日_HH时mm分ss秒"));
                    if (hv_PersonAcqHandle != null)
                    {
                        HObject person = null;
                        HOperatorSet.GenEmptyObj(out person);
                        HOperatorSet.GrabImageAsync(out person, hv_PersonAcqHandle, -1);
                        HOperatorSet.WriteImage(person, "jpeg", 0, savePersonPath);
                        person.Dispose();
                    }
                    // The mutex is held across Invoke, so the Add to listBarcodes cannot overlap
                    // another thread's Contains check.
                    mutex.WaitOne();
                    Action action = delegate()
                    {
                        this.labelBarcode.Text = barcode;//显示条码
                        this.textManualCode.Text = barcode + " ";//加入到手动框中
                        this.listBarcodes.Add(barcode);
                        this.totalNum++;
                        //添加到列表框
                        ListViewItem lvi = new ListViewItem();
                        lvi.Text = this.totalNum.ToString();
                        lvi.SubItems.Add(barcode);
                        lvi.SubItems.Add(DateTime.Now.ToString());
                        lvi.SubItems.Add("1");
                        // New rows go to the top and are selected, so the latest scan is always
                        // visible first.
                        this.listViewCode.Items.Insert(0, lvi);
                        this.listViewCode.Items[0].Selected = true;

                        //保存到记录
                        StreamWriter sw = File.AppendText(string.Format("{0}\\{1}.txt", subPath, DateTime.Now.ToString("yyyy-M-d")));
                        string line = string.Format("免费版不保存单号信息,{1},1,", barcode, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        sw.WriteLine(line);
                        sw.Flush();
                        sw.Close();
                        sw.Dispose();
                    };
                    try
                    {
                        this.Invoke(action);
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                    System.Media.SoundPlayer sound = new System.Media.SoundPlayer("./sound/Success.wav");
                    sound.Play();
                    //打印水印
                    using (Image img = Image.FromStream(new MemoryStream(File.ReadAllBytes(saveImgPath))))
                    {
                        using (Bitmap bit = new Bitmap(img))
                        {
                            img.Dispose();
                            using (Graphics g = Graphics.FromImage(bit))
                            {
                                using (Font font = new Font("微软雅黑", 40))
                                {
                                    // The time is drawn at the top left and the code 45 pixels
                                    // below it, in red 40-point text, and the file is then written
                                    // again as JPEG.
                                    g.DrawString(DateTime.Now.ToString(), font, Brushes.Red, new PointF(5, 5));
                                    g.DrawString(barcode, font, Brushes.Red, new PointF(5, 50));
                                }
                            }
                            using (FileStream stream = File.Create(saveImgPath))
                                bit.Save(stream, ImageFormat.Jpeg);
                        }
                    }
                }
                else
                {
                    mutex.WaitOne();
                    Action action = delegate()
                    {
                        this.labelBarcode.Text = barcode;//显示条码
                        this.textManualCode.Text = barcode + " ";//加入到手动框中
                        //更新列表框中的扫描次数
                        ListViewItem lvi = listViewCode.FindItemWithText(barcode, true, 0, false);
                        if (lvi != null)
                        {
                            // The fourth column holds the scan count as text; a row showing "1"
                            // becomes "2" and the record line gets 2 as its count.
                            int count = int.Parse(lvi.SubItems[3].Text);
                            count++;
                            lvi.SubItems[3].Text = count.ToString();
                            lvi.Selected = true;
                            //保存到记录
                            StreamWriter sw = File.AppendText(string.Format("{0}\\{1}.txt", subPath, DateTime.Now.ToString("yyyy-M-d")));
                            string line = string.Format("免费版不保存单号信息,{1},{2},重复扫描", barcode, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), count);
                            sw.WriteLine(line);
                            sw.Flush();
                            sw.Close();
                            sw.Dispose();
                        }
                    };
                    mutex.ReleaseMutex();
                    this.Invoke(action);
                    System.Media.SoundPlayer sound = new System.Media.SoundPlayer("./sound/di.wav");
                    sound.Play();
                }
            }
            catch(Exception ex)
            {
                SystemLog.WriteLog(SystemLog.LogType.Error, "MainForm:shotThreadFunc", ex.ToString());
            }
        }

        //停止扫描
        private void stopScan()
        {
            // Flags are cleared first so both loops leave on their next check. A thread that calls
            // stopScan itself is not joined, since a thread cannot join itself.
            this.personRunning = false;
            this.scanRunning = false;
            if (hv_PersonAcqHandle != null && this.personThread != Thread.CurrentThread)
                this.personThread.Join();
            if (this.scanThread != Thread.CurrentThread)
                this.scanThread.Join();
            try
            {
                // Handles are nulled after closing so that a second call skips them; any Halcon
                // error during release is swallowed.
                if (hv_ScanAcqHandle != null)
                {
                    ho_ScanImage.Dispose();
                    ho_SymbolRegions.Dispose();
                    HOperatorSet.CloseFramegrabber(hv_ScanAcqHandle);
                    hv_ScanAcqHandle = null;
                    HOperatorSet.ClearBarCodeModel(hv_BarCodeHandle);
                }
                if (hv_PersonAcqHandle != null)
                {
                    ho_PersonImage.Dispose();
                    HOperatorSet.CloseFramegrabber(hv_PersonAcqHandle);
                    hv_PersonAcqHandle = null;
                }
            }
            catch { }
            this.scanThread = null;
            this.personThread = null;
            MethodInvoker mi = delegate()
                {
                    this.btnStart.Enabled = true;
                    this.btnStop.Enabled = false;
                    this.btnManualShot.Enabled = false;

                    this.combPersonCamera.Enabled = true;
                    this.combPersonResolution.Enabled = true;
                    this.combScanCamera.Enabled = true;
                    this.combScanResolution.Enabled = true;
                    this.textSavePath.Enabled = true;
                    this.btnOpenPath.Enabled = true;
                };
            // The control updates go through Invoke because stopScan can run on a display thread
            // after a grab failure.
            this.Invoke(mi);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Grabbing is stopped before the form closes so that no loop keeps drawing into the
            // disposed window controls.
            if (this.scanRunning || this.personRunning)
                this.stopScan();
            SystemConfig.WriteConfig();
        }

        //停止扫描
        private void btnStop_Click(object sender, EventArgs e)
        {
            this.stopScan();
        }

        private void combScanCamera_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = this.combScanCamera.SelectedIndex;
            this.combScanResolution.Items.Clear();
            // The selected index is also the key into devices, because both were filled in the
            // same order.
            this.combScanResolution.Items.AddRange(devices[index].ToArray());
            if (this.combScanResolution.Items.Count > 0) this.combScanResolution.SelectedIndex = 0;
        }

        private void combPersonCamera_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = this.combPersonCamera.SelectedIndex;
            // The last item is the empty "no person camera" entry, which has no devices key, so
            // only the resolution list is cleared.
            if (index == this.combPersonCamera.Items.Count - 1)
            {
                this.combPersonResolution.Items.Clear();
            }
            else
            {
                this.combPersonResolution.Items.Clear();
                this.combPersonResolution.Items.AddRange(devices[index].ToArray());
                if (this.combPersonResolution.Items.Count > 0) this.combPersonResolution.SelectedIndex = 0;
            }
        }

        private void btnManualShot_Click(object sender, EventArgs e)
        {
            if (this.textManualCode.Text == "")
            {
                MessageBox.Show("请输入手动快递单号！");
                this.textManualCode.Focus();
            }
            else ThreadPool.QueueUserWorkItem(new WaitCallback(this.shotThreadFunc), textManualCode.Text.Clone());
        }

        //查看图片
        private void btnViewPicture_Click(object sender, EventArgs e)
        {
            if (textSavePath.Text == "") return;
            // Opens the save folder in the shell; the button is not locked while scanning.
            System.Diagnostics.Process.Start(textSavePath.Text);
        }

        private void btnScanSet_Click(object sender, EventArgs e)
        {
            string exePath = Application.StartupPath + "\\摄像头.exe";
            System.Diagnostics.Process.Start(exePath);
        }

        /// <summary>
        /// Index 0 to 4 maps to frame-skip factors 1, 2, 4, 8 and 21, and the index is stored as
        /// text for the next start. This may change while grabbing, and the scan loop picks it up
        /// on its next sleep.
        /// </summary>
        private void combScanSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.combScanSpeed.SelectedIndex == 0)
            {
                scanSpeedDiv = 1;
                SystemConfig.SCAN_SPEED = "0";
            }
            else if (this.combScanSpeed.SelectedIndex == 1)
            {
                scanSpeedDiv = 2;
                SystemConfig.SCAN_SPEED = "1";
            }
            else if (this.combScanSpeed.SelectedIndex == 2)
            {
                scanSpeedDiv = 4;
                SystemConfig.SCAN_SPEED = "2";
            }
            else if (this.combScanSpeed.SelectedIndex == 3)
            {
                scanSpeedDiv = 8;
                SystemConfig.SCAN_SPEED = "3";
            }
            else if (this.combScanSpeed.SelectedIndex == 4)
            {
                scanSpeedDiv = 21;
                SystemConfig.SCAN_SPEED = "4";
            }
        }

        /// <summary>
        /// Same scheme as the scan speed, except index 2 maps to 5 instead of 4.
        /// </summary>
        private void combPersonSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.combPersonSpeed.SelectedIndex == 0)
            {
                personSpeedDiv = 1;
                SystemConfig.PERSON_SPEED = "0";
            }
            else if (this.combPersonSpeed.SelectedIndex == 1)
            {
                personSpeedDiv = 2;
                SystemConfig.PERSON_SPEED = "1";
            }
            else if (this.combPersonSpeed.SelectedIndex == 2)
            {
                personSpeedDiv = 5;
                SystemConfig.PERSON_SPEED = "2";
            }
            else if (this.combPersonSpeed.SelectedIndex == 3)
            {
                personSpeedDiv = 8;
                SystemConfig.PERSON_SPEED = "3";
            }
            else if (this.combPersonSpeed.SelectedIndex == 4)
            {
                personSpeedDiv = 21;
                SystemConfig.PERSON_SPEED = "4";
            }
        }

        /// <summary>
        /// Recomputes the layout from the designer proportions. The scan box takes 593/1000 of the
        /// form width, and its combo boxes share the width left after 224 pixels in the ratio
        /// 223:118. The list and person boxes split the height minus 113 in the ratio 197:340.
        /// Example: a 1000 × 650 form gives a scan box 593 wide and 565 high, a scan camera box 223
        /// wide, a list 197 high and a person box 340 high.
        /// </summary>
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            btnStart.Left = (this.Width * 593 / 1000) - btnStop.Width - btnStart.Width + 9;
            btnStop.Left = (this.Width * 593 / 1000) - btnStop.Width + 9;
            groupBox1.Height = this.Height - 650 + 565;
            groupBox1.Width = this.Width * 593 / 1000;
            //第一行控件
            combScanCamera.Width = (groupBox1.Width - 224) * 223 / 369;
            label4.Left = combScanCamera.Right + 4;
            combScanResolution.Left = label4.Right + 4;
            combScanResolution.Width = (groupBox1.Width - 224) * 118 / 369;
            combScanSpeed.Left = combScanResolution.Right + 4;
            btnScanSet.Left = combScanSpeed.Right + 5;
            hScanVideo.Width = groupBox1.Width - 13;
            hScanVideo.Height = groupBox1.Height - 47;
            //第一行控件
            label2.Left = btnStop.Right;
            label7.Left = btnStop.Right;

            btnViewPicture.Left = this.Width - btnViewPicture.Width - 17;
            btnOpenPath.Left = btnViewPicture.Left - btnOpenPath.Width;
            textSavePath.Left = label2.Right;
            textSavePath.Width = btnOpenPath.Left - textSavePath.Left - 4;
            btnManualShot.Left = this.Width - btnManualShot.Width - 17;
            textManualCode.Left = label7.Right;
            textManualCode.Width = btnManualShot.Left - textManualCode.Left - 4;

            listViewCode.Left = label2.Left + 4;
            // The right column takes the form width left beside the scan box, minus 31 pixels for
            // border and spacing.
            listViewCode.Width = (this.Width - groupBox1.Width - 31);
            listViewCode.Height = (this.Height - 113) * 197 / 537;

            groupBox2.Left = label2.Left + 4;
            groupBox2.Top = listViewCode.Top + listViewCode.Height + 4;
            groupBox2.Width = (this.Width - groupBox1.Width - 31);
            groupBox2.Height = (this.Height - 113) * 340 / 537;

            label5.Top = 20;
            label5.Left = 4;
            combPersonCamera.Left = label5.Right + 4;
            combPersonCamera.Top = label5.Top;
            combPersonCamera.Width = (groupBox2.Width - 177) * 113 / 199;
            label6.Left = combPersonCamera.Right + 4;
            label6.Top = label5.Top;
            combPersonResolution.Left = label6.Right + 4;
            combPersonResolution.Top = label5.Top;
            combPersonResolution.Width = (groupBox2.Width - 177) * 86 / 199;
            combPersonSpeed.Left = combPersonResolution.Right + 4;
            combPersonSpeed.Top = label5.Top;
            hPersonVideo.Width = groupBox2.Width - 16;
            hPersonVideo.Height = groupBox2.Height - 47;

        }


        private void MainForm_Load(object sender, EventArgs e)
        {
            // Lays the controls out again once the form is scaled to its font.
            MainForm_SizeChanged(sender, e);
        }



    }
}

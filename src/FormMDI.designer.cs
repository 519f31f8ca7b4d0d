using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

namespace dummyReader
{
    partial class FormMDI
    {
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMDI));
            this.radMenuItem1 = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemNewInstance = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemDeleteInstance = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuSeparatorItem1 = new Telerik.WinControls.UI.RadMenuSeparatorItem();
            this.radMenuItemExit = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItem2 = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItem3 = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemReadLog = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemClearLog = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemOpenLogsDir = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemReportBug = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuSeparatorItem2 = new Telerik.WinControls.UI.RadMenuSeparatorItem();
            this.radMenuItemContact = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemReleaseNotes = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuItemCheckForUpdates = new Telerik.WinControls.UI.RadMenuItem();
            this.radMenuSeparatorItem3 = new Telerik.WinControls.UI.RadMenuSeparatorItem();
            this.radMenuItemAbout = new Telerik.WinControls.UI.RadMenuItem();
            this.radDock = new Telerik.WinControls.UI.Docking.RadDock();
            this.documentContainer1 = new Telerik.WinControls.UI.Docking.DocumentContainer();
            this.bgWorkerLoading = new System.ComponentModel.BackgroundWorker();
            this.timerDaily = new System.Windows.Forms.Timer(this.components);
            this.panelLoading = new System.Windows.Forms.Panel();
            this.pictureBoxLoading = new System.Windows.Forms.PictureBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.radMenu1 = new Telerik.WinControls.UI.RadMenu();
            ((System.ComponentModel.ISupportInitialize)(this.radDock)).BeginInit();
            this.radDock.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.documentContainer1)).BeginInit();
            this.panelLoading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoading)).BeginInit();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // radMenuItem1
            // 
            this.radMenuItem1.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radMenuItemNewInstance,
            this.radMenuItemDeleteInstance,
            this.radMenuSeparatorItem1,
            this.radMenuItemExit});
            this.radMenuItem1.Name = "radMenuItem1";
            this.radMenuItem1.Text = "File";
            // 
            // radMenuItemNewInstance
            // 
            this.radMenuItemNewInstance.HintText = "Ctrl+N";
            this.radMenuItemNewInstance.Name = "radMenuItemNewInstance";
            this.radMenuItemNewInstance.Text = "New Instance";
            this.radMenuItemNewInstance.Click += new System.EventHandler(this.radMenuItemNewInstance_Click);
            // 
            // radMenuItemDeleteInstance
            // 
            this.radMenuItemDeleteInstance.Name = "radMenuItemDeleteInstance";
            this.radMenuItemDeleteInstance.Text = "Delete Instance";
            this.radMenuItemDeleteInstance.Click += new System.EventHandler(this.radMenuItemDeleteInstance_Click);
            // 
            // radMenuSeparatorItem1
            // 
            this.radMenuSeparatorItem1.Name = "radMenuSeparatorItem1";
            this.radMenuSeparatorItem1.Text = "radMenuSeparatorItem1";
            this.radMenuSeparatorItem1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radMenuItemExit
            // 
            this.radMenuItemExit.HintText = "Alt+F4";
            this.radMenuItemExit.Name = "radMenuItemExit";
            this.radMenuItemExit.Text = "Exit";
            this.radMenuItemExit.Click += new System.EventHandler(this.radMenuItemExit_Click);
            // 
            // radMenuItem2
            // 
            this.radMenuItem2.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radMenuItem3,
            this.radMenuItemReportBug,
            this.radMenuSeparatorItem2,
            this.radMenuItemContact,
            this.radMenuItemReleaseNotes,
            this.radMenuItemCheckForUpdates,
            this.radMenuSeparatorItem3,
            this.radMenuItemAbout});
            this.radMenuItem2.Name = "radMenuItem2";
            this.radMenuItem2.Text = "Help";
            // 
            // radMenuItem3
            // 
            this.radMenuItem3.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radMenuItemReadLog,
            this.radMenuItemClearLog,
            this.radMenuItemOpenLogsDir});
            this.radMenuItem3.Name = "radMenuItem3";
            this.radMenuItem3.Text = "Logs";
            // 
            // radMenuItemReadLog
            // 
            this.radMenuItemReadLog.Name = "radMenuItemReadLog";
            this.radMenuItemReadLog.Text = "Read Today\'s Log...";
            this.radMenuItemReadLog.Click += new System.EventHandler(this.radMenuItemReadLog_Click);
            // 
            // radMenuItemClearLog
            // 
            this.radMenuItemClearLog.Name = "radMenuItemClearLog";
            this.radMenuItemClearLog.Text = "Clear Today\'s Log...";
            this.radMenuItemClearLog.Click += new System.EventHandler(this.radMenuItemClearLog_Click);
            // 
            // radMenuItemOpenLogsDir
            // 
            this.radMenuItemOpenLogsDir.Name = "radMenuItemOpenLogsDir";
            this.radMenuItemOpenLogsDir.Text = "Open Logs Directory...";
            this.radMenuItemOpenLogsDir.Click += new System.EventHandler(this.radMenuItemOpenLogsDir_Click);
            // 
            // radMenuItemReportBug
            // 
            this.radMenuItemReportBug.Name = "radMenuItemReportBug";
            this.radMenuItemReportBug.Text = "Report a bug...";
            this.radMenuItemReportBug.Click += new System.EventHandler(this.radMenuItemReportBug_Click);
            // 
            // radMenuSeparatorItem2
            // 
            this.radMenuSeparatorItem2.Name = "radMenuSeparatorItem2";
            this.radMenuSeparatorItem2.Text = "radMenuSeparatorItem2";
            this.radMenuSeparatorItem2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radMenuItemContact
            // 
            this.radMenuItemContact.Name = "radMenuItemContact";
            this.radMenuItemContact.Text = "Contact Harborline Systems...";
            this.radMenuItemContact.Click += new System.EventHandler(this.radMenuItemContact_Click);
            // 
            // radMenuItemReleaseNotes
            // 
            this.radMenuItemReleaseNotes.Name = "radMenuItemReleaseNotes";
            this.radMenuItemReleaseNotes.Text = "Open Release Notes...";
            this.radMenuItemReleaseNotes.Click += new System.EventHandler(this.radMenuItemReleaseNotes_Click);
            // 
            // radMenuItemCheckForUpdates
            // 
            this.radMenuItemCheckForUpdates.Name = "radMenuItemCheckForUpdates";
            this.radMenuItemCheckForUpdates.Text = "Check For Updates";
            this.radMenuItemCheckForUpdates.Click += new System.EventHandler(this.radMenuItemCheckForUpdates_Click);
            // 
            // radMenuSeparatorItem3
            // 
            this.radMenuSeparatorItem3.Name = "radMenuSeparatorItem3";
            this.radMenuSeparatorItem3.Text = "radMenuSeparatorItem3";
            this.radMenuSeparatorItem3.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radMenuItemAbout
            // 
            this.radMenuItemAbout.AccessibleDescription = "About RSS Reader...";
            this.radMenuItemAbout.AccessibleName = "About RSS Reader...";
            this.radMenuItemAbout.Name = "radMenuItemAbout";
            this.radMenuItemAbout.Text = "About Dummy Reader...";
            this.radMenuItemAbout.Click += new System.EventHandler(this.radMenuItemAbout_Click);
            // 
            // radDock
            // 
            this.radDock.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.radDock.AutoDetectMdiChildren = true;
            this.radDock.Controls.Add(this.documentContainer1);
            this.radDock.DocumentManager.DocumentInsertOrder = Telerik.WinControls.UI.Docking.DockWindowInsertOrder.ToBack;
            this.radDock.IsCleanUpTarget = true;
            this.radDock.Location = new System.Drawing.Point(0, 25);
            this.radDock.MainDocumentContainer = this.documentContainer1;
            this.radDock.Name = "radDock";
            // 
            // 
            // 
            this.radDock.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.radDock.ShowItemToolTips = false;
            this.radDock.Size = new System.Drawing.Size(527, 470);
            this.radDock.TabIndex = 0;
            this.radDock.TabStop = false;
            // 
            // documentContainer1
            // 
            this.documentContainer1.Name = "documentContainer1";
            // 
            // 
            // 
            this.documentContainer1.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.documentContainer1.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Fill;
            // 
            // bgWorkerLoading
            // 
            this.bgWorkerLoading.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerLoading_DoWork);
            this.bgWorkerLoading.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerLoading_RunWorkerCompleted);
            // 
            // timerDaily
            // 
            this.timerDaily.Enabled = true;
            this.timerDaily.Interval = 86400000;
            this.timerDaily.Tick += new System.EventHandler(this.timerDaily_Tick);
            // 
            // panelLoading
            // 
            this.panelLoading.BackColor = System.Drawing.Color.SkyBlue;
            this.panelLoading.Controls.Add(this.pictureBoxLoading);
            this.panelLoading.Location = new System.Drawing.Point(0, 0);
            this.panelLoading.Name = "panelLoading";
            this.panelLoading.Size = new System.Drawing.Size(0, 0);
            this.panelLoading.TabIndex = 8;
            // 
            // pictureBoxLoading
            // 
            this.pictureBoxLoading.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxLoading.Image")));
            this.pictureBoxLoading.Location = new System.Drawing.Point(129, 132);
            this.pictureBoxLoading.Name = "pictureBoxLoading";
            this.pictureBoxLoading.Size = new System.Drawing.Size(255, 257);
            this.pictureBoxLoading.TabIndex = 1;
            this.pictureBoxLoading.TabStop = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 497);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(527, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 10;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.ForeColor = System.Drawing.Color.MediumBlue;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            this.toolStripStatusLabel1.Click += new System.EventHandler(this.toolStripStatusLabel1_Click);
            // 
            // radMenu1
            // 
            this.radMenu1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radMenu1.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radMenuItem1,
            this.radMenuItem2});
            this.radMenu1.Location = new System.Drawing.Point(0, 0);
            this.radMenu1.Name = "radMenu1";
            this.radMenu1.Size = new System.Drawing.Size(527, 23);
            this.radMenu1.TabIndex = 3;
            // 
            // FormMDI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(527, 519);
            this.Controls.Add(this.panelLoading);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.radDock);
            this.Controls.Add(this.radMenu1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "FormMDI";
            this.Text = "COVID19 Tracker Reader";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMDI_FormClosed);
            this.Load += new System.EventHandler(this.FormMDI_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radDock)).EndInit();
            this.radDock.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.documentContainer1)).EndInit();
            this.panelLoading.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoading)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radMenu1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

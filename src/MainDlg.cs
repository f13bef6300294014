/*
 * Runs a Windows Forms dialog that extracts an XIP section from an OS payload file, writes an XIP
 * file back into a payload, and changes a PagePool size. The browse handlers split each chosen
 * path into a folder, kept in a static string, and a file name, shown in a read-only text box. The
 * action handlers join the two again and pass them through Working.loadFile, findXIP1 or findXIP2,
 * writeXIPBin, writeXIP or changePP, then call closeFile once per loadFile. Selecting the Write
 * tab grows the window to fit that page's extra row; the other tabs shrink it back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

namespace XIPTools
{
    /// <summary>
    /// Summary description for MainDlg.
    /// </summary>
    public class MainDlg : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl MainTabs;
        private System.Windows.Forms.TabPage Extract;
        private System.Windows.Forms.TabPage Write;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Button ClearExportInput;
        private System.Windows.Forms.Button BrowseExtractInput;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox ExtractInput;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox ExtractOutput;
        private System.Windows.Forms.Button ClearExportOutput;
        private System.Windows.Forms.Button BrowseExtractOutput;
        private System.Windows.Forms.Button ExtractXIP1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button ExtractXIP2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button XipportLaunch;
        private System.Windows.Forms.TabPage Tools;
        private System.Windows.Forms.OpenFileDialog openFileExtract;
        private System.Windows.Forms.SaveFileDialog saveFileExtract;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox WriteOutput;
        private System.Windows.Forms.Button ClearWriteOutput;
        private System.Windows.Forms.Button BrowseWriteOutput;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox WriteInput;
        private System.Windows.Forms.Button ClearWriteInput;
        private System.Windows.Forms.Button BrowseWriteInput;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button ChangePagePool;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button WriteXIP1;
        private System.Windows.Forms.Button WriteXIP2;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.DomainUpDown PagePoolSize;
        private System.Windows.Forms.OpenFileDialog openFileWrite;
        private System.Windows.Forms.SaveFileDialog saveFileWrite;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox WriteOSPayload;
        private System.Windows.Forms.Button ClearWriteOSPayload;
        private System.Windows.Forms.Button BrowseWriteOSPayload;
        private System.Windows.Forms.OpenFileDialog openFileWriteOSPayload;
        /// <summary>
        /// Each of these five strings holds the folder part of a chosen path, ending in a
        /// backslash, and is null until its browse dialog first returns OK. They are static, so
        /// every MainDlg instance shares them. When a path is built, a null folder concatenates as
        /// empty, leaving only the shown file name.
        /// </summary>
        private static string szExtractInputWD;
        private static string szExtractOutputWD;
        private static string szWriteInputWD;
        private static string szWriteOSPayloadWD;
        private static string szWriteOutputWD;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on an explicit Dispose, not when called from the
            // finalizer.
            if ( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // The base Form still disposes its controls and window handle in both cases.
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDlg));
            this.MainTabs = new System.Windows.Forms.TabControl();
            this.Extract = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.XipportLaunch = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ExtractXIP1 = new System.Windows.Forms.Button();
            this.ExtractXIP2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.ExtractOutput = new System.Windows.Forms.TextBox();
            this.ClearExportOutput = new System.Windows.Forms.Button();
            this.BrowseExtractOutput = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ExtractInput = new System.Windows.Forms.TextBox();
            this.ClearExportInput = new System.Windows.Forms.Button();
            this.BrowseExtractInput = new System.Windows.Forms.Button();
            this.Write = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.WriteOSPayload = new System.Windows.Forms.TextBox();
            this.ClearWriteOSPayload = new System.Windows.Forms.Button();
            this.BrowseWriteOSPayload = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.PagePoolSize = new System.Windows.Forms.DomainUpDown();
            this.ChangePagePool = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.WriteXIP1 = new System.Windows.Forms.Button();
            this.WriteXIP2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.WriteOutput = new System.Windows.Forms.TextBox();
            this.ClearWriteOutput = new System.Windows.Forms.Button();
            this.BrowseWriteOutput = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.WriteInput = new System.Windows.Forms.TextBox();
            this.ClearWriteInput = new System.Windows.Forms.Button();
            this.BrowseWriteInput = new System.Windows.Forms.Button();
            this.Tools = new System.Windows.Forms.TabPage();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.openFileExtract = new System.Windows.Forms.OpenFileDialog();
            this.saveFileExtract = new System.Windows.Forms.SaveFileDialog();
            this.button5 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.openFileWrite = new System.Windows.Forms.OpenFileDialog();
            this.saveFileWrite = new System.Windows.Forms.SaveFileDialog();
            this.openFileWriteOSPayload = new System.Windows.Forms.OpenFileDialog();
            this.MainTabs.SuspendLayout();
            this.Extract.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.Write.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainTabs
            // 
            this.MainTabs.Controls.Add(this.Extract);
            this.MainTabs.Controls.Add(this.Write);
            this.MainTabs.Controls.Add(this.Tools);
            this.MainTabs.Location = new System.Drawing.Point(0, 0);
            this.MainTabs.Multiline = true;
            this.MainTabs.Name = "MainTabs";
            this.MainTabs.SelectedIndex = 0;
            this.MainTabs.Size = new System.Drawing.Size(264, 208);
            this.MainTabs.TabIndex = 0;
            this.MainTabs.SelectedIndexChanged += new System.EventHandler(this.MainTabs_SelectedIndexChanged);
            // 
            // Extract
            // 
            this.Extract.Controls.Add(this.groupBox2);
            this.Extract.Controls.Add(this.groupBox1);
            this.Extract.Controls.Add(this.label2);
            this.Extract.Controls.Add(this.ExtractOutput);
            this.Extract.Controls.Add(this.ClearExportOutput);
            this.Extract.Controls.Add(this.BrowseExtractOutput);
            this.Extract.Controls.Add(this.label1);
            this.Extract.Controls.Add(this.ExtractInput);
            this.Extract.Controls.Add(this.ClearExportInput);
            this.Extract.Controls.Add(this.BrowseExtractInput);
            this.Extract.Location = new System.Drawing.Point(4, 22);
            this.Extract.Name = "Extract";
            this.Extract.Padding = new System.Windows.Forms.Padding(3);
            this.Extract.Size = new System.Drawing.Size(256, 182);
            this.Extract.TabIndex = 0;
            this.Extract.Text = "Extract";
            this.Extract.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.XipportLaunch);
            this.groupBox2.Location = new System.Drawing.Point(102, 94);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(142, 78);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Tools";
            // 
            // XipportLaunch
            // 
            this.XipportLaunch.Location = new System.Drawing.Point(6, 19);
            this.XipportLaunch.Name = "XipportLaunch";
            this.XipportLaunch.Size = new System.Drawing.Size(130, 23);
            this.XipportLaunch.TabIndex = 11;
            this.XipportLaunch.Text = "Xipport";
            this.XipportLaunch.UseVisualStyleBackColor = true;
            this.XipportLaunch.Click += new System.EventHandler(this.XipportLaunch_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ExtractXIP1);
            this.groupBox1.Controls.Add(this.ExtractXIP2);
            this.groupBox1.Location = new System.Drawing.Point(10, 94);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(86, 78);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Section";
            // 
            // ExtractXIP1
            // 
            this.ExtractXIP1.Location = new System.Drawing.Point(6, 19);
            this.ExtractXIP1.Name = "ExtractXIP1";
            this.ExtractXIP1.Size = new System.Drawing.Size(75, 23);
            this.ExtractXIP1.TabIndex = 8;
            this.ExtractXIP1.Text = "XIP1";
            this.ExtractXIP1.UseVisualStyleBackColor = true;
            this.ExtractXIP1.Click += new System.EventHandler(this.ExtractXIP1_Click);
            // 
            // ExtractXIP2
            // 
            this.ExtractXIP2.Location = new System.Drawing.Point(6, 48);
            this.ExtractXIP2.Name = "ExtractXIP2";
            this.ExtractXIP2.Size = new System.Drawing.Size(75, 23);
            this.ExtractXIP2.TabIndex = 9;
            this.ExtractXIP2.Text = "XIP2";
            this.ExtractXIP2.UseVisualStyleBackColor = true;
            this.ExtractXIP2.Click += new System.EventHandler(this.ExtractXIP2_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Output File:";
            // 
            // ExtractOutput
            // 
            this.ExtractOutput.Location = new System.Drawing.Point(10, 68);
            this.ExtractOutput.Name = "ExtractOutput";
            this.ExtractOutput.ReadOnly = true;
            this.ExtractOutput.Size = new System.Drawing.Size(174, 20);
            this.ExtractOutput.TabIndex = 6;
            // 
            // ClearExportOutput
            // 
            this.ClearExportOutput.Location = new System.Drawing.Point(220, 68);
            this.ClearExportOutput.Name = "ClearExportOutput";
            this.ClearExportOutput.Size = new System.Drawing.Size(24, 23);
            this.ClearExportOutput.TabIndex = 5;
            this.ClearExportOutput.Text = "X";
            this.ClearExportOutput.UseVisualStyleBackColor = true;
            this.ClearExportOutput.Click += new System.EventHandler(this.ClearExportOutput_Click);
            // 
            // BrowseExtractOutput
            // 
            this.BrowseExtractOutput.Location = new System.Drawing.Point(190, 68);
            this.BrowseExtractOutput.Name = "BrowseExtractOutput";
            this.BrowseExtractOutput.Size = new System.Drawing.Size(24, 23);
            this.BrowseExtractOutput.TabIndex = 4;
            this.BrowseExtractOutput.Text = "...";
            this.BrowseExtractOutput.UseVisualStyleBackColor = true;
            this.BrowseExtractOutput.Click += new System.EventHandler(this.BrowseExtractOutput_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "OS File:";
            // 
            // ExtractInput
            // 
            this.ExtractInput.Location = new System.Drawing.Point(10, 28);
            this.ExtractInput.Name = "ExtractInput";
            this.ExtractInput.ReadOnly = true;
            this.ExtractInput.Size = new System.Drawing.Size(174, 20);
            this.ExtractInput.TabIndex = 2;
            // 
            // ClearExportInput
            // 
            this.ClearExportInput.Location = new System.Drawing.Point(220, 28);
            this.ClearExportInput.Name = "ClearExportInput";
            this.ClearExportInput.Size = new System.Drawing.Size(24, 23);
            this.ClearExportInput.TabIndex = 1;
            this.ClearExportInput.Text = "X";
            this.ClearExportInput.UseVisualStyleBackColor = true;
            this.ClearExportInput.Click += new System.EventHandler(this.ClearExportInput_Click);
            // 
            // BrowseExtractInput
            // 
            this.BrowseExtractInput.Location = new System.Drawing.Point(190, 28);
            this.BrowseExtractInput.Name = "BrowseExtractInput";
            this.BrowseExtractInput.Size = new System.Drawing.Size(24, 23);
            this.BrowseExtractInput.TabIndex = 0;
            this.BrowseExtractInput.Text = "...";
            this.BrowseExtractInput.UseVisualStyleBackColor = true;
            this.BrowseExtractInput.Click += new System.EventHandler(this.BrowseExtractInput_Click);
            // 
            // Write
            // 
            this.Write.Controls.Add(this.label5);
            this.Write.Controls.Add(this.WriteOSPayload);
            this.Write.Controls.Add(this.ClearWriteOSPayload);
            this.Write.Controls.Add(this.BrowseWriteOSPayload);
            this.Write.Controls.Add(this.groupBox3);
            this.Write.Controls.Add(this.groupBox4);
            this.Write.Controls.Add(this.label3);
            this.Write.Controls.Add(this.WriteOutput);
            this.Write.Controls.Add(this.ClearWriteOutput);
            this.Write.Controls.Add(this.BrowseWriteOutput);
            this.Write.Controls.Add(this.label4);
            this.Write.Controls.Add(this.WriteInput);
            this.Write.Controls.Add(this.ClearWriteInput);
            this.Write.Controls.Add(this.BrowseWriteInput);
            this.Write.Location = new System.Drawing.Point(4, 22);
            this.Write.Name = "Write";
            this.Write.Padding = new System.Windows.Forms.Padding(3);
            this.Write.Size = new System.Drawing.Size(256, 182);
            this.Write.TabIndex = 1;
            this.Write.Text = "Write";
            this.Write.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 51);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 13);
            this.label5.TabIndex = 21;
            this.label5.Text = "Input OS File:";
            // 
            // WriteOSPayload
            // 
            this.WriteOSPayload.Location = new System.Drawing.Point(10, 67);
            this.WriteOSPayload.Name = "WriteOSPayload";
            this.WriteOSPayload.ReadOnly = true;
            this.WriteOSPayload.Size = new System.Drawing.Size(174, 20);
            this.WriteOSPayload.TabIndex = 20;
            // 
            // ClearWriteOSPayload
            // 
            this.ClearWriteOSPayload.Location = new System.Drawing.Point(220, 67);
            this.ClearWriteOSPayload.Name = "ClearWriteOSPayload";
            this.ClearWriteOSPayload.Size = new System.Drawing.Size(24, 23);
            this.ClearWriteOSPayload.TabIndex = 19;
            this.ClearWriteOSPayload.Text = "X";
            this.ClearWriteOSPayload.UseVisualStyleBackColor = true;
            this.ClearWriteOSPayload.Click += new System.EventHandler(this.ClearWriteOSPayload_Click);
            // 
            // BrowseWriteOSPayload
            // 
            this.BrowseWriteOSPayload.Location = new System.Drawing.Point(190, 67);
            this.BrowseWriteOSPayload.Name = "BrowseWriteOSPayload";
            this.BrowseWriteOSPayload.Size = new System.Drawing.Size(24, 23);
            this.BrowseWriteOSPayload.TabIndex = 18;
            this.BrowseWriteOSPayload.Text = "...";
            this.BrowseWriteOSPayload.UseVisualStyleBackColor = true;
            this.BrowseWriteOSPayload.Click += new System.EventHandler(this.BrowseWriteOSPayload_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.PagePoolSize);
            this.groupBox3.Controls.Add(this.ChangePagePool);
            this.groupBox3.Location = new System.Drawing.Point(102, 132);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(142, 78);
            this.groupBox3.TabIndex = 17;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "PagePool";
            // 
            // PagePoolSize
            // 
            this.PagePoolSize.Items.Add("1");
            this.PagePoolSize.Items.Add("2");
            this.PagePoolSize.Items.Add("3");
            this.PagePoolSize.Items.Add("4");
            this.PagePoolSize.Items.Add("5");
            this.PagePoolSize.Items.Add("6");
            this.PagePoolSize.Items.Add("7");
            this.PagePoolSize.Items.Add("8");
            this.PagePoolSize.Items.Add("9");
            this.PagePoolSize.Items.Add("10");
            this.PagePoolSize.Items.Add("11");
            this.PagePoolSize.Items.Add("12");
            this.PagePoolSize.Items.Add("16");
            this.PagePoolSize.Items.Add("24");
            this.PagePoolSize.Items.Add("32");
            this.PagePoolSize.Location = new System.Drawing.Point(6, 19);
            this.PagePoolSize.Name = "PagePoolSize";
            this.PagePoolSize.Size = new System.Drawing.Size(130, 20);
            this.PagePoolSize.TabIndex = 12;
            this.PagePoolSize.Text = "PagePool Size in Mb";
            // 
            // ChangePagePool
            // 
            this.ChangePagePool.Location = new System.Drawing.Point(6, 48);
            this.ChangePagePool.Name = "ChangePagePool";
            this.ChangePagePool.Size = new System.Drawing.Size(130, 23);
            this.ChangePagePool.TabIndex = 11;
            this.ChangePagePool.Text = "Change Now!";
            this.ChangePagePool.UseVisualStyleBackColor = true;
            this.ChangePagePool.Click += new System.EventHandler(this.ChangePagePool_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.WriteXIP1);
            this.groupBox4.Controls.Add(this.WriteXIP2);
            this.groupBox4.Location = new System.Drawing.Point(10, 132);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(86, 78);
            this.groupBox4.TabIndex = 16;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Section";
            // 
            // WriteXIP1
            // 
            this.WriteXIP1.Location = new System.Drawing.Point(6, 19);
            this.WriteXIP1.Name = "WriteXIP1";
            this.WriteXIP1.Size = new System.Drawing.Size(75, 23);
            this.WriteXIP1.TabIndex = 8;
            this.WriteXIP1.Text = "XIP1";
            this.WriteXIP1.UseVisualStyleBackColor = true;
            this.WriteXIP1.Click += new System.EventHandler(this.WriteXIP1_Click);
            // 
            // WriteXIP2
            // 
            this.WriteXIP2.Location = new System.Drawing.Point(6, 48);
            this.WriteXIP2.Name = "WriteXIP2";
            this.WriteXIP2.Size = new System.Drawing.Size(75, 23);
            this.WriteXIP2.TabIndex = 9;
            this.WriteXIP2.Text = "XIP2";
            this.WriteXIP2.UseVisualStyleBackColor = true;
            this.WriteXIP2.Click += new System.EventHandler(this.WriteXIP2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 90);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Output OS Payload File:";
            // 
            // WriteOutput
            // 
            this.WriteOutput.Location = new System.Drawing.Point(10, 106);
            this.WriteOutput.Name = "WriteOutput";
            this.WriteOutput.ReadOnly = true;
            this.WriteOutput.Size = new System.Drawing.Size(174, 20);
            this.WriteOutput.TabIndex = 14;
            // 
            // ClearWriteOutput
            // 
            this.ClearWriteOutput.Location = new System.Drawing.Point(220, 106);
            this.ClearWriteOutput.Name = "ClearWriteOutput";
            this.ClearWriteOutput.Size = new System.Drawing.Size(24, 23);
            this.ClearWriteOutput.TabIndex = 13;
            this.ClearWriteOutput.Text = "X";
            this.ClearWriteOutput.UseVisualStyleBackColor = true;
            this.ClearWriteOutput.Click += new System.EventHandler(this.ClearWriteOutput_Click);
            // 
            // BrowseWriteOutput
            // 
            this.BrowseWriteOutput.Location = new System.Drawing.Point(190, 106);
            this.BrowseWriteOutput.Name = "BrowseWriteOutput";
            this.BrowseWriteOutput.Size = new System.Drawing.Size(24, 23);
            this.BrowseWriteOutput.TabIndex = 12;
            this.BrowseWriteOutput.Text = "...";
            this.BrowseWriteOutput.UseVisualStyleBackColor = true;
            this.BrowseWriteOutput.Click += new System.EventHandler(this.BrowseWriteOutput_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Input XIP File:";
            // 
            // WriteInput
            // 
            this.WriteInput.Location = new System.Drawing.Point(10, 28);
            this.WriteInput.Name = "WriteInput";
            this.WriteInput.ReadOnly = true;
            this.WriteInput.Size = new System.Drawing.Size(174, 20);
            this.WriteInput.TabIndex = 10;
            // 
            // ClearWriteInput
            // 
            this.ClearWriteInput.Location = new System.Drawing.Point(220, 28);
            this.ClearWriteInput.Name = "ClearWriteInput";
            this.ClearWriteInput.Size = new System.Drawing.Size(24, 23);
            this.ClearWriteInput.TabIndex = 9;
            this.ClearWriteInput.Text = "X";
            this.ClearWriteInput.UseVisualStyleBackColor = true;
            this.ClearWriteInput.Click += new System.EventHandler(this.ClearWriteInput_Click);
            // 
            // BrowseWriteInput
            // 
            this.BrowseWriteInput.Location = new System.Drawing.Point(190, 28);
            this.BrowseWriteInput.Name = "BrowseWriteInput";
            this.BrowseWriteInput.Size = new System.Drawing.Size(24, 23);
            this.BrowseWriteInput.TabIndex = 8;
            this.BrowseWriteInput.Text = "...";
            this.BrowseWriteInput.UseVisualStyleBackColor = true;
            this.BrowseWriteInput.Click += new System.EventHandler(this.BrowseWriteInput_Click);
            // 
            // Tools
            // 
            this.Tools.Location = new System.Drawing.Point(4, 22);
            this.Tools.Name = "Tools";
            this.Tools.Padding = new System.Windows.Forms.Padding(3);
            this.Tools.Size = new System.Drawing.Size(256, 182);
            this.Tools.TabIndex = 2;
            this.Tools.Text = "Tools";
            this.Tools.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 205);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.statusStrip1.Size = new System.Drawing.Size(262, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(52, 17);
            this.toolStripStatusLabel1.Text = "Progress";
            // 
            // openFileExtract
            // 
            this.openFileExtract.DefaultExt = "nb.payload";
            this.openFileExtract.FileName = "OS.nb.payload";
            this.openFileExtract.Filter = "HTC OS Payload (*.nb.payload)|*.nb.payload|HTC Rom Part (*.nb)|*.nb|All File (*." +
                "*)|*.*";
            this.openFileExtract.Title = "Select the OS Payload file";
            // 
            // saveFileExtract
            // 
            this.saveFileExtract.DefaultExt = "bin";
            this.saveFileExtract.FileName = "xip";
            this.saveFileExtract.Filter = "XIP (*.bin)|*.bin";
            this.saveFileExtract.Title = "Save XIP";
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(6, 19);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(130, 23);
            this.button5.TabIndex = 11;
            this.button5.Text = "Xipport";
            this.button5.UseVisualStyleBackColor = true;
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(6, 19);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(75, 23);
            this.button6.TabIndex = 8;
            this.button6.Text = "XIP1";
            this.button6.UseVisualStyleBackColor = true;
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(6, 48);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(75, 23);
            this.button7.TabIndex = 9;
            this.button7.Text = "XIP2";
            this.button7.UseVisualStyleBackColor = true;
            // 
            // openFileWrite
            // 
            this.openFileWrite.DefaultExt = "bin";
            this.openFileWrite.FileName = "xip_out.bin";
            this.openFileWrite.Filter = "XIP (*.bin)|*.bin|All Files (*.*)|*.*";
            this.openFileWrite.Title = "Select the XIP file";
            // 
            // saveFileWrite
            // 
            this.saveFileWrite.DefaultExt = "nb.payload";
            this.saveFileWrite.FileName = "OS";
            this.saveFileWrite.Filter = "HTC OS Payload (*.nb.payload)|*.nb.payload|All Files (*.*)|*.*";
            // 
            // openFileWriteOSPayload
            // 
            this.openFileWriteOSPayload.DefaultExt = "nb.payload";
            this.openFileWriteOSPayload.FileName = "OS";
            this.openFileWriteOSPayload.Filter = "HTC OS Payload (*.nb.payload)|*.nb.payload|All Files (*.*)|*.*";
            this.openFileWriteOSPayload.Title = "Select the OS Payload Reference File";
            // 
            // MainDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(262, 227);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.MainTabs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "XIP Tools";
            this.MainTabs.ResumeLayout(false);
            this.Extract.ResumeLayout(false);
            this.Extract.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.Write.ResumeLayout(false);
            this.Write.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

        /// <summary>
        /// Creates the MainDlg dialog.
        /// </summary>
        public MainDlg()
        {
            // This builds every control and attaches the Click and tab handlers below, so it must
            // run before any of them can fire.
            InitializeComponent();
        }

        private void BrowseExtractInput_Click(object sender, EventArgs e)
        {
            // A cancelled dialog leaves the text box and the stored folder unchanged.
            if (openFileExtract.ShowDialog() == DialogResult.OK)
            {
                szExtractInputWD = openFileExtract.FileName;
                char[] CharsToTrim = "\\".ToCharArray();
                // For "C:\roms\OS.nb.payload" the last backslash is at index 7, so iInputStart is
                // 8. The box shows "OS.nb.payload" and the folder becomes "C:\roms\". With no
                // backslash the index is -1 + 1 = 0, so the whole string is the name and the
                // folder is empty.
                int iInputStart = szExtractInputWD.LastIndexOfAny(CharsToTrim) + 1;
                ExtractInput.Text = szExtractInputWD.Remove(0, iInputStart);
                szExtractInputWD = szExtractInputWD.Remove(iInputStart);
            }
        }

        private void BrowseExtractOutput_Click(object sender, EventArgs e)
        {
            if (saveFileExtract.ShowDialog() == DialogResult.OK)
            {
                szExtractOutputWD = saveFileExtract.FileName;
                char[] CharsToTrim = "\\".ToCharArray();
                // The same split as the input browse: the text after the last backslash is shown,
                // and the folder up to and including it is kept.
                int iOutputStart = szExtractOutputWD.LastIndexOfAny(CharsToTrim) + 1;
                ExtractOutput.Text = szExtractOutputWD.Remove(0, iOutputStart);
                szExtractOutputWD = szExtractOutputWD.Remove(iOutputStart);
            }
        }

        private void ClearExportInput_Click(object sender, EventArgs e)
        {
            // Only the visible name is cleared. szExtractInputWD keeps the old folder, so a later
            // extract uses that folder with an empty name.
            ExtractInput.Clear();
        }

        private void ClearExportOutput_Click(object sender, EventArgs e)
        {
            ExtractOutput.Clear();
        }

        private void ExtractXIP1_Click(object sender, EventArgs e)
        {
            // The full path is rebuilt as folder plus shown name. The order is load, locate the
            // section offsets in the payload, write them out, then closeFile.
            Byte[] OSPayload = Working.loadFile(szExtractInputWD + ExtractInput.Text);
            int[] iXIP = Working.findXIP1(OSPayload);
            Working.writeXIPBin(OSPayload, iXIP, szExtractOutputWD + ExtractOutput.Text);
            OSPayload = Working.closeFile();
        }

        private void ExtractXIP2_Click(object sender, EventArgs e)
        {
            Byte[] OSPayload = Working.loadFile(szExtractInputWD + ExtractInput.Text);
            // Identical to the XIP1 handler except that findXIP2 chooses the section.
            int[] iXIP = Working.findXIP2(OSPayload);
            Working.writeXIPBin(OSPayload, iXIP, szExtractOutputWD + ExtractOutput.Text);
            OSPayload = Working.closeFile();
        }

        private void XipportLaunch_Click(object sender, EventArgs e)
        {
            // xipport.exe is looked for only beside this program's executable, not on the system
            // path.
            if (System.IO.File.Exists(Application.StartupPath + "\\xipport.exe"))
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(Application.StartupPath + "\\xipport.exe");
                // Xipport starts in the folder the extracted XIP was last saved to on the Extract
                // tab.
                startInfo.WorkingDirectory = szExtractOutputWD;
                Process.Start(startInfo);
            }
            else
            {
                MessageBox.Show("xipport.exe must be in the same folder as XIP Tools", "Error: Couldn't Find Xipport", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BrowseWriteInput_Click(object sender, EventArgs e)
        {
            if (openFileWrite.ShowDialog() == DialogResult.OK)
            {
                szWriteInputWD = openFileWrite.FileName;
                char[] CharsToTrim = "\\".ToCharArray();
                // Same backslash split as the other browse handlers, for the XIP file to be
                // written back.
                int iInputStart = szWriteInputWD.LastIndexOfAny(CharsToTrim) + 1;
                WriteInput.Text = szWriteInputWD.Remove(0, iInputStart);
                szWriteInputWD = szWriteInputWD.Remove(iInputStart);
            }
        }

        private void ClearWriteInput_Click(object sender, EventArgs e)
        {
            WriteInput.Clear();
        }

        private void BrowseWriteOutput_Click(object sender, EventArgs e)
        {
            if (saveFileWrite.ShowDialog() == DialogResult.OK)
            {
                szWriteOutputWD = saveFileWrite.FileName;
                char[] CharsToTrim = "\\".ToCharArray();
                // The folder is kept separately from the shown name, and the two are joined again
                // by each write action.
                int iOutputStart = szWriteOutputWD.LastIndexOfAny(CharsToTrim) + 1;
                WriteOutput.Text = szWriteOutputWD.Remove(0, iOutputStart);
                szWriteOutputWD = szWriteOutputWD.Remove(iOutputStart);
            }
        }

        private void ClearWriteOutput_Click(object sender, EventArgs e)
        {
            WriteOutput.Clear();
        }

        private void BrowseWriteOSPayload_Click(object sender, EventArgs e)
        {
            if (openFileWriteOSPayload.ShowDialog() == DialogResult.OK)
            {
                szWriteOSPayloadWD = openFileWriteOSPayload.FileName;
                char[] CharsToTrim = "\\".ToCharArray();
                // This payload serves as the reference that the XIP section is located in and
                // written into.
                int iInputStart = szWriteOSPayloadWD.LastIndexOfAny(CharsToTrim) + 1;
                WriteOSPayload.Text = szWriteOSPayloadWD.Remove(0, iInputStart);
                szWriteOSPayloadWD = szWriteOSPayloadWD.Remove(iInputStart);
            }
        }

        private void ClearWriteOSPayload_Click(object sender, EventArgs e)
        {
            WriteOSPayload.Clear();
        }

        private void WriteXIP1_Click(object sender, EventArgs e)
        {
            Byte[] XIP;
            // Two files are loaded here. Section offsets come from the OS payload, not from the
            // XIP file, and writeXIP gets both along with the output path.
            XIP = Working.loadFile(szWriteInputWD + WriteInput.Text);
            Byte[] OSPayload;
            OSPayload = Working.loadFile(szWriteOSPayloadWD + WriteOSPayload.Text);
            int[] iXIP = Working.findXIP1(OSPayload);
            Working.writeXIP(XIP, OSPayload, iXIP, szWriteOutputWD + WriteOutput.Text);
            // closeFile is called twice, matching the two loadFile calls.
            OSPayload = Working.closeFile();
            XIP = Working.closeFile();
        }

        private void WriteXIP2_Click(object sender, EventArgs e)
        {
            Byte[] XIP;
            XIP = Working.loadFile(szWriteInputWD + WriteInput.Text);
            Byte[] OSPayload;
            OSPayload = Working.loadFile(szWriteOSPayloadWD + WriteOSPayload.Text);
            // Same as the XIP1 write except that findXIP2 locates the section.
            int[] iXIP = Working.findXIP2(OSPayload);
            Working.writeXIP(XIP, OSPayload, iXIP, szWriteOutputWD + WriteOutput.Text);
            OSPayload = Working.closeFile();
            XIP = Working.closeFile();
        }

        private void ChangePagePool_Click(object sender, EventArgs e)
        {
            // Until a size is picked the box holds its prompt text, so nothing is written.
            int iPPSize;
            if (!int.TryParse(PagePoolSize.Text, out iPPSize))
            {
                MessageBox.Show("Choose a PagePool size first.", "Error: No PagePool Size", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // With no reference payload chosen, the Write tab's input file is used instead. Both
            // the name and the folder are copied into the payload fields, so the box keeps showing
            // it for later actions.
            if (WriteOSPayload.Text == "")
            {
                WriteOSPayload.Text = WriteInput.Text;
                szWriteOSPayloadWD = szWriteInputWD;
            }
            Byte[] OSPayload = Working.loadFile(szWriteOSPayloadWD + WriteOSPayload.Text);
            // The size passed is the number of the picked item, for example "16" gives 16, written
            // to the Write output path.
            Working.changePP(OSPayload, iPPSize, szWriteOutputWD + WriteOutput.Text);
            OSPayload = Working.closeFile();
        }

        private void MainTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tabs 0 and 2 use a 208-high tab control in a 227-high window, the sizes
            // InitializeComponent sets. Tab 1 adds 38 to both, giving 246 and 265, so its lower
            // rows fit.
            switch (MainTabs.SelectedIndex)
            {
                case 0:
                    MainTabs.Size = new Size(264, 208);
                    // The body's extra decrement makes each step 2 pixels. From 265 the heights
                    // set are 265, 263 and so on down to 227, which is 20 steps with a 1 ms sleep
                    // each on the UI thread. The loop ends exactly at 227 only when the start
                    // height has the same parity.
                    for (int i = ClientSize.Height; i >= 227; i--)
                    {
                        ClientSize = new Size(262, i);
                        i--;
                        System.Threading.Thread.Sleep(1);
                    }
                    // This forces an immediate repaint of the resized tab control instead of
                    // waiting for the next paint message.
                    MainTabs.Update();
                    break;
                case 1:
                    MainTabs.Size = new Size(264, 246);
                    // Growing from 227, the heights set are 227, 229 and so on up to 265, also 20
                    // two-pixel steps. If the window is already 265 or taller, only a single set
                    // happens or none at all.
                    for (int i = ClientSize.Height; i <= 265; i++)
                    {
                        ClientSize = new Size(262, i);
                        i++;
                        System.Threading.Thread.Sleep(1);
                    }
                    MainTabs.Update();
                    break;
                case 2:
                    MainTabs.Size = new Size(264, 208);
                    // The Tools tab shrinks back to the same size as the Extract tab.
                    for (int i = ClientSize.Height; i >= 227; i--)
                    {
                        ClientSize = new Size(262, i);
                        i--;
                        System.Threading.Thread.Sleep(1);
                    }
                    MainTabs.Update();
                    break;
                default:
                    break;
            }
        }
    }
}

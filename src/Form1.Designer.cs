namespace EBSD
{
    partial class Form_MainWindow
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.webView2_Editor = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.button_交点からバンド生成 = new System.Windows.Forms.Button();
            this.button_help = new System.Windows.Forms.Button();
            this.button_削除 = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.webView2_Graph = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem_ファイル = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_回折ファイルを開く = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_実行 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_バンド抽出を実行 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ヘルプ = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_マニュアル = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.Column_相関値 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_θ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_ρ_center = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_ρ_begin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_ρ_end = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webView2_Editor)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webView2_Graph)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel1MinSize = 250;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.webView2_Graph);
            this.splitContainer1.Panel2MinSize = 250;
            this.splitContainer1.Size = new System.Drawing.Size(1087, 706);
            this.splitContainer1.SplitterDistance = 489;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tabControl1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.richTextBox1);
            this.splitContainer2.Size = new System.Drawing.Size(489, 706);
            this.splitContainer2.SplitterDistance = 559;
            this.splitContainer2.TabIndex = 1;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(489, 559);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.webView2_Editor);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(481, 533);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "入力";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // webView2_Editor
            // 
            this.webView2_Editor.CreationProperties = null;
            this.webView2_Editor.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webView2_Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webView2_Editor.Location = new System.Drawing.Point(3, 3);
            this.webView2_Editor.Name = "webView2_Editor";
            this.webView2_Editor.Size = new System.Drawing.Size(475, 527);
            this.webView2_Editor.TabIndex = 0;
            this.webView2_Editor.ZoomFactor = 1D;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.splitContainer3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(481, 533);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "編集";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.IsSplitterFixed = true;
            this.splitContainer3.Location = new System.Drawing.Point(3, 3);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.button_交点からバンド生成);
            this.splitContainer3.Panel1.Controls.Add(this.button_help);
            this.splitContainer3.Panel1.Controls.Add(this.button_削除);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.dataGridView1);
            this.splitContainer3.Size = new System.Drawing.Size(475, 527);
            this.splitContainer3.SplitterDistance = 30;
            this.splitContainer3.TabIndex = 1;
            // 
            // button_交点からバンド生成
            // 
            this.button_交点からバンド生成.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_交点からバンド生成.Enabled = false;
            this.button_交点からバンド生成.Location = new System.Drawing.Point(222, 3);
            this.button_交点からバンド生成.Name = "button_交点からバンド生成";
            this.button_交点からバンド生成.Size = new System.Drawing.Size(135, 23);
            this.button_交点からバンド生成.TabIndex = 2;
            this.button_交点からバンド生成.Text = "交点からバンド生成";
            this.toolTip1.SetToolTip(this.button_交点からバンド生成, "既存のバンドの交点を通るような新たなバンドを生成します");
            this.button_交点からバンド生成.UseVisualStyleBackColor = true;
            this.button_交点からバンド生成.Click += new System.EventHandler(this.Button_Click);
            // 
            // button_help
            // 
            this.button_help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_help.Location = new System.Drawing.Point(439, 3);
            this.button_help.Name = "button_help";
            this.button_help.Size = new System.Drawing.Size(36, 23);
            this.button_help.TabIndex = 1;
            this.button_help.Text = "？";
            this.button_help.UseVisualStyleBackColor = true;
            this.button_help.Click += new System.EventHandler(this.Button_Click);
            // 
            // button_削除
            // 
            this.button_削除.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_削除.Enabled = false;
            this.button_削除.Location = new System.Drawing.Point(363, 3);
            this.button_削除.Name = "button_削除";
            this.button_削除.Size = new System.Drawing.Size(70, 23);
            this.button_削除.TabIndex = 0;
            this.button_削除.Text = "削除";
            this.toolTip1.SetToolTip(this.button_削除, "以下の表で選択されているバンドをすべて削除します");
            this.button_削除.UseVisualStyleBackColor = true;
            this.button_削除.Click += new System.EventHandler(this.Button_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_相関値,
            this.Column_θ,
            this.Column_ρ_center,
            this.Column_ρ_begin,
            this.Column_ρ_end});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.NullValue = null;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersWidth = 60;
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.Size = new System.Drawing.Size(475, 493);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.DataGridView1_CellValidating);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.DataGridView1_CurrentCellDirtyStateChanged);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.DataGridView1_SelectionChanged);
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(0, 0);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(489, 143);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            this.richTextBox1.WordWrap = false;
            // 
            // webView2_Graph
            // 
            this.webView2_Graph.CreationProperties = null;
            this.webView2_Graph.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webView2_Graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webView2_Graph.Location = new System.Drawing.Point(0, 0);
            this.webView2_Graph.Name = "webView2_Graph";
            this.webView2_Graph.Size = new System.Drawing.Size(594, 706);
            this.webView2_Graph.TabIndex = 0;
            this.webView2_Graph.ZoomFactor = 1D;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_ファイル,
            this.toolStripMenuItem_実行,
            this.toolStripMenuItem_ヘルプ});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1087, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItem_ファイル
            // 
            this.toolStripMenuItem_ファイル.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_回折ファイルを開く});
            this.toolStripMenuItem_ファイル.Name = "toolStripMenuItem_ファイル";
            this.toolStripMenuItem_ファイル.ShortcutKeyDisplayString = "";
            this.toolStripMenuItem_ファイル.Size = new System.Drawing.Size(67, 20);
            this.toolStripMenuItem_ファイル.Text = "ファイル(&F)";
            // 
            // toolStripMenuItem_回折ファイルを開く
            // 
            this.toolStripMenuItem_回折ファイルを開く.Name = "toolStripMenuItem_回折ファイルを開く";
            this.toolStripMenuItem_回折ファイルを開く.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.toolStripMenuItem_回折ファイルを開く.Size = new System.Drawing.Size(219, 22);
            this.toolStripMenuItem_回折ファイルを開く.Text = "回折ファイルを開く(&O)";
            this.toolStripMenuItem_回折ファイルを開く.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem_実行
            // 
            this.toolStripMenuItem_実行.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_バンド抽出を実行});
            this.toolStripMenuItem_実行.Name = "toolStripMenuItem_実行";
            this.toolStripMenuItem_実行.Size = new System.Drawing.Size(58, 20);
            this.toolStripMenuItem_実行.Text = "実行(&R)";
            // 
            // toolStripMenuItem_バンド抽出を実行
            // 
            this.toolStripMenuItem_バンド抽出を実行.Name = "toolStripMenuItem_バンド抽出を実行";
            this.toolStripMenuItem_バンド抽出を実行.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.toolStripMenuItem_バンド抽出を実行.Size = new System.Drawing.Size(213, 22);
            this.toolStripMenuItem_バンド抽出を実行.Text = "バンド抽出を実行(&R)";
            this.toolStripMenuItem_バンド抽出を実行.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem_ヘルプ
            // 
            this.toolStripMenuItem_ヘルプ.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_マニュアル});
            this.toolStripMenuItem_ヘルプ.Name = "toolStripMenuItem_ヘルプ";
            this.toolStripMenuItem_ヘルプ.Size = new System.Drawing.Size(65, 20);
            this.toolStripMenuItem_ヘルプ.Text = "ヘルプ(&H)";
            // 
            // toolStripMenuItem_マニュアル
            // 
            this.toolStripMenuItem_マニュアル.Name = "toolStripMenuItem_マニュアル";
            this.toolStripMenuItem_マニュアル.Size = new System.Drawing.Size(186, 22);
            this.toolStripMenuItem_マニュアル.Text = "マニュアル（html）(&M)";
            this.toolStripMenuItem_マニュアル.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // Column_相関値
            // 
            this.Column_相関値.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "F4";
            this.Column_相関値.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column_相関値.HeaderText = "相関値";
            this.Column_相関値.Name = "Column_相関値";
            this.Column_相関値.ReadOnly = true;
            this.Column_相関値.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_θ
            // 
            this.Column_θ.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "F4";
            this.Column_θ.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column_θ.HeaderText = "θ";
            this.Column_θ.Name = "Column_θ";
            this.Column_θ.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_ρ_center
            // 
            this.Column_ρ_center.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F4";
            this.Column_ρ_center.DefaultCellStyle = dataGridViewCellStyle4;
            this.Column_ρ_center.HeaderText = "ρ center";
            this.Column_ρ_center.Name = "Column_ρ_center";
            this.Column_ρ_center.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_ρ_begin
            // 
            this.Column_ρ_begin.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "F4";
            this.Column_ρ_begin.DefaultCellStyle = dataGridViewCellStyle5;
            this.Column_ρ_begin.HeaderText = "ρ begin";
            this.Column_ρ_begin.Name = "Column_ρ_begin";
            this.Column_ρ_begin.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_ρ_end
            // 
            this.Column_ρ_end.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "F4";
            this.Column_ρ_end.DefaultCellStyle = dataGridViewCellStyle6;
            this.Column_ρ_end.HeaderText = "ρ end";
            this.Column_ρ_end.Name = "Column_ρ_end";
            this.Column_ρ_end.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Form_MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1087, 730);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.Name = "Form_MainWindow";
            this.Text = "電子線後方回折バンド抽出プログラム";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.webView2_Editor)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webView2_Graph)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Diagnostics.Process python;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView2_Editor;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ファイル;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_回折ファイルを開く;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_実行;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_バンド抽出を実行;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ヘルプ;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_マニュアル;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView2_Graph;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Button button_削除;
        private System.Windows.Forms.Button button_help;
        private System.Windows.Forms.Button button_交点からバンド生成;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_相関値;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_θ;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ρ_center;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ρ_begin;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ρ_end;
    }
}

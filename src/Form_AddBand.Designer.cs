namespace EBSD
{
    partial class Form_AddBand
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
            this.label_説明 = new System.Windows.Forms.Label();
            this.label_θ = new System.Windows.Forms.Label();
            this.label_ρ = new System.Windows.Forms.Label();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_キャンセル = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_説明
            // 
            this.label_説明.AutoSize = true;
            this.label_説明.Location = new System.Drawing.Point(12, 9);
            this.label_説明.Name = "label_説明";
            this.label_説明.Size = new System.Drawing.Size(137, 12);
            this.label_説明.TabIndex = 0;
            this.label_説明.Text = "次のバンドを追加しますか？";
            // 
            // label_θ
            // 
            this.label_θ.AutoSize = true;
            this.label_θ.Location = new System.Drawing.Point(24, 33);
            this.label_θ.Name = "label_θ";
            this.label_θ.Size = new System.Drawing.Size(23, 12);
            this.label_θ.TabIndex = 1;
            this.label_θ.Text = "θ =";
            // 
            // label_ρ
            // 
            this.label_ρ.AutoSize = true;
            this.label_ρ.Location = new System.Drawing.Point(24, 53);
            this.label_ρ.Name = "label_ρ";
            this.label_ρ.Size = new System.Drawing.Size(23, 12);
            this.label_ρ.TabIndex = 2;
            this.label_ρ.Text = "ρ =";
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(66, 80);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 3;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // button_キャンセル
            // 
            this.button_キャンセル.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_キャンセル.Location = new System.Drawing.Point(147, 80);
            this.button_キャンセル.Name = "button_キャンセル";
            this.button_キャンセル.Size = new System.Drawing.Size(75, 23);
            this.button_キャンセル.TabIndex = 4;
            this.button_キャンセル.Text = "キャンセル";
            this.button_キャンセル.UseVisualStyleBackColor = true;
            // 
            // Form_AddBand
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_キャンセル;
            this.ClientSize = new System.Drawing.Size(234, 115);
            this.Controls.Add(this.button_キャンセル);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.label_ρ);
            this.Controls.Add(this.label_θ);
            this.Controls.Add(this.label_説明);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_AddBand";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "バンドの追加";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_説明;
        private System.Windows.Forms.Label label_θ;
        private System.Windows.Forms.Label label_ρ;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_キャンセル;
    }
}

using System;

namespace aFrameEdit
{
    partial class EffectToneSaveAsForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のすべてのリソースをクリーンアップします。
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
            this.effectSaveAsSavebutton = new System.Windows.Forms.Button();
            this.effectSaveAscomboBox = new System.Windows.Forms.ComboBox();
            this.label_effect_list = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // effectSaveAsSavebutton
            // 
            this.effectSaveAsSavebutton.Font = new System.Drawing.Font("MS UI Gothic", 12.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.effectSaveAsSavebutton.Location = new System.Drawing.Point(124, 143);
            this.effectSaveAsSavebutton.Name = "effectSaveAsSavebutton";
            this.effectSaveAsSavebutton.Size = new System.Drawing.Size(165, 40);
            this.effectSaveAsSavebutton.TabIndex = 5;
            this.effectSaveAsSavebutton.Text = "Save";
            this.effectSaveAsSavebutton.UseVisualStyleBackColor = true;
            this.effectSaveAsSavebutton.Click += new System.EventHandler(this.effectSaveAsSavebutton_Click);
            // 
            // effectSaveAscomboBox
            // 
            this.effectSaveAscomboBox.BackColor = System.Drawing.Color.Black;
            this.effectSaveAscomboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.effectSaveAscomboBox.Font = new System.Drawing.Font("MS UI Gothic", 12.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.effectSaveAscomboBox.ForeColor = System.Drawing.Color.White;
            this.effectSaveAscomboBox.FormattingEnabled = true;
            this.effectSaveAscomboBox.Location = new System.Drawing.Point(49, 81);
            this.effectSaveAscomboBox.Name = "effectSaveAscomboBox";
            this.effectSaveAscomboBox.Size = new System.Drawing.Size(334, 32);
            this.effectSaveAscomboBox.TabIndex = 4;
            this.effectSaveAscomboBox.SelectionChangeCommitted += new System.EventHandler(this.effectSaveAscomboBox_SelectionChangeCommitted);
            // 
            // label_effect_list
            // 
            this.label_effect_list.AutoSize = true;
            this.label_effect_list.Font = new System.Drawing.Font("MS UI Gothic", 12.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label_effect_list.ForeColor = System.Drawing.Color.White;
            this.label_effect_list.Location = new System.Drawing.Point(45, 29);
            this.label_effect_list.Name = "label_effect_list";
            this.label_effect_list.Size = new System.Drawing.Size(193, 24);
            this.label_effect_list.TabIndex = 3;
            this.label_effect_list.Text = "Effect Name List";
            // 
            // EffectToneSaveAsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(428, 200);
            this.Controls.Add(this.effectSaveAsSavebutton);
            this.Controls.Add(this.effectSaveAscomboBox);
            this.Controls.Add(this.label_effect_list);
            this.Name = "EffectToneSaveAsForm";
            this.Text = "Effect Tone Save As";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.Button effectSaveAsSavebutton;
        private System.Windows.Forms.ComboBox effectSaveAscomboBox;
        private System.Windows.Forms.Label label_effect_list;







        #endregion
    }
}

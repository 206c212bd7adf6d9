/*
 * Dialog that saves the current instrument tone under a slot picked from a combo box listing all
 * instrument names, with the given slot preselected. Save builds a name prefixed with "I", the
 * two-digit slot number and a colon, and checks its length. It then writes the full name to the
 * owner's tone info and name list and the bare name to the edit buffer, and saves that buffer to
 * the project. If the slot differs from the current one, the owner's group pairing is also marked
 * as changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace aFrameEdit
{
    public class InstToneSaveAsForm : Form
    {
        /// <summary>
        /// Slot index into instNames. It starts as the constructor's instNum and changes only when
        /// a list selection is committed; typing text in the box does not change it.
        /// </summary>
        int selectToneIndex;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_inst_list;
        private System.Windows.Forms.ComboBox instSaveAscomboBox;
        private System.Windows.Forms.Button instSaveAsSavebutton;


        //コンストラクタ
        public InstToneSaveAsForm(ProjectToneNameList nameList,int instNum)
        {
            InitializeComponent();
            selectToneIndex = instNum;
            //楽器名List初期化
            foreach (string inst in nameList.instNames)
            {
                instSaveAscomboBox.Items.Add(inst);

            }
            // instNum must be a valid index into nameList.instNames.
            instSaveAscomboBox.Text = nameList.instNames[selectToneIndex];
        }

        private void InstSaveAsSavebutton_Click(object sender, EventArgs e)
        {
            string instName;
            MainForm form = (MainForm)this.Owner;
            string setStr;
            string[] strs;

            instName = instSaveAscomboBox.Text;
            // A name without this slot's prefix gets an "I" and number prefix added, for example
            // index 2 becomes "I03:Snare". A name with it keeps its typed prefix.
            string prefix = "I" + (selectToneIndex + 1).ToString("00") + ":";
            strs = instName.Split(':');
            if (!instName.StartsWith(prefix))
            {
                // The prefix adds 4 characters for slots 1 to 99, so the 12-character limit here
                // matches the 16-character limit applied to prefixed names.
                if (instName.Length > 12)
                {
                    MessageBox.Show("Name length is longger." + "\n" + "Input within 12 characters.");
                    return;
                }
                setStr = instName;
                instName = prefix + setStr;
            }
            else
            {
                if (instName.Length > 16)
                {
                    MessageBox.Show("Name length is longger." + "\n" + "Input within 16 characters include tone number.");
                    return;
                }
                setStr = "";
                // Drops only the first colon-separated part and keeps any later colons. For
                // example, "I03:Bass:Hi" splits into "I03", "Bass", "Hi" and gives "Bass:Hi".
                for (int i = 1; i < strs.Length - 1; i++)
                {
                    setStr += strs[i] + ":";
                }
                setStr += strs[strs.Length - 1];
            }

            // The full prefixed name goes to the tone info and name list, while the bare setStr
            // goes to the edit buffer's data.
            form.currentToneInfo.toneName.instName = instName;
            form.currentToneData.instToneData.name = setStr;
            form.prjToneNameList.instNames[selectToneIndex] = instName;
            form.changeEditBuffName(0, setStr);
            form.writeEditBuffToProject(0, selectToneIndex);
            form.isToneInstEdited = false;
            form.copyProjectToneNameList();
            form.copyCurrentToneData();

            //選択した番号がグループ選択した際の番号と違う場合、グループ二重線
            if (selectToneIndex != form.currentToneInfo.instNum)
            {
                form.changeToneNum(0, selectToneIndex);
                form.isTonePairChanged = true;
                form.setToneNameColor();
                form.enableGroupOriginalAndSaveButton();
            }

            form.currentToneInfo.instNum = selectToneIndex;


            form.setComboBoxInstNameItems();
            form.setComboBoxInstName(instName);
            form.disableInstOriginalAndSaveButton();
            form.enableComboboxInstName();
            form.setInstNameLabelWhite();
            form.clearInstChangedInfo();

            Dispose();  //フォームを閉じる
        }


        private void instSaveAscomboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.selectToneIndex = ((ComboBox)sender).SelectedIndex;
        }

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
            this.label_inst_list = new System.Windows.Forms.Label();
            this.instSaveAscomboBox = new System.Windows.Forms.ComboBox();
            this.instSaveAsSavebutton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_inst_list
            // 
            this.label_inst_list.AutoSize = true;
            this.label_inst_list.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label_inst_list.ForeColor = System.Drawing.Color.White;
            this.label_inst_list.Location = new System.Drawing.Point(44, 26);
            this.label_inst_list.Name = "label_inst_list";
            this.label_inst_list.Size = new System.Drawing.Size(168, 24);
            this.label_inst_list.TabIndex = 0;
            this.label_inst_list.Text = "Inst Name List";
            // 
            // instSaveAscomboBox
            // 
            this.instSaveAscomboBox.BackColor = System.Drawing.Color.Black;
            this.instSaveAscomboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.instSaveAscomboBox.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.instSaveAscomboBox.ForeColor = System.Drawing.Color.White;
            this.instSaveAscomboBox.FormattingEnabled = true;
            this.instSaveAscomboBox.Location = new System.Drawing.Point(48, 78);
            this.instSaveAscomboBox.Name = "instSaveAscomboBox";
            this.instSaveAscomboBox.Size = new System.Drawing.Size(334, 32);
            this.instSaveAscomboBox.TabIndex = 1;
            this.instSaveAscomboBox.SelectionChangeCommitted += new System.EventHandler(this.instSaveAscomboBox_SelectionChangeCommitted);
            // 
            // instSaveAsSavebutton
            // 
            this.instSaveAsSavebutton.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.instSaveAsSavebutton.Location = new System.Drawing.Point(123, 142);
            this.instSaveAsSavebutton.Name = "instSaveAsSavebutton";
            this.instSaveAsSavebutton.Size = new System.Drawing.Size(165, 40);
            this.instSaveAsSavebutton.TabIndex = 2;
            this.instSaveAsSavebutton.Text = "Save";
            this.instSaveAsSavebutton.UseVisualStyleBackColor = true;
            this.instSaveAsSavebutton.Click += new System.EventHandler(this.InstSaveAsSavebutton_Click);
            // 
            // InstToneSaveAsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(428, 194);
            this.Controls.Add(this.instSaveAsSavebutton);
            this.Controls.Add(this.instSaveAscomboBox);
            this.Controls.Add(this.label_inst_list);
            this.Name = "InstToneSaveAsForm";
            this.Text = "Inst Tone Save As";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}

/*
 * Shows the entries of one memory group in a read-only grid, with each entry's instrument and
 * effect tone names, and writes the chosen row back through the owning MainForm. The constructor
 * and the prev and next handlers all fill the grid through setDataGridView. Prev and next first
 * reload the group data on the owner, then rebuild the grid. RowEnter shows add and remove only on
 * the last row. Save, add and remove each call writeGroup and changeGroupInternal on the owner,
 * reset its change flags and button states, and then Dispose this form, so Owner must be a
 * MainForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace aFrameEdit
{
    public class GroupSaveAsForm : Form
    {
        /// <summary>
        /// Half of this count splits the groups into two sets of four. getGroupString uses that
        /// split for its labels, and prev and next wrap between indexes 0 and 7.
        /// </summary>
        const int DspMemoryGrp = 8;   //メモリー表示グループ数
        /// <summary>
        /// Index of the group now shown, from 0 to 7. Save, add and remove pass it to writeGroup
        /// and changeGroupInternal, and prev and next step it.
        /// </summary>
        int seledGrp;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dataGridView_grp_saveAs;
        private System.Windows.Forms.Button button_group_saveAs_prev;
        private System.Windows.Forms.Button button_group_saveAs_next;
        private System.Windows.Forms.Button button_group_saveAs_add;
        private System.Windows.Forms.Button button_group_saveAs_remove;
        private System.Windows.Forms.Button button_group_saveAs_save;

        public GroupSaveAsForm(int group, ProjectGroupList grpList, ProjectToneNameList toneNameList)
        {
            InitializeComponent();

            seledGrp = group;

            setDataGridView(group, grpList, toneNameList);
        }

        /// <summary>
        /// Adds the columns itself, so the grid must have no columns when this is called; prev and
        /// next clear it first. Rows come from grpList.gMax, and each entry's instNum and effectNum
        /// must be a valid index into toneNameList.
        /// </summary>
        private void setDataGridView(int group, ProjectGroupList grpList, ProjectToneNameList toneNameList)
        {
            int gMax = grpList.gMax;

            dataGridView_grp_saveAs.Columns.Add("GroupNum", "Group Num");
            dataGridView_grp_saveAs.Columns.Add("SeledInstTone", "Selected Inst Tone");
            dataGridView_grp_saveAs.Columns.Add("SeledEffectTone", "Selected Effect Tone");
            dataGridView_grp_saveAs.Columns[0].Width = 60;   //グループ番号の幅
            dataGridView_grp_saveAs.Columns[1].Width = 120;  //楽器トーンの幅
            dataGridView_grp_saveAs.Columns[2].Width = 120;  //エフェクトトーンの幅
            // Row auto-sizing stays off while the cells are filled and is set to AllCells again
            // once every value is in place.
            dataGridView_grp_saveAs.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            // Every entry gets a row of its own: the row for new entries keeps no values under Mono.
            dataGridView_grp_saveAs.AllowUserToAddRows = false;
            for (int cnt = 0; cnt < gMax; cnt++)
            {
                dataGridView_grp_saveAs.Rows.Add();
            }
            for (int cnt = 0; cnt < gMax; cnt++)
            {
                // For example, group 5 with row index 2 gives "B'" plus "03", so the label is
                // "B'03".
                dataGridView_grp_saveAs[0, cnt].Value = getGroupString(group) + (cnt + 1).ToString("00");    //グループ番号表示（AAn)
                dataGridView_grp_saveAs[1, cnt].Value = toneNameList.instNames[grpList.instNum[cnt]];  //楽器トーン名称表示
                dataGridView_grp_saveAs[2, cnt].Value = toneNameList.effectNames[grpList.effectNum[cnt]];    //エフェクトトーン名称表示

            }
            dataGridView_grp_saveAs.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridView_grp_saveAs.SelectionMode = DataGridViewSelectionMode.FullRowSelect;    //行全体を選択状態にする
            dataGridView_grp_saveAs.MultiSelect = false;    //複数行は選択できない（単一行のみ可能）を設定

        }

        //グループ番号文字列を生成
        private string getGroupString(int group)
        {
            int groupNum;
            string prefix;
            string suffix;

            // Groups 0 to 3 map to "A-" to "D-". Groups 4 to 7 are shifted back by 4 and get "'",
            // so group 4 gives "A'" and group 7 gives "D'", because 10 to 13 in hex is A to D.
            groupNum = group;   //グループ番号を設定
            if (group >= DspMemoryGrp / 2)
            {
                groupNum -= (DspMemoryGrp / 2); //後半のグループも０始まりにする
                suffix = "'";
            }
            else
            {
                suffix = "-";
            }
            prefix = (groupNum + 10).ToString("X");  //A-Dを用いる
            return prefix + suffix;
        }

        //メモリー番号をひとつ前（左）に移動
        private void button_group_saveAs_prev_Click(object sender, EventArgs e)
        {
            // Throws if the form was not shown with a MainForm owner.
            MainForm form = (MainForm)this.Owner;
            int group;
            // The row index is read before the grid is cleared, so it still refers to the group
            // being left.
            int currentRow = dataGridView_grp_saveAs.CurrentRow.Index;

            //左へメモリー番号移動（先頭から左は末尾）
            if (seledGrp == 0)
            {
                group = 7;
            }
            else
            {
                group = seledGrp - 1;
            }
            // The rebuild below reads form.prjGroupList and form.prjToneNameList after this call
            // for the new group.
            form.getProjectGroupList(group);

            // Columns are cleared together with rows, because setDataGridView adds all three
            // columns again.
            dataGridView_grp_saveAs.Rows.Clear();
            dataGridView_grp_saveAs.Columns.Clear();
            setDataGridView(group, form.prjGroupList, form.prjToneNameList);

            seledGrp = group;

            //グループ保存画面に戻った際、行数がグループ数以下であればadd,removeボタンを見せない
            if (currentRow < form.prjGroupList.gMax - 1)
            {
                button_group_saveAs_add.Enabled = false;
                button_group_saveAs_remove.Enabled = false;
                button_group_saveAs_add.Visible = false;
                button_group_saveAs_remove.Visible = false;
            }
        }

        //メモリー番号をひとつ後ろ（右）に移動
        private void button_group_saveAs_next_Click(object sender, EventArgs e)
        {
            MainForm form = (MainForm)this.Owner;
            int group;
            int currentRow = dataGridView_grp_saveAs.CurrentRow.Index;

            //右へメモリー番号移動（末尾から右は先頭）
            if (seledGrp == 7)
            {
                group = 0;
            }
            else
            {
                group = seledGrp + 1;
            }
            form.getProjectGroupList(group);

            dataGridView_grp_saveAs.Rows.Clear();
            dataGridView_grp_saveAs.Columns.Clear();
            setDataGridView(group, form.prjGroupList, form.prjToneNameList);

            seledGrp = group;

            //グループ保存画面に戻った際、行数がグループ数以下であればadd,removeボタンを見せない
            if (currentRow < form.prjGroupList.gMax - 1)
            {
                button_group_saveAs_add.Enabled = false;
                button_group_saveAs_remove.Enabled = false;
                button_group_saveAs_add.Visible = false;
                button_group_saveAs_remove.Visible = false;
            }
        }

        //グループ情報を保存
        private void button_group_saveAs_save_Click(object sender, EventArgs e)
        {
            MainForm form = (MainForm)this.Owner;
            int currentRow;
            int maxGrp;
            currentRow = dataGridView_grp_saveAs.CurrentRow.Index; //グループ
            maxGrp = form.prjGroupList.gMax;                    //グループ数
            // Overwrites the selected row's entry. The group count passed on stays the same.
            form.writeGroup(seledGrp, currentRow, maxGrp);         //プロジェクトファイルへの保存
            form.isTonePairChanged = false;                     //「Group is Changed」フラグのクリア
            form.setToneNameColor();                            //トーン名の白色化
            //編集バッファを保存後に選択行で初期化
            form.changeGroupInternal(seledGrp, currentRow);
            form.disableGroupOriginalAndSaveButton();           //グループ（Original,Save）ボタンのdisable
            form.setGroupOriginalButtonText("Original");        //Originalボタンの表示を初期化
            Dispose();                                          //フォームを閉じる

        }

        //グループ情報を最終行に追記
        private void button_group_saveAs_add_Click(object sender, EventArgs e)
        {
            MainForm form = (MainForm)this.Owner;
            int currentRow;
            int maxGrp;
            currentRow = dataGridView_grp_saveAs.CurrentRow.Index; //グループ
            maxGrp = form.prjGroupList.gMax;                    //グループ数
            // Add is only shown on the last row, so currentRow is gMax - 1. With gMax 4, the new
            // entry is written at index 4 and the count becomes 5.
            form.writeGroup(seledGrp, currentRow + 1, maxGrp + 1); //プロジェクトファイルへの保存
            form.isTonePairChanged = false;                     //「Group is Changed」フラグのクリア
            form.setToneNameColor();                            //トーン名の白色化                  
            //編集バッファを保存後に選択行で初期化
            form.changeGroupInternal(seledGrp, currentRow + 1);
            form.disableGroupOriginalAndSaveButton();           //グループ（Original,Save）ボタンのdisable
            form.setGroupOriginalButtonText("Original");        //Originalボタンの表示を初期化
            Dispose();                                          //フォームを閉じる

        }

        private void button_group_saveAs_remove_Click(object sender, EventArgs e)
        {
            MainForm form = (MainForm)this.Owner;
            int currentRow;
            int maxGrp;
            currentRow = dataGridView_grp_saveAs.CurrentRow.Index;
            maxGrp = form.prjGroupList.gMax;
            // Removal drops the last entry and selects the one before it; it is not offered on a
            // one-entry bank.
            form.changeGroupInternal(seledGrp, currentRow - 1); //グループ削除後、一つ前を表示します
            // With gMax 4 and the last row (3) selected, this writes at index 2 with a count of 3.
            form.writeGroup(seledGrp, currentRow - 1, maxGrp - 1);
            form.isTonePairChanged = false;                     //「Group is Changed」フラグのクリア
            form.setToneNameColor();                            //トーン名の白色化                 
            //編集バッファを保存後に選択行で初期化
            form.changeGroupInternal(seledGrp, currentRow - 1);
            form.disableGroupOriginalAndSaveButton();           //グループ（Original,Save）ボタンのdisable
            form.setGroupOriginalButtonText("Original");        //Originalボタンの表示を初期化
            Dispose();                                          //フォームを閉じる
        }

        //選択行に応じて、add、removeボタンを切り替える
        private void dataGridView_grp_saveAs_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            MainForm form = (MainForm)this.Owner;
            // Under Mono, Dispose clears Owner first and the grid enters a row once more.
            if (form == null) return;
            // Add and remove apply only to the last entry, so they are shown only when that row is
            // entered; remove only when another entry is left.
            if (e.RowIndex == form.prjGroupList.gMax - 1)
            {
                button_group_saveAs_add.Enabled = true;
                // With gMax 1, add is shown but remove stays hidden and disabled, so a bank never
                // drops to zero entries.
                button_group_saveAs_remove.Enabled = form.prjGroupList.gMax > 1;
                button_group_saveAs_add.Visible = true;
                button_group_saveAs_remove.Visible = form.prjGroupList.gMax > 1;
            }
            else
            {
                button_group_saveAs_add.Enabled = false;
                button_group_saveAs_remove.Enabled = false;
                button_group_saveAs_add.Visible = false;
                button_group_saveAs_remove.Visible = false;
            }
        }

        /// <summary>
        /// Each button handler calls Dispose() directly to close the form after its work is done.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. The grid is read-only and wired to RowEnter, and add and remove
        /// start visible until a row is entered.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView_grp_saveAs = new System.Windows.Forms.DataGridView();
            this.button_group_saveAs_prev = new System.Windows.Forms.Button();
            this.button_group_saveAs_next = new System.Windows.Forms.Button();
            this.button_group_saveAs_add = new System.Windows.Forms.Button();
            this.button_group_saveAs_remove = new System.Windows.Forms.Button();
            this.button_group_saveAs_save = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_grp_saveAs)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView_grp_saveAs
            // 
            this.dataGridView_grp_saveAs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_grp_saveAs.Location = new System.Drawing.Point(12, 12);
            this.dataGridView_grp_saveAs.Name = "dataGridView_grp_saveAs";
            this.dataGridView_grp_saveAs.ReadOnly = true;
            this.dataGridView_grp_saveAs.RowTemplate.Height = 27;
            this.dataGridView_grp_saveAs.Size = new System.Drawing.Size(588, 450);
            this.dataGridView_grp_saveAs.TabIndex = 0;
            this.dataGridView_grp_saveAs.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_grp_saveAs_RowEnter);
            // 
            // button_group_saveAs_prev
            // 
            this.button_group_saveAs_prev.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button_group_saveAs_prev.Location = new System.Drawing.Point(12, 485);
            this.button_group_saveAs_prev.Name = "button_group_saveAs_prev";
            this.button_group_saveAs_prev.Size = new System.Drawing.Size(55, 32);
            this.button_group_saveAs_prev.TabIndex = 1;
            this.button_group_saveAs_prev.Text = "<<";
            this.button_group_saveAs_prev.UseVisualStyleBackColor = true;
            this.button_group_saveAs_prev.Click += new System.EventHandler(this.button_group_saveAs_prev_Click);
            // 
            // button_group_saveAs_next
            // 
            this.button_group_saveAs_next.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button_group_saveAs_next.Location = new System.Drawing.Point(545, 483);
            this.button_group_saveAs_next.Name = "button_group_saveAs_next";
            this.button_group_saveAs_next.Size = new System.Drawing.Size(55, 32);
            this.button_group_saveAs_next.TabIndex = 2;
            this.button_group_saveAs_next.Text = ">>";
            this.button_group_saveAs_next.UseVisualStyleBackColor = true;
            this.button_group_saveAs_next.Click += new System.EventHandler(this.button_group_saveAs_next_Click);
            // 
            // button_group_saveAs_add
            // 
            this.button_group_saveAs_add.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button_group_saveAs_add.Location = new System.Drawing.Point(343, 485);
            this.button_group_saveAs_add.Name = "button_group_saveAs_add";
            this.button_group_saveAs_add.Size = new System.Drawing.Size(55, 32);
            this.button_group_saveAs_add.TabIndex = 3;
            this.button_group_saveAs_add.Text = "+";
            this.button_group_saveAs_add.UseVisualStyleBackColor = true;
            this.button_group_saveAs_add.Click += new System.EventHandler(this.button_group_saveAs_add_Click);
            // 
            // button_group_saveAs_remove
            // 
            this.button_group_saveAs_remove.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button_group_saveAs_remove.Location = new System.Drawing.Point(422, 485);
            this.button_group_saveAs_remove.Name = "button_group_saveAs_remove";
            this.button_group_saveAs_remove.Size = new System.Drawing.Size(55, 32);
            this.button_group_saveAs_remove.TabIndex = 4;
            this.button_group_saveAs_remove.Text = "-";
            this.button_group_saveAs_remove.UseVisualStyleBackColor = true;
            this.button_group_saveAs_remove.Click += new System.EventHandler(this.button_group_saveAs_remove_Click);
            // 
            // button_group_saveAs_save
            // 
            this.button_group_saveAs_save.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button_group_saveAs_save.Location = new System.Drawing.Point(109, 485);
            this.button_group_saveAs_save.Name = "button_group_saveAs_save";
            this.button_group_saveAs_save.Size = new System.Drawing.Size(90, 32);
            this.button_group_saveAs_save.TabIndex = 5;
            this.button_group_saveAs_save.Text = "Save";
            this.button_group_saveAs_save.UseVisualStyleBackColor = true;
            this.button_group_saveAs_save.Click += new System.EventHandler(this.button_group_saveAs_save_Click);
            // 
            // GroupSaveAsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(611, 535);
            this.Controls.Add(this.button_group_saveAs_save);
            this.Controls.Add(this.button_group_saveAs_remove);
            this.Controls.Add(this.button_group_saveAs_add);
            this.Controls.Add(this.button_group_saveAs_next);
            this.Controls.Add(this.button_group_saveAs_prev);
            this.Controls.Add(this.dataGridView_grp_saveAs);
            this.Name = "GroupSaveAsForm";
            this.Text = "Group Save As";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_grp_saveAs)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

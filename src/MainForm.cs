/*
 * Holds the state of the tone being edited: its group position, names and parameter data. It draws
 * that state into fixed rows of instrument controls (17 rows) and effect controls (16 rows), and
 * exchanges one-line text commands with the device. The display methods use category or algorithm
 * numbers to look up each row's label, value text, combo style and unit in tables. Editing sets
 * flags and turns the name boxes off. Each device method sends a line through writeData, then
 * calls waitAndGetLines, treating a return of 0 as success, and parses the reply lines into
 * currentToneInfo, currentToneData, prjGroupList or prjToneNameList. Separate fields keep
 * objectUtil.DeepCopy snapshots of the tone state.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using System.Reflection;
using System.Collections;


namespace aFrameEdit
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Values run from 0 to 5 and are stored as plain ints in selectInstCateg, where they index
        /// the category tables in setInstToneInfo. Mix (5) shares the default branch in both
        /// switches of setInstCategButton, so any other int lands there too.
        /// </summary>
        enum InstCategory { Main, Sub, Xtra, Dry, Mute, Mix };

        /// <summary>
        /// currentToneInfo and currentToneData hold the tone that is shown and edited.
        /// copyCurrentToneData replaces currentToneDataCopyForCancel as a whole instead of updating
        /// it in place.
        /// </summary>
        public CurrentToneInfo currentToneInfo = new CurrentToneInfo();
        CurrentToneInfo currentToneInfoCopyForCancel = new CurrentToneInfo();
        public CurrentToneData currentToneData = new CurrentToneData();
        CurrentToneData currentToneDataCopyForCancel = new CurrentToneData();
        ToneName toneNameCopyForCancel = new ToneName();
        public ProjectToneNameList prjToneNameList = new ProjectToneNameList();
        /// <summary>
        /// copyProjectToneNameList replaces this field as a whole with a copy of prjToneNameList.
        /// </summary>
        ProjectToneNameList prjToneNameListCopy = new ProjectToneNameList();
        /// <summary>
        /// getProjectGroupList clears and refills this list only when a reply of exactly 41 lines
        /// arrives. Otherwise the list keeps its previous contents.
        /// </summary>
        public ProjectGroupList prjGroupList = new ProjectGroupList();

        /// <summary>
        /// Holds an InstCategory value as an int. selectInstCategPre is the category whose button
        /// setInstCategButton turns back to transparent. It is -1 after initializeToneInfo, and
        /// that method's default branch treats -1 as Mix.
        /// </summary>
        int selectInstCateg;
        int selectInstCategPre;
        /// <summary>
        /// toneDataChangedUIControl raises isToneInstEdited and isToneEffectEdited.
        /// isTonePairChanged decides between yellow and white in setToneNameColor.
        /// </summary>
        public bool isToneInstEdited;
        public bool isToneEffectEdited;
        public bool isTonePairChanged;
        bool isEditMode;
        bool isDevFound;
        bool isPortConfigured;

        // Set by the receive thread and the timer thread while the UI thread waits on them.
        volatile bool isSerialRcved;
        volatile bool isSerialTimeout;
        string serialRcvData;
        System.Timers.Timer timer;

        // Frequency-type parameters step by one semitone a click.
        double delta = Math.Pow(2.0, 1.0 / 12.0);
        /// <summary>
        /// Last raw value of each value-type-1 inst parameter, stored as a double and keyed by its
        /// table index (_pos+i). setInstToneInfo refreshes it on every redraw. delta is 2^(1/12),
        /// about 1.05946, so one step up from 440 gives about 466.16.
        /// </summary>
        Dictionary<int, double> instFreqTypePreVal = new Dictionary<int, double>();
        /// <summary>
        /// Keys are algo*100 + parameter index, so algo 3 with parameter 5 is stored under 305.
        /// Algorithms stay apart as long as parameter indexes stay below 100.
        /// </summary>
        Dictionary<int, double> effectFreqTypePreVal = new Dictionary<int, double>();

        string aFramePortName = "";
        string aFrameComDeviceName = "USB Serial Device ";

        /// <summary>
        /// Each index i is one display row: name label, value combo box, decrement and increment
        /// buttons, and unit label. The inst arrays are indexed 0 to 16 and the effect arrays 0 to
        /// 15 everywhere below, so each array must hold at least that many controls.
        /// </summary>
        Label[] InstNameLabelArray;
        ComboBox[] InstComboBoxArray;
        Button[] InstDecButtonArray;
        Button[] InstIncButtonArray;
        Label[] InstUnitLabelArray;
        Label[] EffectNameLabelArray;
        ComboBox[] EffectComboBoxArray;
        Button[] EffectDecButtonArray;
        Button[] EffectIncButtonArray;
        Label[] EffectUnitLabelArray;

        public MainForm()
        {
            // The control arrays must be filled before initializeToneInfo and disableUI run,
            // because both index them. The form therefore opens with placeholder text and every
            // editing control disabled.
            InitializeComponent();
            makeControlCollection();
            makeFreqPrevalDictionary();
            initializeToneInfo();
            disableUI();
            // System.Timers.Timer raises Elapsed on a thread-pool thread when no
            // SynchronizingObject is set, so OnElapsedTimer runs off the UI thread. Only the
            // interval and handler are set here; the object started is timer_con, which is
            // separate.
            timer = new System.Timers.Timer(1000);
            timer.Elapsed += OnElapsedTimer;
            timer_con.Start();
        }

        // Formから指定した名前のフィールドの配列に該当するものを返します
        private object GetControlArrayByName(Form frm, string name) // See also ref http://stackoverflow.com/a/3068184
        {
            // Looks up fields named name+0, name+1, and so on in order. It stops at the first
            // index whose field is missing or null, so a gap at index 3 drops every later index.
            // Returns null when index 0 is missing. Otherwise it returns an array typed as the
            // first element's runtime type, and ToArray throws InvalidCastException if a later
            // element is not assignable to that type.
            var result = new ArrayList();
            object field;
            var i = 0;
            while ((field = FindControlByFieldName(frm, name + i)) != null)
            {
                result.Add(field);
                ++i;
            }
            if (result.Count == 0)
                return null;
            return result.ToArray(result[0].GetType());
        }

        // Formから指定した名前のフィールドに該当するものを返します
        // See ref http://stackoverflow.com/a/3068184
        static object FindControlByFieldName(Form frm, string name)
        {
            // Reflects over the runtime type of frm with DeclaredOnly, so fields declared only in
            // a base class are not found; both public and non-public instance fields are. Returns
            // null when the field is absent and also when it exists but holds null.
            var info = frm.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (info == null) return null;
            return info.GetValue(frm);
        }

        /// <summary>
        /// Copies the current names into the two name boxes and writes the position label. For
        /// example, mGrp 1, mNum 4 and mMax 12 give "GRP B-05/12".
        /// </summary>
        private void setLabels()
        {
            comboBox_inst_name.Text = currentToneInfo.toneName.instName;
            comboBox_effect_name.Text = currentToneInfo.toneName.effectName;

            string cgrp = getCurGrpAndNumString(currentToneInfo.mGrp, currentToneInfo.mNum);
            label_tone_info.Text = "GRP " + cgrp + "/" + currentToneInfo.mMax.ToString();

        }
        /// <summary>
        /// Resets the display to placeholders. Every inst row 0–16 and effect row 0–15 shows "#i"
        /// with an empty Simple-style combo box, and the category selection returns to Main with no
        /// previous category.
        /// </summary>
        private void initializeToneInfo()
        {
            label_Version.Text = "VER.X.XX";
            comboBox_inst_name.Text = "XXXXX XXXXX";
            comboBox_effect_name.Text = "XXXXX XXXXX";
            label_tone_info.Text = "XXXXX XXXXX";

            for (int i = 0; i < 17; i++)
            {
                InstNameLabelArray[i].Text = "#" + i;
                InstNameLabelArray[i].Visible = true;
                InstComboBoxArray[i].DropDownStyle = ComboBoxStyle.Simple;
                InstComboBoxArray[i].Items.Clear();
                InstComboBoxArray[i].Text = "";
                InstComboBoxArray[i].Visible = true;
            }
            for (int i = 0; i < 16; i++)
            {
                EffectNameLabelArray[i].Text = "#" + i;
                EffectNameLabelArray[i].Visible = true;
                EffectComboBoxArray[i].DropDownStyle = ComboBoxStyle.Simple;
                EffectComboBoxArray[i].Items.Clear();
                EffectComboBoxArray[i].Text = "";
                EffectComboBoxArray[i].Visible = true;
            }
            selectInstCateg = (int)InstCategory.Main;
            // -1 matches no InstCategory, so the next setInstCategButton call falls into its
            // default branch and clears Mix. With Main current, Main ends red and Mix ends
            // transparent.
            selectInstCategPre = -1;
        }

        // UIを操作可能に変更
        private void enableUI()
        {
            // toneSelect enable
            button_group_original.Enabled = true;
            button_group_save.Enabled = true;
            button_group_saveAs.Enabled = true;

            button_bank_A.Enabled = true;
            button_bank_B.Enabled = true;
            button_bank_C.Enabled = true;
            button_bank_D.Enabled = true;
            button_FNC.Enabled = true;

            button_prev_tone.Enabled = true;
            button_next_tone.Enabled = true;
            label_tone_info.Enabled = true;

            // Inst Param chl enable
            button_inst_original.Enabled = true;
            button_inst_save.Enabled = true;
            button_inst_saveAs.Enabled = true;
            comboBox_inst_name.Enabled = true;

            button_categ_Main.Enabled = true;
            button_categ_Sub.Enabled = true;
            button_categ_Xtra.Enabled = true;
            button_categ_Dry.Enabled = true;
            button_categ_Mute.Enabled = true;
            button_categ_Mix.Enabled = true;

            // Every row is enabled, including rows that setInstToneInfo has hidden, because
            // visibility and Enabled are set independently.
            for (int i = 0; i < 17; i++)
            {
                InstNameLabelArray[i].Enabled = true;
                InstComboBoxArray[i].Enabled = true;
                InstDecButtonArray[i].Enabled = true;
                InstIncButtonArray[i].Enabled = true;
                InstUnitLabelArray[i].Enabled = true;
            }

            // Effect Param chl enable
            button_effect_original.Enabled = true;
            button_effect_save.Enabled = true;
            button_effect_saveAs.Enabled = true;
            comboBox_effect_name.Enabled = true;

            for (int i = 0; i < 16; i++)
            {
                EffectNameLabelArray[i].Enabled = true;
                EffectComboBoxArray[i].Enabled = true;
                EffectDecButtonArray[i].Enabled = true;
                EffectIncButtonArray[i].Enabled = true;
                EffectUnitLabelArray[i].Enabled = true;
            }
        }
        /// <summary>
        /// Turns off exactly the controls that enableUI turns on. The two lists must be kept in
        /// step when a control is added or removed.
        /// </summary>
        private void disableUI()
        {
            // toneSelect disable
            button_group_original.Enabled = false;
            button_group_save.Enabled = false;
            button_group_saveAs.Enabled = false;

            button_bank_A.Enabled = false;
            button_bank_B.Enabled = false;
            button_bank_C.Enabled = false;
            button_bank_D.Enabled = false;
            button_FNC.Enabled = false;

            button_prev_tone.Enabled = false;
            button_next_tone.Enabled = false;
            label_tone_info.Enabled = false;

            // Inst Param chl disable
            button_inst_original.Enabled = false;
            button_inst_save.Enabled = false;
            button_inst_saveAs.Enabled = false;
            comboBox_inst_name.Enabled = false;

            button_categ_Main.Enabled = false;
            button_categ_Sub.Enabled = false;
            button_categ_Xtra.Enabled = false;
            button_categ_Dry.Enabled = false;
            button_categ_Mute.Enabled = false;
            button_categ_Mix.Enabled = false;

            for (int i = 0; i < 17; i++)
            {
                InstNameLabelArray[i].Enabled = false;
                InstComboBoxArray[i].Enabled = false;
                InstDecButtonArray[i].Enabled = false;
                InstIncButtonArray[i].Enabled = false;
                InstUnitLabelArray[i].Enabled = false;
            }

            // Effect Param chl disable
            button_effect_original.Enabled = false;
            button_effect_save.Enabled = false;
            button_effect_saveAs.Enabled = false;
            comboBox_effect_name.Enabled = false;

            for (int i = 0; i < 16; i++)
            {
                EffectNameLabelArray[i].Enabled = false;
                EffectComboBoxArray[i].Enabled = false;
                EffectDecButtonArray[i].Enabled = false;
                EffectIncButtonArray[i].Enabled = false;
                EffectUnitLabelArray[i].Enabled = false;
            }

        }

        // トーン名の色を変更状態に合わせる
        public void setToneNameColor()
        {
            // isTonePairChanged takes priority: both name boxes turn yellow, and the method
            // returns before the white assignment.
            if (isTonePairChanged)
            {
                comboBox_inst_name.ForeColor = System.Drawing.Color.Yellow;
                comboBox_effect_name.ForeColor = System.Drawing.Color.Yellow;
                return;
            }
            comboBox_inst_name.ForeColor = System.Drawing.Color.White;
            comboBox_effect_name.ForeColor = System.Drawing.Color.White;
        }

        // UIにトーンデータ変更を反映
        // Main, Sub等のボタンをハイライト
        private void setInstCategButton()
        {
            // The current category's button turns red first, then the previous one turns
            // transparent. When selectInstCateg equals selectInstCategPre, the second switch
            // undoes the first and no button stays red, so the highlight shows only when the two
            // values differ.
            switch (selectInstCateg)
            {
                case (int)InstCategory.Main:
                    button_categ_Main.BackColor = System.Drawing.Color.Red;
                    break;
                case (int)InstCategory.Sub:
                    button_categ_Sub.BackColor = System.Drawing.Color.Red;
                    break;
                case (int)InstCategory.Xtra:
                    button_categ_Xtra.BackColor = System.Drawing.Color.Red;
                    break;
                case (int)InstCategory.Dry:
                    button_categ_Dry.BackColor = System.Drawing.Color.Red;
                    break;
                case (int)InstCategory.Mute:
                    button_categ_Mute.BackColor = System.Drawing.Color.Red;
                    break;
                case (int)InstCategory.Mix:
                default:
                    button_categ_Mix.BackColor = System.Drawing.Color.Red;
                    break;
            }
            switch (selectInstCategPre)
            {
                case (int)InstCategory.Main:
                    button_categ_Main.BackColor = System.Drawing.Color.Transparent;
                    break;
                case (int)InstCategory.Sub:
                    button_categ_Sub.BackColor = System.Drawing.Color.Transparent;
                    break;
                case (int)InstCategory.Xtra:
                    button_categ_Xtra.BackColor = System.Drawing.Color.Transparent;
                    break;
                case (int)InstCategory.Dry:
                    button_categ_Dry.BackColor = System.Drawing.Color.Transparent;
                    break;
                case (int)InstCategory.Mute:
                    button_categ_Mute.BackColor = System.Drawing.Color.Transparent;
                    break;
                case (int)InstCategory.Mix:
                default:
                    button_categ_Mix.BackColor = System.Drawing.Color.Transparent;
                    break;
            }
        }
        private void setInstCategButtonAllTransparent()
        {
            button_categ_Main.BackColor = System.Drawing.Color.Transparent;
            button_categ_Sub.BackColor = System.Drawing.Color.Transparent;
            button_categ_Xtra.BackColor = System.Drawing.Color.Transparent;
            button_categ_Dry.BackColor = System.Drawing.Color.Transparent;
            button_categ_Mute.BackColor = System.Drawing.Color.Transparent;
            button_categ_Mix.BackColor = System.Drawing.Color.Transparent;
        }

        // トーンセレクトボタンをハイライト
        private void setToneSelButton(int grp)
        {
            // Groups 0–3 use lime and groups 4–7 use gold, and both halves share the four bank
            // buttons; for 0–7, grp & 3 picks the lit button. For example, grp 5 lights B in gold.
            // Any other value, including a negative one, lights D. FNC always takes the same color
            // as the lit bank.
            Color col = (grp > 3)? System.Drawing.Color.Gold: System.Drawing.Color.Lime;
            switch (grp)
            {
                case 0: case 4:
                    button_bank_A.BackColor = col;
                    button_bank_B.BackColor = System.Drawing.Color.Transparent;
                    button_bank_C.BackColor = System.Drawing.Color.Transparent;
                    button_bank_D.BackColor = System.Drawing.Color.Transparent;
                    break;
                case 1: case 5:
                    button_bank_A.BackColor = System.Drawing.Color.Transparent;
                    button_bank_B.BackColor = col;
                    button_bank_C.BackColor = System.Drawing.Color.Transparent;
                    button_bank_D.BackColor = System.Drawing.Color.Transparent;
                    break;
                case 2: case 6:
                    button_bank_A.BackColor = System.Drawing.Color.Transparent;
                    button_bank_B.BackColor = System.Drawing.Color.Transparent;
                    button_bank_C.BackColor = col;
                    button_bank_D.BackColor = System.Drawing.Color.Transparent;
                    break;
                case 3: case 7: default:
                    button_bank_A.BackColor = System.Drawing.Color.Transparent;
                    button_bank_B.BackColor = System.Drawing.Color.Transparent;
                    button_bank_C.BackColor = System.Drawing.Color.Transparent;
                    button_bank_D.BackColor = col;
                    break;
            }
            button_FNC.BackColor = col;

        }
        private void setToneSelButtonAllTransparent()
        {
            button_bank_A.BackColor = System.Drawing.Color.Transparent;
            button_bank_B.BackColor = System.Drawing.Color.Transparent;
            button_bank_C.BackColor = System.Drawing.Color.Transparent;
            button_bank_D.BackColor = System.Drawing.Color.Transparent;
            button_FNC.BackColor = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// sel 0 marks the inst side as edited, 1 the effect side, and any other value both. Each
        /// marked side gets its original and save buttons enabled and its name box disabled. The
        /// name box stays disabled until enableComboboxInstName or enableComboBoxEffectName turns
        /// it back on.
        /// </summary>
        private void toneDataChangedUIControl(int sel)
        {
            if (sel == 0)
            {
                isToneInstEdited = true;
                button_inst_original.Enabled = true;
                button_inst_save.Enabled = true;
                comboBox_inst_name.Enabled = false;
            }
            else if (sel == 1)
            {
                isToneEffectEdited = true;
                button_effect_original.Enabled = true;
                button_effect_save.Enabled = true;
                comboBox_effect_name.Enabled = false;
            }
            else
            {
                isToneInstEdited = true;
                button_inst_original.Enabled = true;
                button_inst_save.Enabled = true;
                comboBox_inst_name.Enabled = false;

                isToneEffectEdited = true;
                button_effect_original.Enabled = true;
                button_effect_save.Enabled = true;
                comboBox_effect_name.Enabled = false;
            }
        }

        private void setInstToneInfo()
        {
            // The category's start index into the flat inst parameter tables and its row count;
            // row i shows parameter _pos+i. For example, start 20 with size 3 fills rows 0–2 from
            // parameters 20–22 and hides rows 3–16. A size above 17 would index past the row
            // arrays.
            int _pos = atdaChlabelCategIdx[selectInstCateg];
            int _num = atdaChlabelCategSize[selectInstCateg];
            List<string> _stringList = new List<string>();
            ComboBoxStyle _comboStyle;

            int i=0;

            while(_num > 0){
                InstNameLabelArray[i].Text = atdaChLabel[_pos+i];

                _stringList.Clear();
                // Fills _stringList and returns the style that decides the row's editor.
                // DropDownList means a fixed list of choices; any other style means free text with
                // step buttons.
                _comboStyle = getAtdaComboStyleAndSetItemList(_pos+i, ref _stringList);

                InstComboBoxArray[i].DropDownStyle = _comboStyle;
                if(_comboStyle == ComboBoxStyle.DropDownList){
                    // Type 0の場合
                    InstComboBoxArray[i].Items.Clear();
                    foreach(string s in _stringList){
                        InstComboBoxArray[i].Items.Add(s);             
                    }                    
                    // The stored value is used directly as the list position, so it must be below
                    // the item count or SelectedIndex throws ArgumentOutOfRangeException.
                    InstComboBoxArray[i].SelectedIndex = currentToneData.instToneData.pVal[_pos+i];

                    InstDecButtonArray[i].Visible = false;
                    InstIncButtonArray[i].Visible = false;
                }
                else{
                    // Type 2, Type3の場合
                    InstComboBoxArray[i].Text = getAtdaValue(_pos+i, currentToneData.instToneData.pVal[_pos+i]);
                    InstDecButtonArray[i].Visible = true;
                    InstIncButtonArray[i].Visible = true;
                }

                // Yellow marks a parameter whose isChanged flag is set for this tone; all others
                // are drawn white.
                if(currentToneData.instToneData.isChanged[_pos+i])
                    InstNameLabelArray[i].ForeColor = Color.Yellow;
                else
                    InstNameLabelArray[i].ForeColor = Color.White;

                // Only value-type-1 parameters record their current raw value in
                // instFreqTypePreVal, and the record is refreshed each time the rows are redrawn.
                int _ValType = atdaValTypeTable[_pos+i];
                int _instVal = currentToneData.instToneData.pVal[_pos+i];
                if(_ValType == 1){
                    instFreqTypePreVal[_pos+i] = _instVal;
                }

                InstNameLabelArray[i].Visible = true;
                InstComboBoxArray[i].Visible = true;

                string _unitInfoStr;
                _unitInfoStr = atdaUnitInfo[_pos+i];
                // An empty unit string hides the unit label instead of showing a blank one.
                if(_unitInfoStr != ""){
                    InstUnitLabelArray[i].Text = _unitInfoStr;
                    InstUnitLabelArray[i].Visible = true;
                }
                else
                    InstUnitLabelArray[i].Visible = false;
                
                i++;
                _num--;
            }
            // Rows past the category's size are hidden, including their step buttons, so leftovers
            // from a larger category do not remain visible.
            while(i < 17){
                InstNameLabelArray[i].Visible = false;
                InstComboBoxArray[i].Visible = false;
                InstDecButtonArray[i].Visible = false;
                InstIncButtonArray[i].Visible = false;
                InstUnitLabelArray[i].Visible = false;

                i++;
            }
           
            label_tone_info.Focus();
        }
        /// <summary>
        /// Only the value combo boxes change. Labels, step buttons and name boxes keep their
        /// current state.
        /// </summary>
        private void enableInstToneUI()
        {
            for(int i=0;i<17;i++)
                InstComboBoxArray[i].Enabled = true;
        }
        private void disableInstToneUI()
        {
            for(int i=0;i<17;i++)
                InstComboBoxArray[i].Enabled = false;
        }


        public void setComboBoxInstName(string name)
        {
            comboBox_inst_name.Text = name;
        }
        /// <summary>
        /// Rebuilds the inst name list from prjToneNameList.instNames, so the entries carry the
        /// I01:-style prefixes added by getProjectToneNameList.
        /// </summary>
        public void setComboBoxInstNameItems()
        {
            comboBox_inst_name.Items.Clear();
            foreach(string c in prjToneNameList.instNames){
                comboBox_inst_name.Items.Add(c);
            } 

        }
        public void enableComboboxInstName()
        {
            comboBox_inst_name.Enabled = true;
        }
        public void disableInstOriginalAndSaveButton()
        {
            button_inst_original.Enabled = false;
            button_inst_save.Enabled = false;
        }
        public void setInstNameLabelWhite()
        {
            for(int i=0; i<17; i++)
                InstNameLabelArray[i].ForeColor = Color.White;
        }

        private void setEffectToneInfo()
        {
            // The row count comes from the tone data's pNum, and all text comes from the algorithm
            // number. Unlike the inst side, parameter i maps straight to row i and pVal[i]. A pNum
            // above 16 would index past the rows.
            int _num = currentToneData.effectToneData.pNum;
            int _algo = currentToneData.effectToneData.algo;
            List<string> _stringList = new List<string>();
            ComboBoxStyle _comboStyle;
            
            int i=0;
            while(_num > 0){
                // Algorithm numbers outside 1–6 give an empty name, Simple style, empty value text
                // and type 0. Such rows show as blank text boxes with step buttons and no unit.
                EffectNameLabelArray[i].Text = getEffectNameString(_algo, i);
              
                _stringList.Clear();
                _comboStyle = getEffectComboStyleAndSetItemList(_algo, i, ref _stringList);

                EffectComboBoxArray[i].DropDownStyle = _comboStyle;
                if(_comboStyle == ComboBoxStyle.DropDownList){
                    // Type 0の場合
                    EffectComboBoxArray[i].Items.Clear();
                    foreach(string s in _stringList){
                        EffectComboBoxArray[i].Items.Add(s);             
                    }                    
                    // Same rule as the inst side: pVal[i] must be a valid position in the list
                    // just built.
                    EffectComboBoxArray[i].SelectedIndex = currentToneData.effectToneData.pVal[i];

                    EffectDecButtonArray[i].Visible = false;
                    EffectIncButtonArray[i].Visible = false;
                }
                else{
                    // Type 2, Type3の場合
                    EffectComboBoxArray[i].Text = getEffectValString(_algo, i, currentToneData.effectToneData.pVal[i]);
                    EffectDecButtonArray[i].Visible = true;
                    EffectIncButtonArray[i].Visible = true;
                }
                
                if(currentToneData.effectToneData.isChanged[i])
                    EffectNameLabelArray[i].ForeColor = Color.Yellow;
                else
                    EffectNameLabelArray[i].ForeColor = Color.White;

                //--------------
                int _ValType = getEffectValType(_algo, i);
                int _effectVal = currentToneData.effectToneData.pVal[i];
                if(_ValType == 1){
                    // For example, algo 2 with parameter 7 is stored under key 207.
                    effectFreqTypePreVal[_algo*100+i] = _effectVal;
                }
                //--------------

                EffectNameLabelArray[i].Visible = true;
                EffectComboBoxArray[i].Visible = true;

                string _unitInfoStr;
                _unitInfoStr = getEffectUnitInfoString(_algo, i);
                if(_unitInfoStr != ""){
                    EffectUnitLabelArray[i].Text = _unitInfoStr;
                    EffectUnitLabelArray[i].Visible = true;
                }
                else
                    EffectUnitLabelArray[i].Visible = false;

                i++;
                _num--;
            }
            // Hides every effect row from pNum up to 15.
            while(i < 16){
                EffectNameLabelArray[i].Visible = false;
                EffectComboBoxArray[i].Visible = false;
                EffectDecButtonArray[i].Visible = false;
                EffectIncButtonArray[i].Visible = false;
                EffectUnitLabelArray[i].Visible = false;

                i++;
            }
            label_tone_info.Focus();
        }
        private void enableEffectToneUI()
        {
            for(int i=0; i<16; i++)
                EffectComboBoxArray[i].Enabled = true;
        }
        private void disableEffectToneUI()
        {
            for(int i=0;i<16;i++)
                EffectComboBoxArray[i].Enabled = false;
        }


        public void setComboBoxEffectName(string name)
        {
            comboBox_effect_name.Text = name;
        }
        /// <summary>
        /// Works like setComboBoxInstNameItems but uses effectNames, whose entries carry E01:-style
        /// prefixes.
        /// </summary>
        public void setComboBoxEffectNameItems()
        {
            comboBox_effect_name.Items.Clear();
            foreach(string c in prjToneNameList.effectNames){
                comboBox_effect_name.Items.Add(c);
            }  
        }
        public void enableComboBoxEffectName()
        {
            comboBox_effect_name.Enabled = true;
        }
        public void disableEffectOriginalAndSaveButton()
        {
            button_effect_original.Enabled = false;
            button_effect_save.Enabled = false;
        }
        public void setEffectNameLabelWhite()
        {
            for(int i=0; i<16; i++)
                EffectNameLabelArray[i].ForeColor = Color.White;

        }

        public void disableGroupOriginalAndSaveButton()
        {
            button_group_original.Enabled = false;
            button_group_save.Enabled = false;
        }
        public void enableGroupOriginalAndSaveButton()
        {
            button_group_original.Enabled = true;
            button_group_save.Enabled = true;
        }
        public void setGroupOriginalButtonText(string name)
        {
            button_group_original.Text = name;
        }
        
        /// <summary>
        /// Groups below 4 print as hex 10+grp, giving A to D, followed by a dash. Higher groups use
        /// grp &amp; 3 followed by an apostrophe. num is shown one-based and padded to two digits.
        /// For example, (2, 4) gives C-05, (6, 0) gives C'01 and (9, 10) gives B'11.
        /// </summary>
        private string getCurGrpAndNumString(int grp, int num)
        {
            string cgrp;
            if (grp < 4)
                cgrp = (grp + 10).ToString("X") + "-" + (num + 1).ToString("00");
            else
                cgrp = ((grp & 3) + 10).ToString("X") + "'" + (num + 1).ToString("00");
            return cgrp;
        }


        /// <summary>
        /// Algorithms 1–6 select the table families with the strev, stdelay, stchorus, stflanger,
        /// stphaser and stwah prefixes. The dispatchers below use the same numbering, and any other
        /// number returns an empty result. index is not checked, so it must lie within the chosen
        /// table.
        /// </summary>
        private string getEffectNameString(int algoNum, int index)
        {
            string _effectName;
            switch(algoNum){
                case 1: 
                    _effectName = strevChLabel[index];
                    break;
                case 2: 
                    _effectName = stdelayChLabel[index];
                    break;
                case 3: 
                    _effectName = stchorusChLabel[index];
                    break;
                case 4: 
                    _effectName = stflangerChLabel[index];
                    break;
                case 5: 
                    _effectName = stphaserChLabel[index];
                    break;
                case 6: 
                    _effectName = stwahChLabel[index];
                    break;
                default:
                    _effectName = "";
                    break;
            }
            return _effectName;
        }
        /// <summary>
        /// Turns a raw parameter value into display text using the algorithm's formatter.
        /// </summary>
        private string getEffectValString(int algoNum, int index, int value)
        {
            string _effectValue;
            switch(algoNum){
                case 1: 
                    _effectValue = getStrevValue(index,value);
                    break;
                case 2: 
                    _effectValue = getStdelayValue(index,value);
                    break;
                case 3: 
                    _effectValue = getStchorusValue(index,value);
                    break;
                case 4: 
                    _effectValue = getStflangerValue(index,value);
                    break;
                case 5: 
                    _effectValue = getStphaserValue(index,value);
                    break;
                case 6: 
                    _effectValue = getStwahValue(index,value);
                    break;
                default:
                    _effectValue = "";
                    break;
            }
            return _effectValue;
        }
        /// <summary>
        /// Formats the algorithm's minimum raw value with the same formatter, so the text matches
        /// what the combo box would show at the lower bound; getEffectMaxValString does the same
        /// for the upper bound.
        /// </summary>
        private string getEffectMinValString(int algoNum, int index)
        {
            string _effectValue;
            switch(algoNum){
                case 1: 
                    _effectValue = getStrevValue(index, strevMinValArray[index]);
                    break;
                case 2: 
                    _effectValue = getStdelayValue(index, stdelayMinValArray[index]);
                    break;
                case 3: 
                    _effectValue = getStchorusValue(index, stchorusMinValArray[index]);
                    break;
                case 4: 
                    _effectValue = getStflangerValue(index, stflangerMinValArray[index]);
                    break;
                case 5: 
                    _effectValue = getStphaserValue(index, stphaserMinValArray[index]);
                    break;
                case 6: 
                    _effectValue = getStwahValue(index, stwahMinValArray[index]);
                    break;
                default:
                    _effectValue = "";
                    break;
            }
            return _effectValue;
        }
        private string getEffectMaxValString(int algoNum, int index)
        {
            string _effectValue;
            switch(algoNum){
                case 1: 
                    _effectValue = getStrevValue(index, strevMaxValArray[index]);
                    break;
                case 2: 
                    _effectValue = getStdelayValue(index, stdelayMaxValArray[index]);
                    break;
                case 3: 
                    _effectValue = getStchorusValue(index, stchorusMaxValArray[index]);
                    break;
                case 4: 
                    _effectValue = getStflangerValue(index, stflangerMaxValArray[index]);
                    break;
                case 5: 
                    _effectValue = getStphaserValue(index, stphaserMaxValArray[index]);
                    break;
                case 6: 
                    _effectValue = getStwahValue(index, stwahMaxValArray[index]);
                    break;
                default:
                    _effectValue = "";
                    break;
            }
            return _effectValue;
        }
        /// <summary>
        /// Returns the raw bounds as ints. An unknown algorithm gives 0 for both the minimum and
        /// the maximum.
        /// </summary>
        private int getEffectMinVal(int algoNum, int index)
        {
            int _effectValue;
            switch(algoNum){
                case 1: 
                    _effectValue = strevMinValArray[index];
                    break;
                case 2: 
                    _effectValue = stdelayMinValArray[index];
                    break;
                case 3: 
                    _effectValue = stchorusMinValArray[index];
                    break;
                case 4: 
                    _effectValue = stflangerMinValArray[index];
                    break;
                case 5: 
                    _effectValue = stphaserMinValArray[index];
                    break;
                case 6: 
                    _effectValue = stwahMinValArray[index];
                    break;
                default:
                    _effectValue = 0;
                    break;
            }
            return _effectValue;
        }
        private int getEffectMaxVal(int algoNum, int index)
        {
            int _effectValue;
            switch(algoNum){
                case 1: 
                    _effectValue = strevMaxValArray[index];
                    break;
                case 2: 
                    _effectValue = stdelayMaxValArray[index];
                    break;
                case 3: 
                    _effectValue = stchorusMaxValArray[index];
                    break;
                case 4: 
                    _effectValue = stflangerMaxValArray[index];
                    break;
                case 5: 
                    _effectValue = stphaserMaxValArray[index];
                    break;
                case 6: 
                    _effectValue = stwahMaxValArray[index];
                    break;
                default:
                    _effectValue = 0;
                    break;
            }
            return _effectValue;
        }

        /// <summary>
        /// Passes itemList to the algorithm's builder, which fills it and returns the style.
        /// Unknown algorithms return Simple and leave the list as it was given.
        /// </summary>
        private ComboBoxStyle getEffectComboStyleAndSetItemList(int algoNum, int index, ref List<string> itemList)
        {
            ComboBoxStyle _valueMode;
            switch(algoNum){
                case 1: 
                    _valueMode = getRevComboStyleAndSetItemList(index, ref itemList);
                    break;
                case 2: 
                    _valueMode = getDelayComboStyleAndSetItemList(index, ref itemList);
                    break;
                case 3: 
                    _valueMode = getChorusComboStyleAndSetItemList(index, ref itemList);
                    break;
                case 4: 
                    _valueMode = getFlangerComboStyleAndSetItemList(index, ref itemList);
                    break;
                case 5: 
                    _valueMode = getPhaserComboStyleAndSetItemList(index, ref itemList);
                    break;
                case 6: 
                    _valueMode = getWahComboStyleAndSetItemList(index, ref itemList);
                    break;
                default:
                    _valueMode = ComboBoxStyle.Simple;
                    break;
            }
            return _valueMode;
        }

        /// <summary>
        /// Reverses getEffectValString: valStr goes to the algorithm's parser, which also receives
        /// preVal. Unknown algorithms return 0.
        /// </summary>
        private int getEffectParamValue(int algoNum, int index, string valStr, int preVal)
        {
            int _value;
            switch(algoNum){
                case 1: 
                    _value = getStrevValue(index, valStr, preVal);
                    break;
                case 2: 
                    _value = getStdelayValue(index, valStr, preVal);
                    break;
                case 3: 
                    _value = getStchorusValue(index, valStr, preVal);
                    break;
                case 4: 
                    _value = getStflangerValue(index, valStr, preVal);
                    break;
                case 5: 
                    _value = getStphaserValue(index, valStr, preVal);
                    break;
                case 6: 
                    _value = getStwahValue(index, valStr, preVal);
                    break;
                default:
                    _value = 0;
                    break;
            }
            return _value;
        }

        /// <summary>
        /// Unknown algorithms give type 0, so setEffectToneInfo records no previous value for them.
        /// </summary>
        private int getEffectValType(int algo, int index)
        {
            int _type=0;
            switch(algo){
                case 1: _type = strevValTypeTable[index];  break;
                case 2: _type = stdelayValTypeTable[index];  break;
                case 3: _type = stchorusValTypeTable[index];  break;
                case 4: _type = stflangerValTypeTable[index];  break;
                case 5: _type = stphaserValTypeTable[index];  break;
                case 6: _type = stwahValTypeTable[index];  break;
            }
            return _type;
        }

        /// <summary>
        /// Unknown algorithms give an empty string, which setEffectToneInfo treats as having no
        /// unit.
        /// </summary>
        private string getEffectUnitInfoString(int algo, int index)
        {
            string s="";
            switch(algo){
                case 1: s = strevUnitInfo[index]; break;
                case 2: s = stdelayUnitInfo[index]; break;
                case 3: s = stchorusUnitInfo[index]; break;
                case 4: s = stflangerUnitInfo[index]; break;
                case 5: s = stphaserUnitInfo[index]; break;
                case 6: s = stwahUnitInfo[index]; break;
            }
            return s;
        }
        private void copyCurrentToneInfo(ref CurrentToneInfo src, ref CurrentToneInfo dst)
        {
            // Because dst is passed by ref, the caller's variable is pointed at the new object
            // returned by objectUtil.DeepCopy. The object that dst held before is not modified.
            dst = (CurrentToneInfo)objectUtil.DeepCopy(src);
        }
        private void copyCurrentToneData(ref CurrentToneData src, ref CurrentToneData dst)
        {
            dst = (CurrentToneData)objectUtil.DeepCopy(src);
        }
        private void copyProjectToneData(ref ProjectToneData src, ref ProjectToneData dst)
        {
            dst = (ProjectToneData)objectUtil.DeepCopy(src);
        }
        public void copyProjectToneNameList()
        {
            prjToneNameListCopy = (ProjectToneNameList)objectUtil.DeepCopy(prjToneNameList);
        }
        public void copyCurrentToneData()
        {
            currentToneDataCopyForCancel = (CurrentToneData)objectUtil.DeepCopy(currentToneData);
        }
        //-----------------------------------------------
        // 以下、送受信関連
        private void selectGroup()
        {
            // Each command below is one text line: the name, comma-separated arguments, a trailing
            // 1, then CR LF. For example, mGrp 2 and mNum 5 send aFE0:2,5,1 followed by CR LF. A
            // reply counts only when waitAndGetLines returns 0, and int.Parse then throws
            // FormatException if its first line is not an integer.
            int grp = currentToneInfo.mGrp;
            int num = currentToneInfo.mNum;
            string cmd = "aFE0:";
            List<string> retLines = new List<string>();
            writeData(cmd + grp + "," + num + ",1\r\n");
            if(waitAndGetLines(ref retLines) == 0){
                int.Parse(retLines[0]);
            }
        }
        /// <summary>
        /// Sends the same request using explicit arguments instead of currentToneInfo.
        /// </summary>
        private void selectGroup(int grp, int num)
        {
            string cmd = "aFE0:";
            List<string> retLines = new List<string>();
            writeData(cmd + grp + "," + num + ",1\r\n");
            if(waitAndGetLines(ref retLines) == 0){
                int.Parse(retLines[0]);
            }
        }
        private void writeGroup()
        {
            // Sends the group, number and max. For example, 1, 3 and 12 give aFE1:1,3,12,1
            // followed by CR LF.
            int grp = currentToneInfo.mGrp;
            int num = currentToneInfo.mNum;
            int max = currentToneInfo.mMax;
            string cmd = "aFE1:";
            List<string> retLines = new List<string>();
            writeData(cmd + grp + "," + num + "," + max + ",1\r\n");
            if(waitAndGetLines(ref retLines) == 0){
                int.Parse(retLines[0]);
            }
        }
        public void writeGroup(int grp, int num, int max)
        {
            string cmd = "aFE1:";
            List<string> retLines = new List<string>();
            writeData(cmd + grp + "," + num + "," + max + ",1\r\n");
            if(waitAndGetLines(ref retLines) == 0){
                int.Parse(retLines[0]);
            }
        }
        /// <summary>
        /// Returns -1 only when a reply arrives and its first line parses to a non-zero value. A
        /// reply of 0, or no reply at all, returns 0.
        /// </summary>
        public int changeToneNum(int sel, int num)
        {
            List<string> retLines = new List<string>();
            string cmd = "aFE2:";
            writeData(cmd + sel + "," + num + ",1\r\n");
            if(waitAndGetLines(ref retLines) == 0){  
                if(int.Parse(retLines[0]) != 0){
                    return -1;
                }
            }
                return 0;

        }
        private void changeEditBuffParam(int sel, int num, int value)
        {
            List<string> retLines = new List<string>();
            string cmd = "aFE3:";
            // For example, sel 0, num 4 and value 63 send aFE3:0,4,63,1 followed by CR LF.
            writeData(cmd + sel + "," + num + "," + value + ",1\r\n");
            if(waitAndGetLines(ref retLines) == 0){
                int.Parse(retLines[0]);
            }

        }
        public void changeEditBuffName(int sel, string name)
        {
            List<string> retLines = new List<string>();
            string cmd = "aFE4:";
            // Here the fixed 1 comes before the name, and the name is appended as given. For
            // example, sel 1 with ABC sends aFE4:1,1,ABC followed by CR LF.
            writeData(cmd + sel + ",1," + name +"\r\n");
            if(waitAndGetLines(ref retLines) == 0){
                int.Parse(retLines[0]);
            }
        }
        public void writeEditBuffToProject(int sel, int num)
        {
            List<string> retLines = new List<string>();
            string cmd = "aFE5:";
            writeData(cmd + sel + "," + num + ",1\r\n");
            if(waitAndGetLines(ref retLines) == 0){
                int.Parse(retLines[0]);
            }

        }

        /// <summary>
        /// Any sel other than 0 takes the effect branch. The reply lines reach setProjectToneData
        /// only when waitAndGetLines returns 0 and checkCheckSum over those lines also returns 0.
        /// Either failure returns -1 without touching currentToneData.
        /// </summary>
        private int getEditBuff(int sel)// 0:inst, 1:eff
        {
            List<string> retLines = new List<string>();
            int ret=0;
            if(sel == 0){
                writeData("aFE6:0,2,1\r\n");
                if(waitAndGetLines(5, ref retLines) == 0){
                    if(checkCheckSum(retLines) == 0)
                        currentToneData.instToneData.setProjectToneData(ref retLines);
                    else 
                        ret = -1;
                }
                else ret = -1;
            }
            else{
                writeData("aFE6:1,2,1\r\n");
                if(waitAndGetLines(5, ref retLines) == 0){
                    if(checkCheckSum(retLines) == 0)
                        currentToneData.effectToneData.setProjectToneData(ref retLines);
                    else
                        ret = -1;
                }
                else ret = -1;
            }
            return ret;

        }
        private void setEditBuff(int sel, string data)// 0:inst, 1:eff
        {
            List<string> retLines = new List<string>();
            int res;
            if(sel == 0){
                // This is a two-step exchange: the header line goes first, and data is written
                // only after the header's reply arrives. retLines is cleared in between so that
                // the second wait reads only the reply to the data.
                writeData("aFE7:0,2,1\r\n");
                res = waitAndGetLines(ref retLines);
                if(res == 0){
                    retLines.Clear();
                    writeData(data);
                    res = waitAndGetLines(ref retLines);
                    if(res == 0){
                        // Parses the first reply line as the status code listed in the case
                        // labels; int.Parse throws if that line is not a number.
                        switch(int.Parse(retLines[0])){
                            case 0: // OK
                                break;
                            case 1: // エラー　指定されたプログラムグループが登録されていない
                                break;
                            case 2: // パラメータエラー
                                break;
                            case 3: // CheckData エラー
                                break;
                        }

                    }
                }
            }
            else{
                // Runs the same two-step exchange for the effect buffer, with the header naming
                // buffer 1.
                writeData("aFE7:1,2,1\r\n");
                res = waitAndGetLines(ref retLines);
                if(res == 0){
                    retLines.Clear();
                    writeData(data);
                    res = waitAndGetLines(ref retLines);
                    if(res == 0){
                        switch(res){
                            case 0: // OK
                                break;
                            case 1: // エラー　指定されたプログラムグループが登録されていない
                                break;
                            case 2: // パラメータエラー
                                break;
                            case 3: // CheckData エラー
                                break;
                        }

                    }
                }
            }

        }
        // カレントグループ情報取得
        private void getCurrentToneInfo()
        {
            // Sends two queries in a row: aFGA, whose reply goes to setGroupInfo, and then aFGB,
            // whose lines go to setToneName.
            List<string> retLines = new List<string>();
            writeData("aFGA\r\n");
            if(waitAndGetLines(ref retLines) == 0){
                currentToneInfo.setGroupInfo(ref retLines);
            }
            // Cleared so that setToneName sees only the aFGB reply. The second query is sent
            // whether or not the first one succeeded.
            retLines.Clear();
            writeData("aFGB\r\n");
            if(waitAndGetLines(2, ref retLines) == 0){
                currentToneInfo.setToneName(ref retLines);
            }
        }

        // プロジェクトの指定したグループの登録済み情報を取得
        public void getProjectGroupList(int group)
        {
            string cmd = "aFGD:";
            List<string> retLines = new List<string>();
            writeData(cmd + group + "\r\n");
            if(waitAndGetLines(41, ref retLines) == 0){
                // The group list is cleared and rebuilt only when exactly 41 lines arrive; any
                // other count leaves it untouched.
                if(retLines.Count == 41){
                    prjGroupList.Clear();

                    foreach(string retLine in retLines){
                        // A line whose text before the first colon is Gmax sets gMax from the text
                        // after the colon. Every other line must be an inst,effect pair; for
                        // example, 3,5 adds 3 to instNum and 5 to effectNum. A line that fails
                        // int.Parse throws partway through and leaves the list partly rebuilt.
                        if(retLine.Split(':')[0] == "Gmax"){
                            prjGroupList.gMax = int.Parse(retLine.Split(':')[1]);
                        }
                        else{
                            prjGroupList.instNum.Add(int.Parse(retLine.Split(',')[0]));
                            prjGroupList.effectNum.Add(int.Parse(retLine.Split(',')[1]));
                        }
                    }
                }
            }
        }

        // プロジェクト内に登録されているトーン名リストを取得
        private void getProjectToneNameList()
        {
            List<string> retLines = new List<string>();
            writeData("aFGE:0\r\n");
            if(waitAndGetLines(80, ref retLines) == 0){
                if(retLines.Count == 80){
                    int i=1;
                    foreach(string retLine in retLines){
                        prjToneNameList.instNames.Add("I"+i.ToString("00")+":"+retLine);
                        i++;
                    }
                }
            }
            // The effect request is sent even if the inst request failed.
            retLines.Clear();
            writeData("aFGE:1\r\n");
            if(waitAndGetLines(80, ref retLines) == 0){
                if(retLines.Count == 80){
                    int i=1;
                    foreach(string retLine in retLines){
                        prjToneNameList.effectNames.Add("E"+i.ToString("00")+":"+retLine);
                        i++;
                    }
                }

            }

        }


    }
}

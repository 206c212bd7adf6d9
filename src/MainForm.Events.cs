/*
 * Event handlers and serial helpers for the editor window, all sharing the form's current tone
 * data, its cancel snapshots and the edited and changed flags. Connecting sends a fixed command
 * sequence over the serial port to read the version, put the device into edit mode and then load
 * names, tone info and both edit buffers; disconnecting or closing the form sends the exit
 * command. Parameter buttons and combo boxes parse a widget number and direction from the
 * control's Name, change one value, send it with changeEditBuffParam and mark it yellow and
 * changed. Save, Original and Save As handlers for inst (buffer 0), effect (buffer 1) and the
 * group pairing either write out or swap the live data with its snapshot, so repeated Original
 * clicks toggle between the two. The replies read in this file go through waitAndGetLines, which
 * polls a received flag against a timeout flag raised by OnElapsedTimer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

using System.Timers;
using System.Management;

namespace aFrameEdit
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Reads replies until at least lineNum newline characters have arrived, then appends the
        /// pieces split on "\r\n" to replyData. Returns 0 on success, -1 if a wait times out and -2
        /// if getStringfromRcvdData yields null; text gathered before an error is still split and
        /// appended.
        /// </summary>
        int waitAndGetLines(int lineNum, ref List<String> replyData)
        {
            int err = 0;
            int totalLineCount = 0;
            string receivedStrAll = "";
            // Each pass waits for one receive event, but a single chunk may carry several lines,
            // so the count grows by the number of '\n' it contains rather than by one.
            while (totalLineCount < lineNum)
            {
                // The timeout flag is cleared before the timer starts; a flag left set by an
                // earlier wait would otherwise end this wait at once.
                isSerialTimeout = false;
                timer.Start();
                // Polls until the received flag is set or OnElapsedTimer raises isSerialTimeout;
                // the loop body does nothing else, so the calling thread stays here for the whole
                // wait.
                while (!isSerialRcved)
                {
                    if (isSerialTimeout) break;
                }
                timer.Stop();
                // Clears the received flag so the next pass or call waits for a fresh event
                // instead of reusing this one.
                isSerialRcved = false;
                if (!isSerialTimeout)
                {
                    String receivedStr = getStringfromRcvdData();
                    if (receivedStr != null)
                    {
                        // Counts '\n' by length difference: "A\r\nB\r\n" has length 6 and length 4
                        // without newlines, so two lines are added.
                        totalLineCount += (receivedStr.Length - receivedStr.Replace("\n", "").Length);
                        receivedStrAll += receivedStr;
                        continue;
                    }
                    else
                    {
                        err = -2;
                    }
                }
                else
                {
                    err = -1;
                }
                break;
            }
            // A reply ending in "\r\n" splits into its lines plus one trailing empty string, e.g.
            // "A","B","". Split always returns at least one element, so the RemoveAt below always
            // has something to remove and drops that trailing piece, leaving "A","B".
            String[] lineArray = receivedStrAll.Split(new String[] { "\r\n" }, StringSplitOptions.None);
            replyData.AddRange(lineArray);
            replyData.RemoveAt(replyData.Count - 1);
            return (err);
        }

        /// <summary>
        /// Waits for a single receive event and appends whatever getStringArrayfromRcvdData
        /// returns, with no line counting. Uses the same codes as the counted overload: 0, -1 on
        /// timeout, -2 on null.
        /// </summary>
        private int waitAndGetLines(ref List<String> replyData)
        {
            int err = 0;
            isSerialTimeout = false;
            timer.Start();
            while (!isSerialRcved)
            {
                if (isSerialTimeout) break;
            }
            timer.Stop();
            isSerialRcved = false;
            if (!isSerialTimeout)
            {
                String[] receivedStr = getStringArrayfromRcvdData();
                if (receivedStr != null)
                {
                    replyData.AddRange(receivedStr);
                }
                else
                {
                    err = -2;
                }
            }
            else
            {
                err = -1;
            }
            return (err);
        }

        /// <summary>
        /// Single-event variant that hands back the raw received string. It has no -2 case, so a
        /// null from getStringfromRcvdData is passed back in rcvString together with a result of 0.
        /// </summary>
        private int waitAndGetLines(ref String rcvString)
        {
            int err = 0;
            isSerialTimeout = false;
            timer.Start();
            while (!isSerialRcved)
            {
                if (isSerialTimeout) break;
            }
            timer.Stop();
            isSerialRcved = false;
            if (!isSerialTimeout)
            {
                rcvString = getStringfromRcvdData();
            }
            else
            {
                err = -1;
            }
            return (err);
        }

        /// <summary>
        /// Selects a group and number on the device, reloads both edit buffers, then redraws only
        /// if both reads succeeded. The cancel snapshot becomes a deep copy of the data just read,
        /// so the two never share references.
        /// </summary>
        public void changeGroupInternal(int grp, int num)
        {
            int stat;
            selectGroup(grp, num);
            getCurrentToneInfo();
            // stat collects both getEditBuff results with bitwise OR, so any nonzero result from
            // either call keeps it nonzero and suppresses the redraw below.
            stat = 0;
            stat |= getEditBuff(0);
            stat |= getEditBuff(1);
            // The snapshot is taken whether or not the buffer reads succeeded.
            currentToneDataCopyForCancel = (CurrentToneData)objectUtil.DeepCopy(currentToneData);
            if (stat == 0)
            {
                setLabels();
                setToneSelButton(grp);
                setInstToneInfo();
                setEffectToneInfo();
            }
        }

        /// <summary>
        /// Clears the changed markers of the first 67 inst parameters in both the live data and the
        /// cancel snapshot, so neither still reports a change after a save.
        /// </summary>
        public void clearInstChangedInfo()
        {
            for (int cnt = 0; cnt < 67; cnt++)
            {
                currentToneData.instToneData.isChanged[cnt] = false;
                currentToneDataCopyForCancel.instToneData.isChanged[cnt] = false;
            }
        }

        public void clearEffectChangedInfo()
        {
            // The count comes from pNum of the live effect data, and the same count is used for
            // the snapshot's array.
            int num = currentToneData.effectToneData.pNum;
            for (int cnt = 0; cnt < num; cnt++)
            {
                currentToneData.effectToneData.isChanged[cnt] = false;
                currentToneDataCopyForCancel.effectToneData.isChanged[cnt] = false;
            }
        }

        /// <summary>
        /// Settles an unsaved inst/effect pairing. Yes writes the group, No reselects the inst and
        /// effect numbers held in currentToneInfoCopyForCancel, and Cancel returns -1 so callers
        /// abort. With no pending pair change no dialog is shown and 0 is returned;
        /// setToneNameColor runs in every case.
        /// </summary>
        int alertTonePairChangeAndOperation()
        {
            int retVal = 0;
            if (isTonePairChanged == true)
            {
                // Button3, Cancel, is the default, so Enter takes the abort path; closing a
                // YesNoCancel box also returns Cancel.
                DialogResult result = System.Windows.Forms.MessageBox.Show("Inst or/and Effect pair are changed.\nDo you want to overwrite?", "Confirm", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);
                if (result == DialogResult.Yes)
                {
                    //書き込む
                    writeGroup();
                    isTonePairChanged = false;
                }
                else
                 if (result == DialogResult.No)
                {
                    //元に戻す
                    changeToneNum(0, currentToneInfoCopyForCancel.instNum);
                    changeToneNum(1, currentToneInfoCopyForCancel.effectNum);
                    isTonePairChanged = false;
                }
                else if (result == DialogResult.Cancel)
                {
                    //キャンセルなので何もしない
                    retVal = -1;
                }
            }
            //あるなしに関わらず色を変えに行く
            setToneNameColor();
            return (retVal);
        }

        /// <summary>
        /// Same pattern for edited tone parameters. Yes writes both edit buffers to the project; No
        /// drops the edited flags and buttons without reloading data. Returns -1 on cancel.
        /// </summary>
        int alertToneChangeAndOperation()
        {
            int retVal = 0;
            // Either flag alone triggers the prompt, and one answer settles both inst and effect
            // together.
            if (isToneInstEdited || isToneEffectEdited)
            {
                DialogResult result = System.Windows.Forms.MessageBox.Show("Inst or/and Effect Tone datas are changed.\nDoyou want to overwrite? ", "Confirm", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);
                if (result == DialogResult.Yes)
                {
                    //書き込む
                    writeEditBuffToProject(0, currentToneInfo.instNum);
                    writeEditBuffToProject(1, currentToneInfo.effectNum);
                    isToneInstEdited = false;
                    isToneEffectEdited = false;
                    // After Yes or No the original and save buttons end disabled and the name
                    // combo boxes enabled; the two answers differ only in whether the buffers are
                    // written first.
                    button_inst_original.Enabled = false;
                    button_effect_original.Enabled = false;
                    button_inst_save.Enabled = false;
                    button_effect_save.Enabled = false;
                    comboBox_inst_name.Enabled = true;
                    comboBox_effect_name.Enabled = true;

                }
                else
                if (result == DialogResult.No)
                {
                    //元に戻す
                    isToneInstEdited = false;
                    isToneEffectEdited = false;
                    button_inst_original.Enabled = false;
                    button_effect_original.Enabled = false;
                    button_inst_save.Enabled = false;
                    button_effect_save.Enabled = false;
                    comboBox_inst_name.Enabled = true;
                    comboBox_effect_name.Enabled = true;
                }
                else if (result == DialogResult.Cancel)
                {
                    //キャンセルなので何もしない
                    retVal = -1;
                }
            }
            return (retVal);
        }

        int checkCheckSum(List<String> lines)
        {
            int sum = 0;
            // チェックサムチェック
            Int16 version = (Int16)int.Parse(lines[0]);
            String name = lines[1];
            Int16 offset = (Int16)int.Parse(lines[2]);
            String[] data = lines[3].Split(',');

            int checksum = int.Parse(lines[4]);

            // Each 16-bit value adds both of its bytes, and byte order does not affect a plain
            // sum. Example: version 1 adds 1, name "AB" adds 65+66=131, offset 2 adds 2, data
            // "3,-1," adds 3 and then 255+255=510 for -1, total 647.
            foreach (byte val in BitConverter.GetBytes(version))
            {
                sum += val;
            }
            // The name is summed as ASCII; Encoding.ASCII turns any non-ASCII character into '?'
            // (63) before summing.
            foreach (byte val in Encoding.ASCII.GetBytes(name))
            {
                sum += val;
            }
            foreach (byte val in BitConverter.GetBytes(offset))
            {
                sum += val;
            }
            foreach (string val in data)
            {
                // Empty entries, such as the one after a trailing comma, are skipped rather than
                // parsed.
                if (val == "") continue;
                // Int16.Parse throws for values outside -32768..32767.
                foreach (byte val1 in BitConverter.GetBytes(Int16.Parse(val)))
                {
                    sum += val1;
                }
            }
            if (sum == checksum)
            {
                return (0);
            }
            else
            {
                return (-1);
            }
        }

        /// <summary>
        /// Seeds the stored previous values for frequency-type parameters. Inst keys are parameter
        /// indices (category base plus widget); effect keys are algo*100 plus widget, so 304 is
        /// widget 4 under algorithm 3. Dictionary.Add throws on an existing key, so this can run
        /// only once per dictionary, and the handlers' indexer reads throw for any valType 1
        /// parameter whose key is absent.
        /// </summary>
        void makeFreqPrevalDictionary()
        {
            instFreqTypePreVal.Add(3, 0);
            instFreqTypePreVal.Add(15, 0);
            instFreqTypePreVal.Add(28, 0);
            instFreqTypePreVal.Add(38, 0);
            instFreqTypePreVal.Add(41, 0);
            instFreqTypePreVal.Add(44, 0);
            instFreqTypePreVal.Add(45, 0);

            effectFreqTypePreVal.Add(304, 0);
            effectFreqTypePreVal.Add(305, 0);
            effectFreqTypePreVal.Add(602, 0);
            effectFreqTypePreVal.Add(603, 0);
        }

        /// <summary>
        /// Gathers the numbered parameter widgets into arrays. The handlers index these arrays with
        /// the number parsed from each control's name, so an element's position has to equal that
        /// name suffix.
        /// </summary>
        void makeControlCollection()
        {
            InstNameLabelArray = (Label[])GetControlArrayByName(this, "label_inst_name_");
            InstComboBoxArray = (ComboBox[])GetControlArrayByName(this, "comboBox_inst_");
            InstDecButtonArray = (Button[])GetControlArrayByName(this, "button_Inst_dec_");
            InstIncButtonArray = (Button[])GetControlArrayByName(this, "button_Inst_inc_");
            InstUnitLabelArray = (Label[])GetControlArrayByName(this, "label_inst_unit_");

            EffectNameLabelArray = (Label[])GetControlArrayByName(this, "label_effect_name_");
            EffectComboBoxArray = (ComboBox[])GetControlArrayByName(this, "comboBox_effect_");
            EffectDecButtonArray = (Button[])GetControlArrayByName(this, "button_Effect_dec_");
            EffectIncButtonArray = (Button[])GetControlArrayByName(this, "button_Effect_inc_");
            EffectUnitLabelArray = (Label[])GetControlArrayByName(this, "label_effect_unit_");
        }

        /// <summary>
        /// Rebuilds both tone name combo boxes from prjToneNameList. Clearing first keeps repeated
        /// connects from duplicating entries, and item positions match list indices, which the name
        /// selection handlers use as the tone number.
        /// </summary>
        void makeToneList()
        {
            comboBox_inst_name.Items.Clear();
            comboBox_effect_name.Items.Clear();
            foreach (String instName in prjToneNameList.instNames)
            {
                comboBox_inst_name.Items.Add(instName);
            }
            foreach (String effectName in prjToneNameList.effectNames)
            {
                comboBox_effect_name.Items.Add(effectName);
            }
        }
        /// <summary>
        /// Writes the current pairing and returns the group buttons to idle: save and original
        /// disabled, label back to "Original", Save As enabled.
        /// </summary>
        private void button_group_save_Click(object sender, EventArgs e)
        {
            writeGroup();
            isTonePairChanged = false;
            button_group_save.Enabled = false;
            button_group_original.Enabled = false;
            button_group_original.Text = "Original";
            button_group_saveAs.Enabled = true;
            setToneNameColor();
        }

        /// <summary>
        /// The three copies through wk swap currentToneInfo with its cancel snapshot, so each click
        /// alternates between the edited pairing and the original one.
        /// </summary>
        private void button_group_original_Click(object sender, EventArgs e)
        {
            CurrentToneInfo wk = new CurrentToneInfo();
            copyCurrentToneInfo(ref currentToneInfo, ref wk);
            copyCurrentToneInfo(ref currentToneInfoCopyForCancel, ref currentToneInfo);
            copyCurrentToneInfo(ref wk, ref currentToneInfoCopyForCancel);

            // その組み合わせで設定
            // ただし、EditBuffがかかっていたら弾く
            if (changeToneNum(0, currentToneInfo.instNum) == 0)
            {
                // The view is redrawn only if the edit buffer read returns 0, while the name combo
                // box is updated whenever changeToneNum returned 0.
                if (getEditBuff(0) == 0)
                {
                    setInstToneInfo();
                }
                // 表示値を変更
                comboBox_inst_name.Text = prjToneNameList.instNames[currentToneInfo.instNum];
            }
            if (changeToneNum(1, currentToneInfo.effectNum) == 0)
            {
                if (getEditBuff(1) == 0)
                {
                    setEffectToneInfo();
                }
                // 表示値を変更
                comboBox_effect_name.Text = prjToneNameList.effectNames[currentToneInfo.effectNum];
            }
            // The flag is inverted with each swap: back on the original pairing nothing is pending
            // and the button offers "Edited" to swap forward; forward again the pairing is pending
            // and Save As is allowed.
            if (isTonePairChanged == true)
            {
                isTonePairChanged = false;
                button_group_original.Text = "Edited";
                button_group_saveAs.Enabled = false;
            }
            else
            {
                isTonePairChanged = true;
                button_group_original.Text = "Original";
                button_group_saveAs.Enabled = true;
            }
            setToneNameColor();

        }

        /// <summary>
        /// Refreshes the group list for the current group, then opens a modeless Save As form owned
        /// by this one.
        /// </summary>
        private void button_group_saveAs_Click(object sender, EventArgs e)
        {
            getProjectGroupList(currentToneInfo.mGrp);
            GroupSaveAsForm form = new GroupSaveAsForm(currentToneInfo.mGrp, prjGroupList, prjToneNameList);
            form.Owner = this;
            form.Show();
        }


        //ここから下はイベント処理
        /// <summary>
        /// 楽音音源のボタンクリック
        /// </summary>
        private void button_Inst_Click(object sender, EventArgs e)
        {
            // Names are split on '_': "button_Inst_dec_3" gives "dec" in slot 2 and widget 3 in
            // slot 3, so a button named in another shape throws on the index or the parse.
            string[] subnames = ((Button)sender).Name.Split('_');
            int widgetIndex = int.Parse(subnames[3]);
            String type = subnames[2]; // dec or inc

            // The parameter index is the category's base offset plus the widget number, so one row
            // of widgets serves every inst category.
            int index = atdaChlabelCategIdx[selectInstCateg];
            int valType = atdaValTypeTable[index + widgetIndex];
            int val;
            int calc;
            // valType 1 steps geometrically: the unrounded value kept in instFreqTypePreVal is
            // divided or multiplied by delta and only the result is rounded, so rounding does not
            // build up across clicks. With pre 100 and a delta of 2, inc stores 200 and dec stores
            // 50.
            if (valType == 1)
            {
                double pre = instFreqTypePreVal[index + widgetIndex];
                double calcd;
                if (type == "dec")
                {
                    calcd = pre / delta;
                }
                else
                {
                    calcd = pre * delta;
                }
                instFreqTypePreVal[index + widgetIndex] = calcd;
                // Adding 0.5 before truncating rounds half up for positive values: 49.5 becomes
                // 50.
                calc = (int)(calcd + 0.5);
            }
            else if (valType == 2)
            {
                int powVal = currentToneData.instToneData.pVal[index + widgetIndex];
                int powIndex = getPowTblIndex(powVal);
                if (type == "dec")
                {
                    powIndex--;
                }
                else
                {
                    powIndex++;
                }
                int absPowIndex = Math.Abs(powIndex);
                calc = MixPowTable[absPowIndex];
                if (powIndex < 0)
                {
                    calc *= (-1);
                }
            }
            else
            {
                // Other types step by exactly one in either direction.
                val = currentToneData.instToneData.pVal[index + widgetIndex];
                if (type == "dec")
                {
                    calc = val - 1;
                }
                else
                {
                    calc = val + 1;
                }
            }
            int min = atdaMinValArray[index + widgetIndex];
            int max = atdaMaxValArray[index + widgetIndex];
            // Every branch passes through limitParam with the parameter's min and max before the
            // value is stored, displayed and sent to edit buffer 0.
            calc = limitParam(min, max, calc);
            currentToneData.instToneData.pVal[index + widgetIndex] = calc;
            InstComboBoxArray[widgetIndex].Text = getAtdaValue(index + widgetIndex, calc);
            InstNameLabelArray[widgetIndex].ForeColor = Color.Yellow;
            currentToneData.instToneData.isChanged[index + widgetIndex] = true;
            changeEditBuffParam(0, index + widgetIndex, calc);

            // Runs after the value, label color and changed marker are all updated.
            toneDataChangedUIControl(0);
        }
        /// <summary>
        /// In the edited state the buffer is written to the project first; otherwise the live data
        /// is the original after an Original click, so only the UI is unlocked again. Both paths
        /// copy the live inst data into the cancel snapshot, making it the new baseline.
        /// </summary>
        private void button_inst_save_Click(object sender, EventArgs e)
        {
            if (isToneInstEdited)
            {
                writeEditBuffToProject(0, currentToneInfo.instNum);
                isToneInstEdited = false;
                copyProjectToneData(ref currentToneData.instToneData, ref currentToneDataCopyForCancel.instToneData);
            }
            else
            {
                copyProjectToneData(ref currentToneData.instToneData, ref currentToneDataCopyForCancel.instToneData);
                enableInstToneUI();
                button_inst_original.Text = "Original";
                button_inst_saveAs.Enabled = true;
            }
            disableInstOriginalAndSaveButton();
            enableComboboxInstName();
            setInstNameLabelWhite();

            // Changed markers are cleared after the labels are reset to white.
            clearInstChangedInfo();
        }
        /// <summary>
        /// Loads the snapshot into edit buffer 0 as its string form followed by its checksum and
        /// "\r\n", then swaps live data and names with the snapshot, so a second click brings the
        /// edited values back.
        /// </summary>
        private void button_inst_original_Click(object sender, EventArgs e)
        {
            // The buffer is loaded from the snapshot before the swap below; after the swap that
            // same data is the live data.
            string vstr = currentToneDataCopyForCancel.instToneData.calcCheckSum().ToString() + "\r\n";
            setEditBuff(0, currentToneDataCopyForCancel.instToneData.getStringData() + vstr);
            // editmodeから元に戻してもらって、それにcopyDataに戻す
            // ToneNameもだなテンポラリに一旦入れてスワップ
            String tempName;
            ProjectToneData swap = new ProjectToneData();
            copyProjectToneData(ref currentToneData.instToneData, ref swap);
            copyProjectToneData(ref currentToneDataCopyForCancel.instToneData, ref currentToneData.instToneData);
            copyProjectToneData(ref swap, ref currentToneDataCopyForCancel.instToneData);

            setInstToneInfo();
            tempName = comboBox_inst_name.Text;
            // The displayed name is swapped with toneNameCopyForCancel in the same three-step way.
            comboBox_inst_name.Text = toneNameCopyForCancel.instName;
            toneNameCopyForCancel.instName = tempName;
            // Only the part after the first ':' is sent; a name without ':' throws on the [1]
            // index.
            changeEditBuffName(0, toneNameCopyForCancel.instName.Split(':')[1]);

            // Leaving the edited state locks the inst UI and relabels the button "Edited";
            // entering it again unlocks the UI and Save As.
            if (isToneInstEdited)
            {
                disableInstToneUI();
                button_inst_original.Text = "Edited";
                button_inst_saveAs.Enabled = false;
                isToneInstEdited = false;
            }
            else
            {
                enableInstToneUI();
                button_inst_original.Text = "Original";
                button_inst_saveAs.Enabled = true;
                isToneInstEdited = true;
            }
        }
        private void button_inst_saveAs_Click(object sender, EventArgs e)
        {
            // Opens a modeless Save As form owned by this one, starting from the current inst
            // number.
            InstToneSaveAsForm form = new InstToneSaveAsForm(prjToneNameList, currentToneInfo.instNum);
            form.Owner = this;
            form.Show();

        }
        private void button_Effect_Click(object sender, EventArgs e)
        {
            string[] subnames = ((Button)sender).Name.Split('_');
            int widgetIndex = int.Parse(subnames[3]);
            String type = subnames[2]; // dec or inc
            // Effect parameters are located by the current algorithm rather than a category
            // offset: pVal is indexed by widget alone and the frequency dictionary by algo*100
            // plus widget, so widget 2 under algorithm 6 uses key 602.
            int algo = currentToneData.effectToneData.algo;

            int valType = getEffectValType(algo, widgetIndex);
            int val;
            int calc;

            if (valType == 1)
            {
                double pre = effectFreqTypePreVal[algo * 100 + widgetIndex];
                double calcd;
                if (type == "dec")
                {
                    calcd = pre / delta;
                }
                else
                {
                    calcd = pre * delta;
                }
                effectFreqTypePreVal[algo * 100 + widgetIndex] = calcd;
                calc = (int)(calcd + 0.5);
            }
            else if (valType == 2)
            {
                int powVal = currentToneData.effectToneData.pVal[widgetIndex];
                int powIndex = getPowTblIndex(powVal);
                if (type == "dec")
                {
                    powIndex--;
                }
                else
                {
                    powIndex++;
                }
                int absPowIndex = Math.Abs(powIndex);
                calc = MixPowTable[absPowIndex];
                if (powIndex < 0)
                {
                    calc *= (-1);
                }
            }
            else
            {
                val = currentToneData.effectToneData.pVal[widgetIndex];
                if (type == "dec")
                {
                    calc = val - 1;
                }
                else
                {
                    calc = val + 1;
                }
            }
            // Limits come from the algorithm-specific effect tables instead of the inst arrays.
            int min = getEffectMinVal(algo, widgetIndex);
            int max = getEffectMaxVal(algo, widgetIndex);
            calc = limitParam(min, max, calc);
            currentToneData.effectToneData.pVal[widgetIndex] = calc;
            EffectComboBoxArray[widgetIndex].Text = getEffectValString(algo, widgetIndex, calc);
            EffectNameLabelArray[widgetIndex].ForeColor = Color.Yellow;
            currentToneData.effectToneData.isChanged[widgetIndex] = true;
            changeEditBuffParam(1, widgetIndex, calc);
            toneDataChangedUIControl(1);
        }


        /// <summary>
        /// Mirrors the inst save for buffer 1, including the snapshot copy on both paths.
        /// </summary>
        private void button_effect_save_Click(object sender, EventArgs e)
        {
            if (isToneEffectEdited)
            {
                writeEditBuffToProject(1, currentToneInfo.effectNum);
                isToneEffectEdited = false;
                copyProjectToneData(ref currentToneData.effectToneData, ref currentToneDataCopyForCancel.effectToneData);
            }
            else
            {
                copyProjectToneData(ref currentToneData.effectToneData, ref currentToneDataCopyForCancel.effectToneData);
                enableEffectToneUI();
                button_effect_original.Text = "Original";
                button_effect_saveAs.Enabled = true;
            }
            disableEffectOriginalAndSaveButton();
            enableComboBoxEffectName();
            setEffectNameLabelWhite();
            clearEffectChangedInfo();
        }

        /// <summary>
        /// Mirrors the inst Original toggle for buffer 1, with the same load-then-swap order.
        /// </summary>
        private void button_effect_original_Click(object sender, EventArgs e)
        {
            string vstr = currentToneDataCopyForCancel.effectToneData.calcCheckSum().ToString() + "\r\n";
            setEditBuff(1, currentToneDataCopyForCancel.effectToneData.getStringData() + vstr);
            String tempName;
            ProjectToneData swap = new ProjectToneData();
            copyProjectToneData(ref currentToneData.effectToneData, ref swap);
            copyProjectToneData(ref currentToneDataCopyForCancel.effectToneData, ref currentToneData.effectToneData);
            copyProjectToneData(ref swap, ref currentToneDataCopyForCancel.effectToneData);

            setEffectToneInfo();
            tempName = comboBox_effect_name.Text;
            comboBox_effect_name.Text = toneNameCopyForCancel.effectName;
            toneNameCopyForCancel.effectName = tempName;
            // As with inst, a name without ':' throws on the [1] index.
            changeEditBuffName(1, toneNameCopyForCancel.effectName.Split(':')[1]);
            if (isToneEffectEdited)
            {
                disableEffectToneUI();
                button_effect_original.Text = "Edited";
                button_effect_saveAs.Enabled = false;
                isToneEffectEdited = false;
            }
            else
            {
                enableEffectToneUI();
                button_effect_original.Text = "Original";
                button_effect_saveAs.Enabled = true;
                isToneEffectEdited = true;
            }

        }

        private void button_effect_saveAs_Click(object sender, EventArgs e)
        {
            EffectToneSaveAsForm form = new EffectToneSaveAsForm(prjToneNameList, currentToneInfo.effectNum);
            form.Owner = this;
            form.Show();
        }


        /// <summary>
        /// Both prompts must be answered without Cancel before the selection changes; Cancel in
        /// either leaves everything as it was.
        /// </summary>
        private void button_tone_change_Click(object sender, EventArgs e)
        {
            if (alertToneChangeAndOperation() == -1)
            {
                return;
            }
            if (alertTonePairChangeAndOperation() == -1)
            {
                return;
            }

            // The direction is the second name segment: "prev", "next", "FNC", or otherwise a bank
            // whose name is the third segment.
            string[] subnames = ((Button)sender).Name.Split('_');
            String dir = subnames[1];
            int stat = 0;
            if (dir == "prev")
            {
                // Wraps: back from 0 goes to mMax-1, forward from mMax-1 goes to 0.
                int num = currentToneInfo.mNum - 1;
                if (num < 0)
                {
                    num = currentToneInfo.mMax - 1;
                }
                currentToneInfo.mNum = num;
            }
            else if (dir == "next")
            {
                int num = currentToneInfo.mNum + 1;
                if (num >= currentToneInfo.mMax)
                {
                    num = 0;
                }
                currentToneInfo.mNum = num;
            }
            else if (dir == "FNC")
            {
                // FNC toggles between the lower and upper four groups: group 1 becomes 5, group 5
                // becomes 1, and the number restarts at 0.
                int grp;
                grp = currentToneInfo.mGrp;
                if (grp >= 4)
                {
                    grp -= 4;
                }
                else
                {
                    grp += 4;
                }
                currentToneInfo.mGrp = grp;
                currentToneInfo.mNum = 0;
            }
            else
            {
                string bankname = subnames[2];
                setGrpAndNumWithBankName(bankname);
            }
            // The new selection is sent before tone info is read, so the snapshots below describe
            // the newly selected tone.
            selectGroup();

            setToneSelButton(currentToneInfo.mGrp);
            getCurrentToneInfo();
            currentToneInfoCopyForCancel = (CurrentToneInfo)objectUtil.DeepCopy(currentToneInfo);
            toneNameCopyForCancel = currentToneInfo.toneName;

            stat |= getEditBuff(0);
            stat |= getEditBuff(1);
            
            // The data snapshot is copied even if a buffer read failed; labels and views are
            // redrawn only when both reads returned 0.
            copyCurrentToneData(ref currentToneData, ref currentToneDataCopyForCancel);

            //draw instrument
            if (stat == 0)
            {
                setLabels();
                setInstToneInfo();
                setEffectToneInfo();
            }

            // Original buttons are disabled because the fresh snapshot matches the live data.
            button_inst_original.Enabled = false;
            button_effect_original.Enabled = false;
        }

        /// <summary>
        /// The category is the third name segment. Clicking the already selected category does
        /// nothing; otherwise the old one is kept in selectInstCategPre and the inst view is
        /// redrawn for the new base offset.
        /// </summary>
        private void button_categ_Click(object sender, EventArgs e)
        {
            string[] subnames = ((Button)sender).Name.Split('_');
            string categstr = subnames[2];
            if (categstr == "Main")
            {
                if (selectInstCateg != (int)InstCategory.Main)
                {
                    selectInstCategPre = selectInstCateg;
                    selectInstCateg = (int)InstCategory.Main;
                    setInstCategButton();
                    setInstToneInfo();
                }
            }
            else if (categstr == "Sub")
            {
                if (selectInstCateg != (int)InstCategory.Sub)
                {
                    selectInstCategPre = selectInstCateg;
                    selectInstCateg = (int)InstCategory.Sub;
                    setInstCategButton();
                    setInstToneInfo();
                }
            }
            else if (categstr == "Xtra")
            {
                if (selectInstCateg != (int)InstCategory.Xtra)
                {
                    selectInstCategPre = selectInstCateg;
                    selectInstCateg = (int)InstCategory.Xtra;
                    setInstCategButton();
                    setInstToneInfo();
                }
            }

            else if (categstr == "Dry")
            {
                if (selectInstCateg != (int)InstCategory.Dry)
                {
                    selectInstCategPre = selectInstCateg;
                    selectInstCateg = (int)InstCategory.Dry;
                    setInstCategButton();
                    setInstToneInfo();
                }
            }
            else if (categstr == "Mute")
            {
                if (selectInstCateg != (int)InstCategory.Mute)
                {
                    selectInstCategPre = selectInstCateg;
                    selectInstCateg = (int)InstCategory.Mute;
                    setInstCategButton();
                    setInstToneInfo();
                }
            }

            else if (categstr == "Mix")
            {
                if (selectInstCateg != (int)InstCategory.Mix)
                {
                    selectInstCategPre = selectInstCateg;
                    selectInstCateg = (int)InstCategory.Mix;
                    setInstCategButton();
                    setInstToneInfo();
                }
            }
        }


        //serialport
        #region ConnectButton
        private void toolStripButton_Con_Click(object sender, EventArgs e)
        {
            // Serial handshake: "aFG0" reads the version, "aFG1" reads the mode, mode 9 is first
            // switched with "aFS1:0", mode 0 needs no switch, any other mode shows a message, and
            // "aFS1:1" must then reply 0 to set isEditMode. Any failure returns before tone data
            // is loaded or the UI enabled.
            List<String> replyString = new List<String>();
            connectComPort();

            writeData("aFG0\r\n");
            if (waitAndGetLines(ref replyString) == 0)
            {
                // 共通部
                label_Version.Text = replyString[0].Split('-')[0];
                replyString.Clear();
                writeData("aFG1\r\n");
                if (waitAndGetLines(ref replyString) == 0)
                {
                    // int.Parse throws if the first reply line is not a number.
                    int mode = int.Parse(replyString[0]);
                    bool flag = false;
                    switch (mode)
                    {
                        case 0:
                            flag = true;
                            break;
                        case 9:
                            // 本体モード
                            replyString.Clear();
                            writeData("aFS1:0" + "\r\n");
                            if (waitAndGetLines(ref replyString) == 0 && int.Parse(replyString[0]) == 0)
                            {
                                flag = true;
                            }
                            break;
                        default:
                            System.Windows.Forms.MessageBox.Show("Change aFrame to HOME MODE");
                            break;
                    }
                    if (flag == true)
                    {
                        replyString.Clear();
                        writeData("aFS1:1" + "\r\n");
                        if (waitAndGetLines(ref replyString) == 0)
                        {
                            if (int.Parse(replyString[0]) == 0)
                            {
                                isEditMode = true;
                            }
                            else
                            {
                                // 編集モードに入れない何これ怖い
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        // 本体モードに変えられない何これ怖い
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("It is not supported\r\nin this version");
                return;
            }

            // Names are loaded before makeToneList fills the combo boxes, and tone info before the
            // cancel snapshots are taken.
            getProjectToneNameList();
            makeToneList();

            getCurrentToneInfo();
            currentToneInfoCopyForCancel = (CurrentToneInfo)objectUtil.DeepCopy(currentToneInfo);
            toneNameCopyForCancel = currentToneInfo.toneName;

            // 共通
            // LCDLabel書き込んで
            setLabels();

            //イニシャル文字色を変える
            setToneSelButton(currentToneInfo.mGrp);
            //INST基本設定か
            setInstCategButton();

            // ここからはEditBuffからデータを引くので＝ーデータは接続して回収できる
            int stat = 0;
            // As in the other loaders, the views are drawn only if both buffer reads returned 0.
            stat |= getEditBuff(0);
            stat |= getEditBuff(1);
            copyCurrentToneData(ref currentToneData, ref currentToneDataCopyForCancel);

            enableUI();

            //draw instrument
            if (stat == 0)
            {
                setInstToneInfo();
                setEffectToneInfo();
            }

            // Connect and disconnect swap enabled state, and every original and save button starts
            // disabled with its label reset to "Original".
            toolStripButton_Discon.Enabled = true;
            toolStripButton_Con.Enabled = false;

            // group system
            button_group_original.Enabled = false;
            button_group_save.Enabled = false;

            isToneInstEdited = false;
            isToneEffectEdited = false;
            button_inst_original.Enabled = false;
            button_inst_save.Enabled = false;
            button_effect_original.Enabled = false;
            button_effect_save.Enabled = false;

            button_inst_original.Text = "Original";
            button_effect_original.Text = "Original";

        }
        #endregion ConnectButton

        #region DisconnectButton
        /// <summary>
        /// Pending changes are settled first; Cancel in either prompt aborts before any serial
        /// traffic.
        /// </summary>
        private void toolStripButton_Discon_Click(object sender, EventArgs e)
        {
            List<String> receivedStr = new List<String>();
            // ToneChangeとかをキャンセルしたらここから先はやらせないとか
            if (alertToneChangeAndOperation() == -1)
            {
                return;
            }

            if (alertTonePairChangeAndOperation() == -1)
            {
                return;
            }

            if (isEditMode == true)
            {
                // 編集モード終了
                writeData("aFS1:0" + "\r\n");
                // isEditMode is cleared only on a reply of 0, but the port is closed and the UI
                // disabled whatever the reply.
                if (waitAndGetLines(ref receivedStr) == 0 && int.Parse(receivedStr[0]) == 0)
                {
                    isEditMode = false;
                }

            }



            // 終了。UIまわりはすべて無効に
            disconnectComPort();
            setInstCategButtonAllTransparent();
            setToneSelButtonAllTransparent();
            disableUI();
            // The cleared name list is refilled on the next connect, when makeToneList also clears
            // the combo boxes.
            prjToneNameList.Clear();
            toolStripButton_Discon.Enabled = false;
            toolStripButton_Con.Enabled = true;

        }
        #endregion DisconnectButton

        #region ComboBoxSelectEvent
        #region InstCombobox
        /// <summary>
        /// Applies a value chosen or typed in an inst parameter combo box; "comboBox_inst_3" gives
        /// widget 3. A Simple-style box is read through SelectedText, other styles through
        /// SelectedItem.
        /// </summary>
        private void comboBox_inst_SelectionChangeCommitted(object sender, EventArgs e)
        {
            int index = int.Parse(((ComboBox)sender).Name.Split('_')[2]);
            String text;
            if (((ComboBox)sender).DropDownStyle == ComboBoxStyle.Simple)
            {
                text = ((ComboBox)sender).SelectedText;
            }
            else
            {
                text = (String)((ComboBox)sender).SelectedItem;
            }
            int valIndex = atdaChlabelCategIdx[selectInstCateg];
            int valType = atdaValTypeTable[valIndex + index];
            // getAtdaValue receives the text and the current value, and its result is clamped
            // before being stored and sent.
            int val = getAtdaValue(valIndex + index, text, currentToneData.instToneData.pVal[valIndex + index]);
            int min = atdaMinValArray[valIndex + index];
            int max = atdaMaxValArray[valIndex + index];
            val = limitParam(min, max, val);
            currentToneData.instToneData.pVal[valIndex + index] = val;
            changeEditBuffParam(0, valIndex + index, val);
            // For frequency-type parameters the chosen value replaces the stored pre-value, so
            // later inc/dec clicks scale from it.
            if (valType == 1)
            {
                instFreqTypePreVal[valIndex + index] = val;
            }
            ((ComboBox)sender).Text = getAtdaValue(valIndex + index, val);
            InstNameLabelArray[index].ForeColor = Color.Yellow;
            currentToneData.instToneData.isChanged[valIndex + index] = true;
            toneDataChangedUIControl(0);

        }


        #endregion InstCombobox

        #region EffectCombobox
        /// <summary>
        /// Effect counterpart of the inst combo handler, using the algorithm-specific conversion
        /// and limits and key algo*100 plus widget for the pre-value.
        /// </summary>
        private void comboBox_effect_SelectionChangeCommitted(object sender, EventArgs e)
        {
            int index = int.Parse(((ComboBox)sender).Name.Split('_')[2]);
            String text;
            if (((ComboBox)sender).DropDownStyle == ComboBoxStyle.Simple)
            {
                text = ((ComboBox)sender).SelectedText;
            }
            else
            {
                text = (String)((ComboBox)sender).SelectedItem;
            }
            int algo = currentToneData.effectToneData.algo;

            int valType = getEffectValType(algo, index);
            int val = getEffectParamValue(algo, index, text, currentToneData.effectToneData.pVal[index]);
            int min = getEffectMinVal(algo, index);
            int max = getEffectMaxVal(algo, index);
            val = limitParam(min, max, val);
            currentToneData.effectToneData.pVal[index] = val;
            changeEditBuffParam(1, index, val);
            if (valType == 1)
            {
                effectFreqTypePreVal[algo * 100 + index] = val;
            }
            ((ComboBox)sender).Text = getEffectValString(algo, index, val);
            EffectNameLabelArray[index].ForeColor = Color.Yellow;
            currentToneData.effectToneData.isChanged[index] = true;
            toneDataChangedUIControl(1);
        }
        #endregion EffectCombobox


        #region ToneCombobox
        // コンボボックスTone名
        private void comboBox_inst_name_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectedIndex doubles as the inst tone number, relying on makeToneList having added
            // items in prjToneNameList order.
            int index = ((ComboBox)sender).SelectedIndex;
            String str = (String)((ComboBox)sender).SelectedItem;
            //表示値を変更
            comboBox_inst_name.Text = str;
            // 選択インデックスを変更
            currentToneInfo.instNum = index;
            currentToneInfo.toneName.instName = str;
            // index番目のNameとPValをセット
            changeToneNum(0, index);
            int stat = getEditBuff(0);
            // The cancel snapshot is replaced by the newly loaded tone, so a later Original
            // returns to this tone; the pairing change itself is tracked by isTonePairChanged and
            // the group buttons.
            copyProjectToneData(ref currentToneData.instToneData, ref currentToneDataCopyForCancel.instToneData);
            setLabels();
            toneNameCopyForCancel.instName = currentToneInfo.toneName.instName;

            if (stat == 0)
            {
                setInstToneInfo();
            }


            isTonePairChanged = true;
            button_group_original.Enabled = true;
            button_group_save.Enabled = true;
            setToneNameColor();
        }

        private void comboBox_effect_name_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Effect counterpart: the index becomes effectNum and the effect snapshot is replaced
            // by the newly loaded tone.
            int index = ((ComboBox)sender).SelectedIndex;
            String str = (String)((ComboBox)sender).SelectedItem;
            comboBox_effect_name.Text = str;
            currentToneInfo.effectNum = index;
            currentToneInfo.toneName.effectName = str;
            changeToneNum(1, index);
            int stat = getEditBuff(1);
            copyProjectToneData(ref currentToneData.effectToneData, ref currentToneDataCopyForCancel.effectToneData);
            setLabels();
            toneNameCopyForCancel.effectName = currentToneInfo.toneName.effectName;
            if (stat == 0)
            {
                setEffectToneInfo();
            }

            isTonePairChanged = true;
            button_group_original.Enabled = true;
            button_group_save.Enabled = true;
            setToneNameColor();
        }
        #endregion ToneCombobox
        #endregion ComboBoxSelectEvent

        #region serialio

        /// <summary>
        /// Only raises the flag polled by the waitAndGetLines loops; those loops then stop the
        /// timer themselves.
        /// </summary>
        private void OnElapsedTimer(object sender, ElapsedEventArgs e)
        {
            isSerialTimeout = true;
        }


        #endregion serialio

        #region timer

        /// <summary>
        /// Retries InitComPort on every tick until isDevFound becomes true.
        /// </summary>
        private void timer_con_Tick(object sender, EventArgs e)
        {
            if (isDevFound == false)
            {
                InitComPort();
            }
        }
        #endregion

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Like disconnect but with no save prompts: edit mode is exited if it was entered, and
            // the port is closed whatever the reply.
            List<String> receivedStr = new List<String>();
            if (isEditMode == true)
            {
                // 編集モード終了
                writeData("aFS1:0" + "\r\n");
                if (waitAndGetLines(ref receivedStr) == 0 && int.Parse(receivedStr[0]) == 0)
                {
                    isEditMode = false;
                }
            }
            disconnectComPort();
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false を返します。</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on the Dispose(true) path; the base class is disposed in
            // both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

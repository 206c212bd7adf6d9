/*
 * Saves the current effect tone to a chosen slot under a new name. The constructor fills the combo
 * box with the project's effect names and shows the name of the slot passed in. Choosing a list
 * entry changes the target slot. Save builds the full and bare names, writes them into the owner
 * MainForm's state and project, refreshes its effect controls, and closes the dialog.
 */
using System;
using System.Windows.Forms;

namespace aFrameEdit
{
    public partial class EffectToneSaveAsForm : Form
    {
        //--------------------- create -------------------

        private int selectToneIndex;

        public EffectToneSaveAsForm(ProjectToneNameList nameList, int effectNum)
        {
            InitializeComponent();
            // effectNum is used as an index into effectNames right away, so it must be in range.
            selectToneIndex = effectNum;
            foreach (string name in nameList.effectNames)
            {
                effectSaveAscomboBox.Items.Add(name);
            }
            effectSaveAscomboBox.Text = nameList.effectNames[selectToneIndex];
        }

        //--------------------- action -------------------
        
        private void effectSaveAsSavebutton_Click(object sender, EventArgs e)
        {
            string newName = effectSaveAscomboBox.Text;
            // The owner is cast without a check, so the dialog has to be shown with a MainForm as
            // its owner.
            MainForm owner = (MainForm)Owner;
            string bareName;

            // A name without this slot's "Enn:" prefix is a bare name, so the prefix is added,
            // e.g. slot index 4 and "Hall" gives "E05:Hall". With the prefix, everything after the
            // first ':' is kept as the bare name.
            string prefix = "E" + (selectToneIndex + 1).ToString("00") + ":";
            string[] cut = newName.Split(':');
            if (!newName.StartsWith(prefix))
            {
                if (newName.Length > 12)
                {
                    MessageBox.Show("Name length is longger.\nInput within 12 characters.");
                    return;
                }
                bareName = newName;
                newName = prefix + bareName;
            }
            else
            {
                // Sixteen is the four-character prefix plus the twelve-character limit for a bare
                // name.
                if (newName.Length > 16)
                {
                    MessageBox.Show("Name length is longger.\nInput within 16 characters include tone number.");
                    return;
                }
                bareName = "";
                // Rejoining the parts after the first ':' keeps any colons inside the name. For
                // example, "E05:A:B" splits into {"E05","A","B"}, which gives the bare name "A:B".
                for (int i = 1; i < cut.Length - 1; i++)
                {
                    bareName = bareName + cut[i] + ":";
                }
                bareName += cut[cut.Length - 1];
            }

            owner.currentToneInfo.toneName.effectName = newName;
            owner.currentToneData.effectToneData.name = bareName;
            owner.prjToneNameList.effectNames[selectToneIndex] = newName;

            owner.changeEditBuffName(1, bareName);
            owner.writeEditBuffToProject(1, selectToneIndex);

            owner.isToneEffectEdited = false;

            owner.copyProjectToneNameList();
            owner.copyCurrentToneData();

            // The main form's current effect number and tone pair only change when the tone is
            // saved to a different slot.
            if (selectToneIndex != owner.currentToneInfo.effectNum)
            {
                owner.changeToneNum(1, selectToneIndex);
                owner.isTonePairChanged = true;
                owner.setToneNameColor();
                owner.enableGroupOriginalAndSaveButton();
            }
            owner.currentToneInfo.effectNum = selectToneIndex;

            owner.setComboBoxEffectNameItems();
            owner.setComboBoxEffectName(newName);
            owner.disableEffectOriginalAndSaveButton();
            owner.enableComboBoxEffectName();
            owner.setEffectNameLabelWhite();
            owner.clearEffectChangedInfo();

            // The dialog closes only after a successful save. A name that is too long leaves it
            // open.
            Dispose();
        }

        private void effectSaveAscomboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Only a committed list selection changes the target slot. Typing in the box does not
            // change it.
            selectToneIndex = ((ComboBox)sender).SelectedIndex;
        }

    }
}

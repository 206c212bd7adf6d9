/*
 * Drives the main form through the save-as dialogs and the group pairing buttons. Each test
 * connects, then changes the current instrument or effect tone with the name combo boxes or
 * increment buttons. Later steps open a dialog by clicking a main-form button and press its
 * buttons directly. Each test then checks the stored data on instrument and what the main form
 * shows. A yellow name box goes with a pairing that differs from the stored group, and saving that
 * pairing turns it white and disables group save.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;

namespace aFrameEdit.Tests
{
    [TestFixture]
    public class SaveAsAndGroupTests : FormDriver
    {
        /// <summary>
        /// Single throws unless exactly one dialog of that type is open, so reopening the same
        /// dialog relies on the previous one having closed.
        /// </summary>
        T OpenForm<T>(string button) where T : Form
        {
            Click(button);
            return Application.OpenForms.OfType<T>().Single();
        }

        [Test]
        public void InstrumentSaveAsWritesTheSlotAndMovesThePairing()
        {
            Connect();
            // Stepping parameter 6 up once leaves an unsaved edit, whose value 1 is later found in
            // the saved slot.
            Get<Button[]>("InstIncButtonArray")[6].PerformClick();
            InstToneSaveAsForm saveAs = OpenForm<InstToneSaveAsForm>("button_inst_saveAs");
            ComboBox slots = Get<ComboBox>(saveAs, "instSaveAscomboBox");
            // Slot index 4 appears as "I05" in the main form, so the displayed numbers are
            // one-based.
            Pick(slots, 4);

            // "Frame Drum 13" is 13 characters, one over the limit, so the save only warns and
            // slot 4 keeps "Inst 05".
            slots.Text = "Frame Drum 13";
            // This OK reply answers the length warning that the next click raises.
            Answer(DialogResult.OK);
            Get<Button>(saveAs, "instSaveAsSavebutton").PerformClick();
            StringAssert.Contains("12 characters", messages[0]);
            Assert.AreEqual("Inst 05", instrument.Tones[0][4].name);

            slots.Text = "Frame Drum";
            Get<Button>(saveAs, "instSaveAsSavebutton").PerformClick();
            // A successful save stores the edited values under the new name. It also makes slot 4
            // the current instrument and renames both the shown text and item 4. Because the
            // pairing no longer matches the group, the box turns yellow and group save is enabled.
            Assert.AreEqual("Frame Drum", instrument.Tones[0][4].name);
            Assert.AreEqual(1, instrument.Tones[0][4].values[6]);
            Assert.AreEqual(4, instrument.InstNum);
            Assert.AreEqual("I05:Frame Drum", Get<ComboBox>("comboBox_inst_name").Text);
            Assert.AreEqual("I05:Frame Drum", Get<ComboBox>("comboBox_inst_name").Items[4]);
            Assert.AreEqual(Color.Yellow, Get<ComboBox>("comboBox_inst_name").ForeColor);
            Assert.IsTrue(Get<Button>("button_group_save").Enabled);
        }

        [Test]
        public void EffectSaveAsKeepsTheTypedPrefixWithinSixteen()
        {
            Connect();
            EffectToneSaveAsForm saveAs = OpenForm<EffectToneSaveAsForm>("button_effect_saveAs");
            ComboBox slots = Get<ComboBox>(saveAs, "effectSaveAscomboBox");

            // The name after the prefix is 14 characters, but the whole text is 18, and the
            // warning still fires, so the typed prefix counts toward the limit of 16.
            slots.Text = "E02:Long Echo Tail";
            Answer(DialogResult.OK);
            Get<Button>(saveAs, "effectSaveAsSavebutton").PerformClick();
            StringAssert.Contains("16 characters", messages[0]);

            slots.Text = "E02:Slap:Back";
            // "E02" selects slot index 1, and only that first prefix is stripped, so the stored
            // name keeps its inner colon as "Slap:Back".
            Get<Button>(saveAs, "effectSaveAsSavebutton").PerformClick();
            Assert.AreEqual("Slap:Back", instrument.Tones[1][1].name);
            Assert.AreEqual("E02:Slap:Back", Get<ComboBox>("comboBox_effect_name").Text);
            Assert.AreEqual(Color.White, Get<ComboBox>("comboBox_effect_name").ForeColor);
        }

        [Test]
        public void PickingAToneNameLoadsItAndMarksThePairing()
        {
            Connect();
            // Picking item 7 makes it the current tone and refills the parameter boxes from it, so
            // box 6 now shows 7.
            Pick(Get<ComboBox>("comboBox_inst_name"), 7);
            Assert.AreEqual(7, instrument.InstNum);
            Assert.AreEqual("7", Get<ComboBox[]>("InstComboBoxArray")[6].Text);

            Pick(Get<ComboBox>("comboBox_effect_name"), 2);
            Assert.AreEqual(2, instrument.EffectNum);
            // The effect parameter labels are rebuilt for the picked effect.
            Assert.AreEqual("Type", Get<Label[]>("EffectNameLabelArray")[0].Text);
            Assert.AreEqual(Color.Yellow, Get<ComboBox>("comboBox_effect_name").ForeColor);
            Assert.IsTrue(Get<Button>("button_group_original").Enabled);
        }

        [Test]
        public void GroupOriginalTogglesThePairingAndSaveWritesIt()
        {
            Connect();
            Pick(Get<ComboBox>("comboBox_inst_name"), 7);

            // Original shows the stored pairing (instrument 0, "I01") and relabels itself Edited;
            // a second click brings back the picked tone 7.
            Click("button_group_original");
            Assert.AreEqual(0, instrument.InstNum);
            Assert.AreEqual("I01:Inst 01", Get<ComboBox>("comboBox_inst_name").Text);
            Assert.AreEqual("Edited", Get<Button>("button_group_original").Text);
            Click("button_group_original");
            Assert.AreEqual(7, instrument.InstNum);
            Assert.AreEqual("Original", Get<Button>("button_group_original").Text);

            // Group save writes the current instrument into GroupInst for group A, tone 1.
            Click("button_group_save");
            Assert.AreEqual(7, instrument.GroupInst[0, 0]);
            Assert.AreEqual(Color.White, Get<ComboBox>("comboBox_inst_name").ForeColor);
            Assert.IsFalse(Get<Button>("button_group_save").Enabled);
        }

        [Test]
        public void GroupSaveAsMovesThroughGroupsAndSavesAddsAndRemoves()
        {
            Connect();
            Pick(Get<ComboBox>("comboBox_inst_name"), 7);
            GroupSaveAsForm saveAs = OpenForm<GroupSaveAsForm>("button_group_saveAs");
            DataGridView grid = Get<DataGridView>(saveAs, "dataGridView_grp_saveAs");
            // The dialog opens on the current tone's group: group A has four rows, and column 1
            // shows each row's instrument.
            Assert.AreEqual(4, grid.Rows.Count);
            Assert.AreEqual("I01:Inst 01", grid[1, 0].Value);
            Assert.AreEqual("I04:Inst 04", grid[1, 3].Value);

            // Prev from A wraps round to D' and next twice goes on to B, which has three tones.
            Get<Button>(saveAs, "button_group_saveAs_prev").PerformClick();
            Assert.AreEqual("D'01", grid[0, 0].Value);
            Get<Button>(saveAs, "button_group_saveAs_next").PerformClick();
            Get<Button>(saveAs, "button_group_saveAs_next").PerformClick();
            Assert.AreEqual(3, grid.Rows.Count);
            Assert.AreEqual("B-01", grid[0, 0].Value);

            // With row 1 selected, saving writes the instrument into GroupInst[1,1], and the main
            // form moves to that tone, B-02.
            grid.CurrentCell = grid[0, 1];
            Get<Button>(saveAs, "button_group_saveAs_save").PerformClick();
            Assert.AreEqual(7, instrument.GroupInst[1, 1]);
            Assert.AreEqual("GRP B-02/3", Get<Label>("label_tone_info").Text);
            Assert.AreEqual("7", Get<ComboBox[]>("InstComboBoxArray")[6].Text);

            saveAs = OpenForm<GroupSaveAsForm>("button_group_saveAs");
            grid = Get<DataGridView>(saveAs, "dataGridView_grp_saveAs");
            grid.CurrentCell = grid[0, 2];
            // With row 2 selected, the new entry lands at index 3, GroupMax[1] goes from 3 to 4,
            // and the main form moves to the new tone.
            Get<Button>(saveAs, "button_group_saveAs_add").PerformClick();
            Assert.AreEqual(4, instrument.GroupMax[1]);
            Assert.AreEqual(7, instrument.GroupInst[1, 3]);
            Assert.AreEqual("GRP B-04/4", Get<Label>("label_tone_info").Text);

            saveAs = OpenForm<GroupSaveAsForm>("button_group_saveAs");
            // Reopened on group B, prev reaches A, where removing row 3 leaves three tones. The
            // main form falls back to A-03 and reloads parameter box 6 from it.
            Get<Button>(saveAs, "button_group_saveAs_prev").PerformClick();
            grid = Get<DataGridView>(saveAs, "dataGridView_grp_saveAs");
            grid.CurrentCell = grid[0, 3];
            Get<Button>(saveAs, "button_group_saveAs_remove").PerformClick();
            Assert.AreEqual(3, instrument.GroupMax[0]);
            Assert.AreEqual("GRP A-03/3", Get<Label>("label_tone_info").Text);
            Assert.AreEqual("2", Get<ComboBox[]>("InstComboBoxArray")[6].Text);

            saveAs = OpenForm<GroupSaveAsForm>("button_group_saveAs");
            // From A, prev reaches D', which has one tone, so the dialog offers add but hides
            // remove.
            Get<Button>(saveAs, "button_group_saveAs_prev").PerformClick();
            Assert.AreEqual(1, Get<DataGridView>(saveAs, "dataGridView_grp_saveAs").Rows.Count);
            Assert.IsTrue(Get<Button>(saveAs, "button_group_saveAs_add").Visible);
            Assert.IsFalse(Get<Button>(saveAs, "button_group_saveAs_remove").Visible);
        }
    }
}

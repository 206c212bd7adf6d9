using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace aFrameEdit.Tests
{
    [TestFixture]
    public class ParameterEditTests : FormDriver
    {
        [Test]
        public void InstrumentParametersStepClampAndPick()
        {
            Connect();
            Button[] inc = Get<Button[]>("InstIncButtonArray");
            Button[] dec = Get<Button[]>("InstDecButtonArray");
            ComboBox[] boxes = Get<ComboBox[]>("InstComboBoxArray");

            // Row 6 of instrument tone 0 starts at 0, because the factory values set index 6 to
            // the tone number. One step gives 1 and turns the label yellow; two steps down stop at
            // 0, not -1.
            inc[6].PerformClick();
            Assert.AreEqual("1", boxes[6].Text);
            Assert.AreEqual(Color.Yellow, Get<Label[]>("InstNameLabelArray")[6].ForeColor);
            dec[6].PerformClick();
            dec[6].PerformClick();
            Assert.AreEqual("0", boxes[6].Text);
            Assert.AreEqual(0, instrument.EditBuff[0].values[6]);

            // Row 3 starts at 440 and each step multiplies by about 1.06: 440, 466, 494, then back
            // to 466.
            inc[3].PerformClick();
            inc[3].PerformClick();
            Assert.AreEqual("494", boxes[3].Text);
            dec[3].PerformClick();
            Assert.AreEqual(466, instrument.EditBuff[0].values[3]);

            Pick(boxes[9], 2);
            Assert.AreEqual(2, instrument.EditBuff[0].values[9]);
            Assert.AreEqual("Minor", boxes[9].Text);
            // The text is read in hundredths: "+0.29" is stored as 29.
            Type(boxes[5], "+0.29");
            Assert.AreEqual(29, instrument.EditBuff[0].values[5]);

            // In the Mix category, row 5 edits value 55, a level that starts at 80. One step gives
            // 90; two more end at 100, and one step down returns 90.
            Click("button_categ_Mix");
            inc[5].PerformClick();
            Assert.AreEqual(90, instrument.EditBuff[0].values[55]);
            inc[5].PerformClick();
            inc[5].PerformClick();
            Assert.AreEqual("100", boxes[5].Text);
            dec[5].PerformClick();
            Assert.AreEqual(90, instrument.EditBuff[0].values[55]);
            Assert.IsTrue(Get<Button>("button_inst_save").Enabled);
            // While edits are unsaved, Save is enabled and picking another tone is blocked.
            Assert.IsFalse(Get<ComboBox>("comboBox_inst_name").Enabled);
        }

        [Test]
        public void EffectParametersStepClampAndPick()
        {
            Connect();
            Button[] inc = Get<Button[]>("EffectIncButtonArray");
            ComboBox[] boxes = Get<ComboBox[]>("EffectComboBoxArray");

            // Effect tone 1 (algo 2): row 3 goes from 80 to 90; row 14 is already 127 and stays
            // there; row 1 goes from 2500 down to 2499, shown as 249.9.
            inc[3].PerformClick();
            Assert.AreEqual(90, instrument.EditBuff[1].values[3]);
            inc[14].PerformClick();
            Assert.AreEqual("127", boxes[14].Text);
            Get<Button[]>("EffectDecButtonArray")[1].PerformClick();
            Assert.AreEqual("249.9", boxes[1].Text);
            Pick(boxes[0], 2);
            Assert.AreEqual(2, instrument.EditBuff[1].values[0]);
            Assert.AreEqual("Ping Pong", boxes[0].Text);
            Assert.AreEqual(Color.Yellow, Get<Label[]>("EffectNameLabelArray")[0].ForeColor);
            Assert.IsTrue(Get<Button>("button_effect_save").Enabled);

            // List index 2 is effect tone 2, algo 2 % 6 + 1 = 3, whose row 4 starts at 100. A step
            // gives 106, the same factor of about 1.06 as a frequency.
            Pick(Get<ComboBox>("comboBox_effect_name"), 2);
            inc[4].PerformClick();
            Assert.AreEqual(106, instrument.EditBuff[1].values[4]);

            // Tone 3 has algo 4, whose row 3 starts at 0 and accepts a typed whole number.
            Pick(Get<ComboBox>("comboBox_effect_name"), 3);
            Type(boxes[3], "5");
            Assert.AreEqual(5, instrument.EditBuff[1].values[3]);
            Assert.AreEqual("5", boxes[3].Text);
        }

        // Row 6 of either side: one step up, Original back and forth, then Save.
        void OriginalTogglesAndSaveWritesTheTone(string side, int sel, int tone)
        {
            Connect();
            ComboBox box = Get<ComboBox[]>(side + "ComboBoxArray")[6];
            Get<Button[]>(side + "IncButtonArray")[6].PerformClick();
            string buttons = "button_" + side.ToLower();

            Click(buttons + "_original");
            Assert.AreEqual("0", box.Text);
            Assert.AreEqual(0, instrument.EditBuff[sel].values[6]);
            Assert.AreEqual("Edited", Get<Button>(buttons + "_original").Text);
            Click(buttons + "_original");
            Assert.AreEqual("1", box.Text);
            Assert.AreEqual(1, instrument.EditBuff[sel].values[6]);

            Click(buttons + "_save");
            Assert.AreEqual(1, instrument.Tones[sel][tone].values[6]);
            Assert.IsFalse(Get<Button>(buttons + "_save").Enabled);
            Click("button_next_tone");
            Click("button_prev_tone");
            Assert.AreEqual("1", box.Text);
            Assert.IsEmpty(messages);
        }

        [Test]
        public void InstrumentOriginalTogglesAndSaveWritesTheTone()
        {
            OriginalTogglesAndSaveWritesTheTone("Inst", 0, 0);
        }

        [Test]
        public void EffectOriginalTogglesAndSaveWritesTheTone()
        {
            OriginalTogglesAndSaveWritesTheTone("Effect", 1, 1);
        }
    }
}

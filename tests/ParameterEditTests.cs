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

            inc[6].PerformClick();
            Assert.AreEqual("1", boxes[6].Text);
            Assert.AreEqual(Color.Yellow, Get<Label[]>("InstNameLabelArray")[6].ForeColor);
            dec[6].PerformClick();
            dec[6].PerformClick();
            Assert.AreEqual("0", boxes[6].Text);
            Assert.AreEqual(0, instrument.EditBuff[0].values[6]);

            inc[3].PerformClick();
            inc[3].PerformClick();
            Assert.AreEqual("494", boxes[3].Text);
            dec[3].PerformClick();
            Assert.AreEqual(466, instrument.EditBuff[0].values[3]);

            Pick(boxes[9], 2);
            Assert.AreEqual(2, instrument.EditBuff[0].values[9]);
            Assert.AreEqual("Minor", boxes[9].Text);

            Click("button_categ_Mix");
            inc[5].PerformClick();
            Assert.AreEqual(90, instrument.EditBuff[0].values[55]);
            inc[5].PerformClick();
            inc[5].PerformClick();
            Assert.AreEqual("100", boxes[5].Text);
            dec[5].PerformClick();
            Assert.AreEqual(90, instrument.EditBuff[0].values[55]);
            Assert.IsTrue(Get<Button>("button_inst_save").Enabled);
            Assert.IsFalse(Get<ComboBox>("comboBox_inst_name").Enabled);
        }

        [Test]
        public void EffectParametersStepClampAndPick()
        {
            Connect();
            Button[] inc = Get<Button[]>("EffectIncButtonArray");
            ComboBox[] boxes = Get<ComboBox[]>("EffectComboBoxArray");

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

            Pick(Get<ComboBox>("comboBox_effect_name"), 2);
            inc[4].PerformClick();
            Assert.AreEqual(106, instrument.EditBuff[1].values[4]);
        }

        [Test]
        public void InstrumentOriginalTogglesAndSaveWritesTheTone()
        {
            Connect();
            ComboBox attack = Get<ComboBox[]>("InstComboBoxArray")[6];
            Get<Button[]>("InstIncButtonArray")[6].PerformClick();

            Click("button_inst_original");
            Assert.AreEqual("0", attack.Text);
            Assert.AreEqual(0, instrument.EditBuff[0].values[6]);
            Assert.AreEqual("Edited", Get<Button>("button_inst_original").Text);
            Click("button_inst_original");
            Assert.AreEqual("1", attack.Text);
            Assert.AreEqual(1, instrument.EditBuff[0].values[6]);

            Click("button_inst_save");
            Assert.AreEqual(1, instrument.Tones[0][0].values[6]);
            Assert.IsFalse(Get<Button>("button_inst_save").Enabled);
            Click("button_next_tone");
            Click("button_prev_tone");
            Assert.AreEqual("1", attack.Text);
            Assert.IsEmpty(messages);
        }

        [Test]
        public void EffectOriginalTogglesAndSaveWritesTheTone()
        {
            Connect();
            ComboBox feedback = Get<ComboBox[]>("EffectComboBoxArray")[6];
            Get<Button[]>("EffectIncButtonArray")[6].PerformClick();

            Click("button_effect_original");
            Assert.AreEqual("0", feedback.Text);
            Assert.AreEqual(0, instrument.EditBuff[1].values[6]);
            Click("button_effect_original");
            Assert.AreEqual(1, instrument.EditBuff[1].values[6]);

            Click("button_effect_save");
            Assert.AreEqual(1, instrument.Tones[1][1].values[6]);
            Click("button_next_tone");
            Click("button_prev_tone");
            Assert.AreEqual("1", feedback.Text);
        }
    }
}

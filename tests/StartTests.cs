/*
 * Checks the main form before any Connect call. The version and tone labels show placeholder text,
 * and the tone name box, connect button, bank button, save button and all parameter boxes and
 * effect step buttons are disabled.
 */
using System.Windows.Forms;
using NUnit.Framework;

namespace aFrameEdit.Tests
{
    [TestFixture]
    public class StartTests : FormDriver
    {
        [Test]
        public void StartsDisconnectedWithPlaceholders()
        {
            Assert.AreEqual("VER.X.XX", Get<Label>("label_Version").Text);
            Assert.AreEqual("XXXXX XXXXX", Get<Label>("label_tone_info").Text);
            Assert.IsFalse(Get<ComboBox>("comboBox_inst_name").Enabled);
            Assert.IsFalse(Get<ToolStripButton>("toolStripButton_Con").Enabled);
            Assert.IsFalse(Get<Button>("button_bank_A").Enabled);
            Assert.IsFalse(Get<Button>("button_inst_save").Enabled);
            // Every box in the arrays is checked, not only the first.
            foreach (ComboBox box in Get<ComboBox[]>("InstComboBoxArray"))
                Assert.IsFalse(box.Enabled);
            foreach (Button button in Get<Button[]>("EffectIncButtonArray"))
                Assert.IsFalse(button.Enabled);
        }
    }
}

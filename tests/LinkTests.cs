using System;
using System.Windows.Forms;
using NUnit.Framework;
using StandIn;

namespace aFrameEdit.Tests
{
    [TestFixture]
    public class LinkTests : FormDriver
    {
        bool PortIsOpen()
        {
            // The port's type is never named. IsOpen is read by reflection, which for the stub
            // means an instrument is attached.
            object port = Get<object>("serialPort_aFrame");
            return (bool)port.GetType().GetProperty("IsOpen").GetValue(port, null);
        }

        [Test]
        public void FindsTheInstrumentPortAndStopsPolling()
        {
            WaitFor(() => Get<ToolStripButton>("toolStripButton_Con").Enabled);
            Assert.AreEqual("COM3", Get<string>("aFramePortName"));
            Assert.IsFalse(Get<Timer>("timer_con").Enabled);
        }

        [Test]
        public void FindsTheFirstOfTwoAdaptersOfTheSameModel()
        {
            // The port list names the instrument's own port first and OtherPorts after it, so the
            // form must keep COM3 and not take the later COM4.
            instrument.OtherPorts.Add("COM4");
            WaitFor(() => Get<ToolStripButton>("toolStripButton_Con").Enabled);
            Assert.AreEqual("COM3", Get<string>("aFramePortName"));
        }

        [Test]
        public void ConnectShowsTheCurrentToneAndEnablesTheUI()
        {
            Connect();

            Assert.IsTrue(instrument.EditMode);
            Assert.AreEqual("VER.1.00", Get<Label>("label_Version").Text);
            Assert.AreEqual("GRP A-01/4", Get<Label>("label_tone_info").Text);
            Assert.AreEqual("I01:Inst 01", Get<ComboBox>("comboBox_inst_name").Text);
            // GroupEffect[0, 0] = (0 * 5 + 0 + 1) % 80 = 1, shown one-based as E02.
            Assert.AreEqual("E02:Effect 02", Get<ComboBox>("comboBox_effect_name").Text);
            Assert.AreEqual("Bal C/E", Get<Label[]>("InstNameLabelArray")[0].Text);
            Assert.AreEqual("440", Get<ComboBox[]>("InstComboBoxArray")[3].Text);
            Assert.AreEqual("Mono", Get<ComboBox[]>("EffectComboBoxArray")[0].Text);
            // Effect tone 1 has algo 1 % 6 + 1 = 2, whose row 1 holds 2500 and is shown in tenths
            // as 250.0; row 15 is the last of its 16 values, labelled SW.
            Assert.AreEqual("250.0", Get<ComboBox[]>("EffectComboBoxArray")[1].Text);
            Assert.AreEqual("SW", Get<Label[]>("EffectNameLabelArray")[15].Text);
            Assert.IsTrue(Get<Button>("button_bank_A").Enabled);
            Assert.IsTrue(Get<ComboBox>("comboBox_inst_name").Enabled);
            Assert.IsFalse(Get<ToolStripButton>("toolStripButton_Con").Enabled);
        }

        [Test]
        public void ConnectGathersRepliesThatComeALineAtATime()
        {
            // Every reply line then arrives in its own DataReceived, and the form must still
            // gather the whole reply: 80 names and the full tone.
            instrument.ReplyByLines = true;
            Connect();

            Assert.AreEqual(80, Get<ComboBox>("comboBox_inst_name").Items.Count);
            Assert.AreEqual("E02:Effect 02", Get<ComboBox>("comboBox_effect_name").Text);
            Assert.AreEqual("440", Get<ComboBox[]>("InstComboBoxArray")[3].Text);
        }

        [Test]
        public void ConnectStopsWhenTheModeQueryIsUnanswered()
        {
            instrument.Unanswered.Add("aFG1");
            Connect();

            Assert.IsFalse(Get<Button>("button_bank_A").Enabled);
            Assert.IsTrue(Get<ToolStripButton>("toolStripButton_Con").Enabled);
        }

        [Test]
        public void ConnectAgainAfterABusyPortTakesEachReplyOnce()
        {
            // The stub's Open throws UnauthorizedAccessException, whose message contains "denied".
            // No answer is queued, so the timer clicks the box away.
            instrument.PortInUse = true;
            Connect();
            StringAssert.Contains("denied", messages[0]);
            instrument.PortInUse = false;
            messages.Clear();
            Connect();

            Assert.IsEmpty(messages);
            Assert.IsTrue(Get<Button>("button_bank_A").Enabled);
        }

        [Test]
        public void DisconnectLeavesEditModeAndReconnectListsEachNameOnce()
        {
            Connect();
            Get<ToolStripButton>("toolStripButton_Discon").PerformClick();

            Assert.IsFalse(instrument.EditMode);
            Assert.IsFalse(PortIsOpen());
            Assert.IsFalse(Get<Button>("button_bank_A").Enabled);
            Assert.IsEmpty(form.prjToneNameList.instNames);

            Connect();
            Assert.AreEqual(80, Get<ComboBox>("comboBox_inst_name").Items.Count);
            Assert.AreEqual(80, Get<ComboBox>("comboBox_effect_name").Items.Count);
        }

        [Test]
        public void ClosingTheWindowLeavesEditMode()
        {
            Connect();
            form.Close();

            Assert.IsFalse(instrument.EditMode);
            Assert.IsFalse(PortIsOpen());
        }

        [Test]
        public void ConnectSwitchesTheInstrumentsOwnModeToHome()
        {
            instrument.Mode = 9;
            Connect();

            Assert.AreEqual(0, instrument.Mode);
            Assert.IsTrue(instrument.EditMode);
            Assert.IsTrue(Get<Button>("button_bank_A").Enabled);
        }

        [Test]
        public void ConnectRefusesAnyOtherModeWithAMessage()
        {
            // Mode 3 is left unchanged by aFS1 with 0, so edit mode is refused and the form must
            // tell the user and stay disconnected.
            instrument.Mode = 3;
            Answer(DialogResult.OK);
            Connect();

            StringAssert.Contains("HOME MODE", messages[0]);
            Assert.IsFalse(instrument.EditMode);
            Assert.IsFalse(Get<Button>("button_bank_A").Enabled);
        }
    }
}

/*
 * Drives tone selection on the connected main form. Bank, FNC, prev and next buttons move the
 * current group and tone, and the group label (letter, prime mark, position and group size) is
 * checked after each move. Leaving a tone with an unsaved edit or a changed pairing raises a
 * question, and the reply decides whether the form stays, discards the change or writes it. The
 * category buttons choose which slice of the parameters the labels and boxes show.
 */
using System.Windows.Forms;
using NUnit.Framework;

namespace aFrameEdit.Tests
{
    [TestFixture]
    public class ToneSelectTests : FormDriver
    {
        string GroupLabel()
        {
            return Get<Label>("label_tone_info").Text;
        }

        [Test]
        public void BanksFncPrevAndNextPickTheTone()
        {
            Connect();
            // Num is zero-based: A-02 gives 1.
            Click("button_next_tone");
            Assert.AreEqual("GRP A-02/4", GroupLabel());
            Assert.AreEqual("I02:Inst 02", Get<ComboBox>("comboBox_inst_name").Text);
            Assert.AreEqual(1, instrument.Num);
            // Prev twice from A-02 wraps to A-04, and next from there wraps back to A-01.
            Click("button_prev_tone");
            Click("button_prev_tone");
            Assert.AreEqual("GRP A-04/4", GroupLabel());
            Click("button_next_tone");
            Assert.AreEqual("GRP A-01/4", GroupLabel());

            Click("button_bank_B");
            Assert.AreEqual("GRP B-01/3", GroupLabel());
            // FNC switches to the primed side of the bank, and a bank button pressed after it
            // stays on that side; C' is group index 6.
            Click("button_FNC");
            Assert.AreEqual("GRP B'01/3", GroupLabel());
            Click("button_bank_C");
            Assert.AreEqual("GRP C'01/2", GroupLabel());
            Assert.AreEqual(6, instrument.Grp);
            Assert.AreEqual("I31:Inst 31", Get<ComboBox>("comboBox_inst_name").Text);
            Assert.AreEqual("E32:Effect 32", Get<ComboBox>("comboBox_effect_name").Text);
            Click("button_FNC");
            Assert.AreEqual("GRP C-01/2", GroupLabel());
        }

        [Test]
        public void UnsavedEditIsAskedForCancelStaysNoRevertsYesWrites()
        {
            Connect();
            Get<Button[]>("InstIncButtonArray")[6].PerformClick();

            // Cancel keeps the current tone and the unsaved edit.
            Answer(DialogResult.Cancel);
            Click("button_next_tone");
            Assert.AreEqual("GRP A-01/4", GroupLabel());
            Assert.AreEqual("1", Get<ComboBox[]>("InstComboBoxArray")[6].Text);

            // No moves on and drops the edit, so the stored value stays 0.
            Answer(DialogResult.No);
            Click("button_next_tone");
            Assert.AreEqual("GRP A-02/4", GroupLabel());
            Assert.AreEqual(0, instrument.Tones[0][0].values[6]);
            Assert.IsTrue(Get<ComboBox>("comboBox_inst_name").Enabled);

            Get<Button[]>("InstIncButtonArray")[6].PerformClick();
            // Yes writes the edit into tone A-02 before moving, and each of the three moves raised
            // one message.
            Answer(DialogResult.Yes);
            Click("button_next_tone");
            Assert.AreEqual(2, instrument.Tones[0][1].values[6]);
            Assert.AreEqual(3, messages.Count);
        }

        [Test]
        public void ChangedPairingIsAskedForYesWritesTheGroup()
        {
            Connect();
            Pick(Get<ComboBox>("comboBox_inst_name"), 7);

            // Yes on a changed pairing stores instrument 7 in group A, tone 1, and the name box
            // turns white.
            Answer(DialogResult.Yes);
            Click("button_next_tone");
            Assert.AreEqual(7, instrument.GroupInst[0, 0]);
            Assert.AreEqual(System.Drawing.Color.White, Get<ComboBox>("comboBox_inst_name").ForeColor);
        }

        [Test]
        public void CategoryButtonShowsItsSliceAndTurnsRed()
        {
            Connect();
            // Mix shows its own labels from slot 0 up to slot 16, and only the active category
            // button turns red.
            Click("button_categ_Mix");

            Label[] names = Get<Label[]>("InstNameLabelArray");
            Assert.AreEqual("Main Pan", names[0].Text);
            Assert.AreEqual("Effect Pan", names[16].Text);
            Assert.AreEqual("C", Get<ComboBox[]>("InstComboBoxArray")[0].Text);
            Assert.AreEqual(System.Drawing.Color.Red, Get<Button>("button_categ_Mix").BackColor);
            Assert.AreEqual(System.Drawing.Color.Transparent, Get<Button>("button_categ_Main").BackColor);

            // Dry has fewer parameters than Mix, so label 8 is hidden.
            Click("button_categ_Dry");
            Assert.AreEqual("EQ1 Freq", names[2].Text);
            Assert.IsFalse(names[8].Visible);
        }
    }
}

/*
 * Checks the form's parameter tables and conversions without connecting. List rows must range from
 * 0 to the item count minus one and read back to the same value after being turned into text.
 * Frequency-type rows must be exactly the keys of the step dictionaries. limitParam must clamp,
 * getPowTblIndex must find the table step at or below a level, and a tone record's checksum must
 * pass checkCheckSum but fail when one off.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using NUnit.Framework;

namespace aFrameEdit.Tests
{
    [TestFixture]
    public class ParameterRulesTests : FormDriver
    {
        static readonly int[] effectParamCount = { 0, 15, 16, 9, 11, 12, 10 };

        [Test]
        public void InstrumentListAndTableTextsReadBackToTheirValue()
        {
            int[] min = Get<int[]>("atdaMinValArray");
            int[] max = Get<int[]>("atdaMaxValArray");
            // Rows converted through a text table without being a drop-down list. List rows found
            // in the loop are added to these.
            List<int> tableTexts = new List<int> { 0, 12, 26, 50, 51, 52, 53, 54, 66 };
            for (int idx = 0; idx < 67; idx++)
            {
                List<string> items = new List<string>();
                if (form.getAtdaComboStyleAndSetItemList(idx, ref items) == ComboBoxStyle.DropDownList)
                {
                    Assert.AreEqual(0, min[idx], "min of " + idx);
                    Assert.AreEqual(items.Count - 1, max[idx], "max of " + idx);
                    tableTexts.Add(idx);
                }
            }
            foreach (int idx in tableTexts)
                for (int v = min[idx]; v <= max[idx]; v++)
                    Assert.AreEqual(v, form.getAtdaValue(idx, form.getAtdaValue(idx, v), -1), "parameter " + idx);
        }

        [Test]
        public void EffectListTextsReadBackToTheirValue()
        {
            for (int algo = 1; algo <= 6; algo++)
            {
                for (int idx = 0; idx < effectParamCount[algo]; idx++)
                {
                    List<string> items = new List<string>();
                    object[] args = { algo, idx, items };
                    // The item list is a reference in args, so the items the method adds stay
                    // visible here after Invoke.
                    if ((ComboBoxStyle)Call(form, "getEffectComboStyleAndSetItemList", args) != ComboBoxStyle.DropDownList)
                        continue;
                    int min = (int)Call(form, "getEffectMinVal", algo, idx);
                    int max = (int)Call(form, "getEffectMaxVal", algo, idx);
                    Assert.AreEqual(0, min);
                    Assert.AreEqual(items.Count - 1, max, "algo " + algo + " row " + idx);
                    for (int v = min; v <= max; v++)
                    {
                        string text = (string)Call(form, "getEffectValString", algo, idx, v);
                        Assert.AreEqual(items[v], text);
                        Assert.AreEqual(v, Call(form, "getEffectParamValue", algo, idx, text, -1), "algo " + algo + " row " + idx);
                    }
                }
            }
        }

        [Test]
        public void FrequencyTypesAreTheStepDictionaryKeys()
        {
            int[] instType = Get<int[]>("atdaValTypeTable");
            Dictionary<int, double> instKeys = Get<Dictionary<int, double>>("instFreqTypePreVal");
            for (int idx = 0; idx < 67; idx++)
                Assert.AreEqual(instKeys.ContainsKey(idx), instType[idx] == 1, "parameter " + idx);
            Dictionary<int, double> effectKeys = Get<Dictionary<int, double>>("effectFreqTypePreVal");
            for (int algo = 1; algo <= 6; algo++)
                for (int idx = 0; idx < effectParamCount[algo]; idx++)
                    Assert.AreEqual(effectKeys.ContainsKey(algo * 100 + idx), (int)Call(form, "getEffectValType", algo, idx) == 1, "algo " + algo + " row " + idx);
        }

        [Test]
        public void LimitParamClampsToMinAndMax()
        {
            // Arguments are min, max, value: -25 gives -24, 100 gives 24, and 3 is unchanged.
            Assert.AreEqual(-24, Call(form, "limitParam", -24, 24, -25));
            Assert.AreEqual(24, Call(form, "limitParam", -24, 24, 100));
            Assert.AreEqual(3, Call(form, "limitParam", -24, 24, 3));
        }

        [Test]
        public void PowTableIndexFindsTheStepAtOrBelowEveryLevel()
        {
            int[] table = Get<int[]>("MixPowTable");
            for (int i = 0; i < table.Length - 1; i++)
            {
                // A level from table[i] up to table[i + 1] - 1 must map to step i; the last entry
                // need only not throw.
                Assert.AreEqual(i, form.getPowTblIndex(table[i]));
                Assert.AreEqual(i, form.getPowTblIndex(table[i + 1] - 1));
            }
            Assert.DoesNotThrow(() => form.getPowTblIndex(table[table.Length - 1]));
            int[] type = Get<int[]>("atdaValTypeTable");
            int[] min = Get<int[]>("atdaMinValArray");
            int[] max = Get<int[]>("atdaMaxValArray");
            for (int idx = 0; idx < 67; idx++)
            {
                if (type[idx] != 2) continue;
                Assert.AreEqual(0, min[idx]);
                // Every type-2 row must stay below the last table entry, so its values fall inside
                // the table's steps.
                Assert.Less(max[idx], table[table.Length - 1]);
            }
        }

        [Test]
        public void CheckSumOfAToneRecordMatchesCalcCheckSum()
        {
            ProjectToneData data = new ProjectToneData();
            data.algo = 2;
            // A name with a colon and values that are negative or need more than one byte are
            // covered by the sum.
            data.name = "Echo:1";
            data.pVal.AddRange(new int[] { 0, -120, 300, 20000 });
            data.pNum = data.pVal.Count;
            // Record text plus its checksum line, split into lines with empty ones dropped; the
            // checksum lands at lines[4].
            List<string> lines = new List<string>((data.getStringData() + data.calcCheckSum() + "\r\n").Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries));

            Assert.AreEqual(0, Call(form, "checkCheckSum", lines));
            // A checksum one too high must make checkCheckSum return -1.
            lines[4] = (data.calcCheckSum() + 1).ToString();
            Assert.AreEqual(-1, Call(form, "checkCheckSum", lines));
        }
    }
}

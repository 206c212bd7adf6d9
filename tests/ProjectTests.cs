/*
 * Exercises two pieces of project data code without opening any form. One test checks the query
 * command list built by ProjectSetting.setAllGetCommands, and the other checks that
 * ProjectToneData.GroupClear resets only the instrument and effect pairing fields.
 */
using System.Collections.Generic;
using NUnit.Framework;

namespace aFrameEdit.Tests
{
    [TestFixture]
    public class ProjectTests
    {
        [Test]
        public void AllGetCommandsAskForEveryToneOnItsOwnLine()
        {
            string commands = "";
            // Starting from an empty string means the whole result can be checked as the command
            // list.
            ProjectSetting.setAllGetCommands(ref commands);

            StringAssert.EndsWith("\r\n", commands);
            // The final CRLF is cut before splitting, so Split with None gives no empty last entry
            // and each element is one command.
            List<string> lines = new List<string>(commands.Substring(0, commands.Length - 2).Split(new string[] { "\r\n" }, System.StringSplitOptions.None));
            // Only these first five commands have a fixed order; the aFGF and aFGG commands are
            // later checked for presence only.
            Assert.AreEqual(new string[] { "aFGA", "aFGB", "aFGE:0", "aFGE:1", "aFGD:0" }, lines.GetRange(0, 5).ToArray());
            for (int i = 1; i <= 15; i++)
                Assert.Contains("aFGF:" + i, lines);
            for (int i = 0; i <= 15; i++)
                Assert.Contains("aFGG:" + i + ":0", lines);
            // The count is 5 fixed + 15 aFGF (1..15) + 16 aFGG (0..15) = 36, so together with the
            // Contains checks no extra or repeated line can pass.
            Assert.AreEqual(36, lines.Count);
        }

        [Test]
        public void GroupClearEmptiesOnlyTheGroupParts()
        {
            // Both group fields and non-group fields are filled, so the test can tell which ones
            // GroupClear resets.
            ProjectToneData data = new ProjectToneData();
            data.name = "Kick";
            data.algo = 3;
            data.pVal.Add(7);
            data.groupInstToneName[39] = "I02:Bell";
            data.groupEffectToneName[0] = "E05:Hall";
            data.ToneInstArray[39].instNum = 2;
            data.ToneEffectArray[0].effectNum = 5;
            data.ToneEffectArray[0].algo = 1;

            data.GroupClear();

            Assert.AreEqual("", data.groupInstToneName[39]);
            Assert.AreEqual("", data.groupEffectToneName[0]);
            Assert.AreEqual(0, data.ToneInstArray[39].instNum);
            Assert.AreEqual(0, data.ToneEffectArray[0].effectNum);
            Assert.AreEqual(0, data.ToneEffectArray[0].algo);
            // Name, algo and pVal lie outside the group parts and must come through the clear
            // unchanged.
            Assert.AreEqual("Kick", data.name);
            Assert.AreEqual(3, data.algo);
            Assert.AreEqual(new int[] { 7 }, data.pVal.ToArray());
        }
    }
}

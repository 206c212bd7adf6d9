/*
 * Static settings shared by the program: two settable limits, the names of six device query
 * commands, and a builder that chains queries into one request string. setAllGetCommands is the
 * only code here that uses the names, joining each one with its arguments and CR LF.
 */
using System.IO.Ports;



namespace aFrameEdit
{
    public static partial class ProjectSetting
    {
        public static int instLimit
        {
            get; set;
        } // シミュレータトーン範囲指定情報
        public static int effectLimit
        {
            get; set;
        } // シミュレータトーン範囲指定情報        

        /// <summary>
        /// These constants hold command names only. The argument text, such as :0 after aFGE or
        /// :n:0 after aFGG, is added by setAllGetCommands.
        /// </summary>
        public const string getCurrentToneGroupCommandName = "aFGA";
        public const string getCurrentToneNameCommandName = "aFGB";
        public const string getProjectGroupListCommandName = "aFGD";
        public const string getProjectToneNameListCommandName = "aFGE";
        public const string getInstToneDataCommandName = "aFGF";
        public const string getEffectToneDataCommandName = "aFGG";

        /// <summary>
        /// Overwrites commandString instead of appending, so any earlier content is lost. The
        /// result holds 36 lines, each ending in CR LF: group, tone name, both name lists, group
        /// list 0, and aFGG:0:0. Then, for each index from 1 to 15, an aFGF:n line is followed by
        /// aFGG:n:0. The first line is aFGA and the last is aFGG:15:0.
        /// </summary>
        public static void setAllGetCommands(ref string commandString)
        {
            commandString = getCurrentToneGroupCommandName + "\r\n";
            commandString += getCurrentToneNameCommandName + "\r\n";
            commandString += getProjectToneNameListCommandName + ":0\r\n";
            commandString += getProjectToneNameListCommandName + ":1\r\n";
            commandString += getProjectGroupListCommandName + ":0\r\n";
            commandString += getEffectToneDataCommandName + ":0:0\r\n";
            commandString += getInstToneDataCommandName + ":1\r\n";
            commandString += getEffectToneDataCommandName + ":1:0\r\n";
            commandString += getInstToneDataCommandName + ":2\r\n";
            commandString += getEffectToneDataCommandName + ":2:0\r\n";
            commandString += getInstToneDataCommandName + ":3\r\n";
            commandString += getEffectToneDataCommandName + ":3:0\r\n";
            commandString += getInstToneDataCommandName + ":4\r\n";
            commandString += getEffectToneDataCommandName + ":4:0\r\n";
            commandString += getInstToneDataCommandName + ":5\r\n";
            commandString += getEffectToneDataCommandName + ":5:0\r\n";
            commandString += getInstToneDataCommandName + ":6\r\n";
            commandString += getEffectToneDataCommandName + ":6:0\r\n";
            commandString += getInstToneDataCommandName + ":7\r\n";
            commandString += getEffectToneDataCommandName + ":7:0\r\n";
            commandString += getInstToneDataCommandName + ":8\r\n";
            commandString += getEffectToneDataCommandName + ":8:0\r\n";
            commandString += getInstToneDataCommandName + ":9\r\n";
            commandString += getEffectToneDataCommandName + ":9:0\r\n";
            commandString += getInstToneDataCommandName + ":10\r\n";
            commandString += getEffectToneDataCommandName + ":10:0\r\n";
            commandString += getInstToneDataCommandName + ":11\r\n";
            commandString += getEffectToneDataCommandName + ":11:0\r\n";
            commandString += getInstToneDataCommandName + ":12\r\n";
            commandString += getEffectToneDataCommandName + ":12:0\r\n";
            commandString += getInstToneDataCommandName + ":13\r\n";
            commandString += getEffectToneDataCommandName + ":13:0\r\n";
            commandString += getInstToneDataCommandName + ":14\r\n";
            commandString += getEffectToneDataCommandName + ":14:0\r\n";
            commandString += getInstToneDataCommandName + ":15\r\n";
            commandString += getEffectToneDataCommandName + ":15:0\r\n";
        }
    }
}

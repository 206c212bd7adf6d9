// Stand-in for the hand-drum instrument behind the serial port (a device, not rebuilt here).
// It holds a project (80 instrument tones, 80 effect tones, 8 groups of up to 40 pairs), the
// current selection, both edit buffers and its mode, and answers the requests of
// ../shared/instrument-protocol.md from that state. Its mode starts at INSTRUMENT_MODE (else 0,
// home mode), as one sets the switch on a real one.
using System;
using System.Collections.Generic;
using System.Text;

namespace StandIn
{
    public class Instrument
    {
        public class Tone
        {
            public int algo;
            public string name;
            public int[] values;

            public Tone Copy()
            {
                Tone copy = (Tone)MemberwiseClone();
                copy.values = (int[])values.Clone();
                return copy;
            }
        }

        // The instrument on the port; a test may attach a new one.
        public static Instrument Current = new Instrument();

        public string DeviceName = "USB Serial Device";
        public string PortName = "COM3";
        public string Version = "VER.1.00-0001";
        public int Mode;
        public bool EditMode;
        public bool PortInUse;                                  // another program holds the port
        public bool ReplyByLines;                               // replies come a line at a time
        public List<string> Unanswered = new List<string>();    // requests it leaves unanswered
        public List<string> OtherPorts = new List<string>();    // other adapters of the same model

        public Tone[][] Tones = { new Tone[80], new Tone[80] };   // 0 instrument, 1 effect
        public int[] GroupMax = new int[8];
        public int[,] GroupInst = new int[8, 40];
        public int[,] GroupEffect = new int[8, 40];
        public int Grp, Num, InstNum, EffectNum;
        public Tone[] EditBuff = new Tone[2];

        int uploadSel = -1;
        List<string> uploadLines = new List<string>();
        string input = "";

        public Instrument()
        {
            int.TryParse(Environment.GetEnvironmentVariable("INSTRUMENT_MODE"), out Mode);
            for (int t = 0; t < 80; t++)
            {
                Tones[0][t] = new Tone { algo = 0, name = "Inst " + (t + 1).ToString("00"), values = FactoryInstValues(t) };
                int algo = t % 6 + 1;
                Tones[1][t] = new Tone { algo = algo, name = "Effect " + (t + 1).ToString("00"), values = FactoryEffectValues(algo, t) };
            }
            for (int g = 0; g < 8; g++)
            {
                GroupMax[g] = 4 - g % 4;
                for (int n = 0; n < 40; n++)
                {
                    GroupInst[g, n] = (g * 5 + n) % 80;
                    GroupEffect[g, n] = (g * 5 + n + 1) % 80;
                }
            }
            Select(0, 0);
        }

        static int[] FactoryInstValues(int tone)
        {
            int[] v = new int[67];
            foreach (int i in new int[] { 3, 15, 28, 38, 41, 44, 45 })
                v[i] = 440;   // frequencies
            v[40] = v[43] = 10;   // EQ Q
            foreach (int i in new int[] { 50, 51, 52, 53, 54, 66 })
                v[i] = 64;   // pans at centre
            for (int i = 55; i <= 65; i++)
                v[i] = 80;   // levels
            v[6] = tone;
            return v;
        }

        static int[] FactoryEffectValues(int algo, int tone)
        {
            int[] v = new int[new int[] { 0, 15, 16, 9, 11, 12, 10 }[algo]];
            switch (algo)
            {
                case 1: v[0] = 20; v[1] = v[12] = v[13] = 80; v[6] = 100; v[7] = 10; v[11] = 64; break;
                case 2: v[1] = v[2] = 2500; v[3] = v[5] = 80; v[14] = 127; break;
                case 3: v[1] = 5; v[4] = 100; v[5] = 8000; v[7] = 80; break;
                case 4: v[7] = 80; break;
                case 5: v[8] = 80; break;
                case 6: v[2] = 200; v[3] = 2000; v[6] = 1000; break;
            }
            v[v.Length - 1] = tone % 2;   // SW
            return v;
        }

        void Select(int grp, int num)
        {
            InstNum = GroupInst[grp, num];
            EffectNum = GroupEffect[grp, num];
            Grp = grp;
            Num = num;
            EditBuff[0] = Tones[0][InstNum].Copy();
            EditBuff[1] = Tones[1][EffectNum].Copy();
        }

        public string NameOf(int sel, int num)
        {
            return (sel == 0 ? "I" : "E") + (num + 1).ToString("00") + ":" + Tones[sel][num].name;
        }

        public static int CheckSum(Tone tone)
        {
            int sum = Bytes(tone.algo) + Bytes(tone.values.Length);
            foreach (byte b in Encoding.ASCII.GetBytes(tone.name))
                sum += b;
            foreach (int v in tone.values)
                sum += Bytes(v);
            return sum;
        }

        static int Bytes(int value)   // the two bytes of a 16-bit number
        {
            return (value & 0xff) + ((value >> 8) & 0xff);
        }

        // Takes what the program wrote; returns the reply to every complete request in it.
        public string Receive(string text)
        {
            input += text;
            string reply = "";
            int end;
            while ((end = input.IndexOf("\r\n")) >= 0)
            {
                string line = input.Substring(0, end);
                input = input.Substring(end + 2);
                string answer;
                try
                {
                    answer = Answer(line);
                }
                catch (Exception)
                {
                    answer = "2";   // parameter error
                }
                if (answer != null)
                    reply += answer + "\r\n";
            }
            return reply;
        }

        string Answer(string line)
        {
            if (uploadSel >= 0)
                return Upload(line);
            int colon = line.IndexOf(':');
            string command = colon < 0 ? line : line.Substring(0, colon);
            string[] args = colon < 0 ? new string[0] : line.Substring(colon + 1).Split(',');
            Func<int, int> arg = i => int.Parse(args[i]);
            if (Unanswered.Contains(command))
                return null;
            switch (command)
            {
                case "aFG0":
                    return Version;
                case "aFG1":
                    return Mode.ToString();
                case "aFS1":
                    if (arg(0) == 1)
                    {
                        if (Mode != 0)
                            return "1";
                        EditMode = true;
                    }
                    else
                    {
                        EditMode = false;
                        if (Mode == 9)
                            Mode = 0;
                    }
                    return "0";
                case "aFGA":
                    return Grp + "," + Num + "," + GroupMax[Grp] + "," + InstNum + "," + EffectNum;
                case "aFGB":
                    return NameOf(0, InstNum) + "\r\n" + NameOf(1, EffectNum);
                case "aFGD":
                    StringBuilder group = new StringBuilder("Gmax:" + GroupMax[arg(0)]);
                    for (int n = 0; n < 40; n++)
                        group.Append("\r\n" + GroupInst[arg(0), n] + "," + GroupEffect[arg(0), n]);
                    return group.ToString();
                case "aFGE":
                    List<string> names = new List<string>();
                    foreach (Tone tone in Tones[arg(0)])
                        names.Add(tone.name);
                    return string.Join("\r\n", names);
                case "aFE0":
                    Select(arg(0), arg(1));
                    return "0";
                case "aFE1":
                    if (arg(2) < 1 || arg(2) > 40)
                        return "2";
                    GroupInst[arg(0), arg(1)] = InstNum;
                    GroupEffect[arg(0), arg(1)] = EffectNum;
                    GroupMax[arg(0)] = arg(2);
                    return "0";
                case "aFE2":
                    EditBuff[arg(0)] = Tones[arg(0)][arg(1)].Copy();
                    if (arg(0) == 0)
                        InstNum = arg(1);
                    else
                        EffectNum = arg(1);
                    return "0";
                case "aFE3":
                    EditBuff[arg(0)].values[arg(1)] = arg(2);
                    return "0";
                case "aFE4":
                    EditBuff[arg(0)].name = line.Substring(colon + 1).Split(new char[] { ',' }, 3)[2];   // the name may hold commas
                    return "0";
                case "aFE5":
                    Tones[arg(0)][arg(1)] = EditBuff[arg(0)].Copy();
                    return "0";
                case "aFE6":
                    Tone buff = EditBuff[arg(0)];
                    return buff.algo + "\r\n" + buff.name + "\r\n" + buff.values.Length + "\r\n"
                        + string.Join(",", Array.ConvertAll(buff.values, v => v.ToString())) + ",\r\n" + CheckSum(buff);
                case "aFE7":
                    uploadSel = arg(0);
                    uploadLines.Clear();
                    return "0";
            }
            return "1";
        }

        // The five-line record that follows aFE7: taken only when its checksum is right.
        string Upload(string line)
        {
            uploadLines.Add(line);
            if (uploadLines.Count < 5)
                return null;
            int sel = uploadSel;
            uploadSel = -1;
            List<string> fields = new List<string>(uploadLines[3].Split(','));
            fields.RemoveAt(fields.Count - 1);
            Tone tone = new Tone { algo = int.Parse(uploadLines[0]), name = uploadLines[1], values = fields.ConvertAll(int.Parse).ToArray() };
            if (int.Parse(uploadLines[2]) != tone.values.Length || CheckSum(tone) != int.Parse(uploadLines[4]))
                return "3";
            EditBuff[sel] = tone;
            return "0";
        }
    }
}

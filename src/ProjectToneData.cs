/*
 * Holds fixed 40-slot arrays of inst and effect part names and per-slot values. GroupClear resets
 * every slot to an empty name and zero values. Before that call, the name entries are null.
 */
using System;
using System.IO.Ports;

namespace aFrameEdit
{
    // プロジェクトに登録されたトーンデータを入れておくクラス
    public partial class ProjectToneData
    {
        public string[] groupInstToneName = new string[40];
        public string[] groupEffectToneName = new string[40];
        public ToneInst[] ToneInstArray = new ToneInst[40];
        public ToneEffect[] ToneEffectArray = new ToneEffect[40];

        [Serializable]
        public struct ToneInst
        {
            public int instNum;
        }

        [Serializable]
        public struct ToneEffect
        {
            public int effectNum;
            public int algo;
        }

        public void GroupClear()
        {
            for (int i = 0; i < groupInstToneName.Length; i++)
            {
                groupInstToneName[i] = ""; // グループ別に持つインストパート名
                // ToneInst is a struct, so indexing the array gives the element itself and this
                // line writes in place. With a List of structs, the same line would not compile.
                ToneInstArray[i].instNum = 0; // Inst Part数
            }
            for(int i = 0; i<groupEffectToneName.Length; i++)
            {
                groupEffectToneName[i] = ""; // グループ別に持つエフェクトパート名
                ToneEffectArray[i].effectNum = 0; // エフェクトパート数
                ToneEffectArray[i].algo = 0; // エフェクトアルゴリズム
            }
        }

    }
}

/*
 * Holds the instrument and effect tone names as two lists indexed by tone number. It is
 * Serializable, as the BinaryFormatter-based DeepCopy requires.
 */
using System;
using System.Collections.Generic;

namespace aFrameEdit
{
    [Serializable()]
    public class ProjectToneNameList
    {
        public List<string> instNames;
        public List<string> effectNames;

        public ProjectToneNameList()
        {
            instNames = new List<string>();
            effectNames = new List<string>();
        }

        public void Clear()
        {
            instNames.Clear();
            effectNames.Clear();
        }
    }
}

/*
 * Plain data classes for bot records and lists of them, marked Serializable with public fields so
 * Unity serialization can fill them; Global holds the two selected bots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DefaultNamespace.UI
{
    [Serializable]
    public class BotObj
    {
        public string _id;
        public string code;
        public string name;
        public string description;
        public int elo;
    }

    [Serializable]
    public class BotList
    {
        public List<BotObj> bots;
    }
}

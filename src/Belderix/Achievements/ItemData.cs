/*
 * A serializable record of one achievement: progress toward max, its reward value, and completion
 * and collection flags.
 */
using System;
using UnityEngine;

namespace Belderix.Achievements
{
    [Serializable]
    public class ItemData
    {
        public string Title;
        public string description;
        public int current;
        public int max;
        public int valueOfReward;
        public Sprite icon;
        public bool isCompleted;
        public bool isRewadCollect;
    }
}

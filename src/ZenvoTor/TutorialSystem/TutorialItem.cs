/*
 * Serializable data pairing a name with an array of tutorial steps.
 */
using UnityEngine;

namespace ZenvoTor.TutorialSystem
{
    [System.Serializable]
    public class TutorialItem
    {
        public string Name;
        public TutorialStep[] Steps;
    }
}

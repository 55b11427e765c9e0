using System.Collections.Generic;
using UnityEngine;

// Developer debug panel: the AI log texts of each fish, kept per fish instance.
public class welteriaFishPanel : MonoBehaviour
{
    private static readonly Dictionary<int, List<string>> fishTexts = new Dictionary<int, List<string>>();

    //-------------------------------------------------------
    // clear empties the fish's log first; an empty text adds no line.
    public static void AddFishText(Fish fish, string text, string color, bool clear = false)
    {
        if (fish == null)
            return;

        List<string> texts;
        if (!fishTexts.TryGetValue(fish.GetInstanceID(), out texts))
        {
            texts = new List<string>();
            fishTexts[fish.GetInstanceID()] = texts;
        }

        if (clear)
            texts.Clear();

        if (!string.IsNullOrEmpty(text))
            texts.Add("<color=" + color + ">" + text + "</color>");
    }
}

using System.Collections;
using UnityEngine;

public partial class SaveManager
{
    //-------------------------------------------------------
    // Used by SaveCrashTest: saves once after the given delay, so two overlapping runs write the
    // same profile file close together.
    IEnumerator SaveTest(float delay)
    {
        yield return new WaitForSeconds(delay);

        Debug.Log("SaveTest after " + delay + " s");
        Save();
    }
}

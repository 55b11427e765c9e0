/*
 * Shows a floating label over a fish with its trimmed name and weight, turned toward the main
 * camera every frame. The label is cyan and also shows the distance while the fish's behavior tree
 * holds a "Target". Otherwise it is green or red, depending on the active bait's size check for
 * this fish. OnEnable finds the fish, builds the name and applies the current bait, and NewBait
 * can be called again whenever the bait changes.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

public class FishDebugMarker : MonoBehaviour
{
    public Renderer baitLikeMarker;
    public TextMesh text;
    public Fish parentFish;
    public bool likeBait;

    string fishName;

    public void NewBait(Bait bait)
    {
        // likeBait is true only when CheckFishSize returns exactly 0, and any other result turns
        // the label red.
        int boarders = bait.CheckFishSize(parentFish);
        likeBait = boarders == 0;
        text.GetComponent<Renderer>().material.color = likeBait ? Color.green : Color.red;
    }

    void Update()
    {
        // Only the camera's yaw is copied, so the text turns with the camera but stays upright.
        text.transform.rotation = Quaternion.Euler(0f, Camera.main.transform.rotation.eulerAngles.y, 0f);
        if (!parentFish || !parentFish.bt) return;

        SharedVariable target = parentFish.bt.GetVariable("Target");
        if (target != null && target.GetValue() != null)
        {
            var tgo = (GameObject)target.GetValue();
            var dis = Vector3.Distance(parentFish.transform.position, tgo.transform.position);
            text.text = this.fishName + "\n" + string.Format("{0:0.0}", parentFish.Weight) + " dis :" + string.Format("{0:0.0}", dis) + string.Empty;
            text.GetComponent<Renderer>().material.color = Color.cyan;
        }
        else
        {
            text.text = this.fishName + "\n" + string.Format("{0:0.0}", parentFish.Weight);
            text.GetComponent<Renderer>().material.color = likeBait ? Color.green : Color.red;

        }
    }

    void OnEnable()
    {
        if (!parentFish)
        {
            parentFish = GetComponentInParent<Fish>();
        }

        if (!parentFish) return;

        string fishName = parentFish.name;
        // Example: "Fish_Pike(Clone)" becomes "Pike(Clone)" and then "Pike"; the prefix is removed
        // only at index 0, and the bracket is cut only when "(" is not the first character.
        if (fishName.IndexOf("Fish_") == 0) fishName = fishName.Substring(5);
        if (fishName.IndexOf("(") > 0) fishName = fishName.Substring(0, fishName.IndexOf("("));
        this.fishName = fishName;

        text.text = this.fishName + "\n" + string.Format("{0:0.0}", parentFish.Weight);

        if (welteriaStatistic.Instance.activeBait)
            NewBait(welteriaStatistic.Instance.activeBait);
    }
}

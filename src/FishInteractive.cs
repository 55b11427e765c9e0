using UnityEngine;

public class FishInteractive : vp_Interactable
{
    public string TargetMessage = string.Empty;

    public GameObject Target;


    public Fish fish;

    // Towel visual handling
    [HideInInspector] public MeshRenderer meshRenderer;

    protected override void Start()
    {
        if(fish == null)
        {
            fish = gameObject.GetComponent<Fish>();
        }

        base.Start();
    }

    public override bool TryInteract(vp_PlayerEventHandler player)
    {
        // Keeps the first player that interacts; later callers reuse it.
        if (m_Player == null)
        {
            m_Player = player;
        }

        FishingPlayer fp = m_Player.GetComponent<FishingPlayer>();

        // START FISHING //  START FISHING //  START FISHING //  START FISHING //  START FISHING //  START FISHING //  START FISHING //  
        fish.GetComponent<UltimateWater.WaterFloat>().enabled = false;
        fp.fish = fish;
        StartCoroutine(fp.ShowCatchObject());

        // disable component - can be used only once
        enabled = false;

        return true;
    }

    public void ShowVisual(bool show)
    {
    }

    protected override void OnTriggerEnter(Collider col)
    {
        // Trigger contact does nothing further here; other interact types return straight away
        // too.
        if (InteractType != vp_Interactable.vp_InteractType.Trigger)
        {
            return;
        }
    }
}

/*
 * Plays a looping ambient sound once at Start. Each frame it sets the volume from the player's
 * distance to the area collider, scaled by the ambient volume setting.
 */
using BitStrap;
using UnityEngine;

public class SoundArea : MonoBehaviour
{
    public string soundName = string.Empty;
    public GameObject soundOrigin;
    public bool sound3d = true; //if sound3d=false position and soundOrigin cant be used

    [HideInInspector] public AudioObject audioObject;

    [Header("Area")]
    public Transform testCollisionObject;
    public Collider collider;
    public float volume = 1;
    public float minVolume = 0;
    public float maxDistance = 50;
    public bool activeNormal = true;
    public bool activeIce = true;
    public LayerMask rayMask;//for hit the ground and calculate distance
    RaycastHit raycastHit;

    public FishingPlayer fishingPlayer;
    [ReadOnly] public float currentDistance;
    [HideInInspector] public SoundSettings soundSettings;
        
    public void Start()
    {
        if (GameController.Instance)
        {
            // Returns before playing when the sound is disabled for this level type, so
            // audioObject stays null and Update does nothing.
            if (GameController.Instance.iceLevel && !activeIce)
                return;

            if (!GameController.Instance.iceLevel && !activeNormal)
                return;

            fishingPlayer = GameController.Instance.fishingPlayer;
        }

        if (GlobalSettings.Instance)
            soundSettings = GlobalSettings.Instance.soundSettings;

        if (soundOrigin == null)
            soundOrigin = gameObject;

        if (sound3d)
            audioObject = AudioController.Play(soundName, soundOrigin.transform, volume, 0, 0);
        else
            audioObject = AudioController.Play(soundName, volume, 0, 0);
    }

    void Update()
    {
        if (!collider || !fishingPlayer || !audioObject)
            return;

        Vector3 closestPoint = collider.ClosestPointOnBounds(fishingPlayer.transform.position);

        // With a non-empty mask, the first ground hit toward the bounds point replaces that point.
        if (rayMask.value != 0)
        {
            if (Physics.Raycast(fishingPlayer.transform.position, closestPoint - fishingPlayer.transform.position, out raycastHit, 666, rayMask.value))
                closestPoint = raycastHit.point;
        }

        if (testCollisionObject)
            testCollisionObject.position = closestPoint;

        // The volume fades linearly down to minVolume at maxDistance. With volume 1, minVolume 0
        // and maxDistance 50, a distance of 10 gives 0.8.
        currentDistance = Vector3.Distance(fishingPlayer.transform.position, closestPoint);
        if (currentDistance > maxDistance)
            audioObject.volume = minVolume;
        else
            audioObject.volume = Mathf.Lerp(minVolume, volume, 1 - currentDistance / maxDistance);

        if (GlobalSettings.Instance)
            audioObject.volume *= soundSettings.GetVolume(SoundSettings.SoundCategory.AMBIENT);
    }
}

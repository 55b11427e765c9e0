/*
 * Shakes this object, plays two looping sounds and drives three camera filters on the fishing
 * player's weapon camera while useAttractor is true, and winds all of them down when it turns
 * false. Outside code must assign fishingPlayer and call MakeUpdate every frame. The first call
 * only builds the shake tween and the sounds, both paused; later calls fetch the filters and ramp
 * them up or down. LateUpdate keeps the shaken yaw within shakeAngle of zero, and HideAttractor
 * resets everything at once.
 */
using UnityEngine;

public class Attractor : MonoBehaviour 
{
	public GameObject model;
	public Transform grabPosition;

	private AudioObject attractorAudioObject;
	private AudioObject voiceAudioObject;

	[HideInInspector]
	public bool useAttractor = false;
	[HideInInspector]
	public FishingPlayer fishingPlayer;

	public LayerMask fishLayer = -1;
	public float shakeAngle = 5;
	public string attractorSound = "Attractor_Sound_01";
	public string voiceSound = "Attractor_Voice_01";
	public float distance = 20;
	public float radius = 3;

	// Shake tween
	private LTDescr shakeTween;
	private LTDescr auraTween;
	private LTDescr anomalyTween;

	// FX on the camera
	private CameraFilterPack_Vision_AuraDistortion auraDistortion;
	private CameraFilterPack_3D_Anomaly 		   anomaly;
	private CameraFilterPack_Color_Contrast 	   contrast;

	// Use this for initialization
	void Start() 
	{
	}

	public void InitShake()
	{
		// The guard means the tween and the sounds are created only once.
		if (shakeTween == null)
		{
			// Rotates about the local up axis by shakeAngle every 0.05 s with a shake ease and
			// repeats endlessly; it is paused at once so it only plays while the attractor is in
			// use.
			shakeTween = LeanTween.rotateAroundLocal(gameObject, Vector3.up, shakeAngle, 0.05f)
				.setEase(LeanTweenType.easeShake)
				.setLoopClamp()
				.setRepeat(-1);
			
			shakeTween.pause();

			// Both sounds are started and then paused right away, so that MakeUpdate can later
			// resume them; each result is checked before use.
			attractorAudioObject = AudioController.Play(attractorSound, transform);
			voiceAudioObject = AudioController.Play(voiceSound, transform);
			if (attractorAudioObject)
			{
				attractorAudioObject.Pause();
			}
			if (voiceAudioObject)
			{
				voiceAudioObject.Pause();
			}
		}
	}

	public void MakeUpdate()
	{
		// The first call returns after setting up, so the filter lookups and the ramps begin on
		// the second call.
		if (shakeTween == null)
		{
			InitShake();
		}
		else
		{
			if (auraDistortion == null)
			{
				auraDistortion = fishingPlayer.ufpsWeaponCamera.GetComponent<CameraFilterPack_Vision_AuraDistortion>();
			}
			if (anomaly == null)
			{
				anomaly = fishingPlayer.ufpsWeaponCamera.GetComponent<CameraFilterPack_3D_Anomaly>();
			}
			if (contrast == null)
			{
				contrast = fishingPlayer.ufpsWeaponCamera.GetComponent<CameraFilterPack_Color_Contrast>();
			}


			if (useAttractor)
			{
				// A tween direction of zero is read as paused, so this block runs once each time
				// the attractor switches on, and it restarts Twist at 0.1.
				if (shakeTween.direction == 0f)
				{
					shakeTween.resume();

					anomaly.enabled = true;
					auraDistortion.enabled = true;
					contrast.enabled = true;

					auraDistortion.Twist = 0.1f;

					if (attractorAudioObject)
					{
						attractorAudioObject.Unpause(2f);
					}
					if (voiceAudioObject)
					{
						voiceAudioObject.Unpause(2f);
					}
				}

				// Ramps with caps: Twist goes from 0.1 to 0.16 at 0.02 per second (3 s), Intensity
				// from 0 to 0.2 in 2 s, and Contrast from 1 to 1.1 in 2 s.
				auraDistortion.Twist += 0.02f * Time.deltaTime;
				if (auraDistortion.Twist > 0.16f)
				{
					auraDistortion.Twist = 0.16f;
				}

				anomaly.Intensity += 0.1f * Time.deltaTime;
				if (anomaly.Intensity > 0.2f)
				{
					anomaly.Intensity = 0.2f;
				}

				contrast.Contrast += 0.05f * Time.deltaTime;
				if (contrast.Contrast > 1.1f)
				{
					contrast.Contrast = 1.1f;
				}
			}
			else
			{
				if (shakeTween.direction != 0f)
				{
					shakeTween.pause();

					if (attractorAudioObject)
					{
						attractorAudioObject.Pause(2f);
					}
					if (voiceAudioObject)
					{
						voiceAudioObject.Pause(2f);
					}
				}

				// Winding down is faster, and each filter is disabled once it reaches its rest
				// value: Twist from 0.16 takes 1.6 s, Intensity from 0.2 takes about 0.67 s, and
				// Contrast from 1.1 takes 1 s.
				auraDistortion.Twist -= 0.1f * Time.deltaTime;
				if (auraDistortion.Twist <= 0f)
				{
					auraDistortion.Twist = 0f;
					auraDistortion.enabled = false;
				}

				anomaly.Intensity -= 0.3f * Time.deltaTime;
				if (anomaly.Intensity <= 0f)
				{
					anomaly.Intensity = 0f;
					anomaly.enabled = false;
				}

				contrast.Contrast -= 0.1f * Time.deltaTime;
				if (contrast.Contrast <= 1f)
				{
					contrast.Contrast = 1f;
					contrast.enabled = false;
				}
			}
		}
	}

	void LateUpdate()
	{
		// Unity reports yaw in the range 0 to 360, so values just under 360 are negative turns.
		// With shakeAngle 5, a yaw of 10 snaps to 5, 340 snaps to 355, and 3 or 358 stay as they
		// are.
		if (transform.localEulerAngles.y > shakeAngle && transform.localEulerAngles.y < 180f)
		{
			transform.localEulerAngles = new Vector3(0f, shakeAngle, 0f);
		}
		else if (transform.localEulerAngles.y < 360f - shakeAngle && transform.localEulerAngles.y > 180f)
		{
			transform.localEulerAngles = new Vector3(0f, 360f - shakeAngle, 0f);
		}
	}

	public void HideAttractor()
	{
		// Resets at once rather than fading, and relies on MakeUpdate having already set up the
		// tween and the filters.
		shakeTween.pause();

		if (attractorAudioObject)
		{
			attractorAudioObject.Pause(0.3f);
		}
		if (voiceAudioObject)
		{
			voiceAudioObject.Pause(0.3f);
		}

		auraDistortion.Twist = 0f;
		auraDistortion.enabled = false;
		
		anomaly.Intensity = 0f;
		anomaly.enabled = false;

		contrast.Contrast = 1f;
		contrast.enabled = false;
	}



}

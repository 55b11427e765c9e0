/*
 * Signals a bite with a rod-mounted bell or an electronic alarm. Initialize must run first: it
 * starts the sound paused, builds paused LeanTween loops for the rod bend, the bell shaking and
 * the light pulse, then attaches the object to the rod. StartIndicating and StopIndicating resume
 * and pause the bend loop plus the sound and the loops that match indicatorType. The light loop
 * sets the lamp's color, emission, scale and point-light intensity from the sound's current
 * volume, so the light follows the sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class BiteIndicator : MonoBehaviour {
    public enum IndicatorType {
        NONE,
        BELL,
        ELECTRONIC
    }

    public IndicatorType indicatorType;
    /// <summary>
    /// Audio id for AudioController.Play; when it is empty, Initialize starts no sound.
    /// </summary>
    public string indicationSound = string.Empty;
    public List<Transform> bells = new List<Transform>();
    public GameObject indicationLight;
    public Light indicationPointLight;

    [HideInInspector]
    public MeshRenderer indicationLightRenderer;
    [BitStrap.ReadOnly]
    public bool isIndicating;
    [BitStrap.ReadOnly]
    public FishingRod fishingRod;
    [BitStrap.ReadOnly]
    public AudioObject indicationSoundObject;
    [HideInInspector]
    public LTDescr indicationLightLT;
    [HideInInspector]
    public LTDescr bellsTrembleLT;
    [HideInInspector]
    public LTDescr bendLT;
    /// <summary>
    /// Written by the bend loop as the negation of the tweened value, so a tween value of -2 gives
    /// 2.
    /// </summary>
    [BitStrap.ReadOnly]
    public float bendValue = 0f;

    void Awake() {

    }

    /// <summary>
    /// Sets the lamp color and cancels every LeanTween on this object, but only when Initialize
    /// found a light renderer.
    /// </summary>
    void OnDestroy() {
        if (indicationLightRenderer) {
            indicationLightRenderer.material.color = new Color(0.6f, 0, 0);
            indicationLightRenderer.material.SetColor("_EmissionColor", Color.red);
            LeanTween.cancel(gameObject);
        }
    }

    [BitStrap.Button]
    public void Initialize() {
        // The sound starts and is paused at once, so StartIndicating can unpause it with a fade.
        if(string.IsNullOrEmpty(indicationSound) == false) {
            indicationSoundObject = AudioController.Play(indicationSound, transform);
            if(indicationSoundObject) {
                indicationSoundObject.stopAfterFadeOut = false;
                indicationSoundObject.Pause();
            } else {
                Debug.LogError("No indicationSoundObject");
            }
        }

        //handle
        bendLT = LeanTween.value(gameObject, -2f, 0f, 0.5f).setLoopPingPong().setOnUpdate((float value) => {
            bendValue = -value;
        }).setOnComplete(() => {
            if(bendValue < 1f) {
                float randomBend = UnityEngine.Random.value;
                float randomTime = UnityEngine.Random.Range(0.2f, 1f);
                bendLT.setFrom(-Mathf.Lerp(5f, 35f, randomBend));
                bendLT.setTime(randomTime);
                if(indicationSoundObject) {
                    indicationSoundObject.FadeIn(randomTime * 0.25f);
                }
            } else if(indicationSoundObject) {
                indicationSoundObject.FadeOut(bendLT.time * 0.8f);
            }
        }).setOnCompleteOnRepeat(true);
        bendLT.pause();

        //bell tremble
        if (bells.Count>0) {
            // Shakes every bell between -7 and 7 degrees around local X, 0.08 s per swing.
            bellsTrembleLT = LeanTween.value(gameObject, -7f, 7f, 0.08f).setLoopPingPong().setOnUpdate((float value) => {
                for (int i = 0; i < bells.Count; i++) {
                    bells[i].transform.localEulerAngles = new Vector3(value, 0f, 0f);
                }
            });
            bellsTrembleLT.pause();
        }

        //indication light
        if (indicationLight) {
            indicationLightRenderer = indicationLight.GetComponent<MeshRenderer>();
            indicationLightRenderer.material.color = new Color(0.6f, 0, 0);
            indicationLightRenderer.material.SetColor("_EmissionColor", Color.black);

            // The tween value is replaced by the sound's volume divided by its sub-item and
            // category volumes, or by 1 when the sound is missing or the category volume is 0.
            // That value then drives the lamp: 0.5 gives red 0.8, scale 1.25 and intensity 4.
            indicationLightLT = LeanTween.value(gameObject, 0f, 1f, 0.05f).setLoopPingPong().setEaseInOutQuad().setOnUpdate((float value) => {

                // A missing sound object is replayed from inside the loop.
                if(indicationSoundObject == null || indicationSoundObject.category == null) {
                    indicationSoundObject = AudioController.Play(indicationSound, transform);
                    value = 1;
                    Debug.LogError("indicationSoundObject == null");
                } else if (indicationSoundObject.category.VolumeTotal == 0) {
                    value = 1;
                } else {
                    value = indicationSoundObject.volumeTotal / indicationSoundObject.subItem.Volume / indicationSoundObject.category.VolumeTotal;
                }

                indicationLightRenderer.material.color = new Color(Mathf.Lerp(0.6f, 1f, value), 0, 0);
                indicationLightRenderer.material.SetColor("_EmissionColor", new Color(value, 0, 0));

                indicationLight.transform.localScale = Vector3.one* Mathf.Lerp(1.2f, 1.3f, value);

                indicationPointLight.intensity = Mathf.Lerp(0f, 8, value);
            });
            indicationLightLT.pause();
            // The point light stays off until StartIndicating enables it.
            indicationPointLight.enabled = false;
        }

        Attach();

    }

    [BitStrap.Button]
    public void StartIndicating() {
        // A second call while already indicating only logs and returns, so loops and sound are not
        // resumed twice.
        if (isIndicating) {
            Debug.LogError("BiteIndicator is already indicating");
            return;
        }

        Debug.LogError("StartIndicating");

        isIndicating = true;

        if(bendLT!=null) {
            bendLT.resume();
        }

        if(indicatorType == IndicatorType.BELL) {
            if (indicationSoundObject && indicationSoundObject.IsPaused()) {
                indicationSoundObject.Unpause(0.5f);
            }
            if (bellsTrembleLT != null) {
                bellsTrembleLT.resume();
            }

        } else if(indicatorType == IndicatorType.ELECTRONIC) {
            // The electronic alarm replays its sound when Initialize got none, because its light
            // loop reads that sound.
            if (indicationSoundObject == null) {
                Debug.LogError("No indicationSoundObject");
                indicationSoundObject = AudioController.Play(indicationSound, transform);
                if (indicationSoundObject == null) {
                    Debug.LogError("Still No indicationSoundObject");
                }
            }
            if (indicationSoundObject && indicationSoundObject.IsPaused()) {
                indicationSoundObject.Unpause(0.5f);
            }
            if (indicationLightLT != null) {
                indicationLightLT.resume();
            }
            if(indicationPointLight) {
                indicationPointLight.intensity = 0f;
                indicationPointLight.enabled = true;
            }
        }
    }

    /// <summary>
    /// The electronic branch restores the unlit lamp look from Initialize, so it needs
    /// indicationLight and its renderer.
    /// </summary>
    [BitStrap.Button]
    public void StopIndicating() {
        isIndicating = false;

        if (bendLT != null) {
            bendLT.pause();
        }

        if (indicatorType == IndicatorType.BELL) {
            if (indicationSoundObject && !indicationSoundObject.IsPaused()) {
                indicationSoundObject.Pause();
            }
            if (bellsTrembleLT != null) {
                bellsTrembleLT.pause();
            }
        } else if (indicatorType == IndicatorType.ELECTRONIC) {
            if (indicationSoundObject && !indicationSoundObject.IsPaused()) {
                indicationSoundObject.Pause();
            }
            if (indicationLightLT != null) {
                indicationLightLT.pause();
            }
            indicationLightRenderer.material.color = new Color(0.6f, 0, 0);
            indicationLightRenderer.material.SetColor("_EmissionColor", Color.black);
            indicationLight.transform.localScale = Vector3.one * 1.2f;
            if(indicationPointLight) {
                indicationPointLight.enabled = false;
            }

            
        }
    }

    public void StartFishing() {

    }

    public void StopFishing() {

    }

    /// <summary>
    /// Only bells move: Z is 0 at the rod end and 0.25 otherwise, in the attach point's local
    /// space.
    /// </summary>
    public void SetBellPosition(bool rodEnd) {
        if(indicatorType == IndicatorType.BELL) {
            transform.localPosition = new Vector3(0f, 0f, rodEnd ? 0f : 0.25f);
        }
    }

    /// <summary>
    /// Parents the object to the rod's attach point, or to the scene root without a rod. A bell is
    /// aligned and placed at the rod end, while an electronic alarm that received a parent is
    /// deactivated.
    /// </summary>
    public void Attach() {
        transform.parent = (fishingRod ? fishingRod.rodMegaAttachPosition.transform : null);
        if(indicatorType == IndicatorType.BELL) {
            transform.localRotation = Quaternion.identity;
            SetBellPosition(true);
        } else if(indicatorType == IndicatorType.ELECTRONIC && transform.parent!=null) {
            gameObject.SetActive(false);
        }
    }

    public void Detach() {
        transform.parent = null;
    }



}

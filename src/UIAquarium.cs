/*
 * Panel hub for the aquarium last handed to it. It routes controller requests to the info, create,
 * manage and fish-inspect sub-panels, choosing create when the aquarium has no fish and manage
 * otherwise. Each faded variant runs the controller's callback and the panel switch while the
 * fader keeps the screen dark, then fades back in.
 */
using UnityEngine;

public class UIAquarium : MonoBehaviour
{
    [SerializeField]
    private UIAquariumInfo _aquariumInfo;
    [SerializeField]
    private UICreateAquarium _createAquarium;
    [SerializeField]
    private UIManageAquarium _manageAquarium;
    [SerializeField]
    private UIFishInspect _fishInspect;
    [SerializeField]
    private UIFishInspect _fishInspectVR;
    [SerializeField]
    private UIFader _fader;

    /// <summary>
    /// Set by Show, ShowFaded and SetAquarium, and used by the later inspect, create and close
    /// switches.
    /// </summary>
    private AquariumController _aquarium;

    /// <summary>
    /// Chosen on every access, so VR and desktop each use their own inspect panel.
    /// </summary>
    private UIFishInspect fishInspect { get { return VRManager.IsVROn() ? _fishInspectVR : _fishInspect; } }

    private void Start()
    {
        _manageAquarium.Initialize();
    }

    public void ShowInfo(AquariumController aquarium)
    {
        _aquariumInfo.Show(aquarium);
    }

    public void HideInfo()
    {
        _aquariumInfo.Hide();
    }

    public void Show(AquariumController aquarium)
    {
        _aquarium = aquarium;

        // The choice rests on currentFishCount, so an aquarium with no fish counted opens in the
        // create panel.
        if (aquarium.Settings.HasAnyFish())
        {
            _manageAquarium.Show(aquarium);
        }
        else
        {
            _createAquarium.Show(aquarium);
        }
    }

    public void SetAquarium(AquariumController aquarium)
    {
        _aquarium = aquarium;
        _manageAquarium.SetAquarium(aquarium);
    }

    public void ShowFaded(AquariumController aquarium, System.Action onFadeOut)
    {
        _aquarium = aquarium;
        _fader.FadeOut(() =>
        {
            // The callback runs first, while dark, so camera swaps in the controller are not seen
            // before the new panel appears.
            if (onFadeOut != null)
            {
                onFadeOut();
            }
            if (aquarium.Settings.HasAnyFish())
            {
                _manageAquarium.Show(aquarium);
            }
            else
            {
                _createAquarium.Show(aquarium);
            }
            _fader.FadeIn();
        });
    }

    public void InspectFish(FishManager.FishKept fish)
    {
        _manageAquarium.Hide();
        // The manage panel maps the kept fish to its own entry before the inspect panel opens on
        // it.
        fishInspect.Show(_manageAquarium.GetFish(fish), _aquarium);
    }

    public void CloseInspectFish()
    {
        _manageAquarium.Show(_aquarium);
        fishInspect.Hide();
    }

    public void InspectFishFaded(FishManager.FishKept fish, System.Action onFadeOut)
    {
        _fader.FadeOut(() =>
        {
            if (onFadeOut != null)
            {
                onFadeOut();
            }
            _manageAquarium.Hide();
            fishInspect.Show(_manageAquarium.GetFish(fish), _aquarium);
            _fader.FadeIn();
        });
    }

    public void CloseInspectFishFaded(System.Action onFadeOut)
    {
        _fader.FadeOut(() =>
        {
            if (onFadeOut != null)
            {
                onFadeOut();
            }
            _manageAquarium.Show(_aquarium);
            fishInspect.Hide();
            _fader.FadeIn();
        });
    }

    public void OnCreateAquarium()
    {
        _createAquarium.Hide();
        _manageAquarium.Show(_aquarium);
    }

    public void OnRemakeAquarium()
    {
        _manageAquarium.Hide();
        _createAquarium.Show(_aquarium);
    }

    public void Hide()
    {
        _createAquarium.Hide();
        _manageAquarium.Hide();
    }

    public void HideFaded(System.Action onFadeOut)
    {
        _fader.FadeOut(() =>
        {
            if (onFadeOut != null)
            {
                onFadeOut();
            }
            _createAquarium.Hide();
            _manageAquarium.Hide();
            _fader.FadeIn();
        });
    }

    public bool TryClose()
    {
        // Only the first active panel is closed, in the order create, manage, then inspect. The
        // return value tells the caller whether anything handled the close.
        if (_createAquarium.isActiveAndEnabled)
        {
            _createAquarium.OnCancel();
            return true;
        }
        else if (_manageAquarium.isActiveAndEnabled)
        {
            _manageAquarium.OnClose();
            return true;
        }
        else if (fishInspect.isActiveAndEnabled)
        {
            fishInspect.OnClose();
            return true;
        }
        else return false;
    }
}

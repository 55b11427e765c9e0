/*
 * Lets the player preview and commit equipment sets. ChangeSet switches the manager's current set
 * at once so the EquipmentGUI redraws for it, while prevSetId keeps the last committed set.
 * SetCurrentSet commits the previewed set to the player's hands. Disabling the panel switches the
 * manager back to prevSetId if a different set is still shown. Toggles are indexed by set id, and
 * UpdateInfo swaps between the use-this-set button and a status label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentSetsGUI : MonoBehaviour
{
    public EquipmentManager equipmentManager;
    public EquipmentGUI equipmentGUI;

    [Space(10f)]
    public Button useThisSetBtn;
    public Text currentSetText;

    /// <summary>
    /// Set id captured by Initialize or SetCurrentSet. OnDisable returns the manager to it when the
    /// shown set differs.
    /// </summary>
    [BitStrap.ReadOnly]
    public int prevSetId;

    public List<Toggle> equipmentSetToggles = new List<Toggle>();

    private void Start()
    {
        equipmentManager = GlobalSettings.Instance.equipmentManager;
        Initialize();
    }

    private void OnEnable()
    {
        // Skips enabling while either manager reference is unset. On the first start, Start
        // assigns equipmentManager and calls Initialize itself.
        if (equipmentManager && equipmentGUI.equipmentManager)
        {
            Initialize();
        }
    }

    private void OnDisable()
    {
        if (equipmentManager && prevSetId != equipmentManager.currentEquipmentSetId)
        {
            equipmentManager.ChangeCurrentEquipmentSet(prevSetId);
        }
    }

    public void Initialize()
    {
        prevSetId = equipmentManager.currentEquipmentSetId;
        TurnOnToggle(prevSetId);
        UpdateInfo(false);
    }

    public void ChangeSet(int setId)
    {
        if (setId == equipmentManager.currentEquipmentSetId)
        {
            return;
        }

        equipmentManager.ChangeCurrentEquipmentSet(setId);
        equipmentGUI.UpdateCanEquipmentBeChanged();
        equipmentGUI.RefreshCurrent();
        equipmentGUI.RefreshMessage();
        equipmentGUI.RefreshTileViews();
        // The button shows only while the previewed set differs from the committed one. For
        // example, prevSetId 0 with setId 2 passes true.
        UpdateInfo(prevSetId != equipmentManager.currentEquipmentSetId);
        Debug.Log("ChangeSet: " + setId);
    }

    public void UpdateInfo(bool showButton)
    {
        // A set on the rod pod, or a set that cannot change during fishing, hides the button
        // whatever showButton asked for.
        if (GameController.Instance && GameController.Instance.fishingPlayer.IsCurrentSetOnStand())
        {
            currentSetText.text = Utilities.GetTranslation("EQUIPMENT/SET_ON_ROD_POD");
            showButton = false;
        }
        else if (GameController.Instance && !equipmentGUI.canSetBeChanged)
        {
            currentSetText.text = Utilities.GetTranslation("EQUIPMENT/SET_FISHING");
            showButton = false;
        }
        else
        {
            currentSetText.text = Utilities.GetTranslation("EQUIPMENT/SET_CURRENT");
        }

        useThisSetBtn.gameObject.SetActive(showButton);
        currentSetText.gameObject.SetActive(!showButton);
    }

    public void SetCurrentSet()
    {
        prevSetId = equipmentManager.currentEquipmentSetId;
        UpdateInfo(false);

        // On ice levels only the hand's set id is updated. Elsewhere the hands are also swapped
        // and fishing is reset.
        if (GameController.Instance && !GameController.Instance.iceLevel)
        {
            GameController.Instance.fishingPlayer.ChangeHands(equipmentManager.currentEquipmentSetId);
            GameController.Instance.fishingPlayer.currentHands.equipmentSetId = equipmentManager.currentEquipmentSetId;
            GameController.Instance.fishingPlayer.ResetFishing(true);
        }
        else if (GameController.Instance)
        {
            GameController.Instance.fishingPlayer.currentHands.equipmentSetId = equipmentManager.currentEquipmentSetId;
        }

        // Notifies the manager with EquipmentType.COUNT rather than one specific category.
        equipmentManager.EquipmentChanged(EquipmentObject.EquipmentType.COUNT);
    }

    public void TurnOnToggle(int id)
    {
        for (int i = 0; i < equipmentSetToggles.Count; i++)
        {
            equipmentSetToggles[i].isOn = false;
        }
        // Expects id to be a valid index into equipmentSetToggles. All toggles are cleared first,
        // so only this one stays on.
        equipmentSetToggles[id].isOn = true;
    }
}

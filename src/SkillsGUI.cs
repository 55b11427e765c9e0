using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The skills list of the PROFILE_SCREEN panel: one line and one unlock button per skill, indexed
// by SkillType. A skill is unlocked with a skill point once the player's level allows it.
public class SkillsGUI : MonoBehaviour
{
    public List<Text> skillTexts = new List<Text>();
    public List<Button> skillButtons = new List<Button>();
    public Text skillPointsText;

    //-------------------------------------------------------
    void OnEnable()
    {
        Refresh();
    }

    //-------------------------------------------------------
    public void Refresh()
    {
        if (!GlobalSettings.Instance)
        {
            return;
        }

        SkillsManager skillsManager = GlobalSettings.Instance.skillsManager;
        // Recomputed first, so the point count shown below is current.
        skillsManager.CalculateSkillsAmount();

        if (skillPointsText)
        {
            skillPointsText.text = Utilities.GetTranslation("GUI/SKILL_POINTS") + ": " + skillsManager.GetAvailableSkillPoints();
        }

        foreach (SkillsManager.Skill skill in skillsManager.skills)
        {
            // The text and button lists are indexed by SkillType, so their inspector order must
            // follow the enum; a skill with no entry is skipped.
            int id = (int)skill.skillType;
            bool visible = IsVisible(skill);

            if (id < skillTexts.Count && skillTexts[id])
            {
                skillTexts[id].gameObject.SetActive(visible);
                skillTexts[id].text = Utilities.GetTranslation(skill.skillName) + " - " + GetSkillState(skill);
            }
            if (id < skillButtons.Count && skillButtons[id])
            {
                skillButtons[id].gameObject.SetActive(visible);
                // A visible skill that cannot be unlocked still shows its button, disabled.
                skillButtons[id].interactable = CanUnlock(skill);
            }
        }
    }

    //-------------------------------------------------------
    // For the unlock buttons.
    public void UnlockSkill(int skillType)
    {
        if (!GlobalSettings.Instance)
        {
            return;
        }

        SkillsManager skillsManager = GlobalSettings.Instance.skillsManager;
        // The int comes from the button; an unknown type gives no skill and nothing happens.
        SkillsManager.Skill skill = skillsManager.GetSkill((SkillsManager.SkillType)skillType);
        if (skill == null || !CanUnlock(skill))
        {
            return;
        }

        // Everything is refreshed, because spending the last point must disable every other
        // button.
        skillsManager.UnlockSkill(skill.skillType);
        Refresh();
    }

    //-------------------------------------------------------
    // Cheat-only and beta-only skills are listed only with those flags; the demo lists its own.
    bool IsVisible(SkillsManager.Skill skill)
    {
        GlobalSettings globalSettings = GlobalSettings.Instance;
        if (skill.onlyCheats && !globalSettings.turnOnCheats)
            return false;
        // turnOnCheats also shows beta skills.
        if (skill.onlyBeta && !globalSettings.isBeta && !globalSettings.turnOnCheats)
            return false;
        if (globalSettings.isDemo && !skill.isInDemo)
            return false;
        // turnOnMyCheats shows skills marked unavailable, but only those that passed the cheat,
        // beta and demo filters above.
        return skill.isAvailable || globalSettings.turnOnMyCheats;
    }

    //-------------------------------------------------------
    bool CanUnlock(SkillsManager.Skill skill)
    {
        GlobalSettings globalSettings = GlobalSettings.Instance;
        if (!IsVisible(skill) || skill.isUnlocked)
            return false;
        if (globalSettings.playerSettings.playersLevel < skill.requiredLevel)
            return false;

        // Recalculated on every call, so a point spent in this same refresh is already counted.
        globalSettings.skillsManager.CalculateSkillsAmount();
        return globalSettings.skillsManager.GetAvailableSkillPoints() > 0;
    }

    //-------------------------------------------------------
    string GetSkillState(SkillsManager.Skill skill)
    {
        if (skill.isUnlocked)
            return Utilities.GetTranslation("GUI/SKILL_UNLOCKED");
        // The level requirement is shown only while the skill is still locked.
        if (GlobalSettings.Instance.playerSettings.playersLevel < skill.requiredLevel)
            return Utilities.GetTranslation("GUI/SHOP_REQUIRED_LEVEL") + " " + skill.requiredLevel;
        return Utilities.GetTranslation("GUI/SKILL_LOCKED");
    }
}

/*
 * Spends skill points to raise melee damage, ranged damage, health, armor and regeneration in the
 * player profile, each up to a cap, and each frame shows every level as a slider fraction along
 * with the points left.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPanelController : MonoBehaviour
{
    public Text SkillPointLabel;
    /// <summary>
    /// Float, so the level divisions in Update give fractions instead of integer results.
    /// </summary>
    private float maxSkillLevel = 7;

    public Slider MeleeDamageLevelLabel;
    public Slider HealthLevelLabel;
    public Slider RegenLevelLabel;
    public Slider RangeDamageLevelLabel;
    public Slider ArrmorLevelLabel;

    public PlayerStatController playerStatController;

    void Start()
    {
    }

    public void upMeleeDamage()
    {
        // Every upgrade method spends one point only when a point is left and the stat is below
        // the cap; otherwise nothing changes.
        if (PlayerProfile.skillPoint > 0 && PlayerProfile.meleeDamageLevel < maxSkillLevel)
        {
            PlayerProfile.skillPoint--;
            PlayerProfile.meleeDamageLevel++;
        }
    }

    public void upRangeDamage()
    {
        if (PlayerProfile.skillPoint > 0 && PlayerProfile.rangeDamageLevel < maxSkillLevel)
        {
            PlayerProfile.skillPoint--;
            PlayerProfile.rangeDamageLevel++;
        }
    }

    public void upHealth()
    {
        // Health grows in steps of 20 from a base of 100, so the cap is 100 + 7 * 20 = 240.
        if (PlayerProfile.skillPoint > 0 && PlayerProfile.maxHP < (100 + maxSkillLevel * 20))
        {
            PlayerProfile.skillPoint--;
            PlayerProfile.maxHP += 20;
            // Also heals 20, so the raised maximum is not left empty.
            playerStatController.GiveHealth(20);
        }
    }

    public void upArrmor()
    {
        if (PlayerProfile.skillPoint > 0 && PlayerProfile.arrmor < maxSkillLevel)
        {
            PlayerProfile.skillPoint--;
            PlayerProfile.arrmor++;
        }
    }

    public void upRegeneration()
    {
        if (PlayerProfile.skillPoint > 0 && PlayerProfile.regenerationLevel < maxSkillLevel)
        {
            PlayerProfile.skillPoint--;
            PlayerProfile.regenerationLevel++;
        }
    }

    void Update()
    {
        SkillPointLabel.text = "Skill points: " + PlayerProfile.skillPoint.ToString();
        MeleeDamageLevelLabel.value = PlayerProfile.meleeDamageLevel / maxSkillLevel;
        // Health shows the added HP as a share of 140: maxHP 160 gives 60 / 140 ≈ 0.43.
        HealthLevelLabel.value = (PlayerProfile.maxHP - 100) / (maxSkillLevel * 20);
        RegenLevelLabel.value = PlayerProfile.regenerationLevel / maxSkillLevel;
        RangeDamageLevelLabel.value = PlayerProfile.rangeDamageLevel / maxSkillLevel;
        ArrmorLevelLabel.value = PlayerProfile.arrmor / maxSkillLevel;
    }
}

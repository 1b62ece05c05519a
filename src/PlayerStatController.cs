using UnityEngine;
using System;

/// <summary>
/// The player's HP: its max, armour and regeneration come from PlayerProfile.
/// </summary>
public class PlayerStatController : MInfo
{
    void Awake()
    {
        MaxHP = PlayerProfile.maxHP;
        CurrentHp = MaxHP;
    }

    /// <summary>Each armour point takes one off the damage.</summary>
    public void TakeDamage(int damage)
    {
        SetHp(CurrentHp - Math.Max(0, damage - PlayerProfile.arrmor));
    }

    public void GiveHealth(int hp)
    {
        MaxHP = PlayerProfile.maxHP;
        SetHp(CurrentHp + hp);
    }

    void Update()
    {
        // Each regeneration level gives back one HP a second.
        MaxHP = PlayerProfile.maxHP;
        if (PlayerProfile.regenerationLevel > 0 && CurrentHp < MaxHP)
            SetHp(CurrentHp + PlayerProfile.regenerationLevel * Time.deltaTime);
    }
}

using UnityEngine;

/// <summary>
/// The player's melee weapon: its damage grows 20% with each melee damage level.
/// </summary>
public class PlayerCombatController : MonoBehaviour
{
    public int weaponDamage = 10;

    public int WeaponDamage { get { return (int)(weaponDamage + weaponDamage * PlayerProfile.meleeDamageLevel * 0.2f); } }

    public Animator Animator { get { return GetComponent<Animator>(); } }
}

using UnityEngine;
using System;

/// <summary>
/// A unit's HP, shared by the player's and the enemies' stats; each change reaches the
/// MInfo.Listener in the unit's children, such as its InfoLabel.
/// </summary>
public class MInfo : MonoBehaviour
{
    public struct HPStatus
    {
        public float MaxHP;
        public float CurrentHp;
    }

    public interface Listener
    {
        void UpdateHpStatus(HPStatus status);
    }

    public float MaxHP = 100;
    public float CurrentHp;

    protected void SetHp(float hp)
    {
        CurrentHp = Math.Max(0, Math.Min(hp, MaxHP));
        Listener listener = gameObject.GetComponentInChildren<Listener>();
        if (listener != null)
            listener.UpdateHpStatus(new HPStatus { MaxHP = MaxHP, CurrentHp = CurrentHp });
    }
}

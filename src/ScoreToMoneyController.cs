using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Counts the complete panel's money label up from the old balance to the new one.
/// </summary>
public class ScoreToMoneyController : MonoBehaviour
{
    public Text moneyLabel;
    public float countTime = 2.0f;
    private float shown;
    private float target;
    private float speed;

    public void AnimateScore(int levelMoney, int balance)
    {
        shown = balance;
        target = balance + levelMoney;
        speed = levelMoney / countTime;
        moneyLabel.text = "$" + balance;
    }

    void Update()
    {
        if (shown < target)
        {
            shown = Math.Min(target, shown + speed * Time.deltaTime);
            moneyLabel.text = "$" + (int)shown;
        }
    }
}

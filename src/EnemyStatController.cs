using UnityEngine;

/// <summary>
/// An enemy's HP. At 0 HP it is dead, and its kill and money reach the level's GameController.
/// </summary>
public class EnemyStatController : MInfo
{
    public int money = 10;
    public float stunTime = 3.0f;

    public bool Alive { get { return CurrentHp > 0; } }

    void Awake()
    {
        CurrentHp = MaxHP;
    }

    public void TakeDamage(int damage)
    {
        if (!Alive)
            return;
        SetHp(CurrentHp - damage);
        if (!Alive)
        {
            GameController level = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
            level.addScore(1);
            level.addMoney(money);
        }
    }

    /// <summary>Freezes the enemy's animation for stunTime.</summary>
    public void stun()
    {
        GetComponent<Animator>().enabled = false;
        Invoke("endStun", stunTime);
    }

    void endStun()
    {
        GetComponent<Animator>().enabled = true;
    }
}

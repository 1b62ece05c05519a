/*
 * Player melee hit volume that switches itself off after activeTime seconds of being active. While
 * it is on, it damages living enemies it touches with the combat controller's weapon damage,
 * doubled when the animator's SpecialAttack flag is set.
 */
using UnityEngine;

public class MeleeHitbox : MonoBehaviour
{
    public PlayerCombatController playerCombat;
    private float _timer;
	
    public float activeTime = 1.0f;

    void Update()
    {
        if(_timer >= activeTime)
        {
            _timer = 0.0f;
            gameObject.SetActive(false);
        }
        else
            _timer += Time.deltaTime;
    }

	
	private void OnTriggerEnter(Collider other)
	{	
		if(playerCombat && other.CompareTag("Enemy"))
        {
			int damage = playerCombat.WeaponDamage;
			if(playerCombat.Animator.GetBool("SpecialAttack"))
				damage *= 2;
            EnemyStatController stats = other.GetComponent<EnemyStatController>();
            if(stats && stats.Alive)
            {
                stats.TakeDamage(damage);
            }
		}
	}
 }

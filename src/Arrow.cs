/*
 * Player projectile: it is launched once by two physics forces at start, turns each physics step
 * to face the way it is moving, and destroys itself when its life span runs out or when it damages
 * an enemy. Damage comes from the weapon damage of the combat controller assigned through
 * CombatController, so a hit counts only once that is set.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    private float _life;
    private PlayerCombatController _combatController;
    private Transform _t;

    public PlayerCombatController CombatController { get { return _combatController; } set { _combatController = value; } }

    public float forwardForce = 50.0f;
    public float upForce = 10.0f;
    public float lifeSpan = 5.0f;

    private void Start()
    {
        _t = transform;
        _life = lifeSpan;

        rigidbody.AddForce(forwardForce * _t.forward);
        rigidbody.AddForce(upForce * _t.up);
    }

    private void Update()
    {
        if(_life <= 0.0f)
            Destroy(gameObject);
        else
            _life -= Time.deltaTime;
    }

    private void FixedUpdate()
    {
        // LookRotation of a zero vector has no direction, so the rotation is left alone while the
        // arrow is at rest.
        if(rigidbody.velocity != Vector3.zero)
            rigidbody.rotation = Quaternion.LookRotation(rigidbody.velocity);
    }
		
	private void OnTriggerEnter(Collider other)
	{						
		if(_combatController && other.CompareTag("Enemy"))
        {
            EnemyStatController stats = other.GetComponent<EnemyStatController>();
            if(stats)
            {
                stats.TakeDamage(_combatController.WeaponDamage);
                Destroy(gameObject);
            }
        }
	}
}

/*
 * Projectile used by both the player and enemies. indexBullet chooses which child visual is shown
 * and also changes behaviour: index 2 moves at half speed and explodes, hurting every enemy within
 * rpgRange, and index 3 grows its visual and stuns instead of damaging. Velocity is set again on
 * every physics step, so the bullet flies straight along its forward axis until a hit zeroes it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
		public GameObject[] anims;
		
		private float _life;	
	

		private Transform _t;
		
		public GameObject[] bullets;
		private int _indexBullet;
		private bool flagHit;
		
		public float lifeSpan = 5.0f;

    public int indexBullet
    {
        get { return _indexBullet; }
        set
        {
            _indexBullet = value;
            foreach (var bullet in bullets)
            {
                bullet.SetActive(false);
            }
            // The setter first hides every entry in bullets and then shows only the chosen one; an
            // index outside the array throws after all have already been hidden.
            bullets[_indexBullet].SetActive(true);
        }
    }
		public float bulletSpeed = 1.0f;

    public int bulletDamage = 10;

		public bool isEnemyBullet;

    public int rpgRange = 2;
    public AudioClip rpgBLow;

    private void Start()
    {
        _t = transform;
        _life = lifeSpan;
		
    }

    private void Update()
    {
			if(_indexBullet == 3)
			{
				// Growth is proportional to the current scale, so each frame multiplies the scale
				// by (1 + 10·deltaTime) until y reaches 0.5.
				if(bullets[_indexBullet].transform.localScale.y < 0.5f)
				{
					bullets[_indexBullet].transform.localScale += bullets[_indexBullet].transform.localScale * Time.deltaTime * 10f;
				}
			}
			
        if (_life <= 0.0f)
            Destroy(gameObject);
        else
            _life -= Time.deltaTime;
    }

    private void FixedUpdate()
    {
			if(!flagHit)
				rigidbody.velocity = _t.forward * bulletSpeed;
			else
				rigidbody.velocity = Vector3.zero;
			if(_indexBullet == 2)
				rigidbody.velocity /= 2;
    }
		
		void destroyBullet(Collider other)
		{
			flagHit = true;
			rigidbody.velocity = Vector3.zero;
			if(_indexBullet == 2)
			{
                if (rpgBLow)
                    AudioSource.PlayClipAtPoint(rpgBLow, transform.position);
				Instantiate(anims[2], transform.position, transform.rotation);


                foreach (var o in GameObject.FindGameObjectsWithTag("Enemy"))
                {
                    // Explosion damage is a flat 100, whatever bulletDamage is, applied to each
                    // Enemy-tagged object closer than rpgRange.
                    if(Vector3.Distance(o.transform.position, transform.position) < rpgRange)
                    {
                        EnemyStatController stats = o.GetComponent<EnemyStatController>();
                        if (stats)
                        {
                            stats.TakeDamage(100);
                        }
                    }
                }
                rigidbody.AddExplosionForce(500000, transform.position, 500000);
			}
			Destroy(gameObject);
		}
		
		private void OnTriggerEnter(Collider other)
		{
            if (other.CompareTag("Bullet"))
                return;
			if(!isEnemyBullet)
			{
				if(other.CompareTag("Enemy"))
				{
                    EnemyStatController stats = other.GetComponent<EnemyStatController>();
                    if (stats)
                    {
						if(_indexBullet == 3)
						{
							stats.stun();
						}
						else
                        	stats.TakeDamage((int)(bulletDamage + 5 + bulletDamage*PlayerProfile.rangeDamageLevel*0.2f));
                    }
				}
				// Player bullets pass through the player but are destroyed on any other trigger,
				// including the enemy they just hit.
				if(!other.CompareTag("Player")) 				
					destroyBullet(other);
			}
			if(isEnemyBullet)
            {
                // Hitting a Car has a one-in-three chance (Random.Range(0, 3) returns 0, 1 or 2)
                // of dealing 1 to 5 damage to the player.
                if (other.CompareTag("Car") && Random.Range(0, 3) == 0)
                    GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatController>().TakeDamage(
                        Random.Range(1, 6));
				if(other.CompareTag("Player"))
                {
					PlayerStatController stats = other.GetComponent<PlayerStatController>();
                    if (stats)
                    {
                        // Damage grows with the level: bulletDamage 10 deals 12 at level 5 and 8
                        // at level 1.
                        stats.TakeDamage(bulletDamage + MApplication.CurrentLevel - 3);
                    }
				}
				if(!other.CompareTag("Enemy"))
				destroyBullet(other);
			}
		}
}

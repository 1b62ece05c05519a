/*
 * Exercises the projectile and melee components by building each one in a new scene and feeding it
 * trigger hits by hand. `Hit` delivers the hits and `Shot` builds the bullets, and frames are
 * advanced between them. Every test starts from the state `Scene.New` resets. Enemies start at 100
 * HP, so each damage figure below is 100 minus the asserted HP.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    public CombatTests() { Scene.New(); }

    /// <summary>
    /// Sends `OnTriggerEnter` straight to the projectile, using the other object's collider. If
    /// that object has no collider, one is added first, so the hit never depends on physics
    /// overlap.
    /// </summary>
    static void Hit(Component shot, Component other)
    {
        shot.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>() ?? other.gameObject.AddComponent<Collider>());
    }

    /// <summary>
    /// The index selects the projectile kind: 0 and 1 are plain shots, 2 is a rocket and 3 is a
    /// stun shot. Four child visuals are created so any index has one to show. The stun visual
    /// starts at scale 0.1 so that its growth can be measured. Slot 2 of `anims` is the explosion
    /// that a rocket spawns.
    /// </summary>
    static Bullet Shot(int index, bool isEnemyBullet = false)
    {
        var bullet = Scene.Add<Bullet>("Bullet");
        bullet.gameObject.AddComponent<Rigidbody>().useGravity = false;
        bullet.bullets = Enumerable.Range(0, 4).Select(n => Scene.Make(parent: bullet.transform)).ToArray();
        bullet.bullets[3].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        bullet.anims = new[] { null, null, Scene.Make("Explosion") };
        bullet.rpgBLow = new AudioClip();
        bullet.bulletSpeed = 10;
        bullet.isEnemyBullet = isEnemyBullet;
        bullet.indexBullet = index;
        return bullet;
    }

    [Fact]
    public void ArrowFliesOnAnArcFacingItsVelocityAndDamagesOnlyWithItsCombatController()
    {
        EnemyStatController enemy = Scene.Enemy(new Vector3(0, 0, 5));
        var arrow = Scene.Add<Arrow>();
        Rigidbody body = arrow.gameObject.AddComponent<Rigidbody>();
        var lost = Scene.Add<Arrow>();
        lost.gameObject.AddComponent<Rigidbody>();
        lost.lifeSpan = 0.5f;
        Engine.Frame(5);
        // The arrow keeps a forward speed of 1 while gravity pulls it down, and it turns to face
        // its velocity.
        Assert.Equal(1f, body.velocity.z, 3);
        Assert.True(body.velocity.y < 0 && arrow.transform.position.z > 0);
        Assert.True(Vector3.Distance(arrow.transform.forward, body.velocity.normalized) < 0.2f);
        // With no `CombatController` set the hit does nothing. Once one is set, the same hit deals
        // 10 damage (100 to 90) and destroys the arrow.
        Hit(arrow, enemy);
        Assert.Equal(100, enemy.CurrentHp);
        arrow.CombatController = Scene.Add<PlayerCombatController>("Player");
        Hit(arrow, enemy);
        Assert.Equal(90, enemy.CurrentHp);
        Assert.False(arrow.gameObject);
        // The stray arrow has a 0.5 lifeSpan, so it is gone after these frames even though it
        // never hit anything.
        Engine.Frame(25);
        Assert.False(lost.gameObject);
    }

    [Fact]
    public void PlayerBulletFliesStraightPassesThePlayerDamagesWithTheRangeBonusAndGoesOnAnythingElse()
    {
        // At range level 2 a plain shot deals 19 damage, taking the enemy from 100 to 81.
        PlayerProfile.rangeDamageLevel = 2;
        EnemyStatController enemy = Scene.Enemy(Vector3.zero);
        Bullet bullet = Shot(0), wallShot = Shot(1), lostShot = Shot(1);
        Engine.Frame(5);
        // With bulletSpeed 10, five frames move the shot 1 unit along z.
        Assert.Equal(1f, bullet.transform.position.z, 3);
        // Hitting an object tagged Player leaves a player's own bullet alive. Hitting an untagged
        // object destroys it, and so does running out of frames.
        Hit(bullet, Scene.Make("Player").transform);
        Assert.True(bullet.gameObject);
        Hit(bullet, enemy);
        Assert.Equal(81, enemy.CurrentHp);
        Assert.False(bullet.gameObject);
        Hit(wallShot, Scene.Make().transform);
        Assert.False(wallShot.gameObject);
        Engine.Frame(250);
        Assert.False(lostShot.gameObject);
    }

    [Fact]
    public void RocketFliesAtHalfSpeedAndExplodesOnEveryEnemyInRange()
    {
        EnemyStatController target = Scene.Enemy(Vector3.zero), near = Scene.Enemy(new Vector3(1.5f, 0, 0)), far = Scene.Enemy(new Vector3(5, 0, 0));
        // Raising MaxHP to 500 keeps both enemies alive through the blast. The direct target loses
        // 115 and the enemy 1.5 away loses 100, while the one at x 5 is out of range and
        // untouched.
        target.MaxHP = near.MaxHP = 500;
        Bullet rocket = Shot(2);
        Engine.Frame();
        // A rocket flies at half of bulletSpeed: 10 gives 5.
        Assert.Equal(5f, rocket.rigidbody.velocity.magnitude, 3);
        Hit(rocket, target);
        Assert.Equal(385, target.CurrentHp);
        Assert.Equal(400, near.CurrentHp);
        Assert.Equal(100, far.CurrentHp);
        // One explosion is expected per damaged enemy, plus the rocket's clip played as one-shot
        // audio.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Explosion").Length);
        Assert.Equal(rocket.rpgBLow, GameObject.Find("One shot audio").GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void StunShotGrowsToHalfScaleAndFreezesTheEnemyForAWhile()
    {
        EnemyStatController enemy = Scene.Enemy(Vector3.zero);
        Bullet shot = Shot(3);
        Engine.Frame(20);
        // After 20 frames the stun visual has grown from 0.1 to between 0.5 and 0.6.
        Assert.InRange(shot.bullets[3].transform.localScale.y, 0.5f, 0.6f);
        Hit(shot, enemy);
        // The stun shot deals no damage. It disables the enemy's Animator, which comes back on
        // within 160 frames.
        Assert.Equal(100, enemy.CurrentHp);
        Assert.False(enemy.GetComponent<Animator>().enabled);
        Engine.Frame(160);
        Assert.True(enemy.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void EnemyBulletHurtsThePlayerByLevelAndSometimesThroughTheCar()
    {
        // At level 2 an enemy bullet deals 9 damage to the player, taking HP from 100 to 91, and
        // it passes through enemies.
        MApplication.CurrentLevel = 2;
        var player = Scene.Add<PlayerStatController>("Player");
        Bullet shot = Shot(0, isEnemyBullet: true);
        Engine.Frame();
        Hit(shot, Scene.Enemy(Vector3.zero));
        Assert.True(shot.gameObject);
        Hit(shot, player);
        Assert.Equal(91, player.CurrentHp);
        // The seed makes the 30 hits on the car repeatable. Each one costs 0 to 5 HP, and between
        // 4 and 16 of them get through.
        Random.seed = 1;
        int hits = 0;
        for (int n = 0; n < 30; n++)
        {
            float hp = player.CurrentHp;
            Hit(Shot(0, isEnemyBullet: true), Scene.Make("Car").transform);
            Assert.InRange(hp - player.CurrentHp, 0, 5);
            if (player.CurrentHp < hp) hits++;
        }
        Assert.InRange(hits, 4, 16);
    }

    [Fact]
    public void MeleeHitboxDamagesDoubleInSpecialAttackAndHidesAfterActiveTime()
    {
        // Melee level 5 deals 20 damage, and the SpecialAttack animator flag doubles it to 40.
        PlayerProfile.meleeDamageLevel = 5;
        var combat = Scene.Add<PlayerCombatController>("Player");
        combat.gameObject.AddComponent<Animator>();
        var hitbox = Scene.Add<MeleeHitbox>(parent: combat.transform);
        hitbox.playerCombat = combat;
        EnemyStatController enemy = Scene.Enemy(Vector3.zero);
        Engine.Frame();
        Hit(hitbox, enemy);
        Assert.Equal(80, enemy.CurrentHp);
        combat.Animator.SetBool("SpecialAttack", true);
        Hit(hitbox, enemy);
        Assert.Equal(40, enemy.CurrentHp);
        // The hitbox is still active after 40 frames and hidden by 60.
        Engine.Frame(40);
        Assert.True(hitbox.gameObject.activeSelf);
        Engine.Frame(20);
        Assert.False(hitbox.gameObject.activeSelf);
    }
}

// The host's part, done here since Unity can't be had: lays out a level's scene in code, as the
// editor would, and plays it through the engine stand-in (stubs/UnityEngine), acting as the player and
// as the physics. Usage: dotnet run --project example -- [level]
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

MApplication.CurrentLevel = args.Length > 0 ? int.Parse(args[0]) : 1;
// The GameObject constructor adds each new object to Engine.scene, so the scene must be cleared
// before any object is made here, not after.
Engine.NewScene();

// Every object is made at the scene root and only then parented. An inactive object, and
// everything under it, is skipped by Frame's Awake, Start and Update and by the tag searches,
// which is how the prefabs below stay out of play.
GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool active = true)
{
    var g = new GameObject(name) { tag = tag };
    g.transform.parent = parent;
    g.SetActive(active);
    return g;
}
T Add<T>(string name = null, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();
Transform Point(float x, float z) { Transform t = Make("Point").transform; t.position = new Vector3(x, 0, z); return t; }

// The level, its HUD and its complete and fail panels.
GameObject levelObject = Make("GameController", null, "GameController");
var level = levelObject.AddComponent<GameController>();
UIGame ui = level.uigame = levelObject.AddComponent<UIGame>();
var counter = levelObject.AddComponent<ScoreToMoneyController>();
ui.enemyLeftText = Add<Text>();
ui.progressSlider = Add<Slider>();
ui.scoreText = Add<Text>();
ui.timeText = Add<Text>();
// Both panels start hidden. UIGame.Complete shows one of them and switches on the first starCount
// of the stars under the complete panel.
ui.completePanel = Make("CompletePanel", null, "Untagged", false);
ui.failPanel = Make("FailPanel", null, "Untagged", false);
ui.stars = Enumerable.Range(0, 3).Select(n => Make("Star", ui.completePanel.transform)).ToArray();
counter.moneyLabel = Add<Text>(null, ui.completePanel.transform);
level.wayPoints = new[] { Point(6, 0), Point(0, 6), Point(-6, 0), Point(0, -6) };
level.respawnPoints = new[] { Point(0, 0), Point(1, 1), Point(2, 2) };

// The enemy prefab, with its HP bar.
GameObject enemy = level.Enemy = Make("Enemy", null, "Enemy", false);
enemy.AddComponent<Rigidbody>().useGravity = false;
enemy.AddComponent<Collider>();
enemy.AddComponent<EnemyStatController>();
enemy.AddComponent<Animator>();
// The HP bar sits under the enemy so that Report's GetComponentInChildren lookup finds it on every
// copy.
var label = Add<InfoLabel>(null, enemy.transform);
Transform canvas = Add<Canvas>("Canvas", label.transform).transform;
label.HPSlider = Add<Slider>(null, canvas);
label.CurrentHpText = Add<Text>(null, canvas);
label.MaxHpText = Add<Text>(null, canvas);

// The player, with a melee hitbox.
GameObject player = level.Player = Make("Player", null, "Player");
var playerStats = player.AddComponent<PlayerStatController>();
var combat = player.AddComponent<PlayerCombatController>();
player.AddComponent<Animator>();
player.AddComponent<Collider>();
// The hitbox starts off, and only the special melee attack switches it on.
var melee = Add<MeleeHitbox>(null, player.transform);
melee.playerCombat = combat;
melee.gameObject.SetActive(false);

// The three-wheeler and the camera that follows it.
GameObject car = Make("Car", null, "Car");
car.AddComponent<Rigidbody>().useGravity = false;
car.AddComponent<Collider>();
var axle = car.AddComponent<AxeStableBar>();
// Each wheel sits 0.5 up and 1 back, offset to the side by x. The wheel models below are placed at
// the same local positions.
WheelCollider Wheel(float x)
{
    var w = Add<WheelCollider>(null, car.transform);
    w.transform.localPosition = new Vector3(x, 0.5f, -1);
    w.suspensionSpring.spring = 35000;
    w.sidewaysFriction.extremumValue = 1;
    w.steerAngle = 10;
    return w;
}
axle.wheelLeft = Wheel(-0.6f);
axle.wheelRight = Wheel(0.6f);
axle.wheelLeftObject = Make("WheelLeft", car.transform);
axle.wheelLeftObject.transform.localPosition = axle.wheelLeft.transform.localPosition;
axle.wheelRightObject = Make("WheelRight", car.transform);
axle.wheelRightObject.transform.localPosition = axle.wheelRight.transform.localPosition;
axle.NewCenterOfMass = Make(null, car.transform).transform;
axle.NewCenterOfMass.localPosition = new Vector3(0, -0.3f, 0);
var brakes = car.AddComponent<BrakesController>();
brakes.BrakeWheels = new[] { axle.wheelLeft, axle.wheelRight };
brakes.BrakeTorque = 1000;
var crash = car.AddComponent<CrashSoundController>();
crash.CrashSounds = new[] { Add<AudioSource>("Crash1", car.transform), Add<AudioSource>("Crash2", car.transform) };
GameObject cameraObject = Make("Main Camera", null, "MainCamera");
cameraObject.AddComponent<Camera>();
var follow = cameraObject.AddComponent<CameraController_for_asset>();
follow.FollowObject = car;
follow.distance = 6;
follow.verticAngle = 20;
follow.turnSpeed = 2;

// The shots' prefabs: an arrow, and a bullet with its four models and the rocket's explosion.
GameObject arrowPrefab = Make("Arrow", null, "Untagged", false);
// Arrows keep gravity, so in flight Rigidbody.Step makes them 9.81 m/s faster downward every
// second.
arrowPrefab.AddComponent<Rigidbody>().mass = 0.05f;
arrowPrefab.AddComponent<Arrow>();
GameObject bulletPrefab = Make("Bullet", null, "Bullet", false);
bulletPrefab.AddComponent<Rigidbody>().useGravity = false;
var bullet = bulletPrefab.AddComponent<Bullet>();
bullet.bulletSpeed = 20;
// Model n matches indexBullet n: 0 for the bullet, 2 for the rocket and 3 for the stun shot.
// Instantiate remaps arrays of objects, so each shot's bullets point to its own copies of these
// models.
bullet.bullets = Enumerable.Range(0, 4).Select(n => Make("Model" + n, bulletPrefab.transform)).ToArray();
bullet.bullets[3].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
// The explosion is not under the bullet prefab, so Instantiate leaves this reference on the one
// shared explosion object, and the nulls stay null.
bullet.anims = new[] { null, null, Make("Explosion", null, "Untagged", false) };
bullet.rpgBLow = new AudioClip { name = "rpgBlow" };

// The shop and the level-up panel.
ItemScript Item(int id, int price, int count)
{
    var item = Add<ItemScript>("Item" + id);
    item.gameObject.AddComponent<Button>();
    item.priceLabel = Add<Text>();
    item.countLabel = Add<Text>();
    item.itemID = id;
    item.priceItem = price;
    item.buyCount = count;
    return item;
}
// Shop ID 0 is ammo slot 0 of PlayerProfile.ammoArray, and ID 100 is the car that owns bit 0 of
// haveCarMask.
ItemScript ammo = Item(0, 10, 25), carItem = Item(100, 15, 0);
var levelUp = Add<LevelUpPanelController>("LevelUpPanel");
levelUp.SkillPointLabel = Add<Text>();
levelUp.MeleeDamageLevelLabel = Add<Slider>();
levelUp.HealthLevelLabel = Add<Slider>();
levelUp.RegenLevelLabel = Add<Slider>();
levelUp.RangeDamageLevelLabel = Add<Slider>();
levelUp.ArrmorLevelLabel = Add<Slider>();
levelUp.playerStatController = playerStats;

// Each frame the host's physics drives the car at 8 m/s over flat ground until it brakes, its left
// wheel skidding.
void Step(int frames = 1)
{
    for (int n = 0; n < frames; n++)
    {
        // The velocity is set before each frame, so Rigidbody.Step moves the car 8 × 0.02 = 0.16 m
        // along z per frame, or not at all once the left wheel has brake torque.
        float speed = axle.wheelLeft.brakeTorque > 0 ? 0 : 8;
        car.rigidbody.velocity = new Vector3(0, 0, speed);
        foreach (WheelCollider w in brakes.BrakeWheels)
        {
            // With radius 0.5, 8 m/s gives 8 / (2π × 0.5) × 60 ≈ 152.8 rpm. The contact point lies
            // 0.1 m below the tyre, and only the left wheel reports sideways slip.
            w.rpm = speed / (2 * MathF.PI * w.radius) * 60;
            w.groundHit = new WheelHit { point = w.transform.position + new Vector3(0, -w.radius - 0.1f, 0), sidewaysSlip = w == axle.wheelLeft ? 0.3f : 0 };
        }
        Engine.Frame();
    }
}
// The enemy prefab is inactive, so only its copies are found, and only the live ones among them
// count. First throws if none is left.
Collider Nearest() => GameObject.FindGameObjectsWithTag("Enemy").Where(e => e.GetComponent<EnemyStatController>().Alive)
    .OrderBy(e => Vector3.Distance(e.transform.position, player.transform.position)).First().GetComponent<Collider>();
string Hud() => $"kills {ui.enemyLeftText.text}, progress {ui.progressSlider.value:F2}, money {ui.scoreText.text}, time {ui.timeText.text}";
void Report(string what, Collider target)
{
    var bar = target.gameObject.GetComponentInChildren<InfoLabel>();
    Console.WriteLine($"{what} hits the enemy at {target.transform.position}: HP {bar.CurrentHpText.text}/{bar.MaxHpText.text} (bar {bar.HPSlider.value:F2}); {Hud()}");
}
// Fires a shot at the target and hands in its trigger when it reaches it.
void Fire(GameObject prefab, string what, Collider target, Action<GameObject> load)
{
    // An enemy bullet starts at the nearest live enemy and any other shot starts at the player.
    // Each is turned to face its target.
    Vector3 from = what == "enemy bullet" ? Nearest().transform.position : player.transform.position;
    // The copy is as inactive as the prefab, so load can set its fields before its first Awake and
    // Start, which run only once SetActive makes it live.
    var shot = (GameObject)Object.Instantiate(prefab, from, Quaternion.LookRotation(target.transform.position - from));
    load(shot);
    shot.SetActive(true);
    // At most 100 frames, or 2 seconds, pass. The loop stops early once the shot is destroyed (a
    // destroyed object counts as false) or comes within 1 m of the target.
    for (int n = 0; n < 100 && shot && Vector3.Distance(shot.transform.position, target.transform.position) > 1; n++)
        Step();
    // Nothing detects collisions, so the hit is handed in by calling OnTriggerEnter on each
    // MonoBehaviour of the shot, with the target's collider.
    if (shot && Vector3.Distance(shot.transform.position, target.transform.position) <= 1)
        shot.SendMessage("OnTriggerEnter", target);
    if (target.CompareTag("Enemy")) Report(what, target);
}
// Attacks are used in this order, over and over: arrow, bullet, stun shot, special melee, rocket.
// With five of them, turn k = 5 starts again with the arrow.
Action[] attacks =
{
    () => Fire(arrowPrefab, "arrow", Nearest(), s => s.GetComponent<Arrow>().CombatController = combat),
    () => Fire(bulletPrefab, "bullet", Nearest(), s => s.GetComponent<Bullet>().indexBullet = 0),
    () => Fire(bulletPrefab, "stun shot", Nearest(), s => s.GetComponent<Bullet>().indexBullet = 3),
    () =>
    {
        // The melee attack has no flight: the hitbox is switched on and handed the nearest enemy
        // at once.
        player.GetComponent<Animator>().SetBool("SpecialAttack", true);
        melee.gameObject.SetActive(true);
        Collider target = Nearest();
        melee.gameObject.SendMessage("OnTriggerEnter", target);
        Report("special melee", target);
    },
    () => Fire(bulletPrefab, "rocket", Nearest(), s => s.GetComponent<Bullet>().indexBullet = 2),
};

// The first frame runs Awake and Start on every live component, so HP and the other values set
// there are in place before anything is printed.
Step();
// Only the active copies tagged Enemy are counted; the inactive prefab is not.
Console.WriteLine($"Level {MApplication.CurrentLevel}: {level.needScore} kills to make; {GameObject.FindGameObjectsWithTag("Enemy").Length} enemies in sight; {Hud()}");
for (int k = 0; level.score < level.needScore; k++)
    attacks[k % attacks.Length]();
Fire(bulletPrefab, "enemy bullet", player.GetComponent<Collider>(), s => s.GetComponent<Bullet>().isEnemyBullet = true);
Console.WriteLine($"An enemy bullet hits the player: HP {playerStats.CurrentHp:F0}/{playerStats.MaxHP:F0}");
// Once the left wheel holds a positive brake torque, Step sets the car's speed to 0 on every later
// frame.
brakes.SetBrakeTorque(0.5f);
Console.WriteLine($"Brakes at half: torques {axle.wheelLeft.brakeTorque} and {axle.wheelRight.brakeTorque}");
Fire(bulletPrefab, "enemy bullet", car.GetComponent<Collider>(), s => s.GetComponent<Bullet>().isEnemyBullet = true);
Console.WriteLine($"An enemy bullet hits the car, one time in three hurting the player: HP {playerStats.CurrentHp:F0}");
crash.PlayChrashSound();
// First throws if no crash source reports that it is playing.
Console.WriteLine($"Crash: {crash.CrashSounds.First(s => s.isPlaying).gameObject.name} plays");
follow.turnCamera(15);
follow.turnCamera(15);
// A frame runs so that per-frame code sees the brakes and the camera turns before the wheels and
// positions are read.
Step();
Console.WriteLine($"Wheels: sideways friction {axle.wheelLeft.sidewaysFriction.extremumValue:F2} (skidding) and {axle.wheelRight.sidewaysFriction.extremumValue:F2}, "
    + $"at {axle.wheelLeftObject.transform.localPosition} and {axle.wheelRightObject.transform.localPosition}");
Console.WriteLine($"Car at {car.transform.position}; camera, turned 15 degrees twice, at {cameraObject.transform.position}");

int before = PlayerProfile.money;
// 500 frames are 10 seconds at 0.02 s each. ScoreToMoneyController's 2-second count needs 100 of
// them, and any Invoke that falls due in that span, such as the end of a 3-second stun, runs too.
Step(500);
Console.WriteLine($"Level complete: {ui.completePanel.activeSelf}, {ui.stars.Count(s => s.activeSelf)} stars, panel money {counter.moneyLabel.text}; "
    + $"money ${before} before, ${PlayerProfile.money} after; {Hud()}");

ammo.buyItem();
carItem.buyItem();
Step();
Console.WriteLine($"Shop: ammo slot 0 holds {ammo.countLabel.text}, the car shows {carItem.priceLabel.text}, ${PlayerProfile.money} left");
levelUp.upMeleeDamage();
levelUp.upHealth();
levelUp.upArrmor();
// PlayerStatController.Update copies PlayerProfile.maxHP into MaxHP each frame, so a raised max HP
// shows in playerStats only after this frame.
Step();
Console.WriteLine($"Level-up: {levelUp.SkillPointLabel.text}; melee level {PlayerProfile.meleeDamageLevel} (slider {levelUp.MeleeDamageLevelLabel.value:F2}), "
    + $"max HP {PlayerProfile.maxHP} (slider {levelUp.HealthLevelLabel.value:F2}), armour {PlayerProfile.arrmor}; player HP {playerStats.CurrentHp:F0}/{playerStats.MaxHP:F0}");

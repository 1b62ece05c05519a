using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's scene and the static profile, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Lays out what a test needs in a new scene, for a new player at level 1.</summary>
static class Scene
{
    public static void New()
    {
        Engine.NewScene();
        MApplication.CurrentLevel = 1;
        UIGame.DrawOnGUI = true;
        PlayerProfile.money = PlayerProfile.meleeDamageLevel = PlayerProfile.rangeDamageLevel = 0;
        PlayerProfile.regenerationLevel = PlayerProfile.arrmor = PlayerProfile.haveCarMask = 0;
        PlayerProfile.skillPoint = 2;
        PlayerProfile.maxHP = 100;
        PlayerProfile.ammoArray = new List<object> { 0L, 0L, 0L, 0L };
    }

    public static GameObject Make(string tag = "Untagged", Transform parent = null)
    {
        var g = new GameObject { tag = tag };
        g.transform.parent = parent;
        return g;
    }

    public static T Add<T>(string tag = "Untagged", Transform parent = null) where T : Component, new() => Make(tag, parent).AddComponent<T>();

    /// <summary>An enemy with its HP bar, as the level's enemy prefab holds it.</summary>
    public static EnemyStatController Enemy(Vector3 position)
    {
        var stats = Add<EnemyStatController>("Enemy");
        stats.transform.position = position;
        stats.gameObject.AddComponent<Collider>();
        stats.gameObject.AddComponent<Animator>();
        var label = Add<InfoLabel>(parent: stats.transform);
        label.InfoCanvas = Add<Canvas>(parent: label.transform);
        label.HPSlider = Add<Slider>();
        label.CurrentHpText = Add<Text>();
        label.MaxHpText = Add<Text>();
        return stats;
    }

    /// <summary>A level with its HUD, a player and an enemy prefab; waypoints at x 5 and 100.</summary>
    public static GameController Level(int countEnemy = 0)
    {
        var level = Add<GameController>("GameController");
        level.countEnemy = countEnemy;
        UIGame ui = level.uigame = level.gameObject.AddComponent<UIGame>();
        level.gameObject.AddComponent<ScoreToMoneyController>().moneyLabel = Add<Text>();
        ui.enemyLeftText = Add<Text>();
        ui.progressSlider = Add<Slider>();
        ui.scoreText = Add<Text>();
        ui.timeText = Add<Text>();
        ui.completePanel = Make();
        ui.failPanel = Make();
        ui.completePanel.SetActive(false);
        ui.failPanel.SetActive(false);
        ui.stars = new[] { Make(), Make(), Make() };
        Transform Point(float x) { Transform t = Make().transform; t.position = new Vector3(x, 0, 0); return t; }
        level.wayPoints = new[] { Point(5), Point(100) };
        level.respawnPoints = new[] { Point(1), Point(2), Point(3) };
        level.Player = Add<PlayerStatController>("Player").gameObject;
        level.Player.AddComponent<Collider>();
        Add<Camera>("MainCamera");
        level.Enemy = Enemy(Vector3.zero).gameObject;
        level.Enemy.SetActive(false);
        return level;
    }
}

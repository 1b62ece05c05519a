/*
 * Drives a level's `GameController` and the player and enemy stat components through whole frames.
 * It checks level scaling, spawning, scoring, the win and fail panels, HP rules and the enemy HP
 * label. `Scene.Level` supplies the HUD, two waypoints at x 5 and 100, three respawn points and an
 * inactive enemy prefab.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    public LevelTests() { Scene.New(); }

    [Fact]
    public void LevelScalesWithCurrentLevelSpawnsEnemiesAndShowsThoseInRange()
    {
        // At level 3 the goal is 6 kills. After one frame the clock reads 04:59, and the player
        // and camera sit on respawn point 2.
        MApplication.CurrentLevel = 3;
        GameController level = Scene.Level(countEnemy: 5);
        Scene.Make("Car").transform.position = new Vector3(0, 100, 0);
        Engine.Frame();
        Assert.Equal(6, level.needScore);
        Assert.Equal("04:59", level.uigame.timeText.text);
        Assert.Equal(level.respawnPoints[2].position, level.Player.transform.position);
        Assert.Equal(level.respawnPoints[2].position, Camera.main.transform.position);
        GameObject[] shown = GameObject.FindGameObjectsWithTag("Enemy");
        // All five enemies spawn at the x 5 waypoint, and only two or three of them are tagged
        // Enemy after the first frame.
        Assert.InRange(shown.Length, 2, 3);
        Assert.All(shown, e => Assert.Equal(5, e.transform.position.x));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Car"));
    }

    [Fact]
    public void KillsReachTheGoalOnceEachAndCompleteSevenSecondsLaterWithThreeStarsAndPay()
    {
        GameController level = Scene.Level(countEnemy: 2);
        // Both waypoints become the same point, so every spawned enemy can be reached through the
        // Enemy tag.
        level.wayPoints[1] = level.wayPoints[0];
        PlayerProfile.money = 5;
        Engine.Frame();
        foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            // Each enemy is damaged twice, but its kill must count only once: 2 kills give "2/2",
            // a full progress bar and $20 score.
            e.GetComponent<EnemyStatController>().TakeDamage(100);
            e.GetComponent<EnemyStatController>().TakeDamage(100);
            Assert.False(e.GetComponent<EnemyStatController>().Alive);
        }
        UIGame ui = level.uigame;
        Assert.Equal("2/2", ui.enemyLeftText.text);
        Assert.Equal(1f, ui.progressSlider.value);
        Assert.Equal("$20", ui.scoreText.text);
        // Completion shows between 345 and 355 frames after the last kill, with all three stars.
        // The 20 score is added to the starting money of 5, giving 25.
        Engine.Frame(345);
        Assert.False(ui.completePanel.activeSelf);
        Engine.Frame(10);
        Assert.True(ui.completePanel.activeSelf);
        Assert.All(ui.stars, s => Assert.True(s.activeSelf));
        Assert.False(UIGame.DrawOnGUI);
        Assert.Equal(25, PlayerProfile.money);
        var panelMoney = level.GetComponent<ScoreToMoneyController>().moneyLabel;
        // The money label counts up instead of jumping, so it shows $25 only after further frames.
        Assert.NotEqual("$25", panelMoney.text);
        Engine.Frame(100);
        Assert.Equal("$25", panelMoney.text);
    }

    [Fact]
    public void TimeRunningOutShortOfTheGoalFailsTheLevel()
    {
        GameController level = Scene.Level();
        Engine.Frame();
        // Leaving only 0.01 seconds ends the level on the next frame with fewer kills than needed,
        // which shows the fail panel with no stars and turns the GUI off.
        level.timeLeft = 0.01f;
        Engine.Frame();
        Assert.True(level.uigame.failPanel.activeSelf);
        Assert.All(level.uigame.stars, s => Assert.False(s.activeSelf));
        Assert.False(UIGame.DrawOnGUI);
    }

    [Fact]
    public void PlayerHpFollowsTheProfilesMaxArmourAndRegeneration()
    {
        PlayerProfile.maxHP = 140;
        PlayerProfile.arrmor = 3;
        var player = Scene.Add<PlayerStatController>("Player");
        Engine.Frame();
        Assert.Equal(140, player.CurrentHp);
        // With armour 3, a hit of 13 costs 10 and a hit of 2 costs nothing, leaving 130 of the
        // profile's 140.
        player.TakeDamage(13);
        player.TakeDamage(2);
        Assert.Equal(130, player.CurrentHp);
        // Regeneration level 5 restores about 5 HP over 50 frames and stops at max HP.
        PlayerProfile.regenerationLevel = 5;
        Engine.Frame(50);
        Assert.Equal(135, player.CurrentHp, 1);
        Engine.Frame(100);
        Assert.Equal(140, player.CurrentHp);
    }

    [Fact]
    public void InfoLabelIsHiddenUntilTheFirstHpUpdateAndWhileTheGuiIsOff()
    {
        EnemyStatController enemy = Scene.Enemy(Vector3.zero);
        InfoLabel label = enemy.gameObject.GetComponentInChildren<InfoLabel>();
        Engine.Frame();
        // The HP label stays hidden until damage updates it. 25 damage shows "75" and a slider at
        // 0.75, and turning `DrawOnGUI` off hides the label again on the next frame.
        Assert.False(label.InfoCanvas.gameObject.activeSelf);
        enemy.TakeDamage(25);
        Assert.True(label.InfoCanvas.gameObject.activeSelf);
        Assert.Equal("75", label.CurrentHpText.text);
        Assert.Equal(0.75f, label.HPSlider.value);
        UIGame.DrawOnGUI = false;
        Engine.Frame();
        Assert.False(label.InfoCanvas.gameObject.activeSelf);
    }
}

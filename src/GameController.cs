/*
 * Runs one level: the current level number sets the time limit and the score target, the enemy and
 * car objects are collected and extra enemies are spawned, and the player and camera are placed at
 * a start point. Score and money updates go to the UI, and reaching the target schedules the
 * completion that moves the level's money into the profile. Each physics step turns enemies and
 * cars on or off by their distance to the player. Each frame counts the timer down and reports the
 * result once it reaches zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    public int countEnemy = 15;
    public Transform[] respawnPoints;
    public Transform[] wayPoints;
    public GameObject Enemy;
    public GameObject Player;
    public float timeLeft = 100.0f;
    public int visibleDistance = 30;
    private List<GameObject> enemies = new List<GameObject>();
    private List<GameObject> cars = new List<GameObject>();
    private int spawnIndex;
    public UIGame uigame;
    public int score;
    public int needScore;
    private int takeMoneyInlevel;
    private bool flagComplete;

    void Start() {
        timeLeft = MApplication.CurrentLevel * 100;
        needScore = MApplication.CurrentLevel * 2;
        addScore(0);
        // Random starting waypoint, so spawned enemies begin at a different point each run and
        // then cycle through the rest.
        spawnIndex = UnityEngine.Random.Range(0, wayPoints.Length);
        addMoney(0);
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy"))
            enemies.Add(go);
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Car"))
            cars.Add(go);

        for (int x = 0; x < countEnemy; x++)
            spawnEnemy();

        // Start points are picked by level and wrap around: with 3 points, level 4 uses (4 - 1) %
        // 3 = 0, the first point.
        Player.transform.position = respawnPoints[(MApplication.CurrentLevel - 1) % respawnPoints.Length].position;
        Camera.main.transform.position = respawnPoints[(MApplication.CurrentLevel - 1) % respawnPoints.Length].position;
    }

    public void addScore(int count) {
        score += count;
        uigame.SetEnemyLeftText(score, needScore);
        if (score >= needScore) {
            uigame.SetProgress(1f);
            // Every call at or above the target schedules another call, so complete() keeps its
            // own flag to act only once.
            Invoke("complete", 7f);
        } else uigame.SetProgress((float)score / needScore);
    }

    public void addMoney(int count) {
        takeMoneyInlevel += count;
        uigame.SetScore(takeMoneyInlevel);
    }

    private void complete() {
        if (!flagComplete) {
            flagComplete = true;
            uigame.Complete(true, 3);
            // The balance is passed before the level's money is added below, so the animation can
            // run from the old total.
            GetComponent<ScoreToMoneyController>().AnimateScore(takeMoneyInlevel, PlayerProfile.money); //показать зарабоотанные деньги
            PlayerProfile.money += takeMoneyInlevel;
        }
    }

    public void spawnEnemy() {
        enemies.Add(Instantiate(Enemy, wayPoints[spawnIndex].position, Quaternion.identity) as GameObject);
        spawnIndex++;
        if (spawnIndex > wayPoints.Length - 1) spawnIndex = 0;
    }

    void FixedUpdate() {
        foreach (GameObject go in enemies) {
            if (go) {
                // Vector2.Distance ignores z, so only x and y count; hidden objects stay in the
                // list so they can be shown again.
                if (Vector2.Distance(go.transform.position, Player.transform.position) < visibleDistance) go.SetActive(true);
                else go.SetActive(false);
            }
        }

        foreach (GameObject go in cars) {
            if (go) {
                if (Vector2.Distance(go.transform.position, Player.transform.position) < visibleDistance) go.SetActive(true);
                else go.SetActive(false);
            }
        }
    }

    void Update() {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0) {
            timeLeft = 0;
            if ((float)score / needScore < 1) uigame.Complete(false, 0);
            else uigame.Complete(true, score * 3 / needScore);
        } else uigame.SetTime(Utils.createDateTime(timeLeft));
    }
}

/*
 * Spawns a random enemy prefab at each spawn position in shuffled order, with a shrinking random
 * delay between spawns, from a MEC coroutine started in Awake. Each frame it ticks active enemies'
 * timers, removes those returning false and raises OnEnemyRemoved; once spawning has finished and
 * none remain, the end-of-game screen is shown.
 */
using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public List<Transform> SpawnPositions;
    public List<EnemyController> EnemyPrefab;

    public Action<EnemyController> OnEnemyRemoved;
    public Action<EnemyController> OnEnemyOrderTaken;
    public Action<EnemyController> OnEnemyFoodGiven;

    public int EnemiesSpawned { get; private set; }

    
    /// <summary>
    /// Null while no spawning coroutine is running; RemoveEnemy only ends the game when this is
    /// null.
    /// </summary>
    private CoroutineHandle? _spawningEnemies = null;
    private List<EnemyController> _activeEnemies;

    protected override void Awake()
    {
        base.Awake();

        AudioManager.Instance.PlayAmbiance();
        _activeEnemies = new List<EnemyController>();

        _spawningEnemies = Timing.RunCoroutine(SpawnEnemies());
    }

    private IEnumerator<float> SpawnEnemies()
    {
        EnemiesSpawned = 0;
        // Each position gets exactly one enemy, so the total spawned equals SpawnPositions.Count.
        Shuffle(ref SpawnPositions);
        for (int i = 0; i < SpawnPositions.Count; i++)
        {
            EnemiesSpawned++;
            var enemyToSpawn = EnemyPrefab[UnityEngine.Random.Range(0, EnemyPrefab.Count)];
            var enemy = Instantiate(enemyToSpawn, SpawnPositions[i]);
            enemy.transform.localPosition = Vector3.zero;
            _activeEnemies.Add(enemy);
            
            // Delay bounds shrink by 3 seconds per spawn: i=0 gives 15–20, i=2 gives 9–14, i=4
            // gives 4.9–8, and from i=5 on 4.9–5. The delay also runs after the last spawn, before
            // the handle is cleared.
            float minRange = Mathf.Max(4.9f, Mathf.Min(15f, 15f - i * 3f));
            float maxRange = Mathf.Max(5f, Mathf.Min(20f, 20f - i * 3f));
            
            yield return Timing.WaitForSeconds(
                UnityEngine.Random.Range(
                    minRange,
                    maxRange
                    )
                );
        }
        
        _spawningEnemies = null;
    }

    private void Update()
    {
        // Collected first so the list is not changed during iteration.
        List<EnemyController> removeList = new List<EnemyController>();

        for (int i = 0; i < _activeEnemies.Count; i++)
        {
            if (!_activeEnemies[i].ReduceTimer(Time.deltaTime)) removeList.Add(_activeEnemies[i]);
        }

        foreach (var item in removeList)
        {
            CallRemove(item);
            RemoveEnemy(item);
        }
    }

    private void RemoveEnemy(EnemyController enemy)
    {
        _activeEnemies.Remove(enemy);

        if (!_spawningEnemies.HasValue && _activeEnemies.Count == 0)
        {
            Debug.Log("You're done!");
            UIManager.Instance.ShowEndOfGame();
        }
    }

    public void CallOnEnemyOrderTaken(EnemyController enemy)
    {
        OnEnemyOrderTaken(enemy);
        AudioManager.Instance.PlayTakeOrder();
    }

    public void CallRemove(EnemyController enemy)
    {
        OnEnemyRemoved(enemy);
        AudioManager.Instance.PlayClientLeaveAlert();
    }

    public void CallGivenFood(EnemyController enemy)
    {
        OnEnemyFoodGiven(enemy);
        AudioManager.Instance.PlayGiven();
    }

    
    private static System.Random systemRandom = new System.Random();
    
    /// <summary>
    /// In-place Fisher–Yates shuffle: n walks down from Count-1 to 1, swapping element n with a
    /// random index in 0..n; lists of zero or one element are unchanged.
    /// </summary>
    public void Shuffle<T>(ref List<T> list)
    {
        int n = list.Count;
        while (n > 1) {
            n--;
            int k = systemRandom.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}

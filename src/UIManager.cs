/*
 * Runs the ordering and cooking UI in response to GameManager's order-taken, food-given and
 * removed events. Each enemy whose order is taken gets an in-world element; the first becomes the
 * current enemy and later ones wait in a queue. ShowCookingMode(true) builds one input row per
 * required key of the current order, HandleCurrentInput marks rows as keys arrive, and finishing
 * all keys moves the enemy to waiting for food and promotes the next queued enemy. When the game
 * ends it clears the enemies and reveals tallies and a 0–3 score step by step.
 */
using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
    public Text KitchenPrompt;

    public GameObject InworldOrderContainer;
    public InworldUIController InworldOrderPrefab;
    
    public GameObject CurrentCookingElement;
    public Text CurrentCookingText;
    public Transform InputListParent;
    public InputListEntryController InputListEntryPrefab;

    public GameObject EndOfGameUI;
    public Text EOGTitle;
    public Text CorrectTitleText;
    public Text IncorrectTitleText;
    public Text CompletedTitleText;
    public Text IgnoredTitleText;

    public Text CorrectText;
    public Text IncorrectText;
    public Text CompletedText;
    public Text IgnoredText;

    public Text ReportText;
    public DelayedAnimation MenuButton;

    /// <summary>
    /// Index of the row in _inputsSpawned awaiting the next key.
    /// </summary>
    private int _currentIndex;

    private EnemyController _currentEnemy;
    private List<InputListEntryController> _inputsSpawned;

    private Dictionary<EnemyController, InworldUIController> _elementsInWorld;
    /// <summary>
    /// Enemies whose orders were taken while another was current, in the order taken; SpecialQueue
    /// lets a leaving enemy be removed from the middle.
    /// </summary>
    private SpecialQueue<EnemyController> _waitingQueue;
    public bool HasEnemy => _currentEnemy != null;

    protected override void Awake()
    {
        base.Awake();

        _elementsInWorld = new Dictionary<EnemyController, InworldUIController>();
        _waitingQueue = new SpecialQueue<EnemyController>();
        _inputsSpawned = new List<InputListEntryController>();

        ShowCookingMode(false);
        ShowKitchenPrompt(false);

        // The Interact binding must already be in KeyDictionary when this runs; the indexer throws
        // if it is missing.
        KitchenPrompt.text = $"Press [{InputMapperManager.Instance.KeyDictionary[InputMapperManager.KeysRequired.Interact]}]";

        EndOfGameUI.SetActive(false);
        EOGTitle.gameObject.SetActive(false);
        CorrectTitleText.gameObject.SetActive(false);
        IncorrectTitleText.gameObject.SetActive(false);
        CompletedTitleText.gameObject.SetActive(false);
        IgnoredTitleText.gameObject.SetActive(false);

        CorrectText.gameObject.SetActive(false);
        IncorrectText.gameObject.SetActive(false);
        CompletedText.gameObject.SetActive(false);
        IgnoredText.gameObject.SetActive(false);
        ReportText.gameObject.SetActive(false);
        
        MenuButton.gameObject.SetActive(false);

        // Handlers are removed in OnDestroy; both need GameManager.Instance to exist.
        GameManager.Instance.OnEnemyOrderTaken += OnEnemyOrderTaken;
        GameManager.Instance.OnEnemyRemoved += OnEnemyRemoved;
        GameManager.Instance.OnEnemyFoodGiven += OnEnemyFoodGiven;
    }

    private void OnDestroy()
    {
        GameManager.Instance.OnEnemyOrderTaken -= OnEnemyOrderTaken;
        GameManager.Instance.OnEnemyRemoved -= OnEnemyRemoved;
        GameManager.Instance.OnEnemyFoodGiven -= OnEnemyFoodGiven;
    }

    private void OnEnemyRemoved(EnemyController enemy)
    {
        // Only enemies with an in-world element, ordered but not yet fed, are handled here; others
        // leave without effect on the UI.
        if(_elementsInWorld.ContainsKey(enemy))
        {
            var item = _elementsInWorld[enemy];
            Destroy(item.gameObject);
            _elementsInWorld.Remove(enemy);
            
            if (_currentEnemy == enemy)
            {
                // If the current enemy leaves, the next queued enemy becomes current, or none.
                _currentEnemy = _waitingQueue.Count > 0 ? _waitingQueue.Dequeue() : null;
                CharacterControls.Instance.CurrentEnemyLeft();
            }
            // Covers an enemy still waiting in the queue; for the former current enemy it finds
            // nothing.
            _waitingQueue.Remove(enemy);
            
            AudioManager.Instance.PlayOrderDisapear();
        }
    }

    public void ShowEndOfGame()
    {
        // Snapshot of every EnemyController left in the scene, taken before they are destroyed one
        // by one 0.1 s apart.
        var enemies = FindObjectsOfType<EnemyController>();

        Timing.RunCoroutine(ShowScoreBoard(enemies));
    }

    private IEnumerator<float> ShowScoreBoard(EnemyController[] enemies)
    {
        foreach (var enemy in enemies)
        {
            Destroy(enemy.gameObject);
            yield return Timing.WaitForSeconds(0.1f);   
        }

        AudioManager.Instance.PlayGameOver();
        yield return Timing.WaitForSeconds(0.5f);
        
        AudioManager.Instance.PlayMenu();
        EndOfGameUI.SetActive(true);
        
        int correct = 0;
        int incorrect = 0;
        int ignored = 0;
        int completed = 0;

        // An eating enemy counts as completed: true statuses are correct, false ones and keys
        // never entered are incorrect. With 4 required keys and statuses true, false, true that
        // gives 2 correct and 2 incorrect. Any other state counts as ignored.
        foreach (var enemy in enemies)
        {
            if (enemy.State == EnemyController.States.Eating)
            {
                completed++;
                incorrect += enemy.CurrentOrder.KeysRequired.Count - enemy.CurrentOrder.Status.Count;
                foreach (var key in enemy.CurrentOrder.Status)
                {
                    if(key) correct++;
                    else incorrect++;
                }
            }
            else
            {
                ignored++;
            }
        }
        
        yield return Timing.WaitForSeconds(0.5f);
        CompletedTitleText.gameObject.SetActive(true);
        CompletedText.gameObject.SetActive(true);
        CompletedText.text = completed.ToString();
        yield return Timing.WaitForSeconds(0.3f);
        IgnoredTitleText.gameObject.SetActive(true);
        IgnoredText.gameObject.SetActive(true);
        IgnoredText.text = ignored.ToString();
        yield return Timing.WaitForSeconds(0.3f);
        CorrectTitleText.gameObject.SetActive(true);
        CorrectText.gameObject.SetActive(true);
        CorrectText.text = correct.ToString();
        yield return Timing.WaitForSeconds(0.3f);
        IncorrectTitleText.gameObject.SetActive(true);
        IncorrectText.gameObject.SetActive(true);
        IncorrectText.text = incorrect.ToString();
        yield return Timing.WaitForSeconds(0.3f);

        // One point each for more completed than ignored, more correct than incorrect, and none
        // ignored; ties earn nothing. Completed 3, ignored 1, correct 10, incorrect 4 gives 2,
        // "Not bad son".
        var score = completed > ignored ? 1 : 0;
        score += correct > incorrect ? 1 : 0;
        score += ignored == 0 ? 1 : 0;
        
        ReportText.gameObject.SetActive(true);
        ReportText.text = score.ToString();
        switch (score)
        {
            case 3:
                EOGTitle.text = "Good job son";
                break;
            case 2:
                EOGTitle.text = "Not bad son";
                break;
            case 1:
                EOGTitle.text = "Seriously son?";
                break;
            default:
                EOGTitle.text = "You're Fired!";
                break;
        }
        EOGTitle.gameObject.SetActive(true);

        AnalyticsManager.Instance.SendCustomEvent("EndOfGame", new Dictionary<string, object>
        {
            {"score", score.ToString()},
            {"correct", correct.ToString()},
            {"incorrect", incorrect.ToString()},
            {"ignored", ignored.ToString()},
            {"completed", completed.ToString()},
        });
        
        yield return Timing.WaitForSeconds(0.5f);
        MenuButton.PlayAnimation();
    }

    private void OnEnemyFoodGiven(EnemyController enemy)
    {
        // Assumes the enemy's order was taken and its element not yet removed; the indexer throws
        // otherwise.
        var element = _elementsInWorld[enemy];
        _elementsInWorld.Remove(enemy);
        Destroy(element.gameObject);
    }

    private void OnEnemyOrderTaken(EnemyController enemy)
    {
        var inworldUI = Instantiate(InworldOrderPrefab, InworldOrderContainer.transform);
        inworldUI.Setup(enemy);
        
        // Add throws if this enemy already has an element.
        _elementsInWorld.Add(enemy, inworldUI);

        if (_currentEnemy == null)
        {
            _currentEnemy = enemy;
        }
        else
        {
            _waitingQueue.Enqueue(enemy);
        }
    }

    public void ShowKitchenPrompt(bool state)
    {
        KitchenPrompt.gameObject.SetActive(state);
        // Showing the prompt also plays a beep; hiding it is silent.
        if(state) AudioManager.Instance.PlayTakeOrderBeep();
    }

    public void ShowCookingMode(bool state)
    {
        // Requires a current enemy. Builds one row per required key, resets the index to the first
        // row and highlights it; turning off destroys all rows.
        if (state)
        {
            CurrentCookingText.text = $"Cooking {_currentEnemy.CurrentOrder.CurrentOrderName}";
            for (int i = 0; i < _currentEnemy.CurrentOrder.KeysRequired.Count; i++)
            {
                var element = Instantiate(InputListEntryPrefab, InputListParent);
                _inputsSpawned.Add(element);
                element.Setup(_currentEnemy.CurrentOrder.KeysRequired[i]);
            }

            _currentIndex = 0;
            HighlightIndex();
        }
        else
        {
            for (int i = 0; i < _inputsSpawned.Count; i++)
            {
                Destroy(_inputsSpawned[i].gameObject);
            }
            _inputsSpawned.Clear();
        }

        CurrentCookingElement.SetActive(state);
    }

    public bool HandleCurrentInput(InputMapperManager.KeysRequired keyInputted)
    {
        // The order's latest status marks the current row. Once Status has as many entries as
        // KeysRequired, for example a third input on a three-key order, the task completes and
        // this returns true; otherwise the next row is highlighted.
        _currentEnemy.CurrentOrder.HandleInput(keyInputted);
        _inputsSpawned[_currentIndex].SetComplete(_currentEnemy.CurrentOrder.Status[_currentEnemy.CurrentOrder.Status.Count - 1]);

        _currentIndex++;
        if (_currentEnemy.CurrentOrder.Status.Count == _currentEnemy.CurrentOrder.KeysRequired.Count)
        {
            OnTaskComplete();
            return true;
        }
        
        HighlightIndex();
        return false;
    }

    private void HighlightIndex()
    {
        _inputsSpawned[_currentIndex].SetHighlighted();
    }

    private void OnTaskComplete()
    {
        // The finished enemy keeps its in-world element until food is given; the next queued
        // enemy, if any, becomes current.
        _currentEnemy.SetWaitingForFoodMode();
        _elementsInWorld[_currentEnemy].UpdateStatus();
        
        _currentEnemy = _waitingQueue.Count > 0 ? _waitingQueue.Dequeue() : null;
    }

}

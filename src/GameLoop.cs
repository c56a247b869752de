/*
 * Runs a round's clock, score and lives. StartRound resumes play, refills the clock, spawns one
 * icon per life and starts a coroutine that counts down and redraws the timer and score. Each
 * result from ClientScript.sendPlayerSolution either adds time-based points or takes a life, then
 * refills the clock for the next client. P toggles pause through GameManager and Escape resumes;
 * with the time scale at 0 the countdown stands still.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameLoop : MonoBehaviour
{
    [Header("Time")]
    public float Minutes;
    public float Seconds;

    /// <summary>
    /// Seconds left for the current client, counting down from Minutes * 60 + Seconds.
    /// </summary>
    private float secTime;
    bool timeActive = false;

    [Header("Score")]
    [SerializeField] private float score;
    [SerializeField] private int lives;
    [SerializeField] private GameObject livesPrefab;
    [SerializeField] private Transform livesParent;
    [SerializeField] private Vector2 livesPos;
    private List<GameObject> livesList = new List<GameObject>();

    [Header("UI")]
    public TMP_Text timerText;
    public TMP_Text scoreText;

    private void Start()
    {
        StartRound();
    }

    private void OnEnable()
    {
        ClientScript.sendPlayerSolution += CheckOption; 
    }

    private void OnDisable()
    {
        ClientScript.sendPlayerSolution -= CheckOption;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            if(GameManager.Instance.state == GAMESTATES.PAUSED)
            {
                Debug.Log("Game Paused");
                GameManager.Instance.ResumeGame();
            }
            else
            {
                GameManager.Instance.PauseGame();
            }
        }


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.Instance.ResumeGame();
        }

    }

    public void StartRound()
    {
        // Relies on GameManager.Instance already being set, which GameManager does in Awake.
        GameManager.Instance.ResumeGame();
        ResetTime();
        SetLives();
        timeActive = true;
        StartCoroutine(StartTimer());
    }
    private void UpdateUI()
    {
        // With 125.7 seconds left this shows "02 : 05".
        int minutes = Mathf.FloorToInt(secTime / 60);
        int seconds = Mathf.FloorToInt(secTime % 60);
        timerText.text = string.Format("{0:00} : {1:00}", minutes, seconds);
        scoreText.text = "Score: " + score.ToString("F0");
    }

    private void CheckOption(bool solution)
    {
        if (solution)
        {
            // Points fall by 10 per second taken, floored at 0. With a 120 second clock and 90
            // seconds left, 30 were used and 1000 - 300 = 700 is added; after 100 seconds or more
            // nothing is added.
            score += Math.Max(1000 - ((Minutes * 60 + Seconds - secTime) * 10),0);
            Debug.Log("Puntuation of " +score);
        }
        else if (lives > 0)
        {
            // Removes the rightmost life icon, while one is left.
            Destroy(livesList[lives - 1]);
            lives--;
        }

        // Only refills secTime; the countdown goes on only if StartTimer's loop has not already
        // ended.
        ResetTime();
    }

    private void SetLives()
    {
        for(int i =0; i<lives;i++)
        {
            GameObject goLive = Instantiate(livesPrefab, livesParent);
            // Icons sit 50 units apart on x in list order, so the last one in livesList is the
            // rightmost.
            goLive.transform.position = new Vector2(livesPos.x + i * 50, livesPos.y);
            livesList.Add(goLive);
        }
    }

    /// <summary>
    /// Counts secTime down every frame until the time runs out; it stops at once if Minutes and
    /// Seconds are both 0.
    /// </summary>
    private IEnumerator StartTimer()
    {
        while (secTime > 0)
        {
            UpdateUI();
            yield return null;
            secTime -= Time.deltaTime;
        }
    }

    public void ModificarTiempo(int nuevosMinutos, int nuevosSegundos)
    {
        Minutes = nuevosMinutos;
        Seconds = nuevosSegundos;

        // Si el tiempo ya está en curso, detenemos la corrutina y la reiniciamos con los nuevos valores
        if (timeActive)
        {
            StopAllCoroutines();  // Detenemos la corrutina actual
        }

        ResetTime();
        StartCoroutine(StartTimer());  // Iniciamos el temporizador con los nuevos valores
    }

    public void ResetTime()
    {
        secTime = Minutes * 60 + Seconds;
    }
}

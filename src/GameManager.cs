/*
 * Keeps one persistent instance that holds the game state and broadcasts each change through
 * OnGameStateChange. It pauses and resumes play by setting Time.timeScale. A second copy removes
 * itself in Awake, so Instance keeps pointing at the first.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GAMESTATES state;
    public static event Action<GAMESTATES> OnGameStateChange;
    public static GameManager Instance;

    private void Awake()
    {
        // Verificar si ya existe una instancia del GameManager
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);  // Esto asegura que el GameManager persista entre escenas
        }
        else if (Instance != this)
        {
            Destroy(gameObject);  // Destruir cualquier GameManager duplicado
        }
    }
    private void Start()
    {
        UpdateGameState(GAMESTATES.PLAYING);
    }

    public void UpdateGameState(GAMESTATES newState)
    {
        state = newState;

        // No state has its own handling here; every change is only stored and broadcast below.
        switch (state)
        {
            case GAMESTATES.PLAYING:
                break;
            case GAMESTATES.PAUSED:
                break;
            case GAMESTATES.VICTORY:
                break;
            case GAMESTATES.LOOSE:
                break;
            case GAMESTATES.NULL:
                break;
        }

        OnGameStateChange?.Invoke(newState);

    }

    public void PauseGame()
    {
        // A time scale of 0 makes Time.deltaTime 0, which freezes GameLoop's countdown.
        Time.timeScale = 0;
        Instance.UpdateGameState(GAMESTATES.PAUSED);
    }   


    public void ResumeGame()
    {
        Time.timeScale = 1;
        Instance.UpdateGameState(GAMESTATES.PLAYING);
    }
}

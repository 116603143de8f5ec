/*
 * Counts the shared static currentTime down from TimeLimit by each frame's deltaTime while
 * GameIsRunning, never below zero.
 */
using System;
using UnityEngine;

public class TimerController : MonoBehaviour
{
    // Seconds left in the level.
    public static float currentTime;

    public float TimeLimit = 60f;
    public bool GameIsRunning = true;

    void Start()
    {
        currentTime = TimeLimit;
    }

    void Update()
    {
        if (GameIsRunning)
        {
            currentTime = Math.Max(currentTime - Time.deltaTime, 0f);
        }
    }
}

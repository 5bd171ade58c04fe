using UnityEngine;

/// <summary>
/// Counts a turn down in scaled time and raises OnTimerEnd once when it runs out. While
/// isNeedStopTimer is set the countdown is dropped and nothing is raised.
/// </summary>
public class StepTimer : MonoBehaviour
{
    public event System.Action OnTimerEnd;

    public bool isNeedStopTimer;

    float timeLeft;
    bool isRunning;

    public void StartTimer(float seconds)
    {
        timeLeft = seconds;
        isRunning = true;
    }

    void Update()
    {
        if (isNeedStopTimer)
        {
            isRunning = false;
        }
        if (!isRunning)
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            isRunning = false;
            OnTimerEnd();
        }
    }
}

/*
 * Adds the frame time to the elapsed match time on every frame while not stopped, and pushes the
 * value to a StopwatchView. Survival shows the time counting up; other challenges show starOneTime
 * minus the elapsed time, counting down. Play, Stop and an OnGamePause message all set the same
 * stopped flag.
 */
using UnityEngine;

public class StopwatchController : MonoBehaviour {
	#region Public properties
	/// <summary>
	/// Returns elapsed seconds, the same value as activeTime.
	/// </summary>
	public float Countdown {
		get {
			return activeTime;
		}
	}
    
    public bool runsOffline = true;
	#endregion
    
	#region Private properties
	public bool stopped = false;
	public float activeTime;
	private float timeBeforePause;
	public StopwatchView view;
	#endregion
    
	#region MonoBehaviour lifecycle
	void Start() {
	}
	
	void Update() {

		if(stopped)
		    return;
		activeTime += Time.deltaTime;

		if(view != null)
		{
		        if(msChallenge.currentSettings.Type == ChallengeType.Survival)
		        {
		            view.UpdateTimer(activeTime);
		        }
		        else
		        {
		            view.UpdateTimer(msChallenge.currentSettings.starOneTime - activeTime);
		        }
		}	
	}
	
    public void OnApplicationPause(bool paused) 
    {
    }
    
	void OnGamePause(bool isPaused) 
	{
		Debug.Log("[Stopwatch] pause: " + isPaused);
		stopped = isPaused;
	}
	#endregion
    
	#region Public methods
	public void Play() {
		stopped = false;
	}
	
	public void Stop() {
		stopped = true;
	}

    public void GreyOut()
    {
        view.GreyStyle();
    }
	#endregion
}

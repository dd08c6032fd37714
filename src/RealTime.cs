/*
 * Keeps a clock based on realtimeSinceStartup: either static getter creates a hidden object that
 * persists across scenes on first use, and its per-frame Update stores the current time and the
 * gap since the last frame.
 */
using UnityEngine;

public class RealTime : MonoBehaviour
{
    private static RealTime instance;
    private float _time;
    private float _deltaTime;
    
    public static float Time
    {
        get
        {
            if (instance == null)
            {
                GameObject gameObject = new GameObject("_RealTime");
                GameObject.DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<RealTime>();
                // Seeding _time makes the first Update measure from creation, not from zero; until
                // then deltaTime reads 0.
                instance._time = UnityEngine.Time.realtimeSinceStartup;
            }
            return instance._time;
        }
    }
            
    public static float deltaTime
    {
        get
        {
            if (instance == null)
            {
                GameObject gameObject = new GameObject("_RealTime");
                GameObject.DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<RealTime>();
                instance._time = UnityEngine.Time.realtimeSinceStartup;
            }
            return instance._deltaTime;
        }
    }
    
    protected void Update()
    {
        float __time = UnityEngine.Time.realtimeSinceStartup;
        // Clamp01 limits the step to one second, so a 3.5 s stall yields 1, and a negative
        // difference yields 0.
        _deltaTime = Mathf.Clamp01(__time - _time);
        _time = __time;
    }
}

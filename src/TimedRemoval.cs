/*
 * Destroys its GameObject once DestroyTime seconds have passed; Start turns that delay into an
 * absolute Time.time deadline.
 */
using UnityEngine;

public class TimedRemoval : MonoBehaviour {
    public float DestroyTime = 0;

    void Start()
    {
        DestroyTime += Time.time;
    }

    void Update()
    {
        if (Time.time > DestroyTime)
        {
            Destroy(gameObject);
            enabled = false;
        }
    }
}

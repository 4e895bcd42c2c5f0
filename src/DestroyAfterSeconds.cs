/*
 * Destroys its GameObject once GameManager.time passes the time recorded at Start plus `seconds`.
 */
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    public float seconds;
    private float startTime;

    private void Start()
    {
        startTime = GameManager.time;
    }

    private void Update()
    {
        if ((startTime + seconds) < GameManager.time)
        {
            Object.Destroy(gameObject);
        }
    }
}

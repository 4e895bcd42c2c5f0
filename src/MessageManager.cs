/*
 * Subscribes to score-change events while enabled and unsubscribes when disabled. The handler has
 * an empty body.
 */
using UnityEngine;


public class MessageManager : MonoBehaviour {

	void OnEnable () {
        EventManager.Current.OnScoreChanged += ScoreChangedHandler;
    }

    void OnDisable () {
        EventManager.Current.OnScoreChanged -= ScoreChangedHandler;
    }

    private void ScoreChangedHandler(ScoreChangedEventArgs e) {
    }
}

/*
 * Keeps the current level as a singleton and raises it over game time. While the game runs
 * normally, Update raises the level once Settings.secondsBetweenLevelChange has passed since the
 * last change, up to Settings.maxLevel. Reaching a new personal best saves AppData.highestLevel
 * and raises an event.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public static LevelManager Current;

    public int level;

    private float lastLevelChangeAt;

    void Awake() {
        if (Current == null) {
            Current = this;
        }
    }

	// Update is called once per frame
	void Update () {		

		if (GameManager.Current.state == GameState.Running && GameManager.Current.runningState == RunningState.Normal) {
			// After Reset sets lastLevelChangeAt to 0, with a 30 s interval the first increase
			// happens once GameManager.time passes 30.
			if (lastLevelChangeAt + Settings.Current.secondsBetweenLevelChange < GameManager.time) {
				IncreaseLevel();
			}
		}
	}

    public void Reset(int initialLevel) {
        lastLevelChangeAt = 0f;
        level = initialLevel;
        EventManager.Current.RaiseLevelChanged();
    }

    void OnEnable() {
			
	}

    void OnDisable() {
       
    }

	void IncreaseLevel() {

        if (level == Settings.Current.maxLevel) {
            return;
        }

        lastLevelChangeAt = GameManager.time;
        level++;

        if (level > AppDataManager.AppData.highestLevel) {

            // Increase the highest level

            AppDataManager.AppData.highestLevel = level;
            AppDataManager.Save();

            EventManager.Current.RaiseHighestLevelIncreased(level);
        }

        EventManager.Current.RaiseLevelChanged();
	}

}

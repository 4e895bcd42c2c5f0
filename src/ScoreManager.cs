/*
 * Tracks the running score as a singleton and turns game events into points. Completed layers
 * score their blocks' values times the number of layers times the level. Cut-off blocks score a
 * fixed amount each, times the level. Each change raises a score event, and a score past the
 * stored highscore is saved. The new-highscore event fires once per game, until Reset clears the
 * flag.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

    public static ScoreManager Current;

    public int score;
    public bool hasAchievedNewHighscore;

    void Awake() {
        if (Current == null) {
            Current = this;
        }
    }

    public void Reset () {
        score = 0;
        hasAchievedNewHighscore = false;
        EventManager.Current.RaiseScoreChanged(0, 0, 0);
    }

    void OnEnable() {
        EventManager.Current.OnLayersCompleted += OnLayersCompletedHandler;
        EventManager.Current.OnBlocksCutOff += OnBlocksCutOffHandler;
    }

    

    void OnDisable()
    {
        EventManager.Current.OnLayersCompleted -= OnLayersCompletedHandler;
        EventManager.Current.OnBlocksCutOff -= OnBlocksCutOffHandler;
    }

    /// <summary>
    /// Each cut-off block is worth pointsForCutOffBlock, with no multi-layer multiplier, times the
    /// level.
    /// </summary>
    void OnBlocksCutOffHandler(MultiBlockEventArgs e) {
        int levelMultiplier = LevelManager.Current.level;
        int scoreDelta = e.Blocks.Count * Settings.Current.pointsForCutOffBlock;
        ChangeScore(scoreDelta, 1, levelMultiplier);
    }

    void OnLayersCompletedHandler(MultiLayerEventArgs e) {

        // Do score changing logic here

        // NOTE: could break things a little if more than one reference
        // of a group to the same block is held
        int multiLayerMultiplier = e.Layers.Count;
        int levelMultiplier = LevelManager.Current.level;
        int scoreDelta = 0;
        foreach (var layer in e.Layers) {
            foreach (var block in layer.Blocks) {
                scoreDelta += block.value;
            }
        }
        ChangeScore(scoreDelta, multiLayerMultiplier, levelMultiplier);
    }

    void ChangeScore(int deltaScore, int multiLayermultiplier, int levelMultiplier) {
        score += deltaScore * multiLayermultiplier * levelMultiplier;

        // The event carries the unmultiplied delta and both multipliers, not the points actually
        // added.
        EventManager.Current.RaiseScoreChanged(deltaScore, multiLayermultiplier, levelMultiplier);

        if (score > AppDataManager.AppData.highscore) {

            // Increase high score
            AppDataManager.AppData.highscore = score;
            // Saves on every increase past the highscore, not only on the first one in a game.
            AppDataManager.Save();

            if (!hasAchievedNewHighscore) {
                hasAchievedNewHighscore = true;
                EventManager.Current.RaiseNewHighscore();
            }
        }
    }

}

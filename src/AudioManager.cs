/*
 * Plays one-shot sound effects through the AudioSource on its own object, only while the saved
 * record has sound enabled. The first instance to wake becomes Current.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public static AudioManager Current;

    public AudioClip sfxButtonClick;
    public AudioClip sfxBombExplode;
    public AudioClip sfxCompleteSquare;
    public AudioClip sfxGameOver;
    public AudioClip sfxGameStart;

    void Awake() {
        if (Current == null) {
            Current = this;
        }
    }

    public void PlaySfx(AudioClip clip) {
        if (AppDataManager.AppData.isSoundEnabled) {
            GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
}

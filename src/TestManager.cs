using UnityEngine;


/// <summary>
/// Mainly used for quickly testing / implementing things - creates a group with all the parts sticking up
/// </summary>
public class TestManager : MonoBehaviour {

    public GameObject testGroupPrefab;
    public bool doContinueAfter;

    void Awake() {
        // Outside debug builds this object disables itself, so the test spawning below never runs.
        if (!Debug.isDebugBuild) {
            gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start() {
        GameManager.Current.spawner.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update() {

        // The regular spawner is forced off every frame, so it only stays on through the
        // doContinueAfter branch, which also disables this manager.
        GameManager.Current.spawner.gameObject.SetActive(false);

        if (Input.GetKeyDown(KeyCode.T)) {

            // spawn at player position
            GameObject testGroup = Instantiate(testGroupPrefab, GameManager.Current.player.transform.position + new Vector3(-1f, -1f, 0f), Quaternion.identity);
            // The new group must be written into the grid so collisions with it are detected.
            testGroup.GetComponent<Group>().updateGrid();

            // Set spawner enabled & spawn the next group

            if (doContinueAfter) {
                GameManager.Current.spawner.isEnabled = true;
                GameManager.Current.spawner.gameObject.SetActive(true);
                this.gameObject.SetActive(false);
            }
        }
    }
}

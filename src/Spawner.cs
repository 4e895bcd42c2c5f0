/*
 * Chooses and spawns block groups: DecideNext picks a random group different from the last, and
 * places a copy as a preview at the up-next marker. SpawnNext waits, spawns the chosen group at
 * the top centre of the grid, then picks the next preview. A swap-next event rerolls the preview,
 * and StopSpawner halts everything by clearing isEnabled and stopping this component's coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public bool isEnabled;

    public GameObject[] groups;
    public GameObject upNextTopLeft;

    GameObject nextGroupObj;
    /// <summary>
    /// Index into groups of the current preview; -1 means none has been chosen yet.
    /// </summary>
    int nextGroupIndex = -1;

    void OnEnable()
    {
        EventManager.Current.OnFeatureSwapNext += OnFeatureSwapNextHandler;
    }

    void OnDisable()
    {
        EventManager.Current.OnFeatureSwapNext -= OnFeatureSwapNextHandler;
    }

    void OnFeatureSwapNextHandler(System.EventArgs e)
    {
        StartCoroutine(DecideNext());
    }

    public string GetNameOfNextGroup()
    {
        return (nextGroupObj != null) ? nextGroupObj.name : string.Empty;
    }

    public IEnumerator DecideNext()
    {
        if (gameObject.activeSelf && isEnabled)
        {
            // The old preview animates out and is destroyed two seconds later.
            if (nextGroupObj != null)
            {
                StartCoroutine(nextGroupObj.GetComponent<Group>().StartDelete());
                nextGroupObj.GetComponent<Group>().DestroyInSeconds(2f);
            }

            int index = -1;

            // Rerolls until the index differs from the previous pick, so the same group does not
            // preview twice in a row; starting at -1 forces at least one roll.
            while (index == -1 || index == nextGroupIndex)
            {
                index = Random.Range(0, groups.Length);
            }

            nextGroupIndex = index;
            nextGroupObj = Instantiate(groups[nextGroupIndex]);

            nextGroupObj.tag = "NextGroup";
            Group script = nextGroupObj.GetComponent<Group>();
            StartCoroutine(script.InitPosition(upNextTopLeft.transform.position, false));
        }

        yield return null;
    }

    public IEnumerator SpawnNext(float initialDelay)
    {
        yield return new WaitForSeconds(initialDelay);

        if (gameObject.activeSelf && isEnabled)
        {

            // On the first spawn no preview exists yet, so a group is picked directly.
            if (nextGroupIndex == -1)
            {
                nextGroupIndex = Random.Range(0, groups.Length);
            }

            var newGroup = Instantiate(groups[nextGroupIndex]);
            // Integer division centres the group: with w = 10 and h = 20 the position is (4, 19);
            // with w = 9 it is (3, 19).
            Vector2 pos = new Vector2((Grid.Current.w / 2) - 1, Grid.Current.h - 1);
            var script = newGroup.GetComponent<Group>();
            StartCoroutine(script.InitPosition(pos, true));

            // Checked as soon as StartCoroutine returns, this reflects only the part of
            // InitPosition that ran before its first yield.
            if (script.hasPositionInit)
            {
                StartCoroutine(DecideNext());
            }
        }
    }

    public IEnumerator StartUpNextHide()
    {
        if (nextGroupObj)
        {
            StartCoroutine(nextGroupObj.GetComponent<Group>().StartDelete());
        }

        var blocks = upNextTopLeft.transform.parent.GetComponentsInChildren<PlaceholderBlock>();
        foreach (var block in blocks)
        {
            StartCoroutine(block.StartHide());
        }

        yield return null;
    }

    public IEnumerator StartUpNextShow()
    {
        var blocks = upNextTopLeft.transform.parent.GetComponentsInChildren<PlaceholderBlock>();
        foreach (var block in blocks)
        {
            StartCoroutine(block.StartAppear());
        }

        yield return null;
    }

    public void StopSpawner()
    {
        // Also stops group coroutines started through this component, such as preview placement
        // and a pending SpawnNext delay.
        StopAllCoroutines();
        isEnabled = false;
    }

    public IEnumerator StartSpawner()
    {
        gameObject.SetActive(true);
        isEnabled = true;
        StartCoroutine(StartUpNextShow());
        yield return null;
    }

}

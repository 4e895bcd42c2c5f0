using UnityEngine;
using UnityEngine.UI;

public class CountTo : MonoBehaviour
{
    private int targetAmount;
    private bool doBegin;

    private void Update()
    {
        if (doBegin)
        {
            doBegin = false;
            StartCoroutine(DoCount());
        }
    }

    // Counts up from zero to the given target amount
    public void BeginCount(int targetAmount)
    {
        this.targetAmount = targetAmount;
        // Zero is written at once since there is nothing to animate.
        if (targetAmount == 0)
        {
            GetComponent<Text>().text = "0";
        }
        else
        {
            // Counting starts on the next Update
            doBegin = true;
        }
    }

    private System.Collections.IEnumerator DoCount()
    {
        float timer = 0; // Timer to count up
        // The last step may stop short of the target, so the exact value is written after the
        // loop.
        while (timer <= AnimationController.Current.countToDurationSeconds)
        {
            float amount = Mathf.Lerp(0, targetAmount, timer / AnimationController.Current.countToDurationSeconds); // Lerp till targetAmount
            GetComponent<Text>().text = ((int)amount).ToString(); // Slap that value into the label
            timer += Time.deltaTime; // Incease timer by the time it's been since last Update()
            yield return 0;
        }
        GetComponent<Text>().text = targetAmount.ToString();
    }
}

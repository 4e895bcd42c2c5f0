// The UI effects, on objects built as a scene would hold them (nothing in the project uses them yet).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds UI objects on the current canvas, advances time with Run waits and checks the
/// board's text lines and component state. A check between two waits expects a midway value within
/// a range. The final check comes only after the full duration has passed.
/// </summary>
public class EffectsTests : Play
{
    /// <summary>
    /// Adds a RectTransform ahead of the given components and parents the object under parent, or
    /// under the current canvas when parent is null. Passing false keeps its local values as set.
    /// </summary>
    static GameObject OnCanvas(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        go.transform.SetParent(parent ?? CanvasManager.Current.canvas.transform, false);
        return go;
    }

    [Fact]
    public void CountToWritesZeroAtOnceAndCountsUpToItsTarget()
    {
        CountTo count = OnCanvas("Count", null, typeof(Text), typeof(CountTo)).GetComponent<CountTo>();
        count.BeginCount(0);
        Assert.Equal("Count: 0", Board().Last());
        count.BeginCount(200);
        // Counting to 200 should take about half a second: 0.25 s in, the bare number lies between
        // 50 and 150, and 0.55 s in, it reads exactly 200.
        Run("wait 0.25");
        int halfway = int.Parse(count.GetComponent<Text>().text);
        Assert.InRange(halfway, 50, 150);
        Run("wait 0.3");
        Assert.Equal("Count: 200", Board().Last());
    }

    [Fact]
    public void FadingFadesInThenOutAndDeactivates()
    {
        GameObject panel = OnCanvas("Panel", null, typeof(CanvasGroup), typeof(Fading));
        // With fadeTime 0.5, alpha starts at 0, lies in 0.3–0.7 at 0.25 s and reaches 1 by 0.55 s.
        // Fading out mirrors this, and the panel deactivates only after the fade ends.
        panel.GetComponent<Fading>().fadeTime = 0.5f;
        CanvasGroup group = panel.GetComponent<CanvasGroup>();
        panel.GetComponent<Fading>().BeginFadeIn();
        Assert.Equal(0f, group.alpha);
        Run("wait 0.25");
        Assert.InRange(group.alpha, 0.3f, 0.7f);
        Run("wait 0.3");
        Assert.Equal(1f, group.alpha);
        panel.GetComponent<Fading>().BeginFadeOut();
        Run("wait 0.25");
        Assert.InRange(group.alpha, 0.3f, 0.7f);
        Assert.True(panel.activeSelf);
        Run("wait 0.3");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void AGameMessageFloatsDownAndGoesAfterItsTimeToLive()
    {
        StartGame();
        GameObject message = OnCanvas("GameMessage", null, typeof(Image), typeof(Animator));
        OnCanvas("Text", message.transform, typeof(Text));
        GameMessage script = message.AddComponent<GameMessage>();
        // With timeToLive 1, the image alpha is exactly 0.5 at 0.5 s. At 1.1 s the hide animation
        // plays and the text remains, and by 1.6 s the object is destroyed.
        script.timeToLive = 1f;
        script.InitWithMessage(new Vector3(5f, 5f, 0f), "+80");
        Assert.Equal(Vector3.zero, message.transform.localPosition);
        Assert.Equal("Text: +80", Board().Last());
        Run("wait 0.5");
        Assert.True(message.transform.localPosition.y < -5f);
        Assert.Equal(0.5f, message.GetComponent<Image>().color.a);
        Run("wait 0.6");
        Assert.Equal("GameViewGameMessageHide", message.GetComponent<Animator>().playing);
        Assert.Equal("Text: +80", Board().Last());
        Run("wait 0.5");
        Assert.True(message == null);
        Assert.DoesNotContain("Text: +80", Board());
    }

    [Fact]
    public void DestroyAfterSecondsCountsGameTimeOnly()
    {
        var idle = new GameObject("Idle", typeof(DestroyAfterSeconds));
        idle.GetComponent<DestroyAfterSeconds>().seconds = 1f;
        // Idle outlives its second because no game is running. Once a game runs, Spark's 1 s ends
        // between 0.8 s and 1.1 s.
        Run("wait 2");
        Assert.False(idle == null);
        StartGame();
        var spark = new GameObject("Spark", typeof(DestroyAfterSeconds));
        spark.GetComponent<DestroyAfterSeconds>().seconds = 1f;
        Run("wait 0.8");
        Assert.False(spark == null);
        Run("wait 0.3");
        Assert.True(spark == null);
    }
}

/*
 * Builds a HeartManager from plain objects and checks how it uses time: a start button held at
 * first, six heart slots shown as on, off or locked, and a refill timer that brings back a heart
 * every iSecPerFillaHeart seconds.
 */
using UnityEngine.UI;

public class HeartTests : World
{
    HeartManager Hearts()
    {
        // The manager is created inactive so that its fields can be set before the test activates
        // it.
        var hearts = Inactive<HeartManager>("HeartManager");
        hearts.m_StartButton = Button("Start");
        hearts.m_RefillButton = Button("Refill");
        hearts.m_HeartOnList = Slots("On");
        hearts.m_HeartOffList = Slots("Off");
        hearts.m_HeartLockedList = Slots("Locked");
        hearts.Text_HeartTime = new GameObject("Time").AddComponent<Text>();
        return hearts;
    }

    static AnimatedButton Button(string name)
    {
        var button = new GameObject(name).AddComponent<AnimatedButton>();
        button.gameObject.AddComponent<Image>();
        var label = new GameObject(name + "Text").AddComponent<Text>();
        label.transform.SetParent(button.transform);
        return button;
    }

    static List<GameObject> Slots(string name) => Enumerable.Range(0, 6).Select(i => new GameObject(name + i)).ToList();

    [Fact]
    public void A_spent_heart_comes_back_after_600_seconds_and_the_timer_counts_down()
    {
        var hearts = Hearts();
        hearts.gameObject.SetActive(true);
        Assert.False(hearts.m_StartButton.enabled);          // held for the first second
        Host.Run(1.5f);
        Assert.True(hearts.m_StartButton.enabled);
        Assert.Equal(4, hearts.iCurrHeartCount);
        // Four of the six slots are on, and slots 4 and 5 show as locked.
        Assert.Equal(new[] { true, true, true, true, false, false }, hearts.m_HeartOnList.Select(h => h.activeSelf));
        Assert.Equal(new[] { false, false, false, false, true, true }, hearts.m_HeartLockedList.Select(h => h.activeSelf));

        hearts.iCurrHeartCount = 3;
        // With 600 s per heart, the timer has 595 s left 5 s later and shows them as 9: 55.
        hearts.iRemainSec = hearts.iSecPerFillaHeart;
        Host.Run(5f);
        Assert.Equal("9: 55", hearts.Text_HeartTime.text);
        Assert.Equal(3, hearts.iCurrHeartCount);

        Host.Run(600f);
        Assert.Equal(4, hearts.iCurrHeartCount);
        // Back at the full four hearts, the timer shows 0: 00.
        Assert.Equal("0: 00", hearts.Text_HeartTime.text);
    }
}

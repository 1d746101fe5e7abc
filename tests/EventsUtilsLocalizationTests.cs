/*
 * Exercises the event hub, counters, timers, random picking and language switching on the fresh
 * engine that EngineFixture gives each test. Counters change through Storage.Instance.assign, and
 * each test reads the effect through a listener, an Animator parameter, an achievement callback or
 * Storage.get. Timers and frame-driven components act only once Host.Frame or Host.Run moves the
 * engine on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class EventsUtilsLocalizationTests : EngineFixture
{
    [Fact]
    public void CounterListenerFiresOnAssignAndGoesAfterStopListening()
    {
        int fired = 0;
        // Counting calls rather than setting a flag shows that one assign raises the
        // "counters:key" event exactly once.
        UnityAction listener = () => fired++;
        EventManager.StartListening("counters:key", listener);
        Storage.Instance.assign("counters", "key", 1);
        Assert.Equal(1, fired);

        EventManager.StopListening("counters:key", listener);
        Storage.Instance.assign("counters", "key", 1);
        Assert.Equal(1, fired);
        // assign adds to the stored value: two assigns of 1 leave 2, so the second assign still
        // changed the counter even though no listener heard it.
        Assert.Equal(2, Storage.Instance.get("key"));
    }

    [Fact]
    public void PlushFollowsItsCounter()
    {
        var plush = new GameObject("plush");
        var anim = plush.AddComponent<Animator>();
        plush.AddComponent<Plush>();
        // The frame lets Plush start before the counter changes, so its listener is in place when
        // the assign fires.
        Host.Frame();
        Storage.Instance.assign("counters", "plush_bones", 3);
        Assert.Equal(3, anim.GetInteger("bones"));
    }

    // Achievment.stop_listening passes a new delegate over the same method: it must still go.
    [Fact]
    public void CompletedAchievmentStopsListening()
    {
        int completed = 0;
        var ach = new Achievment { id = "bones", condition = new[] { new Condition("counters", "bones", 2) } };
        // The second callback runs when the condition is met; the first is given an empty body
        // here.
        ach.init((n, b, v) => { }, n => completed++);
        Storage.Instance.assign("counters", "bones", 1);
        Assert.Equal(0, completed);
        Storage.Instance.assign("counters", "bones", 1);
        // Two assigns of 1 bring bones to 2, which meets the condition.
        Assert.Equal(1, completed);
        Storage.Instance.assign("counters", "bones", 1);
        // At 3 the condition would still pass, so a second call here would mean the listener was
        // still attached.
        Assert.Equal(1, completed);
    }

    [Fact]
    public void SetTimeOutFiresAfterItsDelay()
    {
        bool fired = false, fired2 = false;
        Utils.SetTimeOut(() => fired = true, 1);
        Singleton<Utils>.Instance.setTimeOut(() => fired2 = true, 0.5f);
        // At 0.4 s neither delay has passed; at 0.7 s the 0.5 s one has and the 1 s one has not;
        // at 1.1 s both have.
        Host.Run(0.4f);
        Assert.False(fired2);
        Host.Run(0.3f);
        Assert.True(fired2);
        Assert.False(fired);
        Host.Run(0.4f);
        Assert.True(fired);
    }

    [Fact]
    public void SetTimeOutWaitsWhileTimeIsStopped()
    {
        bool fired = false;
        Utils.SetTimeOut(() => fired = true, 0.5f);
        Time.timeScale = 0;
        // With timeScale 0 a whole second of running counts for nothing; only the 0.6 s after time
        // is restored passes the 0.5 s delay.
        Host.Run(1);
        Assert.False(fired);
        Time.timeScale = 1;
        Host.Run(0.6f);
        Assert.True(fired);
    }

    [Fact]
    public void RandNeverReturnsExceptWhenAnotherItemExists()
    {
        var names = new[] { "a", "b", "c" };
        var picks = Enumerable.Range(0, 300).Select(_ => Utils.Rand(names, "b")).ToList();
        Assert.DoesNotContain("b", picks);
        Assert.Contains("a", picks);
        Assert.Contains("c", picks);
        // When the excluded item is the only one, it is returned anyway.
        Assert.Equal("b", Utils.Rand(new[] { "b" }, "b"));
        Assert.Contains(Utils.Rand(names), names);
    }

    [Fact]
    public void ChangeLanguageTranslatesAndSwapsLocalizedSprites()
    {
        Sprite rus = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        Sprite eng = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        var sign = new GameObject("sign");
        var renderer = sign.AddComponent<SpriteRenderer>();
        var localizator = sign.AddComponent<SpriteLocalizator>();
        localizator.rus = rus;
        localizator.eng = eng;
        var button = new GameObject("language").AddComponent<Button>();
        button.onClick.AddListener(Singleton<SettingsMenuManager>.Instance.change_language);
        // The frame lets SpriteLocalizator apply the starting language, Russian, before the first
        // asserts.
        Host.Frame();
        Assert.Same(rus, renderer.sprite);
        Assert.True(Localization.isRus());
        Assert.Equal("Старый ключ", Localization.tr("Старый ключ"));

        button.onClick.Invoke();
        Assert.Same(eng, renderer.sprite);
        Assert.Equal("Old key", Localization.tr("Старый ключ"));
        // A string with no translation comes back unchanged.
        Assert.Equal("Нет такой строки", Localization.tr("Нет такой строки"));
        // The chosen language is kept in PlayerPrefs under "language", with English stored as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("language"));

        button.onClick.Invoke();
        Assert.Same(rus, renderer.sprite);
        Assert.Equal("Старый ключ", Localization.tr("Старый ключ"));
    }
}

using System.Linq;
using Completed;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class DialogTests : EngineFixture
{
    const string closing = "Ладно, мне пора. Спасибо за рассказ, бабушка, я обязательно загляну в ту кладовку и посмотрю, что там гудит по ночам.";
    DialogManager2 manager;
    Transform list;
    DialogAction granny;

    // Hero, actions, cursor, portraits and the dialog window as the location holds them; granny talks.
    void Scene()
    {
        new GameObject("hero").AddComponent<MainCharacter>();
        TestScene.Actions();
        Inactive<DialogImagesStorage>(Vector3.zero, i => i.sprites = new[] { "hero", "granny", "granny_angry" }.Select(Sprite.Blank).ToArray());
        manager = TestScene.Dialog();
        list = manager.content_rect_transform;
        manager.close_button.AddComponent<Button>().onClick.AddListener(manager.close);

        granny = new GameObject("granny").AddComponent<DialogAction>();
        granny.dialog = Resources.Load<TextAsset>("DialogTests_granny");
        granny.reward = new Reward("counters", "dlg_talks", 1);
        Host.Frame();
        granny.self_execute();
        manager.SendMessage("onDialogOpenEvent"); // the opening animation's event
        Host.Frame();
    }

    TextMeshProUGUI[] Shown(string prefix) => list.Cast<Transform>()
        .Where(t => t.gameObject.activeSelf && t.name.StartsWith(prefix))
        .Select(t => t.Find("TextMeshPro").GetComponent<TextMeshProUGUI>()).ToArray();

    string Page() => Shown("text_example").Single().text;
    int[] Dimmed() => Shown("choice_example").Select(c => (int)((Color32)c.color).r).ToArray();
    string Companion() => manager.companion_sprite_object.GetComponent<Image>().sprite.name;
    float Counter(string key) => Storage.Instance.get(key);

    // Completes the page if it is still typing, then moves on.
    void Advance()
    {
        if (manager.process_en != null) Click();
        Click();
    }

    void Pick(int number)
    {
        Shown("choice_example")[number - 1].GetComponent<Button>().onClick.Invoke();
        Host.Frame();
    }

    [Fact]
    public void DialogPagesLinksRandomLinksRewardsAndClosingLine()
    {
        Scene();
        Assert.Equal(1, Counter("dlg_talks"));
        Assert.True(manager.right_part.activeSelf);
        Assert.Equal("granny", Companion());

        // The long first replica is two pages; each types out, a click completes it, the next advances.
        Assert.Contains("<color=#00000000>", Page());
        Click();
        Assert.StartsWith("Эту квартиру", Page());
        Assert.EndsWith("и гул вернулся.", Page());
        Click();
        Click();
        Assert.Equal("Так что будь осторожен, милок.", Page());
        Assert.Equal(0, Counter("dlg_met"));
        Click();
        Assert.Equal(1, Counter("dlg_met"));

        // Its link leads to the hub; only choices whose condition passes are listed, long ones shortened.
        Advance();
        var choices = Shown("choice_example").Select(c => c.text).ToArray();
        Assert.Equal(new[] { "1. Кто вы?", "2. Что это за гул?" }, choices.Take(2));
        Assert.StartsWith("3. Ладно, мне пора.", choices[2]);
        Assert.NotEqual("3. " + closing, choices[2]);
        Assert.Equal(new[] { 202, 202, 202 }, Dimmed());

        Pick(1);
        Assert.Equal(1, Counter("dlg_asked"));
        Click();
        Assert.Equal("Соседка.", Page());
        Click();
        Advance();
        Assert.Equal(new[] { 52, 202, 202 }, Dimmed());

        // Random links are taken in turn.
        Pick(2);
        Click();
        Assert.Equal("Не знаю.", Page());
        Click();
        Advance();
        Pick(2);
        Click();
        Assert.Equal("Трубы.", Page());
        Click();
        Advance();
        Assert.Equal(new[] { 52, 52, 202 }, Dimmed());

        // A long exit choice is said in full as a closing line; the next click closes the dialog.
        Pick(3);
        Assert.Equal(closing, Page());
        Assert.True(manager.isOpen);
        Click();
        Assert.False(manager.isOpen);
        Assert.False(ActionsManager.Instance.haveCurAction());
        // Reopened while the closing animation plays, the window keeps its content.
        granny.self_execute();
        Host.Run(1);
        Assert.True(manager.content.activeSelf);
        manager.close();
        Host.Run(1);
        Assert.False(manager.content.activeSelf);
        Assert.Empty(Shown(""));
    }

    // The last passing starter and sprite condition win; the close button or a short exit choice ends at once.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StarterOpensItsReplicaAndDialogEndsByCloseButtonOrExitChoice(bool button)
    {
        Storage.Instance.assign("counters", "dlg_met", 1);
        Storage.Instance.assign("counters", "dlg_bye", 1);
        Scene();
        Assert.Equal("granny_angry", Companion());
        Click();
        Assert.Equal("Снова ты.", Page());
        Click();
        Advance();
        Assert.Equal("4. Пока.", Shown("choice_example")[3].text);
        Assert.True(manager.close_button.activeSelf);

        if (button) manager.close_button.GetComponent<Button>().onClick.Invoke();
        else Pick(4);
        Assert.False(manager.isOpen);
        Assert.False(manager.close_button.activeSelf);
        Assert.False(ActionsManager.Instance.haveCurAction());
        Assert.Equal(button ? 0 : 1, Counter("d_link_" + "Пока.".GetHashCode()));
    }

    // A replica's or closing line's last words stay on the page even with no punctuation after them.
    [Theory]
    [InlineData("Вот и всё")]
    [InlineData("Звони на номер 42")]
    [InlineData("Написано: «Не входить»")]
    public void PageKeepsTextEndingWithoutPunctuation(string text)
    {
        var part = new DialogPart2(null, new Replica { text = text });
        Assert.Equal(text, part.parts.Single().text);
        part.devide_into_sentences_last_replica("Ну, " + text);
        Assert.Equal("Ну, " + text, part.last_replica.Single());
    }

    // Pages queue a long previous choice (left), the replica (right), then its only passing choice (left).
    [Fact]
    public void PagesQueuePreviousChoiceReplicaThenOnlyPassingChoice()
    {
        var said = new Choice { text = new string('а', 60) + ", " + new string('б', 60) + "." };
        var hidden = new Choice { text = "Скрыто.", condition = new[] { new Condition("counters", "dlg_key", 1) } };
        var replica = new Replica { text = "Ну?", choices = new[] { hidden, new Choice { text = "Да." } } };
        var part = new DialogPart2(null, replica, said);
        Assert.False(part.have_choices);
        Assert.Equal(new[] { 0, 2, 1 }, part.parts.Select(p => p.id));
        Assert.Equal("Да.", part.parts[2].text);

        Storage.Instance.assign("counters", "dlg_key", 1);
        part = new DialogPart2(null, replica);
        Assert.True(part.have_choices);
        Assert.Single(part.parts);
    }
}

using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogUiTests : EngineFixture
{
    // Stands for ActionsManager, which hands every frame to the current DialogAction's MakeUpdate.
    class ActionForwarder : MonoBehaviour
    {
        void Update() { Singleton<DialogManager2>.Instance.MakeUpdate(); }
    }

    const string json = @"{""char_img"":""hero"",""character"":{""sprite"":""null"",""scale"":[1,1,1],""font_size"":40},""dialog"":[
        {""id"":1,""text"":""Hello there."",""choices"":[{""text"":""Who are you?"",""link"":2},{""text"":""Bye."",""link"":3}]},
        {""id"":2,""text"":""A friend.""},
        {""id"":3,""text"":""See you.""}]}";

    static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    // A line prefab as the scene holds it: a container whose "TextMeshPro" child carries the text
    // and the button.
    static GameObject Line(string name, Transform parent)
    {
        var line = Ui(name, parent, false);
        var text = Ui("TextMeshPro", line.transform);
        text.AddComponent<TextMeshProUGUI>().fontSize = 20;
        text.AddComponent<Button>();
        return line;
    }

    static void Click()
    {
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.SetMouseButton(0, false);
        Host.Frame();
    }

    [Fact]
    public void DialogShowsReplicaAndNumberedChoicesThatAnswerClicks()
    {
        var cursor = new GameObject("cursor").AddComponent<CustomCursor>();
        cursor.cursor = Ui("pointer").AddComponent<Image>();
        cursor.wire_cursor = Ui("wire").AddComponent<Image>();
        cursor.anim_foot = new GameObject("foot");
        cursor.anim_next_location = new GameObject("next");
        cursor.inventory_obj = new GameObject("hand");

        var images = new GameObject("images");
        images.SetActive(false);
        images.AddComponent<DialogImagesStorage>().sprites = new[] { Sprite.Blank("hero") };
        images.SetActive(true);

        var root = Ui("dialog");
        root.AddComponent<Animator>();
        var manager = root.AddComponent<DialogManager2>();
        manager.content = Ui("content", root.transform);
        manager.scrollRect = Ui("scroll", manager.content.transform).AddComponent<ScrollRect>();
        var list = Ui("list", manager.scrollRect.transform);
        manager.content_rect_transform = list.GetComponent<RectTransform>();
        manager.text_example = Line("text_example", list.transform);
        manager.choice_example = Line("choice_example", list.transform);
        manager.close_button = Ui("close", manager.content.transform, false);
        manager.right_part = Ui("right", manager.content.transform);
        manager.char_sprite_object = Ui("hero_portrait", manager.content.transform);
        manager.char_sprite_object.AddComponent<Image>();
        manager.companion_sprite_object = Ui("companion_portrait", manager.right_part.transform);
        manager.companion_sprite_object.AddComponent<Image>();
        new GameObject("actions").AddComponent<ActionForwarder>();
        Host.Frame();
        Assert.False(manager.content.activeSelf);

        manager.startDialogByName(new TextAsset(json) { name = "dialog_ui_test" });
        manager.SendMessage("onDialogOpenEvent"); // the opening animation's event
        Assert.Equal(100, manager.char_sprite_object.GetComponent<Image>().sprite.rect.width);
        Assert.False(manager.right_part.activeSelf);

        // The replica types out under the list; a click while typing puts the whole page up.
        Host.Frame();
        var line = list.transform.Cast<Transform>().Single(t => t.gameObject.activeSelf && t.name.StartsWith("text_example"));
        var text = line.Find("TextMeshPro").GetComponent<TextMeshProUGUI>();
        Assert.StartsWith("H", text.text);
        Assert.Contains("<color=#00000000>", text.text);
        Click();
        Assert.Equal("Hello there.", text.text);
        Assert.True(text.mesh.currentVertCount > 0);

        // The next click lays out one numbered button per choice, sized to its rendered text.
        Click();
        var choices = list.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith("choice_example")).ToList();
        Assert.Equal(2, choices.Count);
        var first = choices[0].Find("TextMeshPro").GetComponent<TextMeshProUGUI>();
        Assert.Equal("1. Who are you?", first.text);
        Assert.Equal("2. Bye.", choices[1].Find("TextMeshPro").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(new Vector2(15 * 10 + 1, 20 + 1), choices[0].GetComponent<RectTransform>().sizeDelta);
        Assert.True(manager.close_button.activeSelf);

        // Choosing the first answers with replica 2 and marks the choice visited.
        choices[0].Find("TextMeshPro").GetComponent<Button>().onClick.Invoke();
        Host.Run(1f);
        Assert.True(choices.All(c => c == null));
        Assert.True(Storage.Instance.isSet("d_link_" + "Who are you?".GetHashCode()));
        line = list.transform.Cast<Transform>().Single(t => t.gameObject.activeSelf && t.name.StartsWith("text_example"));
        // Typing leaves an empty transparent tag behind, which shows nothing.
        Assert.Equal("A friend.<color=#00000000></color>", line.Find("TextMeshPro").GetComponent<TextMeshProUGUI>().text);
    }
}

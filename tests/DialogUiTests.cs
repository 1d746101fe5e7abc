using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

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

    [Fact]
    public void DialogShowsReplicaAndNumberedChoicesThatAnswerClicks()
    {
        TestScene.Cursor();
        Inactive<DialogImagesStorage>(Vector3.zero, i => i.sprites = new[] { Sprite.Blank("hero") });
        // Line prefabs at font size 20.
        var manager = TestScene.Dialog(20);
        var list = manager.content_rect_transform;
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

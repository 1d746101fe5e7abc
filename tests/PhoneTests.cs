/*
 * Builds a phone with three layers (number list, keypad, calling) in the constructor and opens it.
 * xUnit runs the constructor afresh for each test. The phone is then driven through entry buttons
 * and keypad calls. The entries are an active one with an action, an empty-number one that opens
 * the keypad, an inactive one, and one gated by a Condition. Ringing is observed on SoundManager's
 * phone_call source, and the conversation through the Location's action manager and the Storage
 * counter.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 22, the phone: number list, keypad, calling layer.
public class PhoneTests : EngineFixture
{
    readonly Location loc;
    readonly PhoneManager phone;
    readonly PhoneSelectNumber list;
    readonly PhoneTypeNumber keypad;
    readonly PhoneCallNumber calling;
    readonly GameObject list_obj, keypad_obj, calling_obj;
    readonly AudioSource ring;
    readonly PhoneNumber mom, dial, secret, plumber;

    /// <summary>
    /// The script sits on the parent; the returned inactive child is the object the phone switches
    /// on and off for that layer.
    /// </summary>
    static GameObject Layer<T>(string name, out T script) where T : Component
    {
        var parent = new GameObject(name);
        script = parent.AddComponent<T>();
        var obj = new GameObject(name + "_obj");
        obj.transform.SetParent(parent.transform, false);
        obj.SetActive(false);
        return obj;
    }

    static TextMeshProUGUI Text(GameObject parent) => TestScene.Add<TextMeshProUGUI>("text", parent);

    static PhoneNumber Entry(string name, string number, bool active, CommonAction action = null, params Condition[] condition) =>
        new PhoneNumber { name = name, number = number, active = active, action = action, condition = condition };

    public PhoneTests()
    {
        loc = new Location();
        var sound = new GameObject("sound").AddComponent<SoundManager>();
        ring = sound.phone_call = sound.gameObject.AddComponent<AudioSource>();
        sound.phone_source = sound.gameObject.AddComponent<AudioSource>();

        phone = new GameObject("phone").AddComponent<PhoneManager>();
        phone.gameObject.AddComponent<Animator>();
        list_obj = Layer("select", out list);
        keypad_obj = Layer("type", out keypad);
        calling_obj = Layer("call", out calling);
        keypad.number_text_mesh = Text(keypad_obj);
        calling.text_mesh = Text(calling_obj);
        // Row template, kept inactive under the list layer.
        list.obj_example = new GameObject("entry");
        list.obj_example.AddComponent<Button>();
        Text(list.obj_example);
        list.obj_example.transform.SetParent(list_obj.transform, false);
        list.obj_example.SetActive(false);
        // Rows alternate colours: the first listed row (mom) gets odd_normal and the second (dial)
        // gets even_normal.
        list.odd_normal = Color.white;
        list.even_normal = Color.black;

        // Mom's conversation; its completion is checked through the mom_talked counter.
        var talk = Location.Anim("mom_talked", "look");
        mom = Entry("Mom", "5550101", true, talk);
        // An empty number opens the keypad instead of calling.
        dial = Entry("Dial", "", true);
        secret = Entry("Secret", "123", false);
        plumber = Entry("Plumber", "777", true, null, new Condition("counters", "flooded", 1));
        list.numbers = new[] { mom, dial, secret, plumber };
        phone.objLayers = new[] {
            new PhoneLayerObj { layer = PhoneLayer.select_number, obj = list_obj },
            new PhoneLayerObj { layer = PhoneLayer.type_number, obj = keypad_obj },
            new PhoneLayerObj { layer = PhoneLayer.calling, obj = calling_obj } };
        Host.Frame();
        phone.open();
    }

    void Type(string digits) { foreach (var d in digits) keypad.click_button(d.ToString()); }

    [Fact]
    public void OpenListsActiveEntriesWhoseConditionsPass()
    {
        Assert.True(list_obj.activeSelf);
        Assert.True(phone.GetComponent<Animator>().GetBool("show"));
        Assert.Equal("Mom", mom.obj.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.True(mom.obj.activeSelf);
        Assert.True(dial.obj.activeSelf);
        Assert.False(secret.obj.activeSelf);
        Assert.False(plumber.obj.activeSelf);
        Assert.Equal(Color.white, mom.obj.GetComponent<Button>().colors.normalColor);
        Assert.Equal(Color.black, dial.obj.GetComponent<Button>().colors.normalColor);

        Storage.Instance.assign("counters", "flooded", 1);
        secret.active = true;
        // Leaving for the keypad and reopening rebuilds the list with the changed conditions.
        phone.selectLayer(PhoneLayer.type_number);
        phone.open();
        Assert.True(plumber.obj.activeSelf);
        Assert.True(secret.obj.activeSelf);
        // Five children are the template plus one row per entry, so reopening does not stack rows
        // from the first open.
        Assert.Equal(5, list_obj.transform.childCount);
    }

    [Fact]
    public void ListedNumberRingsThenTheConversationRuns()
    {
        mom.obj.GetComponent<Button>().onClick.Invoke();
        Assert.True(calling_obj.activeSelf);
        Assert.False(list_obj.activeSelf);
        Assert.Equal("Mom", calling.text_mesh.text);
        Assert.True(ring.isPlaying);

        // The ring lasts about 2 s. At 1.9 s it still plays with no action; by 2.1 s it has
        // stopped, the phone is hidden and the conversation is running. 2.8 s in total is enough
        // for it to finish.
        Host.Run(1.9f);
        Assert.True(ring.isPlaying);
        Assert.False(loc.actions.haveCurAction());
        Host.Run(0.2f);
        Assert.False(ring.isPlaying);
        Assert.False(phone.GetComponent<Animator>().GetBool("show"));
        Assert.True(loc.actions.actionActive);
        Host.Run(0.7f);
        Assert.Equal(1, Storage.Instance.get("mom_talked"));
        Assert.False(loc.actions.actionActive);
    }

    [Fact]
    public void TypedNumberOfAnEntryCallsThatEntry()
    {
        dial.obj.GetComponent<Button>().onClick.Invoke();
        Assert.True(keypad_obj.activeSelf);
        Type("5550101");
        Assert.Equal("5550101", keypad.number_text_mesh.text);
        keypad.make_call();
        Assert.Equal("Mom", calling.text_mesh.text);
        // 2.8 s covers the 2 s ring plus the conversation.
        Host.Run(2.8f);
        Assert.Equal(1, Storage.Instance.get("mom_talked"));
    }

    [Fact]
    public void UnknownNumberGoesUnansweredAndTheListComesBack()
    {
        dial.obj.GetComponent<Button>().onClick.Invoke();
        // Eleven digits are typed but only nine are kept. go_back then drops one, leaving eight,
        // and that unknown number is shown as typed on the calling layer.
        Type("12345678901");
        Assert.Equal("123456789", keypad.number_text_mesh.text);
        keypad.go_back();
        keypad.make_call();
        Assert.Equal("12345678", calling.text_mesh.text);
        Assert.True(ring.isPlaying);
        // After the ring, an unanswered call returns to the list with the phone still shown and no
        // action started.
        Host.Run(2.1f);
        Assert.False(ring.isPlaying);
        Assert.True(list_obj.activeSelf);
        Assert.False(calling_obj.activeSelf);
        Assert.True(phone.GetComponent<Animator>().GetBool("show"));
        Assert.False(loc.actions.haveCurAction());
    }

    [Fact]
    public void BackOnAnEmptyKeypadReturnsToTheList()
    {
        dial.obj.GetComponent<Button>().onClick.Invoke();
        // With an empty number, make_call neither rings nor leaves the keypad.
        keypad.make_call();
        Assert.True(keypad_obj.activeSelf);
        Assert.False(ring.isPlaying);
        Type("7");
        keypad.go_back();
        Assert.Equal("", keypad.number_text_mesh.text);
        Assert.True(keypad_obj.activeSelf);
        // go_back on an already empty number returns to the list.
        keypad.go_back();
        Assert.True(list_obj.activeSelf);
        Assert.False(keypad_obj.activeSelf);
    }
}

// The build list of the game's two scenes, built in code with their inspector values, as the
// engine would load them; sprites and sounds are blank placeholders. Also the host's tap on a
// button and its print of the screen.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Clears the list first, so a second call does not append more scenes; LoadScene(0) then
    /// builds the splash with loadScene on, and LoadScene(1) builds Game.
    /// </summary>
    public static void Register()
    {
        SceneManager.buildSettings.Clear();
        SceneManager.buildSettings.Add(() => Splash(true));
        SceneManager.buildSettings.Add(Game);
    }

    /// <summary>
    /// Only y is set, with x and z left at 0; with no parent the object is a root, which the next
    /// scene load destroys.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float y = 0)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.position = new Vector3(0, y, 0);
        return made;
    }

    static T Add<T>(string name, GameObject parent = null, float y = 0) where T : Component
    {
        return Make(name, parent, y).AddComponent<T>();
    }

    /// <summary>The inspector: sets a serialized field, private ones too.</summary>
    static void Set(object component, string field, object value)
    {
        // Looks only at non-public instance fields of the component's own class, so the string
        // must match such a field's name exactly or GetField finds nothing.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    /// <summary>Scene 0: the splash, which loads scene 1 after its image when loadScene is on.</summary>
    public static void Splash(bool loadScene)
    {
        Add<Camera>("Main Camera");
        GameObject canvas = Make("Splash");
        canvas.AddComponent<Canvas>();
        Splash splash = canvas.AddComponent<Splash>();
        splash.c1 = canvas.AddComponent<CanvasScaler>();
        // These field names are looked up by reflection at build time, so renaming one of them in
        // Splash makes this line fail when scene 0 is built.
        Set(splash, "loadScene", loadScene);
        Set(splash, "images", new[] { new Sprite() });
        Set(splash, "transparentTime", 0.2f);
        Set(splash, "fadeTime", 0.3f);
        Set(splash, "displayTime", 0.5f);
        Add<Image>("img_splash", canvas);
        Add<Text>("txt_version", canvas);
    }

    /// <summary>Scene 1: the game.</summary>
    static void Game()
    {
        Add<Camera>("Main Camera");
        GameObject ui = Make("UI");
        ui.AddComponent<Canvas>();

        GameObject mainGame = Make("MainGame");
        // The score text sits under the UI canvas, so Show prints it as UI/txt_score.
        mainGame.AddComponent<Controller>().txt_score = Add<Text>("txt_score", ui);
        mainGame.AddComponent<CreateBall_array>();

        for (int i = 0; i < 3; i++)
        {
            // The three slots share the child names Canvas and txt_slot_point, so GameObject.Find
            // by those names reaches only Slot0's, the first one made.
            GameObject slot = Make("Slot" + i);
            slot.AddComponent<SpriteRenderer>();
            Add<Text>("txt_slot_point", Add<Canvas>("Canvas", slot).gameObject);
        }
        // Pin.Update finds the object named Rotator, at y 2 here, and stops each pin one radius
        // below it.
        Make("Rotator", null, 2);
        Make("Rotator_CW", null, 5);
        Make("Rotator_CCW", null, 8);
        Make("holder_blaster");
        Make("holder_protector");
        Make("holder_joker");

        // The pin prefab, kept under an inactive holder so that it is not in play.
        GameObject prefabs = Make("prefabs");
        // Deactivated before its pin child exists; since Find, FindObjectsOfType and AwakeAll skip
        // inactive objects, the prefab's Pin never wakes or updates and Show never lists its
        // txt_point, while a copy made by Instantiate has no parent and so is active.
        prefabs.SetActive(false);
        GameObject pin = Make("Pin", prefabs);
        pin.AddComponent<Pin>();
        pin.AddComponent<Rigidbody2D>();
        pin.AddComponent<SpriteRenderer>();
        Add<Text>("txt_point", Add<Canvas>("Canvas", pin).gameObject);
        Add<ParticleSystem>("Particles", pin);
        Add<SpriteRenderer>("Spear", pin);

        // The spawner stands at y -1, three units below the Rotator.
        Spawner spawner = Add<Spawner>("Spawner", null, -1);
        spawner.pinPrefab = pin;
        spawner.btn_fire = Add<Button>("btn_fire", ui);
        spawner.btn_blaster = Add<Button>("btn_blaster", ui);
        spawner.btn_joker = Add<Button>("btn_joker", ui);
        spawner.btn_protector = Add<Button>("btn_protector", ui);
        spawner.orb_sprite = new Sprite();
        spawner.joker_sprite = new Sprite();
        spawner.spear_sprite = new Sprite();

        ButtonController buttons = Add<ButtonController>("ButtonController");
        buttons.restartButton = Add<Button>("restartButton", ui);
        buttons.shareButton = Add<Button>("shareButton", ui);
        buttons.rateButton = Add<Button>("rateButton", ui);
        buttons.leaderboardButton = Add<Button>("leaderboardButton", ui);
        Add<Share>("ShareManager");

        PopupManager popups = Add<PopupManager>("PopupManager");
        string[] names = { "blaster_use", "joker_use", "protector_use", "protector_watch", "claim_blaster", "claim_joker" };
        // The panels are made in the order of names, and the lines below index popups by that
        // order; each panel's name is what showPopup matches as helper_mode.
        popups.popups = names.Select(name => Make(name, popups.gameObject)).ToArray();
        popups.btn_blaster_use = Add<Button>("btn_blaster_use", popups.popups[0]);
        popups.btn_joker_use = Add<Button>("btn_joker_use", popups.popups[1]);
        popups.btn_protector_use = Add<Button>("btn_protector_use", popups.popups[2]);
        popups.btn_video = new[]
        {
            Add<Button>("btn_protector_watch", popups.popups[3]),
            Add<Button>("btn_claim_blaster", popups.popups[4]),
            Add<Button>("btn_claim_joker", popups.popups[5]),
        };
        // Hides all six panels while the scene is still being built, so none of their buttons is
        // on the screen until showPopup turns a panel on.
        popups.resetVisiblity();

        Add<HelperManager>("HelperManager");
        Add<_Admob>("_Admob");
        Add<AuthLogin>("AuthLogin");
        // Eight sounds, named 1 to 7 and Fail, each with volume and pitch 1.
        Add<AudioController>("AudioController").sounds = "1 2 3 4 5 6 7 Fail".Split(' ')
            .Select(name => new Sound { name = name, clip = new AudioClip { name = name }, volume = 1, pitch = 1 }).ToArray();
        Add<Statics>("Statics").text = Add<Text>("txt_pin_count", ui);
    }

    /// <summary>Taps the button of that name as a player would; says why when it can't.</summary>
    public static string Click(string name)
    {
        // Find returns the first active object with that name, so a button inside a hidden popup
        // reads as missing, and an object without a Button also gives null.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null)
            return "no button " + name + " on the screen";
        if (!button.interactable)
            return name + " is not interactable";
        // Runs the listeners added so far; the host has already run one frame before the first
        // tap, so the Start methods have wired them.
        button.onClick.Invoke();
        return "tapped " + name;
    }

    /// <summary>Each active text with its object's path, and each active button.</summary>
    public static string Show()
    {
        // Texts come first, then buttons, each in the order their objects were made; objects that
        // are inactive in the hierarchy are left out.
        List<string> lines = Object.FindObjectsOfType<Text>().Select(text => PathOf(text.transform) + ": " + text.text).ToList();
        lines.AddRange(Object.FindObjectsOfType<Button>().Select(button => "[" + PathOf(button.transform) + "]" + (button.interactable ? "" : " (off)")));
        return string.Join("\n", lines);
    }

    static string PathOf(Transform transform)
    {
        // Joins names up to the root, so a slot's text reads Slot0/Canvas/txt_slot_point.
        return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
    }
}

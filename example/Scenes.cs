// The scenes, as their scene files would hold them: each loaded scene's objects are built with the
// game's own classes, named after the fields that they fill, which are then filled by name, and the
// scene's UnityEvents are wired. The art is not here: sprites are blank ones with names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Host calls Build on every scene load; each Build replaces root and the assets, creates the
/// objects under the inactive root, fills their empty fields by name, then activates everything at
/// once and starts the music.
/// </summary>
public static class Scenes
{
    /// <summary>The scene's assets that are no objects, such as the Clients asset.</summary>
    public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
    /// <summary>
    /// Made once in the static constructor; Fill looks a field's name up here before any scene
    /// object, so a field named loader always gets this prefab.
    /// </summary>
    private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Sources to start once the root is active, standing in for Play On Awake; emptied after each
    /// Build.
    /// </summary>
    private static readonly List<AudioSource> playOnAwake = new List<AudioSource>();
    private static GameObject root;

    /// <summary>
    /// 28 blank sprites named after these words, in this order, shared by every ItemPlace; the
    /// space after chapeu keeps it apart from leque once the two strings are joined.
    /// </summary>
    private static readonly Sprite[] itemSprites = ("pa lata jarra vaso guarda-sol maleta corda cofre panela ouro lampada-magica caneca relogio chapeu "
        + "leque colar colher cubo bola binoculo lanterna lamparina livro azeitona protetor tapete boia caneta").Split(' ').Select(n => Sprite.Blank(n)).ToArray();

    static Scenes()
    {
        prefabs["loader"] = Engine.Prefab("loader");
        prefabs["loader"].AddComponent<Loader>();
        prefabs["bulletHole"] = Engine.Prefab("bulletHole");
        prefabs["bulletHole"].AddComponent<SpriteRenderer>();
    }

    public static void Build(string scene)
    {
        // Built under an inactive root, so that every Awake runs once the fields are filled.
        root = new GameObject(scene);
        root.SetActive(false);
        // Emptied so that Host's call command cannot reach an asset of the previous scene.
        assets.Clear();
        // PreFase and Fase scenes take their level from the last character, zero-based: PreFase2
        // gives 1, Fase3 gives 2; any name not matched before falls through to Fase.
        if (scene == "Menu") Menu();
        else if (scene == "Final") Final();
        else if (scene == "Alvos") Alvos();
        else if (scene.StartsWith("PreFase")) PreFase(scene[^1] - '1');
        else Fase(scene[^1] - '1');
        // Runs after every object exists, so a field can name an object built later; inactive ones
        // are included, and any other loaded object is passed too, but only its empty fields
        // change.
        foreach (var c in Object.FindObjectsOfType<MonoBehaviour>(true)) Fill(c);
        root.SetActive(true);
        foreach (var source in playOnAwake) source.Play();
        playOnAwake.Clear();
    }

    private static void Menu()
    {
        var menu = Add<MenuManager>("menuManager");
        var menuGroup = New("menuGroup", null, typeof(CanvasGroup));
        // No listener is wired here; these buttons only get the click sound and scale that Bt sets
        // up.
        Bt("editingBt", menuGroup, null, true);
        Bt("creditsBt", menuGroup, null, true);
        Bt("quitBt", menuGroup, null, true);
        Bt("backCreditsBt", New("creditosGroup", null, typeof(CanvasGroup)), menu.GoBack, true);
        var edicao = New("edicaoJogadorGroup", null, typeof(CanvasGroup));
        Add<TMP_InputField>("nomeJogadorTxt", edicao).onEndEdit.AddListener(text => menu.ChooseName());
        // Both toggles call ChooseGender whatever their new state, so switching one off calls it
        // too.
        Add<Toggle>("masculino", edicao).onValueChanged.AddListener(on => menu.ChooseGender("M"));
        Add<Toggle>("feminino", edicao).onValueChanged.AddListener(on => menu.ChooseGender("F"));
        Bt("playBt", edicao, null, true);
        Bt("backEditBt", edicao, null, true);
        var popUp = New("PopUpError", null);
        // Starts at scale zero rather than inactive, so Active and Find still reach it while it
        // takes up no size.
        popUp.transform.localScale = Vector3.zero;
        Add<TextMeshProUGUI>("popUptext", popUp);
        Bt("closePopUpBt", popUp, menu.ClosePopUp, true);
        Music("backgroundAudio", null, "Musics/feiradebugigangas_mus_tema_menu");
        New("audioGeneral", null, typeof(AudioGeneral));
    }

    private static void PreFase(int level)
    {
        var manager = Add<PreFaseManager>("preFaseManager");
        manager.level = level;
        manager.camelSound = true;
        var audio = Add<PreFaseAudioManager>("preFaseAudioManager");
        // Set reaches non-public fields too, as a serialized private field would be filled from
        // the scene file.
        Set(audio, "preFase", manager);
        Music("backgroundAudio", audio.gameObject, "Ambience/ambience_feira_gameplay");
        var area = New("sceneGroup", null, typeof(CanvasGroup));
        var balance = New("balance", area, typeof(Balance));
        New("slotOne", balance, typeof(Slot)).transform.localPosition = new Vector3(-2, 0, 0);
        New("slotTwo", balance, typeof(Slot)).transform.localPosition = new Vector3(2, 0, 0);
        foreach (var type in new[] { "pa", "panela", "caneca" }) Item(type, area);
        Add<Prop>("peso1kg", area).weight = 1;
        Add<Prop>("peso250g", area).weight = 0.25f;
        New("sacola1", area, typeof(Slot));
        New("sacola2", area, typeof(Slot));
        var camel = New("camel", area, typeof(Camel));
        Add<Image>("camelBalanced", camel);
        Add<Image>("camelNotBalanced", camel).gameObject.SetActive(false);
        Seller(false);
        Pause();
    }

    private static void Item(string type, GameObject area)
    {
        // Each type gets a place with children named from it: pa gives paPlace holding pa,
        // paGhost, paWeightArea, paTextArea and paText. These fields are set here, so Fill leaves
        // them as they are.
        var place = Add<ItemPlace>(type + "Place", area);
        place.Sprites = itemSprites;
        place.ItemType = type;
        place.item = New(type, place.gameObject, typeof(Image), typeof(Prop));
        place.ghost = Add<Image>(type + "Ghost", place.gameObject);
        place.weightArea = New(type + "WeightArea", place.gameObject, typeof(TMP_InputField));
        place.textArea = New(type + "TextArea", place.gameObject);
        place.text = Add<TextMeshProUGUI>(type + "Text", place.gameObject);
    }

    private static void Fase(int level)
    {
        Add<FaseManager>("faseManager").level = level;
        var audio = Add<FaseAudioManager>("faseAudioManager").gameObject;
        Music("backgroundAudio", audio, "Musics/feiradebugigangas_mus_gameplay_loop");
        Music("ambienceAudio", audio, "Ambience/ambience_feira_gameplay");
        Music("mapAudio", audio, "Musics/feiradebugigangas_mus_tema_mapa", false);
        Add<Image>("cliente", New("sceneGroup", null, typeof(CanvasGroup)));
        var clients = ScriptableObject.CreateInstance<Clients>();
        clients.name = "clients";
        // The only sprite given a size; Fill below gives each other empty Sprite field of the
        // asset a blank one.
        clients.normal = Sprite.Blank("normal", 692, 528);
        // Filled before the map, popUp and seller objects exist, so only objects built above this
        // line can fill its object fields.
        Fill(clients);
        // Kept under its name so that "call clients ..." reaches the asset.
        assets[clients.name] = clients;
        var map = Add<MapManager>("mapManager");
        Add<Image>("caminho1", map.gameObject);
        Add<Image>("caminho2", map.gameObject);
        for (var i = 0; i < 3; i++)
        {
            // A copy per pass, so each button passes its own index 0, 1 or 2; the loop variable
            // itself would be 3 by the time any button is clicked.
            var vila = i;
            Bt("vila" + (i + 1), map.gameObject, () => map.MudarVila(vila));
        }
        var popUp = New("popUp", map.gameObject);
        popUp.transform.localScale = Vector3.zero;
        Bt("confirmarBt", popUp, map.ConfirmarMudanca);
        Bt("cancelarBt", popUp, map.CancelarMudanca);
        // The map starts hidden: Active cannot reach the vila buttons until game code shows it,
        // while Fill still finds its children.
        map.gameObject.SetActive(false);
        Seller(true);
        Pause();
    }

    private static void Seller(bool naFase)
    {
        New("primeiroLugar", null);
        New("segundoLugar", null).transform.localPosition = new Vector3(8, -4, 0);
        var seller = Add<SellerManager>("sellerManager");
        // naFase is true in the Fase scenes and false in PreFase.
        Set(seller, "naFase", naFase);
        var face = Add<Image>("sourceImg", seller.gameObject).gameObject;
        Add<Image>("arm", face);
        Add<Image>("sad", face);
        var chatBox = New("sellerChatBox", null);
        Add<TextMeshProUGUI>("sellerTxt", chatBox);
        var next = Bt("sellerBt", chatBox, seller.EnoughTalking);
        // Listeners run in the order they were added, so EnoughTalking runs before NextScene.
        if (naFase) next.onClick.AddListener(seller.NextScene);
    }

    private static void Pause()
    {
        var pause = Add<Pause>("pause");
        Bt("pauseBtn", pause.gameObject, null);
        var panel = New("pauseSceneObj", pause.gameObject);
        panel.transform.localScale = Vector3.zero;
        Add<Image>("back", panel);
        New("somOn", panel);
        Add<Slider>("volumeSlider", panel).onValueChanged.AddListener(value => pause.ChangeVolume());
        Bt("onOffVolumeBt", panel, pause.OnOffVolume);
        Bt("restartBt", panel, pause.Restart);
        Bt("backToMenuBt", panel, pause.BackToMenu);
        Bt("backToGameBt", panel, pause.BackToGame);
    }

    private static void Final()
    {
        var final = Add<FinalText>("final");
        Add<TextMeshProUGUI>("finalText");
        Bt("backToMenuBt", null, final.BackToMenu);
    }

    private static void Alvos()
    {
        New("camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
        New("crosshair", null, typeof(TrackMouse), typeof(SpriteRenderer));
        Shape("background", "Background", 0, new Vector2(16, 9), 0);
        foreach (var (name, layer, y) in new[] { ("target", "Target", 2f), ("decoy", "Decoy", -2f) })
        {
            // The target at y 2 and the decoy at y -2 each move back and forth between x -5 and x
            // 5 on their own row, at speed 0.5.
            var move = Shape(name, layer, 1, new Vector2(1, 1), y).AddComponent<PingPongMove>();
            move.pos1 = New(name + "Pos1", null).transform;
            move.pos1.position = new Vector3(-5, y, 0);
            move.pos2 = New(name + "Pos2", null).transform;
            move.pos2.position = new Vector3(5, y, 0);
            move.speed = 0.5f;
            move.faceMovementDirection = true;
        }
    }

    private static GameObject Shape(string name, string layer, int order, Vector2 size, float y)
    {
        var shape = New(name, null, typeof(BoxCollider2D), typeof(SpriteRenderer));
        shape.layer = LayerMask.NameToLayer(layer);
        shape.transform.position = new Vector3(0, y, 0);
        shape.GetComponent<BoxCollider2D>().size = size;
        shape.GetComponent<SpriteRenderer>().sortingOrder = order;
        return shape;
    }

    private static GameObject New(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        // A null parent means the scene root, so every object starts under the inactive root.
        go.transform.SetParent((parent ?? root).transform);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    private static T Add<T>(string name, GameObject parent = null) where T : Component => (T)New(name, parent, typeof(T)).GetComponent(typeof(T));

    private static Button Bt(string name, GameObject parent, UnityAction click, bool sound = false)
    {
        // The sound comes first, so that it plays before a click hides the button.
        var go = New(name, parent, sound ? new[] { typeof(UISound_Bt), typeof(Button) } : new[] { typeof(Button) });
        var button = go.GetComponent<Button>();
        if (click != null) button.onClick.AddListener(click);
        if (!sound) return button;
        // The sound component gets its button and its scale flag through Set, which reaches
        // non-public fields.
        Set(go.GetComponent<UISound_Bt>(), "ui", button);
        Set(go.GetComponent<UISound_Bt>(), "scale", true);
        return button;
    }

    private static void Music(string name, GameObject parent, string clip, bool play = true)
    {
        var source = Add<AudioSource>(name, parent);
        // Looked up under Resources/Audios, so "Musics/x" loads Audios/Musics/x.
        source.clip = Resources.Load<AudioClip>("Audios/" + clip);
        source.loop = true;
        if (play) playOnAwake.Add(source);
    }

    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>Fills the empty serialized fields as the scene file does: objects and prefabs by the field's name, blank sprites.</summary>
    private static void Fill(object target)
    {
        foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Skips fields already set, so anything wired while building stays, and non-public
            // fields without SerializeField, which a scene file would not hold.
            if (f.GetValue(target) != null || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
            if (f.FieldType == typeof(Sprite)) { f.SetValue(target, Sprite.Blank(f.Name)); continue; }
            // Numbers, strings, arrays and other types are left as they are.
            if (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
            // A prefab of that name first, then any scene object, inactive too; a Component field
            // takes that object's first component of its type, or null when the object or the
            // component is missing.
            var found = prefabs.TryGetValue(f.Name, out var prefab) ? prefab : Host.Find(f.Name);
            f.SetValue(target, f.FieldType == typeof(GameObject) ? found : found?.GetComponent(f.FieldType));
        }
    }
}

// The host's scenes and prefabs: the objects, components and inspector values that the Unity
// editor would hold for the game's four scenes, built on the engine stand-in in stubs/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the editor's scene files would hold: Build creates the objects of one build index,
/// and Prefab answers Resources.Load.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Object files, scread texts and other data are read from a data folder next to the built
    /// program.
    /// </summary>
    public static string DataDir = Path.Combine(AppContext.BaseDirectory, "data");
    /// <summary>
    /// Null unless the host was given a levels directory.
    /// </summary>
    public static string LevelsDir;

    /// <summary>
    /// Child codes made under a catalogue object, in order; a repeated code, as in X008, gives two
    /// children of that code, and P018 has children of its own, so X007 nests two levels.
    /// </summary>
    static readonly Dictionary<string, string[]> children = new Dictionary<string, string[]>
    {
        { "A001", new[] { "P001", "P002" } }, { "X001", new[] { "P010", "P011" } }, { "X002", new[] { "P012", "P011" } },
        { "X003", new[] { "P010", "P013", "P014" } }, { "X004", new[] { "P015", "P014" } }, { "X005", new[] { "P012", "P016" } },
        { "X006", new[] { "P012", "P017" } }, { "X007", new[] { "P018" } }, { "P018", new[] { "P040", "P041" } },
        { "X008", new[] { "P020", "P020" } }, { "X009", new[] { "P021", "P021" } }, { "X010", new[] { "P031", "P032", "P033", "P034" } },
    };

    /// <summary>
    /// Each index adds only its own objects; their scripts start on the next Frame.
    /// </summary>
    public static void Build(int scene)
    {
        if (scene == 0)
        {
            Add("Splash", typeof(RawImage), typeof(SplashFader));
            GameObject music = Add("_MusicManager", typeof(musicManager));
            // Six music clips of 60 seconds each, so at 1/60 s a frame a track reports playing for
            // 3600 frames.
            for (int i = 1; i <= 6; i++) Audio(music, "track" + i, 60);
            Add("_GPGS", typeof(gpgsManager));
        }
        if (scene == 1)
        {
            // Five logos along y 1 at x = 2i - 6, that is -4, -2, 0, 2, 4.
            for (int i = 1; i <= 5; i++) Add("LOGO-" + i, typeof(StartupLogo), typeof(AudioSource)).transform.position = new Vector3(2 * i - 6, 1, 0);
            GameObject btn = Add("LOGO-BTN", typeof(StartupLogo), typeof(StartupBtn));
            btn.transform.position = new Vector3(0, -2, 0);
            Audio(btn, "select", 1);
            Add("Fader", typeof(RawImage), typeof(StartupFader));
        }
        if (scene == 2)
        {
            GameObject canvas = Add("MenuCanvas", typeof(MenuBtn));
            Audio(canvas, "select", 1);
            // The panel is created inactive under the canvas and handed to MenuBtn through its
            // field.
            canvas.GetComponent<MenuBtn>().iapUiObj = Inactive("IapPanel", canvas);
            Add("Fader", typeof(RawImage), typeof(Fader));
            GameObject container = Add("LevelContainer", typeof(MenuLevelContainer));
            for (int i = 1; i <= 13; i++)
            {
                GameObject tile = Add("LEVEL-SELECT" + i, typeof(MenuSegment), typeof(MeshRenderer));
                tile.transform.SetParent(container.transform, false);
                // Tiles 1 to 12 sit at local z 20 and tile 13 at z 0.
                tile.transform.localPosition = new Vector3(0, 0, i == 13 ? 0 : 20);
                MenuSegment s = tile.GetComponent<MenuSegment>();
                s.lvl = i;
                // Each tile gets four textures with different names, so show can tell which one
                // its MeshRenderer was given.
                s.texA = new Texture { name = "A" }; s.texC = new Texture { name = "C" };
                s.texL = new Texture { name = "L" }; s.texU = new Texture { name = "U" };
            }
            Add("Mountains", typeof(MenuMountains));
            // Toggle fills each button's texOn and texOff sprites by reflection.
            Toggle<BtnMusic>("BtnMusic"); Toggle<BtnSound>("BtnSound"); Toggle<BtnCam>("BtnCam"); Toggle<BtnDev>("BtnDev");
            Add("Settings", typeof(BtnSlider));
        }
        if (scene == 3)
        {
            GameObject camObj = Add("GameCameraObject", typeof(gameCameraObject));
            GameObject cam = Add("GameCamera", typeof(Camera), typeof(gameCamera));
            // The tag makes this the camera that Camera.main returns.
            cam.tag = "MainCamera";
            cam.transform.SetParent(camObj.transform, false);
            cam.transform.localPosition = new Vector3(0, 0, -5);
            GameObject manager = Add("_Manager", typeof(gameManager));
            // Every effect clip lasts one second except scread at 0.05 s, about three frames, so a
            // typed letter's sound ends before the next few letters.
            foreach (string sfx in "shatter logic switch scread screadStart crateThud bounce door doorExit robotThud portal sensor".Split(' '))
                Audio(manager, sfx, sfx == "scread" ? 0.05f : 1);
            gameManager gm = manager.GetComponent<gameManager>();
            // One text asset per object file, in Catalogue's ordinal order.
            gm.json = Catalogue().Select(Asset).ToArray();
            // Without a levels directory gm.lvl is left as it is; a missing level file becomes an
            // empty asset.
            if (LevelsDir != null) gm.lvl = Enumerable.Range(1, 13).Select(n => Asset(Path.Combine(LevelsDir, "lvl" + n + ".json"))).ToArray();
            // Five materials named portal1 to portal5.
            gm.PortalMat = Enumerable.Range(1, 5).Select(n => new Material { name = "portal" + n }).ToArray();
            GameObject canvas = Add("GameCanvas", typeof(btnManager));
            canvas.GetComponent<btnManager>().finishUiObj = Inactive("FinishPanel", canvas);
            canvas.GetComponent<btnManager>().rateUiObj = Inactive("RatePanel", canvas);
            // The use button starts hidden until playerBtn.UseToggle shows it.
            Add("BtnUse", typeof(playerBtn), typeof(Image)).GetComponent<Image>().enabled = false;
            // The pick button is found through its tag and starts non-interactable.
            GameObject pick = Add("BtnPick", typeof(Button));
            pick.tag = "BtnPick";
            pick.GetComponent<Button>().interactable = false;
            Add("Fader", typeof(RawImage), typeof(Fader));
            // One scread text per level; a missing file gives an empty asset whose only line is
            // empty.
            Add("ScreadTxt", typeof(Text), typeof(screadTxt)).GetComponent<screadTxt>().txt =
                Enumerable.Range(1, 13).Select(n => Asset(Path.Combine(DataDir, "scread", "lvl" + n + ".txt"))).ToArray();
        }
    }

    // Resources.Load: a catalogue code gets its parts and children; a picker code that the catalogue
    // lacks is placeholder art with a plain level object's parts; other names are blank placeholder art.
    public static GameObject Prefab(string name)
    {
        // Each call makes a new object; nothing is cached.
        GameObject go = new GameObject(name);
        // GRID and pickBtn are built by hand, a catalogue or picker code gets Part, and any other
        // name stays an empty object.
        if (name == "GRID")
        {
            go.AddComponent<LineRenderer>();
            go.tag = "Grid";
        }
        else if (name == "pickBtn")
        {
            go.AddComponent<Button>();
            go.AddComponent<pickBtn>();
            // The button's label is a child named Text.
            Add("Text", typeof(Text)).transform.SetParent(go.transform, false);
            go.tag = "PickButtons";
        }
        else if (File.Exists(Path.Combine(DataDir, "objects", name + ".json")) || Regex.IsMatch(name, Picker))
        {
            // Picker matches A001–A017, W001–W017, W021–W023, X001–X015, M001–M005 and S001–S020
            // as whole names; such a code without its own file still reaches Part.
            Part(go, name);
        }
        return go;
    }

    // The codes that btnManager.CreatePick lays out.
    const string Picker = "^(A0(0[1-9]|1[0-7])|W0(0[1-9]|1[0-7]|2[1-3])|X0(0[1-9]|1[0-5])|M00[1-5]|S0(0[1-9]|1[0-9]|20))$";

    // The object-data files in the order that gameManager.json holds them.
    static string[] Catalogue()
    {
        // Ordinal order gives the same indices on every platform, e.g. A001.json before P001.json
        // before X001.json; a missing objects folder throws.
        return Directory.GetFiles(Path.Combine(DataDir, "objects")).OrderBy(f => f, StringComparer.Ordinal).ToArray();
    }

    static void Part(GameObject go, string code)
    {
        string file = Path.Combine(DataDir, "objects", code + ".json");
        // A code without a file borrows the first catalogue file's flags.
        JsonData d = JsonMapper.ToObject(File.ReadAllText(File.Exists(file) ? file : Catalogue()[0]));
        go.tag = (string)d["tag"];
        go.AddComponent<dynamicStd>();
        // Only portalable objects get a non-kinematic body.
        go.AddComponent<Rigidbody>().isKinematic = !(bool)d["isPortalable"];
        // Lasers get a capsule collider and all other parts a box.
        go.AddComponent((bool)d["isLaser"] ? typeof(CapsuleCollider) : typeof(BoxCollider));
        // P041 is drawn as a line and every other part with a mesh.
        go.AddComponent(code == "P041" ? typeof(LineRenderer) : typeof(MeshRenderer));
        if ((bool)d["isPlayerWheel"]) go.AddComponent<HingeJoint>();
        // Codes not in the children table end here.
        if (!children.ContainsKey(code)) return;
        string[] codes = children[code];
        for (int k = 0; k < codes.Length; k++)
        {
            GameObject child = new GameObject(codes[k]);
            Part(child, codes[k]);
            child.transform.SetParent(go.transform, false);
            // Children are spaced 0.5 apart along x from the parent's origin: 0, 0.5, 1 and so on.
            child.transform.localPosition = new Vector3(0.5f * k, 0, 0);
        }
        // P018's second child, P041, becomes its one laser; this needs the children loop above to
        // have run first.
        if (code == "P018") go.GetComponent<dynamicStd>().lasers = new[] { go.transform.GetChild(1).GetComponent<dynamicStd>() };
    }

    static GameObject Add(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static GameObject Inactive(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(false);
        return go;
    }

    static void Audio(GameObject go, string clip, float length)
    {
        // Each call adds another AudioSource, so an object with several clips holds several
        // sources, in the order added.
        go.AddComponent<AudioSource>().clip = new AudioClip { name = clip, length = length };
    }

    static void Toggle<T>(string name) where T : MonoBehaviour
    {
        GameObject go = Add(name, typeof(T), typeof(Image));
        // T must declare public fields named texOn and texOff, or GetField gives null and SetValue
        // throws.
        typeof(T).GetField("texOn").SetValue(go.GetComponent<T>(), new Sprite { name = "on" });
        typeof(T).GetField("texOff").SetValue(go.GetComponent<T>(), new Sprite { name = "off" });
    }

    static TextAsset Asset(string path)
    {
        // A missing file gives empty text; the asset is named after the file without its
        // extension, e.g. lvl3.
        return new TextAsset(File.Exists(path) ? File.ReadAllText(path) : "") { name = Path.GetFileNameWithoutExtension(path) };
    }
}

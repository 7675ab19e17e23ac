// The start: does the Unity player's part for the scripts in src/ and no more. It builds MAIN (scene 0)
// and CREDITS (scene 1) with blank placeholder prefabs, then plays a recording from standard input,
// a line a frame, printing the scene where a line says "show", and at a quit or the end of input.
using System;
using UnityEngine;
using Windows.Kinect;

public static class Program
{
    private static readonly string[] Organs = { "Heart", "Stomach", "Liver", "Left Lung", "Right Lung", "Intestine", "Trachea" };
    private static readonly Vector3[] Places =
    {
        new Vector3(0, 100, 0), new Vector3(100, 0, 0), new Vector3(-100, 0, 0), new Vector3(100, 200, 0),
        new Vector3(-100, 200, 0), new Vector3(0, -120, 0), new Vector3(0, 300, 0)
    };
    private static readonly int[] Cards = { 0, 1, 2, 3, 3, 4, 5 };
    private static readonly string[] CardNames = { "Heart", "Stomach", "Liver", "Lungs", "Intestine", "Trachea" };

    public static void Main()
    {
        Start();
        for (string line; !Engine.Quitting && (line = Console.ReadLine()) != null;)
        {
            if (Step(line)) Console.Write(Engine.Print());
        }
        Console.Write(Engine.Print());
    }

    /// <summary>Builds MAIN and stores the organ model and the debug sphere as resources.</summary>
    public static void Start()
    {
        Engine.Start(BuildMain, BuildCredits);
        GameObject model = new GameObject("FullOrganV4");
        for (int i = 0; i < Organs.Length; i++)
        {
            GameObject organ = Child(model, Organs[i]);
            organ.tag = "Organ";
            organ.transform.localPosition = Places[i];
            organ.AddComponent<Renderer>().material = new Material();
            organ.AddComponent<CircleCollider2D>().radius = 40;
            organ.AddComponent<RefToOrganInfo>().TextNumber = Cards[i];
        }
        Engine.Assets["Multiple Organs/FullOrganV4"] = Engine.Prefab(model);
        Engine.Assets["Sphere"] = Engine.Prefab(GameObject.CreatePrimitive(PrimitiveType.Sphere));
    }

    /// <summary>Plays one recording line as one frame; true when the line asks for a print.</summary>
    public static bool Step(string line)
    {
        KinectSensor.GetDefault().Play(line);
        string[] words = line.Split(' ');
        for (int i = 0; i + 1 < words.Length; i++)
        {
            if (words[i] == "key") Engine.Press(Enum.Parse<KeyCode>(words[i + 1]));
        }
        Engine.Frame();
        return Array.IndexOf(words, "show") >= 0;
    }

    public static void BuildMain()
    {
        new GameObject("Camera").AddComponent<Camera>().orthographicSize = 540;
        GameObject manager = new GameObject("BodySourceManager");
        manager.AddComponent<BodySourceManager>();
        new GameObject("OrganOriPos").AddComponent<OrganOriPos>();

        GameObject colorView = new GameObject("ColorView") { tag = "ColorView" };
        colorView.AddComponent<ScalePlane>();
        View<FullOrgan>(colorView, manager);
        View<DebugSphere>(colorView, manager);
        View<SkeletonDebug>(colorView, manager).BoneMaterial = new Material();
        GameObject label = new GameObject("Label");
        label.AddComponent<TextMesh>();
        View<SelectOrgan>(colorView, manager).Text = Engine.Prefab(label);
        GameObject block = new GameObject("InfoBlock");
        OrganInfoScript cards = block.AddComponent<OrganInfoScript>();
        cards.Scale = new Vector3(1, 1, 1);
        for (int i = 0; i < CardNames.Length; i++)
        {
            cards.PoolOfInfo[i] = new GameObject(CardNames[i] + " card");
            cards.PoolOfInfo[i].AddComponent<TextMesh>().text = CardNames[i];
            Engine.Prefab(cards.PoolOfInfo[i]);
        }
        OrganInfo info = View<OrganInfo>(colorView, manager);
        info.TextBlockPrefab = Engine.Prefab(block);
        info.Scale = 1;
        View<MoveOrgan>(colorView, manager);

        GameObject sphere = Sphere("Cursor");
        GameObject contact = Child(sphere, "Contact");
        contact.AddComponent<CircleCollider2D>().radius = 10;
        contact.AddComponent<CollideScript>();
        contact.AddComponent<HightlightOrgan>();
        contact.AddComponent<PlayAudioOnCollide>();
        contact.AddComponent<AudioSource>();
        Engine.Prefab(sphere);
        RHCursor right = new GameObject("Cursors") { tag = "Cursor" }.AddComponent<RHCursor>();
        right.BodySourceManager = manager;
        right.SphereCursor = sphere;
        LHCursor left = new GameObject("LeftHand").AddComponent<LHCursor>();
        left.BodySourceManager = manager;
        left.SphereCursor = sphere;
        left.OnPrefab = Engine.Prefab(Sphere("On"));
        left.OffPrefab = Engine.Prefab(Sphere("Off"));
        Scenes();
    }

    public static void BuildCredits()
    {
        new GameObject("Camera").AddComponent<Camera>().orthographicSize = 540;
        new GameObject("Credits");
        Scenes();
    }

    private static void Scenes()
    {
        GameObject scenes = new GameObject("Scenes");
        scenes.AddComponent<ExitProgram>();
        scenes.AddComponent<SceneTransition>();
    }

    private static T View<T>(GameObject colorView, GameObject manager) where T : BodySourceView, new()
    {
        T view = Child(colorView, typeof(T).Name).AddComponent<T>();
        view.BodySourceManager = manager;
        return view;
    }

    private static GameObject Sphere(string name)
    {
        GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        sphere.name = name;
        return sphere;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}

/*
 * Builds the desk game's scene in the stub engine and wires every script's fields as an inspector
 * would. It clears the scene, then creates an inactive Prefabs root holding the client, form, DNI,
 * passport and life templates, and a Canvas with the computer, table, zoom background, timer,
 * score and lives. GameManager, GameLoop and ClientPool are added last, and ClientPool gets the
 * templates, positions and the clients read from JSON. AddComponent wakes a running object's
 * script at once, so these scripts see their fields only from Start on, which runs in the first
 * Scene.Step.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the part of the Unity scene: the objects it would hold and the values its inspector would
/// set, private [SerializeField] fields by their names as Unity's serializer does.
/// </summary>
public static class DeskScene
{
    /// <summary>
    /// IncludeFields lets nested structs fill their public fields, and the enum converter reads
    /// enum values written as their names in the JSON.
    /// </summary>
    private static readonly JsonSerializerOptions clientOptions = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

    public static void Load(string clientsPath)
    {
        // Removes every root not given to DontDestroyOnLoad, so loading again does not duplicate
        // the scene.
        Scene.Clear();
        GameObject prefabs = Make("Prefabs", null, 0, 0);
        // Deactivated before any child is attached, so the templates under it never run: their
        // Awake and OnEnable are not called here.
        prefabs.SetActive(false);

        GameObject canvas = Make("Canvas", null, 0, 0);
        BuildComputer(canvas);
        Make("Table", canvas, 0, -150).tag = "Table";
        // Background starts hidden, which also hides its Close button until something activates
        // it.
        GameObject background = Make("Background", Make("ZoomBackground", canvas, 0, 0), 0, 0);
        background.SetActive(false);
        Make("Close", background, 0, 220).AddComponent<Button>();
        TMP_Text timer = Make("Timer", canvas, -300, 280).AddComponent<TMP_Text>();
        TMP_Text score = Make("Score", canvas, 300, 280).AddComponent<TMP_Text>();
        GameObject lives = Make("Lives", canvas, -350, 250);

        GameObject client = Make("Client", prefabs, 0, 100);
        Animator animator = client.AddComponent<Animator>();
        // Sends CreateDocument one second after the Animator starts. Only a running copy starts,
        // not this template. SendMessage reaches every component on the client, ClientScript
        // included.
        animator.AddEvent(null, 1, "CreateDocument");
        // NextClient follows one second after SetTrigger("Exit").
        animator.AddEvent("Exit", 1, "NextClient");
        Set(client.AddComponent<ClientScript>(), "image", client.AddComponent<Image>());

        // Pairs of field name and starting label. Each pair becomes a TMP_Text child at y = 80 -
        // 10*i, with i stepping by 2, so the eight pairs sit at 80, 60, …, -60.
        GameObject form = Document<DocumentScript>("Form", prefabs, "nameText", "Name: ", "surnameText", "Surnames: ", "ageText", "Age: ", "dateAgeText", "Birth date: ", "sex", "Sex: ", "mail", "Mail: ", "iBAN", "IBAN: ", "dni", "DNI: ");
        GameObject insurers = Make("Insurers", form, 0, -100);
        string[] labels = { "Adeslas", "Sanitas", "Asisa", "DKV", "AXA", "FIATC", "Caser" };
        for (int i = 0; i < labels.Length; i++)
        {
            // Seven toggles at x = -90 + 30*i, so they run from -90 to 90, centred on Insurers.
            GameObject toggle = Make(labels[i], insurers, -90 + 30 * i, 0);
            toggle.AddComponent<Toggle>();
            Make("Label", toggle, 0, -15).AddComponent<Text>().text = labels[i];
        }
        // The group sits on the toggles' parent, where the stub Toggle looks for it, so turning
        // one on turns the others off. It is 100f and not 100 because reflection's SetValue will
        // not convert a boxed int into a float field.
        Set(form.GetComponent<DocumentScript>(), "toggleGroup", insurers.AddComponent<ToggleGroup>(), "limitDragUp", 100f);

        GameObject dni = Document<DNIDocument>("DNI", prefabs, "nameText", "Name: ", "surnameText", "Surnames: ", "ageText", "Age: ", "sex", "Sex: ", "expDate", "Expires: ", "dniNum", "DNI: ");
        GameObject passport = Document<PassportDocument>("Passport", prefabs, "nameText", "Name: ", "surnameText", "Surnames: ", "ageText", "Age: ", "expDate", "Expires: ", "passportNumber", "Passport: ", "country", "Country: ", "sex", "Sex: ");
        GameObject life = Make("Life", prefabs, 0, 0);
        life.AddComponent<Image>();

        Make("GameManager", null, 0, 0).AddComponent<GameManager>();
        GameLoop loop = Make("GameLoop", null, 0, 0).AddComponent<GameLoop>();
        loop.Minutes = 2;
        loop.timerText = timer;
        loop.scoreText = score;
        // livesPos repeats the Lives object's own position, (-350, 250).
        Set(loop, "lives", 3, "livesPrefab", life, "livesParent", lives.transform, "livesPos", new Vector2(-350, 250));
        ClientPool pool = Make("ClientPool", null, 0, 0).AddComponent<ClientPool>();
        // The form lands on the table at (0, -150), with the DNI to its left and the passport to
        // its right.
        Set(pool, "clientPrefab", client, "documentPrefab", form, "dniPrefab", dni, "passportPrefab", passport, "canvasParent", canvas.transform,
            "documentPosition", new Vector2(0, -150), "dniPosition", new Vector2(-250, -150), "passportPosition", new Vector2(250, -150));
        // Assigned after the pool has already woken, so the pool can rely on this list only from
        // Start on.
        pool.clientDataList = LoadClients(clientsPath);
    }

    /// <summary>
    /// The plainest form of the ClientScriptableObject assets: one JSON entry per client, its
    /// keys named as the serialized fields. There is no art: each gets a blank Sprite.
    /// </summary>
    private static List<ClientScriptableObject> LoadClients(string path)
    {
        List<ClientScriptableObject> clients = new List<ClientScriptableObject>();
        // The file's root must be an array of objects. A key that names no non-public instance
        // field makes GetField return null, and the load throws.
        foreach (JsonElement entry in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateArray())
        {
            ClientScriptableObject client = ScriptableObject.CreateInstance<ClientScriptableObject>();
            foreach (JsonProperty property in entry.EnumerateObject())
            {
                FieldInfo field = typeof(ClientScriptableObject).GetField(property.Name, BindingFlags.Instance | BindingFlags.NonPublic);
                field.SetValue(client, property.Value.Deserialize(field.FieldType, clientOptions));
            }
            // Set after the JSON fields, replacing any clientSprite given there. It is named after
            // ClientName, so the show command prints the client's name for its Image.
            Set(client, "clientSprite", new Sprite { name = client.ClientName });
            clients.Add(client);
        }
        return clients;
    }

    /// <summary>
    /// The computer with three pages; its buttons wired as Unity's inspector would hold them.
    /// </summary>
    private static void BuildComputer(GameObject canvas)
    {
        GameObject computer = Make("Computer", canvas, 300, 120);
        computer.AddComponent<Outline>();
        ComputerInfo_Manager manager = computer.AddComponent<ComputerInfo_Manager>();
        // The list is built here, and the three pages are added in order, so page 1 is Pages[0].
        manager.Pages = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject page = Make("Page " + i, computer, 0, 0);
            page.AddComponent<Text>().text = "Insurers, page " + i;
            manager.Pages.Add(page);
        }
        Make("Previous", computer, -60, -90).AddComponent<Button>().onClick.AddListener(() => manager.ChangePage(-1));
        Make("Next", computer, 60, -90).AddComponent<Button>().onClick.AddListener(() => manager.ChangePage(1));
        string[] insurers = { "SANITAS", "DKV", "ASISA", "FIATC", "AXA", "MAPFRE", "ZURICH", "CASER" };
        for (int i = 0; i < insurers.Length; i++)
        {
            // Copied into a loop-local variable so each lambda keeps its own name. Capturing i
            // would give every button the last value.
            string insurer = insurers[i];
            // All eight info buttons go on the first page at y = -20 - 8*i.
            Make("Info " + insurer, manager.Pages[0], 0, -20 - 8 * i).AddComponent<Button>().onClick.AddListener(() => manager.ShowInfo(insurer));
        }
    }

    /// <summary>
    /// A document prefab: an Outline, script T, and a labelled text child for each field name.
    /// </summary>
    private static GameObject Document<T>(string name, GameObject prefabs, params string[] fieldsAndLabels) where T : InteractuableParent, new()
    {
        GameObject document = Make(name, prefabs, 0, 0);
        document.AddComponent<Outline>();
        T script = document.AddComponent<T>();
        for (int i = 0; i < fieldsAndLabels.Length; i += 2)
        {
            // Only even indices are names. An odd-length array would throw on the missing label.
            TMP_Text text = Make(fieldsAndLabels[i], document, 0, 80 - 10 * i).AddComponent<TMP_Text>();
            text.text = fieldsAndLabels[i + 1];
            Set(script, fieldsAndLabels[i], text);
        }
        return document;
    }

    private static GameObject Make(string name, GameObject parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object a root, and localPosition is then its world position.
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector2(x, y);
        return go;
    }

    /// <summary>
    /// Sets the target's fields, private ones included, from name, value pairs.
    /// </summary>
    private static void Set(object target, params object[] namesAndValues)
    {
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            // Finds only non-public fields, and not private ones declared in a base class. A miss
            // gives null and throws. The value's runtime type must match the field's type exactly
            // enough for SetValue.
            FieldInfo field = target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.NonPublic);
            field.SetValue(target, namesAndValues[i + 1]);
        }
    }
}

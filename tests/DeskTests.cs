/*
 * Drives the game through text commands fed to the player loop and checks the scene it leaves
 * behind: timer, score, lives, client order, documents, zooming, form sending, pausing and the
 * computer's pages. The constructor reloads the scene before each test, and the helpers read
 * results back by object name. Most tests first wait 1.5 s, because the first client's documents
 * are not there at 0.5 s but are by 1.5 s.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the game through the example's scene and player loop. The scripts keep static state, so
/// the tests of this one class run one at a time, each on a fresh scene, and leave nothing zoomed.
/// </summary>
public class DeskTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this constructor gives each test its own
    /// freshly loaded scene from the Clients.json copied beside the test binaries.
    /// </summary>
    public DeskTests()
    {
        DeskScene.Load(Path.Combine(AppContext.BaseDirectory, "Clients.json"));
    }

    /// <summary>
    /// Commands run strictly in order, and each one sees the scene the previous one left.
    /// </summary>
    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            PlayerLoop.Run(line);
        }
    }

    /// <summary>
    /// Ticks the insurer and drags the form up, then waits until the next client has handed over
    /// its documents.
    /// </summary>
    private static void Submit(string insurer)
    {
        Play("click " + insurer, "drag Form 0", "wait 2.5");
    }

    /// <summary>
    /// GameObject.Find returns null when no object has this name, so a missing object fails the
    /// test with a NullReferenceException rather than an assertion.
    /// </summary>
    private static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    /// <summary>
    /// Single throws when the document has no child with this name or has more than one, so the
    /// field name must be unique within the document.
    /// </summary>
    private static string Field(string document, string field) => GameObject.Find(document).transform.GetComponentsInChildren<TMP_Text>().Single(t => t.gameObject.name == field).text;

    /// <summary>
    /// Single also checks that exactly one client is in the scene. The client's name is read from
    /// its sprite, not from any text.
    /// </summary>
    private static string ClientName() => UnityEngine.Object.FindObjectsByType<ClientScript>(FindObjectsSortMode.None).Single().GetComponent<Image>().sprite.name;

    [Fact]
    public void RoundStartsPlayingWithThreeLivesAndATimerCountingDown()
    {
        Play("wait 0.1");
        Assert.Equal(GAMESTATES.PLAYING, GameManager.Instance.state);
        Assert.Equal(3, GameObject.Find("Lives").transform.childCount);
        Assert.Equal("Score: 0", Text("Score"));
        // The timer starts from two minutes and shows whole seconds rounded down: 119.9 s shows 01
        // : 59, and after two more seconds 117.9 s shows 01 : 57.
        Assert.Equal("01 : 59", Text("Timer"));
        Play("wait 2");
        Assert.Equal("01 : 57", Text("Timer"));
    }

    [Fact]
    public void ClientsArriveInTheDataOrderAndWrapRound()
    {
        Play("wait 1.5");
        Assert.Equal("John", ClientName());
        Submit("DKV");
        Assert.Equal("Ana", ClientName());
        Submit("Adeslas");
        Assert.Equal("Lucía", ClientName());
        Submit("Caser");
        // Only three clients are listed, so the fourth arrival is the first one again.
        Assert.Equal("John", ClientName());
    }

    [Fact]
    public void ClientHandsOverExtraDocumentsInOrderThenTheFormWithItsValues()
    {
        Play("wait 0.5");
        Assert.Null(GameObject.Find("Form"));
        Play("wait 1");
        Transform canvas = GameObject.Find("Canvas").transform;
        // The documents are expected as the last three children of the canvas, in the order they
        // were handed over.
        Assert.Equal(new[] { "Passport", "DNI", "Form" }, Enumerable.Range(canvas.childCount - 3, 3).Select(i => canvas.GetChild(i).gameObject.name));
        Assert.Equal("Passport: GB5534219", Field("Passport", "passportNumber"));
        Assert.Equal("Expires: 05/03/2031", Field("Passport", "expDate"));
        Assert.Equal("Expires: 14/02/2029", Field("DNI", "expDate"));
        Assert.Equal("Name: John", Field("Form", "nameText"));
        Assert.Equal("Birth date: 03/09/1985", Field("Form", "dateAgeText"));
        Assert.Equal("IBAN: ES91 2100 0418 4502 0005 1332", Field("Form", "iBAN"));
    }

    [Fact]
    public void InspectOutlinesOnHoverAndZoomsOneDocumentUntilClose()
    {
        Play("wait 1.5", "hover DNI");
        Assert.True(GameObject.Find("DNI").GetComponent<Outline>().enabled);
        Play("leave DNI", "click DNI");
        Transform dni = GameObject.Find("DNI").transform;
        Assert.False(dni.GetComponent<Outline>().enabled);
        // Zooming doubles the scale, centres the document on its parent and makes it the last
        // sibling, so it is drawn above the others.
        Assert.Equal(Vector3.one * 2, dni.localScale);
        Assert.Equal(Vector3.zero, dni.localPosition);
        Assert.Equal(dni.parent.childCount - 1, dni.GetSiblingIndex());
        Assert.NotNull(GameObject.Find("Background"));

        Play("click Form");
        // A second document clicked while one is zoomed stays at normal scale.
        Assert.Equal(Vector3.one, GameObject.Find("Form").transform.localScale);

        Play("click Close");
        Assert.Equal(Vector3.one, dni.localScale);
        Assert.Equal(new Vector3(-250, -150, 0), dni.position);
        Assert.Null(GameObject.Find("Background"));
    }

    [Fact]
    public void FormIsSentOnlyWithAnInsurerChosenDraggedPastTheLimitAndNothingZoomed()
    {
        Vector3 start = new Vector3(0, -150, 0);
        Play("wait 1.5", "drag Form 0");
        // Without a ticked insurer, the form snaps back to its start point.
        Assert.Equal(start, GameObject.Find("Form").transform.position);

        Play("click DKV", "drag Form -100");
        // With an insurer ticked, a drop at -100 is not past the limit, so the form still returns.
        Assert.Equal(start, GameObject.Find("Form").transform.position);

        // While the Passport is zoomed, the drag is refused. Closing it lets the next drag send
        // the form, and that also removes the other documents.
        Play("click Passport", "drag Form 0", "click Close");
        Assert.NotNull(GameObject.Find("Form"));

        Play("drag Form 0");
        Assert.Null(GameObject.Find("Form"));
        Assert.Null(GameObject.Find("DNI"));
        Assert.Null(GameObject.Find("Passport"));
    }

    [Fact]
    public void RightAnswerScoresWrongOneCostsTheLastLifeAndTheTimerRestarts()
    {
        Play("wait 1.5");
        Submit("DKV");
        // 1000 less 10 for each of the 2.7 s played.
        Assert.Equal("Score: 973", Text("Score"));
        Assert.Equal("01 : 58", Text("Timer"));
        Assert.Equal("Ana", ClientName());

        Submit("DKV");
        Transform lives = GameObject.Find("Lives").transform;
        // The last life is removed, and the remaining two keep their x positions of -350 and -300.
        Assert.Equal(new[] { -350f, -300f }, Enumerable.Range(0, lives.childCount).Select(i => lives.GetChild(i).position.x));
        Assert.Equal("Score: 973", Text("Score"));

        // After more than 100 s of play, 1000 less 10 per second is no longer positive, and the
        // following right answer is expected to add nothing.
        Play("wait 100");
        Submit("Caser");
        Assert.Equal("Score: 973", Text("Score"));

        Submit("AXA");
        Submit("AXA");
        Submit("AXA");
        Assert.Equal(0, lives.childCount);
        Assert.Equal("John", ClientName());
    }

    [Fact]
    public void PFreezesTheGameAndPOrEscapeResumesIt()
    {
        Play("wait 0.5", "key P", "wait 2");
        Assert.Equal(GAMESTATES.PAUSED, GameManager.Instance.state);
        // While paused, neither the timer nor the client's arrival moves on.
        Assert.Equal("01 : 59", Text("Timer"));
        Assert.Null(GameObject.Find("Form"));

        Play("key P", "wait 1");
        Assert.Equal(GAMESTATES.PLAYING, GameManager.Instance.state);
        Assert.Equal("01 : 58", Text("Timer"));

        Play("key P", "key Escape", "wait 1");
        Assert.Equal(GAMESTATES.PLAYING, GameManager.Instance.state);
        Assert.Equal("01 : 57", Text("Timer"));
    }

    [Fact]
    public void ModificarTiempoRestartsTheTimerFromTheNewTime()
    {
        Play("wait 2");
        // The arguments act as minutes and seconds: 2 and 30 give 150 s, which shows 02 : 29 after
        // 0.1 s.
        UnityEngine.Object.FindObjectsByType<GameLoop>(FindObjectsSortMode.None).Single().ModificarTiempo(2, 30);
        Play("wait 0.1");
        Assert.Equal("02 : 29", Text("Timer"));
    }

    [Fact]
    public void ComputerPagesThroughClampedShowsInsurerInfoAndStaysAfterASubmit()
    {
        Func<bool[]> pages = () => Enumerable.Range(1, 3).Select(i => GameObject.Find("Page " + i) != null).ToArray();
        Play("click Previous");
        // Previous on the first page stays on page 1, and three clicks on Next stop at page 3.
        Assert.Equal(new[] { true, false, false }, pages());
        Play("click Next", "click Next", "click Next");
        Assert.Equal(new[] { false, false, true }, pages());
        Play("click Previous", "click Previous");
        Assert.Equal(new[] { true, false, false }, pages());

        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // The console is captured to read the message the Info button writes. The finally block
        // restores it even if the click throws, so later tests still write to the real output.
        Console.SetOut(log);
        try
        {
            Play("click Info DKV");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Has seleccionado DKV", log.ToString());

        Play("wait 1.5");
        Submit("DKV");
        Assert.NotNull(GameObject.Find("Computer"));
    }

    [Fact]
    public void ClientDataReachesTheDocumentsWithMaleAsMaleAndOtherwiseWomen()
    {
        Play("wait 1.5");
        Assert.Equal("Sex: male", Field("DNI", "sex"));
        Submit("DKV");
        // The second client's data give "Women", because any value other than male is shown that
        // way.
        Assert.Equal("Sex: Women", Field("DNI", "sex"));
        Assert.Equal("DNI: 12345678Z", Field("DNI", "dniNum"));
    }

    [Fact]
    public void SwitchingInsurerInTheGroupKeepsTheNewOne()
    {
        Play("wait 1.5", "click Adeslas", "click DKV");
        // The insurer toggles act as one group, so ticking DKV clears Adeslas.
        Assert.False(GameObject.Find("Adeslas").GetComponent<Toggle>().isOn);
        Submit("DKV");
        Assert.NotEqual("Score: 0", Text("Score"));
    }
}

/*
 * Runs the main claim form for the current client: it prints the client's data, tracks which
 * insurer toggle is on, and takes the answer when the player drags the form up far enough. A valid
 * drag compares the chosen insurer with the client's Solution and announces the result through
 * sendFinishedDocument, which ClientScript uses to start its exit. It then removes the documents
 * on screen. Dragging only works while no item is zoomed, per the static state in
 * InteractuableParent.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DocumentScript : InteractuableParent, IEndDragHandler, IDragHandler
{
    [SerializeField] private TMP_Text nameText; // Texto del nombre del cliente
    [SerializeField] private TMP_Text surnameText; // Texto del apellido del cliente
    [SerializeField] private TMP_Text ageText; // Texto del edad del cliente
    [SerializeField] private TMP_Text dateAgeText;
    [SerializeField] private TMP_Text sex; // Texto del sexo del cliente
    [SerializeField] private TMP_Text mail; 
    [SerializeField] private TMP_Text iBAN; 
    [SerializeField] private TMP_Text dni; 

    /// <summary>
    /// Copied from the client data in SetUp, which ClientPool calls right after instantiating,
    /// before Start runs.
    /// </summary>
    private CLIENT_SOLUTION solution;

    [SerializeField] private ToggleGroup toggleGroup;
    private Toggle[] toggles;
    /// <summary>
    /// NONE means no insurer is chosen, and a drag cannot submit in that state.
    /// </summary>
    private CLIENT_SOLUTION optionSelected = CLIENT_SOLUTION.NONE;

    [SerializeField] float limitDragUp;
    private float diferenceMouseY;

    public static Action<bool> sendFinishedDocument;
    private Vector2 initPosition;
    private bool isDragging = false;
    protected override void Start()
    {
        base.Start();
        toggles = toggleGroup.GetComponentsInChildren<Toggle>();
        initPosition = transform.position;

        foreach (Toggle toggle in toggles)
        {
            Text companyName = toggle.GetComponentInChildren<Text>();
            // Each listener captures its own toggle and label, so the label text decides which
            // option is taken.
            toggle.onValueChanged.AddListener((m => OptionSelected(toggle, companyName)));
        }
    }

    private void OnDestroy()
    {
        foreach (Toggle toggle in toggles)
        {
            toggle.onValueChanged.RemoveAllListeners();
        }
    }

    public override void SetUp(ClientScriptableObject data)
    {
        nameText.text += data.ClientName;
        surnameText.text += data.ClientSurnames;
        ageText.text += data.ClientAge.ToString();
        dateAgeText.text += data.Age_Date.ToString();
        sex.text += data.Sex;
        mail.text += data.Mail;
        iBAN.text += data.IBAN;
        dni.text += data.ClientDNI;

        solution = data.Solution;
    }

    public void OnEndDrag(PointerEventData pointerEventData)
    {
        if (docsState == DOCSStates.OFF_ZOOM)
        {
            isDragging = false;
            // Uses the offset from the last OnDrag. With limitDragUp 150, a final offset of 200
            // sends the answer; a release at 100, or with no insurer chosen, only puts the form
            // back.
            if (diferenceMouseY > limitDragUp && optionSelected !=CLIENT_SOLUTION.NONE)
            {
                bool solutionCorrect = CheckSolution(optionSelected);
                sendFinishedDocument?.Invoke(solutionCorrect);
                // Removes every document on screen, including the DNI and passport, but not the
                // computer panel.
                DestroyAllDocuments();
            }
            // Runs even after a submit, because the destroy above only happens at the end of the
            // frame.
            transform.position = initPosition;
        }
    }

    public void OnDrag(PointerEventData pointerEventData)
    {
        if (docsState == DOCSStates.OFF_ZOOM)
        {
            isDragging = true;
            Debug.Log("Documento dragg on");
            float mousePosY = pointerEventData.position.y;
            diferenceMouseY = mousePosY - initPosition.y;
            // The form follows the pointer only while the offset is between 0 and limitDragUp.
            // Example: start y 200, limit 150: a pointer at 300 moves the form to 300, while one
            // at 400 leaves it in place but still records an offset of 200.
            if (diferenceMouseY > 0 && diferenceMouseY < limitDragUp)
            {
                transform.position = new Vector2(transform.position.x, (initPosition.y + (mousePosY - initPosition.y)));
            }
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!isDragging)
        {
            ZoomedDocument(); 
        }
    }

    /// <summary>
    /// Each event overwrites the choice: an on-event takes the option from that toggle's label, and
    /// an off-event resets it to NONE.
    /// </summary>
    private void OptionSelected(Toggle changedToggle, Text companyName)
    {
        if (changedToggle.isOn)
        {
            optionSelected = GetOptionSelected(companyName.text);
        }
        else
        {
            optionSelected = CLIENT_SOLUTION.NONE;
        }

        Debug.Log(optionSelected.ToString());
    }

    /// <summary>
    /// Labels are matched exactly and case-sensitively; any other text yields NONE, which blocks
    /// submission.
    /// </summary>
    private CLIENT_SOLUTION GetOptionSelected(string companyName)
    {
        switch (companyName)
        {
            case "Adeslas":
                return CLIENT_SOLUTION.ADESLAS;
            case "Sanitas":
                return CLIENT_SOLUTION.SANITAS;
            case "Asisa":
                return CLIENT_SOLUTION.ASISA;
            case "DKV":
                return CLIENT_SOLUTION.DKV;
            case "AXA":
                return CLIENT_SOLUTION.AXA;
            case "FIATC":
                return CLIENT_SOLUTION.FIATC;
            case "Caser":
                return CLIENT_SOLUTION.CASER;
            default:
                return CLIENT_SOLUTION.NONE;
        }
    }

    /// <summary>
    /// A submit needs an option other than NONE, so a client whose Solution is NONE is never judged
    /// correct.
    /// </summary>
    private bool CheckSolution(CLIENT_SOLUTION toggleSelected)
    {
        if (toggleSelected == solution)
        {
            Debug.Log("Solution correct");
            return true;
        }
        else
        {
            Debug.Log("Solution Incorrect");
            return false;
        }
    }

    protected void DestroyAllDocuments()
    {

        // Finds only active objects; this form is among them, so it is destroyed as well.
        InteractuableParent[] interparents = FindObjectsByType<InteractuableParent>(FindObjectsSortMode.None);

        foreach(InteractuableParent parent in interparents)
        {
            if (!(parent is ComputerInfo_Manager))
            {
                Destroy(parent.gameObject);
            }
        }
    }

}

/*
 * Shows one client's sprite and relays the round's flow. A finished document triggers the Exit
 * animation and stores the player's result. CreateDocument asks for this client's documents, and
 * NextClient removes the client and passes the stored result on through sendPlayerSolution.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClientScript : MonoBehaviour
{
    private Animator animator;
    public static Action actionNewDocument;
    public static Action<bool> sendPlayerSolution;

    [SerializeField] private Image image;
    private bool solutionCorrect;

    private void OnEnable()
    {
        DocumentScript.sendFinishedDocument += LeaveClient;
    }
    private void OnDisable()
    {
        DocumentScript.sendFinishedDocument -= LeaveClient;
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
         // Takes the Table-tagged object's sibling index. When both share a parent, this puts the
         // client just before the table, so the table is drawn over the client.
         transform.SetSiblingIndex(SwapInspectorPosition());
    }
    public void SetUp(ClientScriptableObject data)
    {
        image.sprite = data.ClientSprite;
    }

    private void LeaveClient(bool playerSolution)
    {
        animator.SetTrigger("Exit");
        solutionCorrect = playerSolution;
    }

    private void CreateDocument()
    {
        actionNewDocument?.Invoke();
    }

    private void NextClient()
    {
        // Destroy takes effect at the end of the frame, so the invoke below still runs.
        Destroy(gameObject);
        sendPlayerSolution?.Invoke(solutionCorrect);
    }

    private int SwapInspectorPosition()
    {
        return GameObject.FindGameObjectWithTag("Table").gameObject.transform.GetSiblingIndex();
    }
}

/*
 * Spawns one client at a time from clientDataList and, on request, the documents that belong to
 * that client, all under canvasParent. It listens to two static actions on ClientScript.
 * sendPlayerSolution moves on to and spawns the next client, and actionNewDocument builds the
 * current client's documents. clientCount is the shared 1-based cursor: CreateNewClient advances
 * it and CreateDocuments only reads it, so documents always match the client spawned last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClientPool : MonoBehaviour
{
    [SerializeField] private GameObject clientPrefab;

    [Header ("Documents Prefabs")]
    [SerializeField] private GameObject documentPrefab;
    [SerializeField] private GameObject dniPrefab;
    [SerializeField] private GameObject passportPrefab;

    [Header ("Documents Positions")]
    [SerializeField] private Vector2 documentPosition;
    [SerializeField] private Vector2 dniPosition;
    [SerializeField] private Vector2 passportPosition;

    [SerializeField] private Transform canvasParent;

    /// <summary>
    /// Used only to number the names of spawned client objects, and it never wraps, unlike
    /// clientCount.
    /// </summary>
    private int numberclientTest = 0;
    public List<ClientScriptableObject> clientDataList = new List<ClientScriptableObject>();

    private int clientCount = 0;

    private void OnEnable()
    {
        ClientScript.actionNewDocument += CreateDocuments;
        ClientScript.sendPlayerSolution += CreateNewClient;
    }

    private void OnDisable()
    {
        ClientScript.actionNewDocument -= CreateDocuments;
        ClientScript.sendPlayerSolution -= CreateNewClient;
    }

    private void Start()
    {
        CreateNewClient();
    }
    /// <summary>
    /// Wraps the 1-based cursor back to 1 once it passes the list size; with three entries the
    /// cursor runs 1, 2, 3, then 4 becomes 1. clientDataList must hold at least one entry, since
    /// callers read index cursor - 1.
    /// </summary>
    private int GetClientNumber()
    {
        if (clientCount > clientDataList.Count)
        {
            clientCount = 1;
        }
        return clientCount;
    }

    /// <summary>
    /// The bool only matches the sendPlayerSolution signature; its value is not read.
    /// </summary>
    private void CreateNewClient(bool none = true)
    {
        clientCount++;

        int currentClientIndex = GetClientNumber();

        GameObject goInstance = Instantiate(clientPrefab, canvasParent);
        goInstance.GetComponent<ClientScript>().SetUp(clientDataList[currentClientIndex - 1]);
        goInstance.name = clientPrefab.name + " " + numberclientTest.ToString();
        numberclientTest++;
    }

    private void CreateDocuments()
    {
        int currentClientIndex = GetClientNumber();

        // Each listed extra document adds one more object, so a repeated entry produces a
        // duplicate; a value with no case below adds nothing.
        foreach (EXTRADOCUMENTS ext in clientDataList[currentClientIndex - 1].ExtraDocuments)
        {
            switch (ext)
            {
                case EXTRADOCUMENTS.DNI:
                    CreateNewDocuments<DNIDocument>(dniPrefab, dniPosition, currentClientIndex - 1);
                    break;
                case EXTRADOCUMENTS.PASSPORT:
                    CreateNewDocuments<PassportDocument>(passportPrefab, passportPosition, currentClientIndex - 1);
                    break;
            }

        }

        CreateNewDocuments<DocumentScript>(documentPrefab, documentPosition, currentClientIndex - 1);
    }

    /// <summary>
    /// The prefab must carry a T component, which receives the client's data right after the object
    /// is placed.
    /// </summary>
    private void CreateNewDocuments<T>(GameObject goPrefab,Vector2 position,int clientNumber) where T : InteractuableParent
    {
        GameObject goInstance = Instantiate(goPrefab, canvasParent);
        goInstance.GetComponent<RectTransform>().anchoredPosition = position;
        goInstance.GetComponent<T>().SetUp(clientDataList[clientNumber]);
    }
}

/*
 * Holds one client's case as an editor-made asset. It carries the personal data printed on the
 * documents, the DNI and passport details, the list of extra documents to spawn and the insurer
 * that counts as the right answer. Every field is exposed read-only; ClientPool picks documents
 * from ExtraDocuments, and DocumentScript compares the player's choice with Solution.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Client", menuName = "Client")]
public class ClientScriptableObject : ScriptableObject
{
    [Header("ClientInfo")]
    [SerializeField] private Sprite clientSprite;
    [SerializeField] private string clientName;
    [SerializeField] private string clientSurnames;
    [SerializeField] private string clientDNI;
    [SerializeField] private string clientDescription;
    [SerializeField] private string iBAN;
    [SerializeField] private string mail;
    [SerializeField] private int clientAge;
    [SerializeField] private Datevalues age_Date;
    [SerializeField] private SEX sex;

    [Header("DNI")]
    [SerializeField] private Datevalues dniExpirationDate;

    [Header("Passport")]
    [SerializeField] private string country;
    [SerializeField] private Datevalues passportExpirationDate;
    [SerializeField] private string passportNum;

    [Header("Extras")]
    [SerializeField] private List<EXTRADOCUMENTS> extraDocuments;
    [SerializeField] private CLIENT_SOLUTION solution;

    public Sprite ClientSprite => clientSprite;
    public string ClientName => clientName;
    public string ClientSurnames => clientSurnames;
    public string ClientDNI => clientDNI;
    public string ClientDescription => clientDescription;
    public string IBAN => iBAN;
    public string Mail => mail;
    public int ClientAge=> clientAge;
    public Datevalues Age_Date => age_Date;
    /// <summary>
    /// Maps MALE to "male" and every other SEX value to "Women"; the documents append this text
    /// unchanged.
    /// </summary>
    public string Sex => sex == SEX.MALE ? "male" : "Women";
    public Datevalues DniExpirationDate => dniExpirationDate;
    public string Country => country;
    public Datevalues PassportExpirationDate => passportExpirationDate;
    public string PassportNum => passportNum;
    public List<EXTRADOCUMENTS> ExtraDocuments => extraDocuments;
    public CLIENT_SOLUTION Solution => solution;
}

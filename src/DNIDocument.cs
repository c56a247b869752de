using UnityEngine;
using TMPro;

public class DNIDocument : InteractuableParent
{
    [SerializeField] private TMP_Text nameText; // Texto del nombre del cliente
    [SerializeField] private TMP_Text surnameText; // Texto del apellido del cliente
    [SerializeField] private TMP_Text ageText; // Texto del edad del cliente
    [SerializeField] private TMP_Text sex; // Texto del sexo del cliente
    [SerializeField] private TMP_Text expDate; // Texto de la fecha de caducidad del DNI
    [SerializeField] private TMP_Text dniNum; // Texto del DNI del cliente

    /// <summary>
    /// Appends to the text already in the prefab, so each field keeps its label; calling SetUp
    /// twice would duplicate values.
    /// </summary>
    public override void SetUp(ClientScriptableObject data)
    {
        nameText.text += data.ClientName;
        surnameText.text += data.ClientSurnames;
        ageText.text += data.ClientAge.ToString();
        sex.text += data.Sex;
        expDate.text += data.DniExpirationDate.ToString();
        dniNum.text += data.ClientDNI;
    }
}

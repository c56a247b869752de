using UnityEngine;
using TMPro;

public class PassportDocument : InteractuableParent
{
    [SerializeField] private TMP_Text nameText; // Texto del nombre del cliente
    [SerializeField] private TMP_Text surnameText; // Texto del apellido del cliente
    [SerializeField] private TMP_Text ageText; // Texto del edad del cliente
    [SerializeField] private TMP_Text expDate; // Texto de la fecha de caducidad del pasaporte
    [SerializeField] private TMP_Text passportNumber; // Texto del numero de pasaporte
    [SerializeField] private TMP_Text country; // Texto del pais del cliente
    [SerializeField] private TMP_Text sex; // Texto del sexo del cliente

    /// <summary>
    /// Appends values after the label text in the prefab, like the other documents.
    /// </summary>
    public override void SetUp(ClientScriptableObject data)
    {
        nameText.text += data.ClientName;
        surnameText.text += data.ClientSurnames;
        ageText.text += data.ClientAge.ToString();
        expDate.text += data.PassportExpirationDate.ToString();
        passportNumber.text += data.PassportNum;
        country.text += data.Country;
        sex.text += data.Sex;
    }
}

/*
 * Drives the computer panel, a set of page objects of which only one is active at a time, stepped
 * through by ChangePage. A click zooms the panel like any document, and it is the one interactable
 * that DocumentScript's cleanup keeps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ComputerInfo_Manager : InteractuableParent
{
    /// <summary>
    /// Starts at 0, so the first page is the one left active by SetPage in Start.
    /// </summary>
    private int currentPage;
    public List<GameObject> Pages;

    protected override void Start()
    {
        base.Start();
        SetPage();
    }

    /// <summary>
    /// Only logs. The string must match a case exactly, upper case included, or the main-page
    /// message is logged.
    /// </summary>
    public void ShowInfo(string seguro)
    {
        switch (seguro)
        {
            case "SANITAS":
                Debug.Log("Has seleccionado SANITAS");
                break;
            case "DKV":
                Debug.Log("Has seleccionado DKV");
                break;
            case "ASISA":
                Debug.Log("Has seleccionado ASISA");
                break;
            case "FIATC":
                Debug.Log("Has seleccionado FIATC");
                break;
            case "AXA":
                Debug.Log("Has seleccionado AXA");
                break;
            case "MAPFRE":
                Debug.Log("Has seleccionado MAPFRE");
                break;
            case "ZURICH":
                Debug.Log("Has seleccionado ZURICH");
                break;
            case "CASER":
                Debug.Log("Has seleccionado CASER");
                break;

            default:
                Debug.Log("Main Page");
                break;
        }
    }

    /// <summary>
    /// Moves by a signed offset and clamps to the list. With three pages at index 2, an offset of
    /// +1 gives 3 and is held at 2; from index 1, an offset of -5 gives -4 and becomes 0. Pages
    /// must not be empty.
    /// </summary>
    public void ChangePage(int goPage)
    {
        Pages[currentPage].SetActive(false);

        currentPage += goPage;

        if (currentPage < 0)
        {
            currentPage = 0;
        }
        else if (currentPage >= Pages.Count)
        {
            currentPage = Pages.Count - 1;
        }

        // Cambiamos al contenido de la página actual
        Pages[currentPage].SetActive(true);

        // Opcional: Imprimir la página actual (para depuración)
        Debug.Log($"Página actual: {currentPage}");
    }

    // Función para activar solo la página actual
    private void SetPage()
    {
        for (int i = 0; i < Pages.Count; i++)
        {
            Pages[i].SetActive(i == currentPage);
        }
    }

    /// <summary>
    /// Skips the base class's state check, but ZoomedDocument still ignores the click while another
    /// item is zoomed.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        ZoomedDocument();
    }
}

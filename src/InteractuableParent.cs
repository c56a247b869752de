/*
 * Serves as the base for every clickable item on the desk. Hover shows its Outline, and a click
 * zooms it to the centre at double size over a shared background whose close button undoes the
 * zoom. The zoom state and the zoomed object are static, so only one item can be zoomed at a time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InteractuableParent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{

    private Outline outline;
    private GameObject background;
    private Button closeButton;
    private Vector3 initialPosition;

    /// <summary>
    /// Shared by all subclasses; DocumentScript also reads it to block dragging while an item is
    /// zoomed.
    /// </summary>
    protected static DOCSStates docsState = DOCSStates.OFF_ZOOM;
    protected enum DOCSStates
    {
        OFF_ZOOM,
        ON_ZOOM
    }

    protected static GameObject zoomedDocument;

    protected virtual void Start()
    {
        initialPosition = gameObject.transform.position;

        // Finds ZoomBackground by name and uses its first child as the overlay shown behind a
        // zoomed item.
        background = GameObject.Find("ZoomBackground").gameObject.transform.GetChild(0).gameObject; 
        closeButton = background.GetComponentInChildren<Button>(); 
        // Every instance adds its own listener, so one close click reaches them all and only the
        // zoomed one reacts.
        closeButton.onClick.AddListener(() => DissableZoomedDocument());

        outline = GetComponent<Outline>();
        outline.enabled = false;
    }

    public virtual void SetUp(ClientScriptableObject data)
    {

    }
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (docsState==DOCSStates.OFF_ZOOM)
        {
            ZoomedDocument();
        }
    }

    protected void ZoomedDocument()
    {
        if (docsState == DOCSStates.OFF_ZOOM)
        {
            zoomedDocument = gameObject;
            docsState = DOCSStates.ON_ZOOM;

            transform.localScale *= 2;
            transform.localPosition = Vector3.zero;

            transform.SetAsLastSibling();

            background.SetActive(true);
        }

    }

    protected void DissableZoomedDocument()
    {
        if (zoomedDocument == this.gameObject)
        {
            docsState = DOCSStates.OFF_ZOOM;

            transform.localScale /= 2;

            // Goes back to the world position recorded in Start.
            transform.position = initialPosition;

            background.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        outline.enabled = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        outline.enabled = false;
    }
}

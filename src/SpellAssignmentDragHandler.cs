/*
 * Lets a spell icon be dragged by the pointer and publishes the dragged spell's ID, label text and
 * image in static fields that other code can read during the drag. If nothing reparents the icon,
 * it snaps back to its start position when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpellAssignmentDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public static GameObject itemBeingDragged;
	public static int draggedSpellID;
	public static string draggedSpellText;
	public static Image draggedImage;
	
	public int spellID;
	
	Vector3 startPosition;
	Transform startParent;
	GameObject tempIcon;
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		itemBeingDragged = gameObject;
		startPosition = transform.position;
		startParent = transform.parent;
		// Turning off raycast blocking lets pointer events reach whatever lies under the dragged
		// icon.
		GetComponent<CanvasGroup>().blocksRaycasts = false;
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		transform.position = eventData.position;
		draggedSpellID = spellID;
		draggedSpellText = itemBeingDragged.GetComponentInChildren<Text>().text;
		draggedImage = itemBeingDragged.GetComponent<Image>();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		itemBeingDragged = null;
		GetComponent<CanvasGroup>().blocksRaycasts = true;

        if (transform.parent == startParent)
        {
            transform.position = startPosition;
        }

	}
}

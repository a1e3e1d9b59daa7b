/*
 * Forwards Unity EventSystem pointer callbacks on a GameObject (click, down, up, enter, exit and
 * drag) to assignable delegates. Get finds or attaches the component, so callers typically write
 * Get(transform).onClick = handler.
 */
using UnityEngine;

public class EventTriggerUtility : MonoBehaviour, 
UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IEventSystemHandler, 
UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IPointerExitHandler, 
UnityEngine.EventSystems.IPointerClickHandler, 
UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IPointerEnterHandler
{
	/// <summary>
	/// Every callback hands over the component's own GameObject rather than the pointer event data.
	/// </summary>
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;
	public VoidDelegate onDown;
	public VoidDelegate onUp;
	public VoidDelegate onEnter;
	public VoidDelegate onExit;
	public VoidDelegate onDrag;

	/// <summary>
	/// Reusing an existing component means repeated calls on one transform share a single set of
	/// delegates.
	/// </summary>
	public static EventTriggerUtility Get(Transform trans)
	{
		EventTriggerUtility listener = trans.gameObject.GetComponent<EventTriggerUtility>();
		if (listener == null) listener = trans.gameObject.AddComponent<EventTriggerUtility>();
		return listener;
	}
	
	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
        Debug.Log("OnPointerClick");
		// The null check skips the call when no handler is assigned. Assigning with = replaces
		// earlier handlers, while += chains them.
		if (onClick != null) onClick(gameObject);
	}


    /// <summary>
    /// Unity raises this repeatedly as the pointer moves during a drag, so onDrag can run many
    /// times per gesture.
    /// </summary>
    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Debug.Log("OnDrag");
        if (onDrag != null) onDrag(gameObject);
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Debug.LogError("OnPointerDown");
        if (onDown != null) onDown(gameObject);
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Debug.Log("OnPointerUp");
        if (onUp != null) onUp(gameObject);
    }

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Debug.Log("OnPointerEnter");
        if (onEnter != null) onEnter(gameObject);
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Debug.Log("OnPointerExit");
        if (onExit != null) onExit(gameObject);
    }
}

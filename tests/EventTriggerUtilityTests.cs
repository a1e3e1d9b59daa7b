/*
 * Checks that Get gives one listener per transform and that, of six pointer events fired, only the
 * three with callbacks set are recorded, each with the button's name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class EventTriggerUtilityTests
{
	[Fact]
	public void PointerEventsReachTheSetCallbacksOfTheOneListener()
	{
		GameObject button = new GameObject("Button");
		EventTriggerUtility listener = EventTriggerUtility.Get(button.transform);
		Assert.Same(listener, EventTriggerUtility.Get(button.transform));
		List<string> calls = new List<string>();
		listener.onClick = go => calls.Add("click " + go.name);
		listener.onDown = go => calls.Add("down " + go.name);
		listener.onDrag = go => calls.Add("drag " + go.name);
		PointerEventData data = new PointerEventData();
		listener.OnPointerDown(data);
		listener.OnPointerUp(data);
		listener.OnPointerEnter(data);
		listener.OnPointerExit(data);
		listener.OnDrag(data);
		listener.OnPointerClick(data);
		// Up, enter and exit fire with no callback set and add nothing, and the recorded order
		// follows the firing order, not the order of assignment.
		Assert.Equal(new[] { "down Button", "drag Button", "click Button" }, calls);
	}
}

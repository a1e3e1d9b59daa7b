// Plays the host's part, as neither Unity nor ToLua runs here: registers the wrap as ToLua's binder
// does, runs the Lua file named by the first argument, then clicks "Button" as Unity's EventSystem does.
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		LuaInterface.LuaState lua = new LuaInterface.LuaState();
		LuaFramework_GameManagerWrap.Register(lua);
		lua.DoFile(args[0]);

		GameObject button = new GameObject("Button");
		EventTriggerUtility.Get(button.transform).onClick = go => Debug.Log("clicked " + go.name);
		EventTriggerUtility.Get(button.transform).OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
	}
}

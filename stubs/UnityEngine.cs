// Stand-in for the Unity engine, which is not rebuilt here: only the members that this project calls,
// so that its code builds and runs outside Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Component
	{
		public GameObject gameObject;
	}

	public class Transform : Component
	{
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject
	{
		public string name;
		public Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T) return (T)component;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			// Unity gives a per-application folder, but here it is a data folder under the current
			// directory, created whenever it is read.
			get { return Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "data")).FullName; }
		}
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Unity's constructor takes an EventSystem, but this one takes nothing.
	/// </summary>
	public class PointerEventData
	{
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}

// Stand-in for Unity's engine (UnityEngine): Debug, LayerMask, SendMessageOptions and the script attributes.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log?.Invoke(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Log("Error: " + (message ?? "Null")); }
		public static void LogException(Exception exception) { Log(exception.ToString()); }
	}

	public struct LayerMask
	{
		// Unity's builtin layers, then the layers the game names, from 8 up.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "",
			"Ground", "UnwalkableGround", "Vegetation", "GUI", "Disabled" };

		public int value { get; set; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
		/// <summary>
		/// Only the names in the fixed table are known here, while Unity reads the project's layer
		/// settings.
		/// </summary>
		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	// AddComponent adds the required components first.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] types;
		/// <summary>
		/// Only the one-type constructor exists in this stub; Unity's RequireComponent also takes
		/// two or three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
	}
}

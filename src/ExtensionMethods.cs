using System.Collections;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

namespace TelraTia.Extensions
{
	/// <summary>
	/// Extension methods of the framework.
	/// </summary>
	public static class ExtensionMethods
	{
		public static StoppableCoroutine StartStoppableCoroutine(this MonoBehaviour self, IEnumerator routine, bool autoStart = true)
		{
			StoppableCoroutine coroutine = new StoppableCoroutine(self, routine);
			if (autoStart)
			{
				coroutine.Start();
			}
			return coroutine;
		}

		/// <summary>
		/// True when key is present and its value equals value.
		/// </summary>
		public static bool ValueEquals(this Dictionary<string, object> self, string key, object value)
		{
			return self.ContainsKey(key) && object.Equals(self[key], value);
		}

		/// <summary>
		/// Sets the main color of the materials of the object and its descendants.
		/// </summary>
		public static void ChangeShaderMainColor(this GameObject self, Color color)
		{
			foreach (Renderer renderer in self.GetComponentsInChildren<Renderer>())
			{
				renderer.material.color = color;
			}
		}

		/// <summary>
		/// Sets a texture property of the materials of the object and its descendants.
		/// </summary>
		public static void ChangeShaderTextureAt(this GameObject self, string propertyName, Texture texture)
		{
			foreach (Renderer renderer in self.GetComponentsInChildren<Renderer>())
			{
				renderer.material.SetTexture(propertyName, texture);
			}
		}

		/// <summary>
		/// The descendants of self with this tag, in document order.
		/// </summary>
		public static ArrayList GetElementsByTagName(this SecurityElement self, string tag)
		{
			ArrayList elements = new ArrayList();
			if (self.Children != null)
			{
				foreach (SecurityElement child in self.Children)
				{
					if (child.Tag == tag)
					{
						elements.Add(child);
					}
					elements.AddRange(child.GetElementsByTagName(tag));
				}
			}
			return elements;
		}
	}
}

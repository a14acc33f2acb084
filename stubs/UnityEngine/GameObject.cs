// Stand-in for the Unity engine: GameObject (components, activation, tag, layer, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_Asset;
		readonly Transform m_Transform;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			m_Asset = Engine.s_AssetMode > 0;
			if (!m_Asset) Engine.s_Objects.Add(this);
			m_Transform = new Transform();
			Engine.Attach(this, m_Transform);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag, unlike Unity, which throws when the tag is not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => !m_Destroyed && !m_Asset && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			m_ActiveSelf = value;
			Engine.Activate(this);
		}
		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T), true);
			Engine.Attach(this, c);
			if (Engine.s_DeferDepth == 0) Engine.Activate(this, c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !IsNull(c));
		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
		public Component[] GetComponents(Type type) => m_Components.Where(c => type.IsInstanceOfType(c) && !IsNull(c)).ToArray();
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform t in m_Transform.m_Children.ToArray())
				if ((c = t.gameObject.GetComponentInChildren(type)) != null) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(type, includeInactive, list);
			return list.ToArray();
		}
		void Collect(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents(type));
			foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.Collect(type, includeInactive, list);
		}
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();

		/// <summary>
		/// Matches the name exactly; unlike Unity, a name with '/' is not read as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.s_Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
	}
}

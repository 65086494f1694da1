// Stand-in for Unity's API: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool m_bDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool bNullA = IsNull(a), bNullB = IsNull(b);
            if (bNullA || bNullB) return bNullA && bNullB;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }
        public override bool Equals(object o) { return o is Object pObj ? this == pObj : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object o, float t = 0f) { if (!ReferenceEquals(o, null)) Engine.ScheduleDestroy(o, t); }
        public static void DestroyObject(Object o, float t = 0f) { Destroy(o, t); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject pGo = o as GameObject ?? (o as Component)?.gameObject;
            // Unity's DontDestroyOnLoad works only on root objects and warns when given a child,
            // while this stub marks the child's root instead.
            if (pGo != null) pGo.transform.root.gameObject.m_bKeepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, position, rotation); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool m_bActiveSelf = true;
        internal bool m_bKeepOnLoad;
        internal bool m_bAsset;
        internal readonly List<Component> m_listComponents = new List<Component>();
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_bAsset = Engine.AssetMode;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            m_listComponents.Add(transform);
            Engine.Register(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public bool activeSelf { get { return m_bActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_bActiveSelf && !m_bDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        internal bool IsLive { get { return !m_bAsset && !m_bDestroyed; } }

        public void SetActive(bool value)
        {
            if (m_bActiveSelf == value) return;
            List<Behaviour> listBefore = Engine.ActiveBehaviours(this);
            m_bActiveSelf = value;
            if (!IsLive) return;
            if (value) Engine.WakeTree(this);
            else foreach (Behaviour b in listBefore) Engine.Send(b, "OnDisable");
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            m_listComponents.Add(c);
            if (c is Behaviour b) Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t)
        {
            foreach (Component c in m_listComponents) if (t.IsInstanceOfType(c) && !c.m_bDestroyed) return c;
            return null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T pFound = GetComponent<T>();
            if (pFound != null) return pFound;
            foreach (Transform c in transform.m_listChildren)
            {
                pFound = c.gameObject.GetComponentInChildren<T>(includeInactive);
                if (pFound != null) return pFound;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            return Engine.LiveObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.LiveObjects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        GameObject m_pGameObject;
        public GameObject gameObject { get { return m_pGameObject; } internal set { m_pGameObject = value; } }
        public Transform transform { get { return m_pGameObject.transform; } }
        public string tag { get { return m_pGameObject.tag; } set { m_pGameObject.tag = value; } }
        public new string name { get { return m_pGameObject.name; } set { m_pGameObject.name = value; } }
        public T GetComponent<T>() { return m_pGameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return m_pGameObject.GetComponent(t); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_pGameObject.GetComponentInChildren<T>(includeInactive); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }

    public class Behaviour : Component
    {
        bool m_bEnabled = true;
        internal bool m_bAwoken, m_bStarted, m_bOnEnableSent;
        public bool enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled == value) return;
                m_bEnabled = value;
                if (!gameObject.IsLive || !gameObject.activeInHierarchy) return;
                if (value) Engine.Wake(this); else Engine.Send(this, "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_bEnabled && !m_bDestroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopRoutines(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_bDone = true; }
        public void Invoke(string methodName, float time) { Engine.StartRoutine(this, InvokeLater(methodName, time)); }
        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_fSeconds;
        public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_pOwner;
        internal IEnumerator m_pRoutine;
        internal bool m_bDone;
        internal Func<bool> m_pWait;
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform m_pParent;
        internal readonly List<Transform> m_listChildren = new List<Transform>();

        public Transform parent { get { return m_pParent; } set { SetParent(value, true); } }
        public Transform root { get { return m_pParent == null ? this : m_pParent.root; } }
        public int childCount { get { return m_listChildren.Count; } }
        public Transform GetChild(int index) { return m_listChildren[index]; }
        public IEnumerator GetEnumerator() { return m_listChildren.ToList().GetEnumerator(); }

        public Vector3 position
        {
            get { return m_pParent == null ? localPosition : m_pParent.TransformPoint(localPosition); }
            set { localPosition = m_pParent == null ? value : m_pParent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_pParent == null ? localRotation : m_pParent.rotation * localRotation; }
            set { localRotation = m_pParent == null ? value : Quaternion.Inverse(m_pParent.rotation) * value; }
        }
        public Vector3 lossyScale { get { return m_pParent == null ? localScale : Vector3.Scale(m_pParent.lossyScale, localScale); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return m_pParent == null ? q : m_pParent.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_pParent == null ? p : m_pParent.InverseTransformPoint(p);
            q = Quaternion.Inverse(localRotation) * (q - localPosition);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 vPos = position, vScale = lossyScale;
            Quaternion qRot = rotation;
            if (m_pParent != null) m_pParent.m_listChildren.Remove(this);
            m_pParent = p;
            if (p != null) p.m_listChildren.Add(this);
            if (worldPositionStays)
            {
                position = vPos;
                rotation = qRot;
                Vector3 vParentScale = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(vScale.x, vParentScale.x), Div(vScale.y, vParentScale.y), Div(vScale.z, vParentScale.z));
            }
        }
        public void SetAsFirstSibling()
        {
            if (m_pParent == null) return;
            m_pParent.m_listChildren.Remove(this);
            m_pParent.m_listChildren.Insert(0, this);
        }
        /// <summary>
        /// A name containing '/' is matched literally against a direct child's name here, unlike
        /// Unity, which reads it as a path down the hierarchy.
        /// </summary>
        public Transform Find(string n)
        {
            return m_listChildren.FirstOrDefault(c => !c.m_bDestroyed && c.gameObject.name == n);
        }
        public Transform FindChild(string n) { return Find(n); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    /// <summary>
    /// The body is empty here; Unity's RectTransform has anchors, pivot and size, none of which
    /// exist in this stub.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}

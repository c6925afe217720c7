// Stand-in for the engine's object model: objects, game objects, components, transforms and
// behaviours. A destroyed object compares equal to null, as in the engine; the Player runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Equals is plain reference equality in this stub, so a destroyed object's Equals(null) is
        /// false, whereas in the engine Equals agrees with ==.
        /// </summary>
        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        // Copies a whole object tree with its components and field values; references inside the
        // tree point at the copy.
        public static T Instantiate<T>(T original) where T : Object
        {
            // The copy keeps the source's name here, where the engine appends (Clone); an original
            // that is neither a GameObject nor a component throws InvalidCastException, where the
            // engine also clones other objects such as ScriptableObjects.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            Player.Spawn(copy);
            return (T)map[original];
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate<Object>(original);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if ((object)obj != null && !Player.destroyQueue.Contains(obj))
            {
                Player.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Walks up and marks the topmost parent, so a child keeps its whole tree; the engine
            // applies this only to root objects and warns for a child.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            while (go.transform.parent != null)
            {
                go = go.transform.parent.gameObject;
            }
            go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Player.objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        // Like the engine's serializer, gives a new component's serialized text and list fields
        // empty values instead of null.
        internal static void InitFields(Object component)
        {
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                if (field.GetValue(component) != null)
                {
                    continue;
                }
                if (field.FieldType == typeof(string))
                {
                    field.SetValue(component, string.Empty);
                }
                else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        static List<FieldInfo> SerializedFields(Type componentType)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type type = componentType; type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(IDictionary).IsAssignableFrom(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            return fields;
        }

        // Serialized fields (public or [SerializeField]) are copied, as the engine does.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                // Only Object references and generic lists are rebuilt; arrays and serializable
                // class instances end up shared by original and copy, where the engine gives the
                // copy its own.
                field.SetValue(to, CopyValue(field.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    newList.Add(CopyValue(item, map));
                }
                return newList;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool inScene;
        internal bool keep;
        Transform transformValue;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, where the engine gives a new GameObject
            // a plain Transform.
            transformValue = (Transform)AddComponentRaw(typeof(RectTransform));
            if (register)
            {
                Player.Spawn(this);
            }
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!inScene || destroyed || !activeSelfValue)
                {
                    return false;
                }
                return transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            if (wasActive != activeInHierarchy)
            {
                Player.Activation(this, !wasActive);
            }
        }

        Component AddComponentRaw(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            Object.InitFields(component);
            components.Add(component);
            return component;
        }

        public Component AddComponent(Type type)
        {
            // RequireComponent and DisallowMultipleComponent are not read here, so nothing extra
            // is added and duplicates are allowed, unlike the engine.
            Component component = AddComponentRaw(type);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy && !Player.loading)
            {
                Player.Awaken(behaviour);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T && !component.destroyed)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        // Self first, then the active children, depth first.
        public T GetComponentInChildren<T>()
        {
            // Self is searched even when inactive, and children are chosen by activeSelf, so an
            // inactive object's active children are searched too; the engine's default returns
            // only components on objects active in the hierarchy.
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // The whole name is compared; the engine reads '/' as a path through the hierarchy,
            // which this stub does not.
            foreach (GameObject go in Player.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        // Calls the method on every behaviour of this object that has it; a text argument is
        // converted to the parameter's type.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = Player.FindMethod(component.GetType(), methodName);
                if (method == null || !(component is MonoBehaviour))
                {
                    continue;
                }
                received = true;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = new object[parameters.Length];
                if (parameters.Length > 0)
                {
                    Type type = parameters[0].ParameterType;
                    args[0] = value is string && type != typeof(string) && type != typeof(object) ? Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture) : value;
                }
                Player.Invoke(component, method, args);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component != source.transform)
                {
                    map[component] = copy.AddComponentRaw(component.GetType());
                }
            }
            if (parent != null)
            {
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        internal Transform parentValue;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            // worldPositionStays is ignored and local position and scale never change, where the
            // engine by default keeps the world placement by adjusting them.
            SetParent(newParent);
        }

        public void SetParent(Transform newParent)
        {
            bool wasActive = gameObject.activeInHierarchy;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            parentValue = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                Player.Activation(gameObject, !wasActive);
            }
        }

        public void SetAsFirstSibling()
        {
            // A root object is left where it is here, where the engine reorders it among the
            // scene's roots.
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
                parentValue.children.Insert(0, this);
            }
        }

        public void SetAsLastSibling()
        {
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
                parentValue.children.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null && behaviour.awoken && gameObject.activeInHierarchy)
                {
                    Player.Call(behaviour, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Player.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Player.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        // Stops only a coroutine that this behaviour started; null does nothing.
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine routine in Player.coroutines)
            {
                StopCoroutine(routine);
            }
        }
    }
}

// The host's scene-building helpers: objects by path, components, and the one generic helper that
// gives every reference a builder left unset a fresh object of its type (as a scene file would
// have wired it), so that builders only set what the code reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Static helpers shared by every scene builder. Obj and Add create objects and components by
    /// path. Fill runs last and gives each unset serialized reference a new object of its type, so
    /// builders only set what the code reads.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// The game's assembly, found through Cup. FillValue only recurses into serializable
        /// classes declared here, and Fresh only searches the scene for an existing component when
        /// its type comes from here.
        /// </summary>
        static readonly Assembly game = typeof(Cup).Assembly;

        /// <summary>The object at that path, made with its parents as needed.</summary>
        public static GameObject Obj(string path, bool active = true)
        {
            // Make returns an object Game.Find already resolves, so calling Obj on an existing
            // path only changes its active state. For example, Off("UI/DeleteWarning") after Add
            // on that path just hides the object.
            GameObject go = Make(path);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Builds the chain from the root down by recursion. For "A/B/C" it finds or makes "A/B"
        /// first, then parents a new C under it with SetParent's false, which keeps local
        /// coordinates. With no slash, or a slash only at index 0, the object stays a root.
        /// </summary>
        static GameObject Make(string path)
        {
            GameObject go = Game.Find(path);
            if (go != null) return go;
            int slash = path.LastIndexOf('/');
            go = new GameObject(path.Substring(slash + 1));
            if (slash > 0) go.transform.SetParent(Make(path.Substring(0, slash)).transform, false);
            return go;
        }

        /// <summary>The component on the object at that path, added if it is not there.</summary>
        public static T Add<T>(string path) where T : Component
        {
            GameObject go = Make(path);
            T c = go.GetComponent<T>();
            // A second Add<T> on the same path returns the component already there and never adds
            // another. This is why the food's second collider in Prefabs is added with
            // AddComponent directly.
            return c != null ? c : go.AddComponent<T>();
        }

        /// <summary>
        /// Sets the local position with z 0 and returns the same object, so it chains as
        /// Obj(path).At(x, y).transform.
        /// </summary>
        public static GameObject At(this GameObject go, float x, float y)
        {
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T[] Array<T>(int n, Func<int, T> make)
        {
            T[] a = new T[n];
            // Calls make in index order 0 to n-1, so any objects the callbacks create are made in
            // that order. An n of 0 gives an empty array.
            for (int i = 0; i < n; i++) a[i] = make(i);
            return a;
        }

        /// <summary>
        /// Each name is the prefix plus its index, so Clips("line_", 2) names the clips line_0 and
        /// line_1.
        /// </summary>
        public static AudioClip[] Clips(string name, int n) { return Array(n, i => new AudioClip { name = name + i }); }
        public static Sprite[] Sprites(string name, int n) { return Array(n, i => new Sprite { name = name + i }); }

        /// <summary>Gives every unset reference of every scene object (and of these prefabs) a fresh object of its type.</summary>
        public static void Fill(params GameObject[] roots)
        {
            List<GameObject> todo = new List<GameObject>();
            // With no roots, every object Engine.Objects gives is scanned. With roots, each root
            // and all its descendants are scanned in pre-order.
            if (roots.Length == 0) todo.AddRange(Engine.Objects());
            else foreach (GameObject r in roots) Collect(r, todo);
            for (int i = 0; i < todo.Count; i++)
            {
                foreach (Component c in todo[i].GetComponents<Component>())
                {
                    // Components whose namespace starts with UnityEngine are skipped; a type with
                    // no namespace is still filled.
                    if (c.GetType().Namespace != null && c.GetType().Namespace.StartsWith("UnityEngine")) continue;
                    FillFields(c, c.gameObject, "", todo);
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.transform) Collect(t.gameObject, list);
        }

        static void FillFields(object target, GameObject owner, string prefix, List<GameObject> todo)
        {
            // Walks from the component's class up through its base classes and stops at
            // MonoBehaviour or object. DeclaredOnly makes each level report only its own fields,
            // so an inherited private field is read once, at the class that declares it.
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields that are public or marked SerializeField, not readonly and not
                    // NonSerialized are filled. All other fields keep whatever the game's code
                    // set.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsNotSerialized) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(target);
                    object filled = FillValue(f.FieldType, v, owner, prefix + f.Name, todo);
                    // The field is written only when FillValue returns a different object.
                    // Existing references, arrays filled in place and boxed value types are left
                    // as they are.
                    if (!ReferenceEquals(v, filled)) f.SetValue(target, filled);
                }
            }
        }

        static object FillValue(Type type, object v, GameObject owner, string name, List<GameObject> todo)
        {
            // A null string becomes empty.
            if (type == typeof(string)) return v ?? "";
            if (type.IsArray)
            {
                Type e = type.GetElementType();
                // A null array becomes an empty array of its element type. Otherwise each element
                // is filled in place under names such as "items_0".
                System.Array a = (System.Array)v ?? System.Array.CreateInstance(e, 0);
                for (int i = 0; i < a.Length; i++) a.SetValue(FillValue(e, a.GetValue(i), owner, name + "_" + i, todo), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return v ?? Activator.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type))
            {
                // The Object cast uses the engine's own equality, so an object that compares equal
                // to null is replaced like a missing one.
                if (v != null && (Object)v != null) return v;
                return Fresh(type, owner, name, todo);
            }
            if (type.IsClass && type.Assembly == game && type.IsDefined(typeof(SerializableAttribute)))
            {
                // The true argument allows a non-public parameterless constructor. Nested fields
                // are then filled with dotted names, such as "field.sub".
                if (v == null) v = Activator.CreateInstance(type, true);
                FillFields(v, owner, name + ".", todo);
            }
            return v;
        }

        static Object Fresh(Type type, GameObject owner, string name, List<GameObject> todo)
        {
            // A GameObject reference gets a new child of the owner, named after the field and left
            // inactive. A Transform reference gets an active child's transform.
            if (type == typeof(GameObject))
            {
                GameObject go = Child(owner, name);
                go.SetActive(false);
                return go;
            }
            if (type == typeof(Transform)) return Child(owner, name).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                // A component type declared in the game is first looked for on every scene object.
                // The first match in Engine.Objects order is shared, not copied.
                if (type.Assembly == game)
                    foreach (GameObject go in Engine.Objects())
                    {
                        Component found = go.GetComponent(type);
                        if (found != null) return found;
                    }
                // An abstract type cannot be added, so that reference stays null.
                if (type.IsAbstract) return null;
                GameObject child = Child(owner, name);
                todo.Add(child);
                return child.AddComponent(type);
            }
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            // Both Texture and Texture2D fields get a named 1 by 1 Texture2D. Types not listed
            // here return null.
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(Material)) return new Material { name = name };
            return null;
        }

        static GameObject Child(GameObject owner, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}

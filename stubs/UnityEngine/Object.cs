// Stand-in for the Unity engine (Unity cannot be had here): objects, components and transforms
// with what the game's scripts and the example call. It keeps the scene's objects in a list that
// the host reads and clears, calls methods by name as Unity's messages do, and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        public string name;

        public static T Instantiate<T>(T original) where T : Object {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject clone = source.CloneUnder(null);
            clone.transform.localPosition = source.transform.position;
            return original is GameObject ? clone as T : clone.GetComponent(original.GetType()) as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            T clone = Instantiate(original);
            (clone as GameObject ?? (clone as Component).gameObject).transform.position = position;
            return clone;
        }

        /// <summary>
        /// Takes effect at once here, taking the object and its children off the scene list
        /// immediately, so childCount drops within the same frame. Unity instead destroys the
        /// object after the current frame's updates.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject gameObject) {
                gameObject.transform.SetParent(null, true);
                gameObject.DestroyWithChildren();
            }
            else if (obj is Component component) {
                component.gameObject.components.Remove(component);
            }
        }
    }

    public class GameObject : Object {
        /// <summary>The objects of the loaded scene; the host clears it when it loads another.</summary>
        public static readonly List<GameObject> sceneObjects = new List<GameObject>();

        internal List<Component> components = new List<Component>();
        private bool active = true;
        public Transform transform;

        public GameObject(string name, params Type[] components) {
            this.name = name;
            this.transform = (Transform)this.AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) {
                this.AddComponent(type);
            }
            sceneObjects.Add(this);
        }

        public bool activeSelf { get { return this.active; } }

        public bool activeInHierarchy {
            get { return this.active && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag here; Unity also calls OnEnable or OnDisable on the object's scripts,
        /// which this stub never does.
        /// </summary>
        public void SetActive(bool value) {
            this.active = value;
        }

        public T GetComponent<T>() {
            return this.components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type) {
            return this.components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T AddComponent<T>() where T : Component {
            return (T)this.AddComponent(typeof(T));
        }

        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        /// <summary>Calls the method of that name on every MonoBehaviour of this object, if it has one.</summary>
        public void SendMessage(string methodName) {
            foreach (MonoBehaviour behaviour in this.components.OfType<MonoBehaviour>().ToList()) {
                // An object with no such method is skipped silently here, while Unity's
                // SendMessage by default logs an error when no component receives the message.
                MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(behaviour, null);
            }
        }

        internal GameObject CloneUnder(Transform parent) {
            GameObject clone = new GameObject(this.name + (parent == null ? "(Clone)" : ""));
            clone.components.Clear();
            foreach (Component component in this.components) {
                Component copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform = clone.GetComponent<Transform>();
            clone.transform.children = new List<Transform>();
            clone.transform.parentTransform = parent;
            parent?.children.Add(clone.transform);
            clone.active = this.active;
            foreach (Transform child in this.transform.children) {
                child.gameObject.CloneUnder(clone.transform);
            }
            return clone;
        }

        internal void DestroyWithChildren() {
            foreach (Transform child in this.transform.children.ToList()) {
                child.gameObject.DestroyWithChildren();
            }
            sceneObjects.Remove(this);
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform { get { return this.gameObject.transform; } }

        public T GetComponent<T>() {
            return this.gameObject.GetComponent<T>();
        }

        internal Component Copy() {
            return (Component)this.MemberwiseClone();
        }
    }

    public class Behaviour : Component {
    }

    public class MonoBehaviour : Behaviour {
        /// <summary>Runs the coroutine through at once; its waits take no time here.</summary>
        public void StartCoroutine(IEnumerator routine) {
            while (routine.MoveNext()) {
                if (routine.Current is IEnumerator inner) {
                    this.StartCoroutine(inner);
                }
            }
        }
    }

    public class Transform : Component {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent {
            get { return this.parentTransform; }
            set { this.SetParent(value, true); }
        }

        public int childCount { get { return this.children.Count; } }

        public Transform GetChild(int index) {
            return this.children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays) {
            Vector3 oldPosition = this.position;
            Vector3 oldScale = this.lossyScale;
            this.parentTransform?.children.Remove(this);
            this.parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) {
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                this.localScale = new Vector3(oldScale.x / parentScale.x, oldScale.y / parentScale.y, oldScale.z / parentScale.z);
                this.position = oldPosition;
            }
        }

        public Vector3 lossyScale {
            get { return this.parent == null ? this.localScale : Vector3.Scale(this.parent.lossyScale, this.localScale); }
        }

        public Vector3 position {
            get { return this.parent == null ? this.localPosition : this.parent.position + Vector3.Scale(this.parent.lossyScale, this.localPosition); }
            set {
                if (this.parent == null) {
                    this.localPosition = value;
                    return;
                }
                Vector3 offset = value - this.parent.position;
                Vector3 scale = this.parent.lossyScale;
                this.localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }
    }

    /// <summary>A UI transform whose rect is its sizeDelta, centred on its position.</summary>
    public class RectTransform : Transform {
        public Vector2 sizeDelta;

        public Rect rect { get { return new Rect(this.sizeDelta.x, this.sizeDelta.y); } }

        /// <summary>Bottom-left, top-left, top-right and bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray) {
            Vector3 half = Vector3.Scale(this.lossyScale, new Vector3(this.sizeDelta.x / 2, this.sizeDelta.y / 2));
            Vector3 centre = this.position;
            fourCornersArray[0] = new Vector3(centre.x - half.x, centre.y - half.y, centre.z);
            fourCornersArray[1] = new Vector3(centre.x - half.x, centre.y + half.y, centre.z);
            fourCornersArray[2] = new Vector3(centre.x + half.x, centre.y + half.y, centre.z);
            fourCornersArray[3] = new Vector3(centre.x + half.x, centre.y - half.y, centre.z);
        }
    }

    public class Canvas : Behaviour {
    }

    public class Camera : Behaviour {
        /// <summary>The scene's camera; the host sets it.</summary>
        public static Camera main;
        public float orthographicSize = 5;
    }

    public class Sprite : Object {
        public Bounds bounds;

        /// <summary>A blank sprite of the given size in world units; the stand-in has no textures.</summary>
        public Sprite(string name, float width, float height) {
            this.name = name;
            this.bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
        }
    }

    public class SpriteRenderer : Behaviour {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>As Unity's, empty while the object is inactive.</summary>
        public Bounds bounds {
            get { return this.gameObject.activeInHierarchy ? new Bounds(this.transform.position, Vector3.Scale(this.sprite.bounds.size, this.transform.lossyScale)) : new Bounds(); }
        }
    }
}

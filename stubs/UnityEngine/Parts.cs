// Stand-in for Unity's plain parts, with no drawing or sound: renderers, materials, meshes, trail,
// particles, projector, textures, sprites, GUI, Animator, AudioSource, the Android ad activity
// (AndroidJavaClass/AndroidJavaObject, which writes each call to the log), and UI, EventSystems,
// Rendering and Audio types.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object { }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Mesh : Object
    {
        internal CombineInstance[] combined;

        /// <summary>
        /// Only stores the array; Unity's CombineMeshes builds the merged geometry into this mesh.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => combined = combine;
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }

        public Mesh sharedMesh
        {
            get => mesh;
            set => mesh = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get; set; } = new Material[1];
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
        public bool receiveShadows { get; set; }
        public bool useLightProbes { get; set; }
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set => sharedMaterials = new[] { value };
        }

        /// <summary>
        /// Returns the shared material itself, while Unity's material getter gives the renderer its
        /// own copy on first use.
        /// </summary>
        public Material material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public struct EmissionModule { }

        public bool enableEmission { get; set; }
        public EmissionModule emission => new EmissionModule();
    }

    public class Projector : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        /// <summary>
        /// Always false, and Play only logs the source's name; Unity's AudioSource plays the clip
        /// and reports true while it sounds.
        /// </summary>
        public bool isPlaying => false;

        public void Play() => Debug.Log("AudioSource.Play " + name);
    }

    public static class GUI
    {
        public static int depth { get; set; }
        public static Color color { get; set; }

        public static void DrawTexture(Rect position, Texture image) { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        // Enters a state: its StateMachineBehaviours get OnStateEnter.
        public void Play(string stateName)
        {
            foreach (StateMachineBehaviour b in behaviours.ToArray())
                b.OnStateEnter(this, new AnimatorStateInfo { state = stateName }, 0);
        }
    }

    public class AndroidJavaObject
    {
        internal string className;

        public AndroidJavaObject(string className) { this.className = className; }

        /// <summary>
        /// Unity's AndroidJavaObject invokes the named Java method; here nothing runs.
        /// </summary>
        public void Call(string methodName, params object[] args) =>
            Debug.Log("AndroidJavaObject.Call " + methodName + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(className + "." + fieldName);
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off
    }

    public enum ReflectionProbeUsage
    {
        Off
    }
}

namespace UnityEngine.Audio
{
    // Only named by a using directive of the scripts.
    public class AudioMixer : Object { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
        public bool raycastTarget { get; set; } = true;
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize
        }

        public ScaleMode uiScaleMode { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }

    // Hits the active Images whose screen rectangle holds the point.
    public class GraphicRaycaster : Behaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (Image img in GetComponentsInChildren<Image>())
            {
                // Unity's GraphicRaycaster tests the real rectangle with its pivot and scale and
                // sorts hits by depth; this one assumes a box of sizeDelta centred on the position
                // and keeps child order.
                if (!img.enabled || !img.raycastTarget || !(img.transform is RectTransform rt)) continue;
                Vector3 c = rt.position;
                Vector2 half = rt.sizeDelta * 0.5f;
                Rect r = new Rect(c.x - half.x, c.y - half.y, half.x * 2, half.y * 2);
                if (r.Contains(eventData.position)) resultAppendList.Add(new RaycastResult { gameObject = img.gameObject });
            }
        }
    }
}

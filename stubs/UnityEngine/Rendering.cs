// Stand-in for the Unity engine: camera maths and the data of renderers, materials and other render assets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Always maps as an orthographic camera looking along +z here, ignoring orthographic and
        /// the camera's rotation, whereas Unity projects a perspective camera through its field of
        /// view.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 v)
        {
            var c = transform.position;
            float h = orthographicSize;
            return new Vector3(c.x + (v.x / Screen.width - .5f) * 2 * h * aspect, c.y + (v.y / Screen.height - .5f) * 2 * h, c.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            float h = orthographicSize;
            return new Vector3(((p.x - c.x) / (2 * h * aspect) + .5f) * Screen.width, ((p.y - c.y) / (2 * h) + .5f) * Screen.height, p.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 v) => new Ray(ScreenToWorldPoint(new Vector3(v.x, v.y, 0.3f)), transform.forward);
    }

    public class Renderer : Component
    {
        [System.NonSerialized] bool own;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get; set; }
        public Material material
        {
            get
            {
                // The copy keeps the same name here, whereas Unity adds an " (Instance)" suffix to
                // the copy's name.
                if (!own) sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
                own = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; own = true; }
        }
        public Matrix4x4 localToWorldMatrix => transform.localToWorldMatrix;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            floats = new Dictionary<int, float>(source.floats);
        }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out var v) ? v : 0;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>
        /// Returns a new shader for any name here, whereas Unity returns null when no shader has
        /// that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }
    public class Font : Object { }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1;
        public Color color { get; set; } = Color.white;
    }
}

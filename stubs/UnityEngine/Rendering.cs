// Stand-in for UnityEngine.Renderer, Material, Texture, Texture2D, TextureWrapMode and Font (Unity rendering,
// not available here): nothing is drawn; materials, textures and pixels keep the values set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat, Clamp }

    public class Renderer : Component
    {
        Material _shared;
        bool _instanced;

        // Like Unity: reading material gives this renderer its own copy of the shared material ("X (Instance)").
        public Material material
        {
            get
            {
                if (!_instanced)
                {
                    _shared = _shared != null ? new Material(_shared) : new Material("Default-Material");
                    _shared.name = _shared.name + " (Instance)";
                    _instanced = true;
                }
                return _shared;
            }
            set { _shared = value; _instanced = value != null; }
        }

        // A clone shares the original's material, as its shared one.
        internal override void OnCloned(Component original) { _instanced = false; }

        public Material sharedMaterial
        {
            get { return _shared; }
            set { _shared = value; _instanced = false; }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        internal Material(string name) { this.name = name; color = new Color(1f, 1f, 1f, 1f); mainTextureScale = new Vector2(1f, 1f); }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureScale = source.mainTextureScale;
            foreach (var kv in source._textures) _textures[kv.Key] = kv.Value;
            foreach (var kv in source._offsets) _offsets[kv.Key] = kv.Value;
        }

        public Color color { get; set; }
        public Vector2 mainTextureScale { get; set; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { _textures["_MainTex"] = value; }
        }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return _textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { _offsets[propertyName] = offset; }
    }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        readonly int _width, _height;
        readonly Color[] _pixels;

        public Texture2D(int width, int height)
        {
            _width = width; _height = height;
            _pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            // Coordinates outside the texture are dropped here, while Unity clamps or repeats them
            // according to the wrap mode.
            if (x >= 0 && x < _width && y >= 0 && y < _height) _pixels[y * _width + x] = color;
        }

        /// <summary>
        /// The body is empty here, while in Unity this uploads the set pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Font : Object
    {
    }
}

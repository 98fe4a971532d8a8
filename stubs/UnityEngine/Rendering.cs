// Stand-in for Unity's 2D rendering types: textures, sprites, materials, renderers, camera, lights and particles.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width;
        public int height;

        /// <summary>
        /// Only the size is kept: no pixel data is made, and width and height are writable fields
        /// here, while in Unity they are read-only.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A blank placeholder sprite is 100x100 pixels at 100 pixels per unit: one world unit square.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In pixels from the rect's corner, as Unity gives it.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        /// <summary>In the sprite's own space, the pivot at the origin.</summary>
        internal Bounds bounds { get; private set; }

        public Sprite() : this(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100f) { }

        private Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            this.pixelsPerUnit = pixelsPerUnit;
            Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
            bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite(texture, rect, pivot, pixelsPerUnit);
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name yields a shader, made and cached on first request, unlike Unity, which
            // returns null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out Shader shader))
            {
                shader = new Shader { name = name };
                shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Vector2 mainTextureOffset = Vector2.zero;
        public Vector2 mainTextureScale = Vector2.one;
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            colors = new Dictionary<string, Color>(source.colors);
            name = source.name;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        [System.NonSerialized] private bool ownMaterial;

        /// <summary>The renderer's own copy of its shared material, made on first use as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }

        public virtual Bounds bounds
        {
            // A zero-size box at the transform's position, unlike Unity, where line and trail
            // renderers report bounds that enclose their points.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        /// <summary>The sprite's bounds placed at the transform's world position and scaled by its world scale.</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return base.bounds;
                }
                // Rotation is ignored here, whereas Unity fits the box around the rotated sprite.
                Bounds local = sprite.bounds;
                Vector3 scale = transform.lossyScale;
                Vector3 center = new Vector3(local.center.x * (flipX ? -scale.x : scale.x), local.center.y * scale.y, 0f);
                Vector3 size = new Vector3(Mathf.Abs(local.size.x * scale.x), Mathf.Abs(local.size.y * scale.y), 0f);
                return new Bounds(transform.position + center, size);
            }
        }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    /// <summary>
    /// An orthographic camera looking along +z without rotation: the view is 2 * orthographicSize high and aspect
    /// times that wide, centred on the camera's position; screen points are in pixels of Screen, viewport points 0..1.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        private static Camera mainCamera;

        public Camera()
        {
            Live.cameras.Add(this);
        }

        public static Camera main
        {
            get
            {
                if (mainCamera == null || !mainCamera.isActiveAndEnabled || mainCamera.tag != "MainCamera")
                {
                    mainCamera = Live.Active(Live.cameras).Find(camera => camera.tag == "MainCamera");
                }
                return mainCamera;
            }
        }

        public float aspect
        {
            // Always the screen's ratio in this stub, with no setter; Unity also lets aspect be
            // set.
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float height = 2f * orthographicSize;
            return new Vector3((position.x - eye.x) / (height * aspect) + 0.5f, (position.y - eye.y) / height + 0.5f, position.z - eye.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float height = 2f * orthographicSize;
            return new Vector3(eye.x + (position.x - 0.5f) * height * aspect, eye.y + (position.y - 0.5f) * height, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private MinMaxGradient startColor = new MinMaxGradient(Color.white);
        [SerializeField] private MinMaxCurve startLifetime = new MinMaxCurve(5f);
        [SerializeField] private MinMaxCurve startSize = new MinMaxCurve(1f);
        [SerializeField] private MinMaxCurve rateOverTime = new MinMaxCurve(10f);

        [field: System.NonSerialized] public bool isPlaying { get; private set; }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        /// <summary>
        /// Only the isPlaying flag changes; no particles are emitted or simulated in this stub.
        /// </summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.isPlaying = true;
            }
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.isPlaying = false;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return system.startLifetime; }
                set { system.startLifetime = value; }
            }

            public MinMaxCurve startSize
            {
                get { return system.startSize; }
                set { system.startSize = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return system.rateOverTime; }
                set { system.rateOverTime = value; }
            }
        }

        [System.Serializable]
        public struct MinMaxCurve
        {
            /// <summary>
            /// Only the constant mode exists, and unlike Unity there is no implicit conversion from
            /// float, so a plain number must be wrapped in new MinMaxCurve.
            /// </summary>
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }
        }

        [System.Serializable]
        public struct MinMaxGradient
        {
            /// <summary>
            /// Likewise only a single colour, with no implicit conversion from Color as Unity has.
            /// </summary>
            public Color color;

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }
        }
    }
}

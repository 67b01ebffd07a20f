// Stand-in for the Unity engine's rendering, camera, particle and audio components: blank placeholders
// that keep the state the game sets and reads; AudioSource plays for the clip's length.
using System;

namespace UnityEngine {
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class Shader : Object { }

    public class Material : Object {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
        /// <summary>
        /// The name argument is ignored in this stub, so every call sets mainTextureOffset. Unity
        /// sets the offset of the named texture property.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 offset) => mainTextureOffset = offset;
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material = new Material();
        /// <summary>
        /// sharedMaterial and material are the same field in this stub. In Unity, reading material
        /// gives the renderer its own copy of the shared material.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials = new Material[0];
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh; public Mesh sharedMesh; }

    public class LineRenderer : Renderer {
        public int positionCount;
        public bool useWorldSpace = true;
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { positionCount = count; Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        /// <summary>
        /// SetWidth and SetColors do nothing in this stub. Unity applies the widths and colours to
        /// the line.
        /// </summary>
        public void SetWidth(float start, float end) { }
        public void SetColors(Color start, Color end) { }
    }

    public class TextMesh : Component {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
    }

    public class CanvasGroup : Component {
        [SerializeField] float m_Alpha = 1;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Camera : Behaviour {
        public float fieldOfView = 60;
        // The first enabled camera tagged MainCamera.
        public static Camera main {
            get {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public class ParticleSystem : Component {
        bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void Clear() { }
        public EmissionModule emission => new EmissionModule { system = this };
        internal bool emitting = true;

        public struct EmissionModule {
            internal ParticleSystem system;
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }
    }

    public class EllipsoidParticleEmitter : Component {
        public bool emit;
        public float minSize, maxSize, minEmission, maxEmission;
        public void ClearParticles() { }
    }

    public class AudioClip : Object {
        public float length = 1;
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        public bool ignoreListenerPause;
        public float pitch = 1;
        public float spatialBlend;
        public float maxDistance = 500;
        public float time => isPlaying ? (Now - startedAt) % Mathf.Max(0.01f, clip.length) : 0;
        [SerializeField] float m_Volume = 1;
        float startedAt = -1;
        float pausedAt = -1;
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        float Now => Time.realtimeSinceStartup;

        // Plays until the clip's length has passed, unless it loops.
        public bool isPlaying {
            get {
                if (startedAt < 0 || clip == null) return false;
                if (pausedAt >= 0 || loop) return pausedAt < 0;
                return Now - startedAt < clip.length / Mathf.Max(0.01f, Mathf.Abs(pitch));
            }
        }
        public void Play() { startedAt = Now; pausedAt = -1; }
        public void Stop() { startedAt = -1; pausedAt = -1; }
        public void Pause() { if (isPlaying) pausedAt = Now; }
        public void UnPause() { if (pausedAt >= 0) { startedAt += Now - pausedAt; pausedAt = -1; } }
        /// <summary>
        /// PlayOneShot plays nothing in this stub and leaves isPlaying and time unchanged. Unity
        /// plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }
}

// Stand-in for the Unity engine: the components that the scripts read and set, with no rendering or sound.
namespace UnityEngine
{
    /// <summary>
    /// A sphere of radius around the object's position; overlaps are sent as trigger messages.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first camera in the scene tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.Roots)
                {
                    foreach (Camera camera in root.GetComponentsInChildren<Camera>())
                    {
                        if (camera.gameObject.tag == "MainCamera")
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Orthographic: the screen spans orthographicSize above and below the camera, and as far
        /// across as the screen's shape gives; z is the distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Resolution screen = Screen.currentResolution;
            float height = orthographicSize * 2;
            float width = height * screen.width / screen.height;
            Vector3 offset = new Vector3((position.x / screen.width - 0.5f) * width, (position.y / screen.height - 0.5f) * height, position.z);
            return transform.position + transform.rotation * offset;
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly System.Collections.Generic.List<System.Action> listeners = new System.Collections.Generic.List<System.Action>();

            public void AddListener(System.Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (System.Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        internal static bool pointerOverUI;

        /// <summary>
        /// The latest one added to the scene.
        /// </summary>
        public static EventSystem current { get; private set; }

        public EventSystem()
        {
            current = this;
        }

        /// <summary>
        /// True while the host's tap is on a UI button.
        /// </summary>
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

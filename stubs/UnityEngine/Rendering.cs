// Stand-in for UnityEngine's camera, sprites, textures, canvas, animator and particles (the engine is not rebuilt here): plain state, nothing drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                return EngineLoop.Objects
                    .Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
                    .SelectMany(o => o.GetComponents<Camera>())
                    .FirstOrDefault(c => c.enabled);
            }
        }

        public float orthographicSize { get; set; } = 5;

        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// The body is empty, so nothing is drawn and no target texture is filled, unlike Unity,
        /// where Render draws the camera's view at once.
        /// </summary>
        public void Render()
        {
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            Size = size;
        }

        internal Vector2 Size { get; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public bool flipX { get; set; }

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(sprite ? sprite.Size : Vector2.zero, transform.lossyScale)); }
        }
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// All four arguments are ignored and no pixel storage is made, unlike Unity, which
        /// allocates a texture of that size and format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
        }

        /// <summary>
        /// The body is empty, so no pixels are copied, unlike Unity, which reads them from the
        /// active render target into this texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }
    }

    public class RenderTexture : Object
    {
        public RenderTexture(int width, int height, int depth)
        {
        }

        public static RenderTexture active { get; set; }
    }

    public class Canvas : Behaviour
    {
        public float planeDistance { get; set; } = 100;
    }

    public class ParticleSystem : Component
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private Dictionary<string, (StateMachineBehaviour Behaviour, float Length)> _states = new Dictionary<string, (StateMachineBehaviour, float)>();
        private StateMachineBehaviour _current;
        private float _remaining;

        public float speed { get; set; } = 1;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// A trigger here switches at once to the state registered for that name by AddState and
        /// calls its OnStateEnter; unknown names do nothing. In Unity, a trigger is a parameter
        /// that transitions consume on a later update.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (_states.TryGetValue(name, out var state))
            {
                Exit();
                (_current, _remaining) = state;
                _current.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return _parameters.TryGetValue(name, out var value) && value is true;
        }

        public void SetFloat(string name, float value)
        {
            _parameters[name] = value;
        }

        public void AddState(string trigger, StateMachineBehaviour behaviour, float length)
        {
            _states[trigger] = (behaviour, length);
        }

        /// <summary>
        /// The countdown subtracts the raw deltaTime and ignores speed, unlike Unity, where speed
        /// scales playback time.
        /// </summary>
        internal void Tick(float deltaTime)
        {
            _remaining -= deltaTime;
            if (_current != null && _remaining <= 0)
            {
                Exit();
            }
        }

        private void Exit()
        {
            var state = _current;
            _current = null;
            state?.OnStateExit(this, new AnimatorStateInfo(), 0);
        }
    }
}

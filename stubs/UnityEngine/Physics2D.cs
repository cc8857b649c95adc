// Stand-in for UnityEngine's 2D physics parts (the engine is not rebuilt here): bodies are moved by the loop's fixed step, contacts are reported by the host.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        private const float Gravity = -9.81f;

        public Vector2 velocity { get; set; }

        public float gravityScale { get; set; } = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        internal void Step(float deltaTime)
        {
            velocity += new Vector2(0, Gravity * gravityScale * deltaTime);
            transform.position += (Vector3)(velocity * deltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Collision2D
    {
        public Collision2D(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }
}

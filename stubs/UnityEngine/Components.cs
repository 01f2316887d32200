// Stand-in for the Unity engine (not Unity's code): cameras, renderers, audio, animation and the
// navigation agent. No rendering and no navmesh: these keep state, and the agent walks straight.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject o in Engine.objects)
                    if (o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }
    }

    public class Light : Behaviour { }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public class Animation : Behaviour
    {
        public string current { get; private set; }
        public bool isPlaying => current != null;
        public void Play(string animation) => current = animation;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float speed = 3.5f;
        public float angularSpeed = 120;
        public bool isStopped;

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);
        public float remainingDistance => Flat(destination - transform.position).magnitude;

        internal static void Step(float dt)
        {
            foreach (GameObject o in Engine.objects.ToArray())
            {
                NavMeshAgent agent = o.GetComponent<NavMeshAgent>();
                if (agent == null || !agent.Running || agent.isStopped || agent.speed <= 0) continue;
                Vector3 way = Flat(agent.destination - o.transform.position);
                float left = way.magnitude;
                if (left < 1e-4f) continue;
                o.transform.position = o.transform.position + way / left * Mathf.Min(left, agent.speed * dt);
                o.transform.rotation = Quaternion.LookRotation(way);
            }
        }
    }
}

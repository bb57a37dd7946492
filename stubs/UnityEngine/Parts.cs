// Stand-in for the Unity engine: the parts that only hold state (bodies, colliders, animation,
// sound, lights, cameras) and the renderer's types, of which nothing is drawn.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public float drag, angularDrag = 0.05f;
        public void Sleep() => velocity = Vector3.zero;
    }

    /// <summary>A sphere of radius around its object, for contacts.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
    }

    public struct ContactPoint
    {
        public Collider otherCollider;
    }

    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        float end;
        public void Play() => end = Time.timeSinceLevelLoad + (clip?.length ?? 0);
        public bool isPlaying => Time.timeSinceLevelLoad < end;
    }

    /// <summary>No sound is made: Play logs the source's name.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Stop() => isPlaying = false;
        public void Play()
        {
            isPlaying = true;
            Debug.Log("sound: " + name);
        }
    }

    public class AudioLowPassFilter : Behaviour { }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Projector : Behaviour { }

    public class Renderer : Behaviour { }

    public class Material : Object { }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn: the destination only becomes the active target.</summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) => RenderTexture.active = dest;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;

        // Half the view's height at this depth; the width follows the screen's aspect.
        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(l.z), w = h * Screen.width / Screen.height;
            return new Vector3(0.5f + l.x / w / 2, 0.5f + l.y / h / 2, l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z), w = h * Screen.width / Screen.height;
            var l = new Vector3((position.x / Screen.width - 0.5f) * 2 * w, (position.y / Screen.height - 0.5f) * 2 * h, position.z);
            return transform.position + transform.rotation * l;
        }
    }
}

// Stand-in for Unity's physics, rendering, camera and audio components (not Unity's code). There is
// no physics world and no renderer: these components hold the values they are given.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public void WakeUp() { }
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;

        // The nearest point of the box that the object's position and scale span.
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            // The box comes from position and scale, while Unity uses the collider's world-space
            // bounds.
            Vector3 c = transform.position, h = transform.localScale / 2;
            return new Vector3(Mathf.Clamp(position.x, c.x - h.x, c.x + h.x), Mathf.Clamp(position.y, c.y - h.y, c.y + h.y), Mathf.Clamp(position.z, c.z - h.z, c.z + h.z));
        }
    }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider
    {
        public float radius, height;
        public Vector3 center;
        public int direction;
    }

    public struct JointMotor { public float force, targetVelocity; public bool freeSpin; }
    public struct JointLimits { public float min, max, bounciness, bounceMinVelocity; }
    public struct SoftJointLimit { public float limit; }
    public struct JointDrive { public float positionSpring, positionDamper, maximumForce; }
    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class HingeJoint : Component
    {
        public JointMotor motor;
        public JointLimits limits;
        public bool useMotor, useLimits, enablePreprocessing;
        public Vector3 axis, anchor;
    }

    public class ConfigurableJoint : Component
    {
        public Vector3 anchor, axis, connectedAnchor, secondaryAxis, targetVelocity;
        public bool autoConfigureConnectedAnchor, enablePreprocessing;
        public SoftJointLimit linearLimit;
        public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
        public JointDrive xDrive, yDrive;
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;
        public Material() { }
        /// <summary>
        /// The shader is ignored, while Unity builds the material from it.
        /// </summary>
        public Material(Shader shader) { }
        public Color color { get { return colors.TryGetValue("_Color", out Color c) ? c : new Color(1, 1, 1); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] points = new Vector3[0];
        /// <summary>
        /// Colours and widths are dropped here, while Unity applies them to the line.
        /// </summary>
        public void SetColors(Color start, Color end) { }
        public void SetWidth(float start, float end) { }
        public void SetVertexCount(int count) { System.Array.Resize(ref points, count); }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
    }

    public class Animation : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5;
        public bool orthographic;
        public Color backgroundColor;

        public static Camera main { get { GameObject o = GameObject.FindGameObjectWithTag("MainCamera"); return o == null ? null : o.GetComponent<Camera>(); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // 100 pixels a world unit around the camera; z is the distance in front of it.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // Rotation, field of view and orthographic size are ignored, while Unity's projection
            // uses them.
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * 100 + Screen.width / 2, (p.y - c.y) * 100 + Screen.height / 2, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3((s.x - Screen.width / 2) / 100f + c.x, (s.y - Screen.height / 2) / 100f + c.y, s.z + c.z);
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        double endTime = -1;

        public bool isPlaying { get { return Engine.now < endTime; } }
        /// <summary>
        /// Only the timing is kept: nothing is heard and volume is never applied, unlike Unity,
        /// which plays the clip.
        /// </summary>
        public void Play() { Engine.Print("play " + clip.name); endTime = Engine.now + clip.length; }
        public void Stop() { endTime = -1; }
    }
}

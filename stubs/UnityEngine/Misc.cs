// Stand-in for the Unity engine (not rebuilt): camera, particles, the physics and network types that
// message handlers take, and the script attributes.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>
        /// A new camera gets 1 here, unlike Unity, where a new camera's orthographic size starts at
        /// 5.
        /// </summary>
        public float orthographicSize = 1f;

        // The enabled camera on the object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.AllObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy) return c;
                }
                return null;
            }
        }

        // Orthographic projection of a world point to pixels.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pw = Screen.width * rect.width, ph = Screen.height * rect.height;
            Vector3 cam = transform.position;
            float x = Screen.width * rect.x + pw / 2 + (position.x - cam.x) / (orthographicSize * pw / ph) * pw / 2;
            float y = Screen.height * rect.y + ph / 2 + (position.y - cam.y) / orthographicSize * ph / 2;
            return new Vector3(x, y, position.z - cam.z);
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class Collider2D : Component { }
    public class Collision { }
    public class Collision2D { }
    public class ControllerColliderHit { }
    public class BitStream { }
    public struct NetworkPlayer { }
    public struct NetworkMessageInfo { }
    public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15 }
    public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
    public enum MasterServerEvent { RegistrationFailedGameName = 0, RegistrationSucceeded = 4, HostListReceived = 3 }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type m_Type;

        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is dropped here, unlike Unity, which lists the script under that path in
        /// the editor's Add Component menu.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}

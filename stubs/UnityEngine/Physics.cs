// Stand-in for the Unity engine: 2D physics of circles, rays, the camera, input and the screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        internal Vector2 force;
        // Applied at the next physics step, with mass 1.
        public void AddForce(Vector2 force) { this.force += force; }
    }

    public class Collider2D : Behaviour {
        /// <summary>Host: set for a trigger.</summary>
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D {
        /// <summary>Host: the circle's radius, centred on its object.</summary>
        public float radius = 0.5f;
    }

    public class Collision2D {
        public GameObject gameObject;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics {
        // The 3D world is the plane z = 0 that the 2D game lies in.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
            hit = new RaycastHit();
            float t = -ray.origin.z / ray.direction.z;
            if (ray.direction.z == 0 || t < 0 || t > maxDistance) return false;
            hit.point = ray.origin + ray.direction * t;
            return true;
        }
    }

    public static class Physics2D {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() {
            return GameObject.Active<Collider2D>().Where(c => c.enabled).ToList();
        }

        static float Radius(Collider2D c) { return (c as CircleCollider2D)?.radius ?? 0; }
        static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
        static bool Overlap(Collider2D c, Vector2 point, float radius) { return ((Vector2)c.transform.position - point).magnitude <= Radius(c) + radius; }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
            return Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(c, point, radius)).ToArray();
        }

        // The nearest collider the segment crosses, on every layer but 2 ("Ignore Raycast").
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue, t;
            Vector2 d = end - start;
            foreach (var c in Colliders().Where(c => c.gameObject.layer != 2)) {
                Vector2 f = start - (Vector2)c.transform.position;
                float b = Dot(f, d), dd = Dot(d, d), outside = Dot(f, f) - Radius(c) * Radius(c);
                if (outside <= 0) {
                    t = 0;
                } else {
                    float disc = b * b - dd * outside;
                    if (dd == 0 || disc < 0) continue;
                    t = (-b - (float)Math.Sqrt(disc)) / dd;
                    if (t < 0 || t > 1) continue;
                }
                if (t < nearest) {
                    nearest = t;
                    hit.collider = c;
                }
            }
            return hit;
        }

        // Moves the bodies, then tells the scripts of each pair that touches.
        internal static void Step(float dt) {
            foreach (var body in GameObject.Active<Rigidbody2D>()) {
                body.velocity += body.force * dt;
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    var ra = a.GetComponent<Rigidbody2D>();
                    var rb = b.GetComponent<Rigidbody2D>();
                    if (a.gameObject == b.gameObject || ra == null && rb == null || !Overlap(a, b.transform.position, Radius(b))) continue;
                    bool was = touching.Contains((a, b));
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger) {
                        Tell(a, b, was ? "OnTriggerStay2D" : "OnTriggerEnter2D", a, b);
                    } else if (!was) {
                        Bounce(ra, a, b);
                        Bounce(rb, b, a);
                        Tell(a, b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject }, new Collision2D { gameObject = b.gameObject });
                    }
                }
            }
            foreach (var (a, b) in touching.Except(now).Where(p => p.Item1 && p.Item2 && !p.Item1.isTrigger && !p.Item2.isTrigger)) {
                Tell(a, b, "OnCollisionExit2D", new Collision2D { gameObject = a.gameObject }, new Collision2D { gameObject = b.gameObject });
            }
            touching = now;
        }

        // Each side hears of the other.
        static void Tell(Collider2D a, Collider2D b, string message, object aInfo, object bInfo) {
            Host.SendAll(a.gameObject, message, bInfo);
            Host.SendAll(b.gameObject, message, aInfo);
        }

        // A body moving into the other is reflected about the line between the centres.
        static void Bounce(Rigidbody2D body, Collider2D self, Collider2D other) {
            if (body == null) return;
            Vector2 n = Vector3.Normalize((Vector2)self.transform.position - (Vector2)other.transform.position);
            float into = Dot(body.velocity, n);
            if (into < 0) body.velocity -= n * (2 * into);
        }

        // Colliders under the mouse, seen through the camera tagged MainCamera, get OnMouseDown.
        internal static void MouseDown() {
            var cam = GameObject.FindGameObjectWithTag("MainCamera");
            if (cam == null) return;
            Vector2 point = cam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition).origin;
            foreach (var c in Colliders().Where(c => Overlap(c, point, 0))) Host.SendAll(c.gameObject, "OnMouseDown", null);
        }
    }

    public class Camera : Behaviour {
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>Host: half the view's height in world units.</summary>
        public float orthographicSize = 5;

        // Orthographic: from the camera's plane straight into the scene, through the point under those pixels.
        public Ray ScreenPointToRay(Vector3 pixels) {
            float vx = (pixels.x / Screen.width - rect.x) / rect.width, vy = (pixels.y / Screen.height - rect.y) / rect.height;
            float aspect = Screen.width * rect.width / (Screen.height * rect.height);
            var p = transform.position;
            return new Ray(new Vector3(p.x + (2 * vx - 1) * orthographicSize * aspect, p.y + (2 * vy - 1) * orthographicSize, p.z), new Vector3(0, 0, 1));
        }
    }

    public enum KeyCode { Escape }

    public static class Input {
        /// <summary>Host sets it, in pixels.</summary>
        public static Vector3 mousePosition;
        static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        /// <summary>Host: presses or releases a button; down and up hold for the next frame.</summary>
        public static void SetButton(string name, bool pressed) {
            if (pressed ? held.Add(name) : held.Remove(name)) (pressed ? down : up).Add(name);
        }
        /// <summary>Host: presses or releases a key.</summary>
        public static void SetKey(KeyCode key, bool pressed) { SetButton(key.ToString(), pressed); }

        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonUp(string name) { return up.Contains(name); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }

        internal static void Clear() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen {
        /// <summary>Host sets the size in pixels.</summary>
        public static int width = 1920, height = 1080;
    }
}

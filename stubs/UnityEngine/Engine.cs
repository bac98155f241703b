// A stand-in for the Unity engine: the frame loop that Unity runs, called by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        private static List<Collider2D> underPointer = new List<Collider2D>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        // (host) runs one frame of deltaTime seconds.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            Camera camera = Camera.main;
            Vector2 pointer = camera.ScreenToWorldPoint(Input.mousePosition);
            List<Collider2D> nowUnder = Physics2D.OverlapPointAll(pointer).ToList();
            foreach (Collider2D collider in underPointer.Except(nowUnder))
            {
                collider.gameObject.SendMessage("OnMouseExit");
            }
            foreach (Collider2D collider in nowUnder.Except(underPointer))
            {
                collider.gameObject.SendMessage("OnMouseEnter");
            }
            underPointer = nowUnder;

            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                behaviour.Call("Update");
            }

            // Bodies only move at their set velocity here, with no gravity, drag or mass; in Unity
            // a Rigidbody2D falls under gravity by default.
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position += new Vector3(body.velocity.x * deltaTime, body.velocity.y * deltaTime);
                body.transform.rotation *= Quaternion.Euler(new Vector3(0, 0, body.angularVelocity * deltaTime));
            }

            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            bool[] hasBody = colliders.Select(c => c.GetComponent<Rigidbody2D>() != null).ToArray();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    // A contact is only a distance test between collider centres, reported once
                    // when it starts; unlike Unity, bodies are never pushed apart and velocities
                    // are left unchanged.
                    if ((!hasBody[i] && !hasBody[j]) || !a.Reaches(b.transform.position, b.reach)) continue;

                    touching.Add((a, b));
                    if (contacts.Contains((a, b))) continue;

                    a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            contacts = touching;

            foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>())
            {
                bool wasVisible = renderer.isVisible;
                // Visibility tests only the object's position point against the main camera, not
                // the sprite's bounds as Unity does.
                renderer.isVisible = camera.Sees(renderer.transform.position);
                if (wasVisible && !renderer.isVisible)
                {
                    renderer.gameObject.SendMessage("OnBecameInvisible");
                }
            }

            foreach (GameObject obj in GameObject.all.Where(o => o.destroyAt <= Time.time + 0.0001f).ToArray())
            {
                obj.destroyed = true;
                obj.components.ForEach(c => c.destroyed = true);
                GameObject.all.Remove(obj);
            }
            Input.lastMouseButton = Input.mouseButton;
        }

        // (host) empties the scene and starts time again.
        public static void Clear()
        {
            GameObject.all.Clear();
            underPointer.Clear();
            contacts.Clear();
            AudioSource.heard.Clear();
            Time.time = 0;
            Input.mouseButton = Input.lastMouseButton = false;
        }
    }
}

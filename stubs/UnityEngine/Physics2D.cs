// Stand-in for the Unity engine's 2D physics (not the engine): bodies move by their velocity, with
// no gravity and no collisions; trigger boxes report the bodies' boxes that overlap them; rays
// meet boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		// The nearest box on a layer of layerMask that the segment meets; a box holding the origin
		// is met at distance 0.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
			{
				float enter = 0, leave = distance;
				Vector2 centre = box.transform.position;
				if (Slab(origin.x, direction.x, centre.x, box.size.x / 2, ref enter, ref leave)
					&& Slab(origin.y, direction.y, centre.y, box.size.y / 2, ref enter, ref leave)
					&& enter < nearest)
				{
					nearest = enter;
					hit.collider = box;
				}
			}
			return hit;
		}

		static bool Slab(float origin, float direction, float centre, float half, ref float enter, ref float leave)
		{
			if (direction == 0)
			{
				return Math.Abs(origin - centre) <= half;
			}
			float a = (centre - half - origin) / direction, b = (centre + half - origin) / direction;
			enter = Math.Max(enter, Math.Min(a, b));
			leave = Math.Min(leave, Math.Max(a, b));
			return enter <= leave;
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Vector2 d = a.transform.position - b.transform.position;
			return Math.Abs(d.x) < (a.size.x + b.size.x) / 2 && Math.Abs(d.y) < (a.size.y + b.size.y) / 2;
		}

		// One physics step: moves the bodies, then sends OnTriggerStay2D to both sides of each
		// overlapping trigger and body, and OnTriggerExit2D once to a pair that stopped overlapping.
		internal static void Step()
		{
			Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>();
			foreach (Rigidbody2D body in bodies)
			{
				body.transform.position += body.velocity * Engine.frameTime;
			}
			var now = new HashSet<Tuple<Collider2D, Collider2D>>();
			foreach (BoxCollider2D trigger in Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.isTrigger))
			{
				foreach (BoxCollider2D box in bodies.Select(b => b.GetComponent<BoxCollider2D>()))
				{
					if (box != null && box.gameObject != trigger.gameObject && Overlap(trigger, box))
					{
						now.Add(Tuple.Create<Collider2D, Collider2D>(trigger, box));
					}
				}
			}
			foreach (var pair in now)
			{
				Touch(pair.Item1, pair.Item2, "OnTriggerStay2D");
				Touch(pair.Item2, pair.Item1, "OnTriggerStay2D");
			}
			foreach (var pair in touching.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed))
			{
				Touch(pair.Item1, pair.Item2, "OnTriggerExit2D");
				Touch(pair.Item2, pair.Item1, "OnTriggerExit2D");
			}
			touching = now;
		}

		static void Touch(Collider2D own, Collider2D other, string message)
		{
			foreach (MonoBehaviour b in own.gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Send(b, message, other);
			}
		}
	}
}

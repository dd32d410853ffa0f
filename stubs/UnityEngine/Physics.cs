// Stand-in for Unity's physics: box colliders, rigidbodies (kinematic ones move by MovePosition, others by velocity under gravity),
// raycasts against non-trigger colliders and trigger messages. No collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }

		internal bool live { get { return enabled && gameObject.inScene && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 middle = transform.position + Vector3.Scale(scale, center);
			Vector3 half = Vector3.Scale(scale, size) * 0.5f;
			// Bounds are axis-aligned and ignore rotation, unlike Unity, whose box collider turns
			// with its transform.
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			min = middle - half;
			max = middle + half;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		internal Vector3? target;

		public void MovePosition(Vector3 position) { target = position; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// The nearest enabled, non-trigger collider of an active object on a layer in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Component component in PlayerLoop.components.ToArray())
			{
				Collider collider = component as Collider;
				// Triggers are always skipped here, unlike Unity, whose raycasts hit triggers by
				// default.
				if (collider == null || collider.isTrigger || !collider.live || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
				Vector3 min, max;
				collider.Bounds(out min, out max);
				float distance;
				if (Hit(ray, min, max, out distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
				{
					found = true;
					hitInfo.collider = collider;
					hitInfo.distance = distance;
				}
			}
			return found;
		}

		static bool Hit(Ray ray, Vector3 min, Vector3 max, out float distance)
		{
			// Because near starts at 0, a ray that starts inside a box hits it at distance 0,
			// unlike Unity, which does not report a collider that contains the ray's origin.
			float near = 0, far = float.MaxValue;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] low = { min.x, min.y, min.z }, high = { max.x, max.y, max.z };
			for (int axis = 0; axis < 3; axis++)
			{
				if (direction[axis] == 0)
				{
					if (origin[axis] < low[axis] || origin[axis] > high[axis]) { distance = 0; return false; }
					continue;
				}
				float t1 = (low[axis] - origin[axis]) / direction[axis], t2 = (high[axis] - origin[axis]) / direction[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}

		// One physics step: bodies move, then each overlap of a trigger and a body's collider sends OnTriggerEnter (first frame) or OnTriggerStay.
		internal static void Step(float deltaTime)
		{
			List<Collider> triggers = new List<Collider>(), bodies = new List<Collider>();
			foreach (Component component in PlayerLoop.components.ToArray())
			{
				Rigidbody body = component as Rigidbody;
				if (body != null && body.gameObject.inScene && body.gameObject.activeInHierarchy)
				{
					if (body.isKinematic)
					{
						if (body.target.HasValue) body.transform.position = body.target.Value;
					}
					else
					{
						body.velocity = body.velocity + gravity * deltaTime;
						body.transform.position = body.transform.position + body.velocity * deltaTime;
					}
					body.target = null;
				}
				Collider collider = component as Collider;
				if (collider != null && collider.live)
				{
					if (collider.isTrigger) triggers.Add(collider);
					else if (collider.GetComponent<Rigidbody>() != null) bodies.Add(collider);
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider body in bodies)
			{
				Vector3 bodyMin, bodyMax;
				body.Bounds(out bodyMin, out bodyMax);
				foreach (Collider trigger in triggers)
				{
					if (trigger.gameObject == body.gameObject) continue;
					Vector3 min, max;
					trigger.Bounds(out min, out max);
					if (bodyMin.x < max.x && min.x < bodyMax.x && bodyMin.y < max.y && min.y < bodyMax.y && bodyMin.z < max.z && min.z < bodyMax.z)
					{
						now.Add((body, trigger));
					}
				}
			}
			foreach ((Collider body, Collider trigger) in now)
			{
				string message = touching.Contains((body, trigger)) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(trigger.gameObject, message, body);
				Send(body.gameObject, message, trigger);
			}
			// Pairs that stop overlapping are dropped without an OnTriggerExit message, which
			// Unity sends.
			touching = now;
		}

		static void Send(GameObject target, string message, Collider other)
		{
			foreach (Component component in target.components.ToArray())
			{
				if (component is MonoBehaviour) PlayerLoop.Call((MonoBehaviour)component, message, other);
			}
		}
	}
}

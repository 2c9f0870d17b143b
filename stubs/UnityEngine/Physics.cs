// Stand-in for the game engine's physics: rigid bodies moved by forces, gravity and drag, box
// colliders oriented by their transforms, ray casts against them with layer masks, bodies kept on
// top of the solid boxes they sink into (OnCollisionEnter/Exit) and trigger boxes (OnTriggerEnter).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct LayerMask {}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 centerOfMass;
		internal Vector3 acceleration, velocityChange;

		public void AddForce(Vector3 force, ForceMode mode) {
			switch (mode) {
				case ForceMode.Force: acceleration += force / mass; break;
				case ForceMode.Acceleration: acceleration += force; break;
				case ForceMode.Impulse: velocityChange += force / mass; break;
				default: velocityChange += force; break;
			}
		}
		public void AddRelativeForce(Vector3 force) { AddRelativeForce(force, ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The box in world space: its center, unit axes and half extents along them.</summary>
		internal void World(out Vector3 c, out Vector3[] axes, out Vector3 half) {
			Transform t = transform;
			c = t.TransformPoint(center);
			Quaternion r = t.rotation;
			axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
			Vector3 s = t.lossyScale;
			half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public class Collision {
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~(1 << 2);
		// Boxes this close count as touching, as in the engine, so a contact holds while a body slides.
		const float ContactOffset = 0.01f;
		static readonly HashSet<(Rigidbody, Collider)> contacts = new HashSet<(Rigidbody, Collider)>();
		static readonly HashSet<(Rigidbody, Collider)> triggers = new HashSet<(Rigidbody, Collider)>();

		public static void Reset() {
			gravity = new Vector3(0, -9.81f, 0);
			contacts.Clear();
			triggers.Clear();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		/// <summary>The nearest box on a layer in the mask that the ray enters within maxDistance; boxes it starts in are skipped.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (BoxCollider box in Engine.Components<BoxCollider>()) {
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				box.World(out Vector3 c, out Vector3[] axes, out Vector3 half);
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int face = 0;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					float o = Vector3.Dot(origin - c, axes[i]), d = Vector3.Dot(dir, axes[i]);
					if (Mathf.Abs(d) < 1e-9f) { miss = Mathf.Abs(o) > half[i]; continue; }
					float t1 = (-half[i] - o) / d, t2 = (half[i] - o) / d;
					if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
					if (t1 > enter) { enter = t1; face = d > 0 ? -(i + 1) : i + 1; }
					exit = Mathf.Min(exit, t2);
					miss = enter > exit;
				}
				if (miss || enter < 0 || enter > maxDistance || (found && enter >= hitInfo.distance)) continue;
				found = true;
				hitInfo.distance = enter;
				hitInfo.point = origin + dir * enter;
				hitInfo.normal = axes[Mathf.Abs(face) - 1] * Mathf.Sign(face);
				hitInfo.collider = box;
			}
			return found;
		}

		/// <summary>One physics step: forces, gravity and drag move each body, then solid boxes push it out and triggers report.</summary>
		public static void Step(float dt) {
			List<BoxCollider> boxes = Engine.Components<BoxCollider>().ToList();
			foreach (Rigidbody body in Engine.Components<Rigidbody>()) {
				if (!body.isKinematic) {
					Vector3 v = body.velocity + body.velocityChange + (body.acceleration + (body.useGravity ? gravity : Vector3.zero)) * dt;
					body.velocity = v * Mathf.Clamp01(1 - body.drag * dt);
					body.transform.position += body.velocity * dt;
				}
				body.acceleration = body.velocityChange = Vector3.zero;
				BoxCollider own = body.GetComponent<BoxCollider>();
				foreach (BoxCollider box in boxes) {
					if (!box || !box.enabled || !body || box.transform.IsChildOf(body.transform)) continue;
					bool touching = Overlap(body, own, box, out Vector3 push);
					var pair = (body, (Collider)box);
					if (box.isTrigger) {
						if (touching && triggers.Add(pair)) {
							Engine.Send(body.gameObject, "OnTriggerEnter", box);
							if (own) Engine.Send(box.gameObject, "OnTriggerEnter", own);
						}
						else if (!touching) triggers.Remove(pair);
						continue;
					}
					if (touching && !body.isKinematic) {
						body.transform.position += push;
						Vector3 n = push.normalized;
						float into = Vector3.Dot(body.velocity, n);
						if (into < 0) body.velocity -= n * into;
					}
					if (touching && contacts.Add(pair)) {
						Engine.Send(body.gameObject, "OnCollisionEnter", new Collision { collider = box });
						if (own) Engine.Send(box.gameObject, "OnCollisionEnter", new Collision { collider = own });
					}
					else if (!touching && contacts.Remove(pair)) {
						Engine.Send(body.gameObject, "OnCollisionExit", new Collision { collider = box });
						if (own) Engine.Send(box.gameObject, "OnCollisionExit", new Collision { collider = own });
					}
				}
			}
			contacts.RemoveWhere(p => !p.Item1 || !p.Item2);
			triggers.RemoveWhere(p => !p.Item1 || !p.Item2);
		}

		/// <summary>
		/// Whether the body (its own box, or its position when it has none) overlaps the box, tested on the
		/// axes of both boxes, and the shortest push out through one of the box's faces.
		/// </summary>
		static bool Overlap(Rigidbody body, BoxCollider own, BoxCollider box, out Vector3 push) {
			push = Vector3.zero;
			box.World(out Vector3 c, out Vector3[] axes, out Vector3 half);
			Vector3 bc = body.transform.position;
			Vector3[] bAxes = { Vector3.right, Vector3.up, Vector3.forward };
			Vector3 bHalf = Vector3.zero;
			if (own && own.enabled) own.World(out bc, out bAxes, out bHalf);
			float least = float.PositiveInfinity;
			foreach (Vector3 axis in axes.Concat(bAxes)) {
				float reach = Extent(axes, half, axis) + Extent(bAxes, bHalf, axis);
				if (Mathf.Abs(Vector3.Dot(bc - c, axis)) > reach + ContactOffset) return false;
			}
			for (int i = 0; i < 3; i++) {
				float offset = Vector3.Dot(bc - c, axes[i]), reach = half[i] + Extent(bAxes, bHalf, axes[i]);
				foreach (float side in new[] { 1f, -1f }) {
					float depth = reach - side * offset;
					if (depth < least) { least = depth; push = axes[i] * side * Mathf.Max(depth, 0); }
				}
			}
			return true;
		}

		static float Extent(Vector3[] axes, Vector3 half, Vector3 along) {
			return Mathf.Abs(Vector3.Dot(axes[0], along)) * half.x + Mathf.Abs(Vector3.Dot(axes[1], along)) * half.y + Mathf.Abs(Vector3.Dot(axes[2], along)) * half.z;
		}
	}
}

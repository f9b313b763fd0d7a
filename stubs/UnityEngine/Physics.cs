// Stand-in for the Unity engine: colliders, CharacterController, Rigidbody, Physics (casts, trigger messages), RaycastHit, Ray, Plane.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Collider : Component {
		public bool isTrigger;
		public bool enabled = true;

		// The world-space shape: a segment from shapeA to shapeB, or an axis-aligned box from shapeA (min) to shapeB (max), grown by shapeRadius.
		internal bool shapeIsBox;
		internal Vector3 shapeA, shapeB;
		internal float shapeRadius;
		// A sphere around it all and its span on x, for quick rejection.
		internal Vector3 shapeMiddle;
		internal float shapeReach, shapeLeft, shapeRight;

		internal void Place() {
			Shape();
			shapeMiddle = (shapeA + shapeB) * 0.5f;
			shapeReach = (shapeB - shapeA).magnitude * 0.5f + shapeRadius;
			shapeLeft = shapeMiddle.x - shapeReach;
			shapeRight = shapeMiddle.x + shapeReach;
		}

		internal virtual void Shape() {
		}

		internal void PlaceCapsule(Vector3 _center, float _radius, float _height, int _direction) {
			Vector3 scale = transform.lossyScale;
			Vector3 axis = _direction == 0 ? Vector3.right : (_direction == 2 ? Vector3.forward : Vector3.up);
			float along = Math.Abs(_direction == 0 ? scale.x : (_direction == 2 ? scale.z : scale.y));
			float radius = _radius * MaxScale(scale);
			float half = Math.Max(0f, _height * along * 0.5f - radius);
			Vector3 middle = transform.TransformPoint(_center);
			Vector3 direction = transform.rotation * axis;
			shapeIsBox = false;
			shapeA = middle - direction * half;
			shapeB = middle + direction * half;
			shapeRadius = radius;
		}

		internal static float MaxScale(Vector3 _scale) {
			return Math.Max(Math.Abs(_scale.x), Math.Max(Math.Abs(_scale.y), Math.Abs(_scale.z)));
		}

		internal Vector3 Closest(Vector3 _point) {
			if (shapeIsBox)
				return new Vector3(Mathf.Clamp(_point.x, shapeA.x, shapeB.x), Mathf.Clamp(_point.y, shapeA.y, shapeB.y), Mathf.Clamp(_point.z, shapeA.z, shapeB.z));
			Vector3 segment = shapeB - shapeA;
			float length = Vector3.Dot(segment, segment);
			float t = length > 0f ? Mathf.Clamp01(Vector3.Dot(_point - shapeA, segment) / length) : 0f;
			return shapeA + segment * t;
		}

		internal float Distance(Vector3 _point) {
			return (_point - Closest(_point)).magnitude - shapeRadius;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override void Shape() {
			shapeIsBox = false;
			shapeA = shapeB = transform.TransformPoint(center);
			shapeRadius = radius * MaxScale(transform.lossyScale);
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void Shape() {
			Vector3 scale = transform.lossyScale;
			Vector3 middle = transform.TransformPoint(center);
			Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) * 0.5f;
			shapeIsBox = true;
			shapeA = middle - half;
			shapeB = middle + half;
			shapeRadius = 0f;
		}
	}

	public class CapsuleCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void Shape() {
			PlaceCapsule(center, radius, height, direction);
		}
	}

	public class CharacterController : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;

		internal override void Shape() {
			PlaceCapsule(center, radius, height, 1);
		}

		public void Move(Vector3 _motion) {
			// This stub applies the whole motion, passing through any collider, and returns
			// nothing, unlike Unity's CharacterController.Move, which stops and slides the capsule
			// against colliders and returns CollisionFlags.
			transform.position += _motion;
		}
	}

	public enum RigidbodyConstraints { FreezePositionY = 4 }

	public class Rigidbody : Component {
		public Vector3 velocity = Vector3.zero;
		public RigidbodyConstraints constraints;
		private Vector3 force = Vector3.zero;

		// A force of unit mass, applied over the next fixed step.
		public void AddForce(Vector3 _force) {
			force += _force;
		}

		internal void Integrate(float _step) {
			// This stub applies no gravity, drag or collision response, unlike a Unity Rigidbody,
			// which falls under gravity by default and is pushed back by colliders.
			velocity += force * _step;
			if (constraints == RigidbodyConstraints.FreezePositionY) velocity.y = 0;
			force = Vector3.zero;
			transform.position += velocity * _step;
		}
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 _origin, Vector3 _direction) {
			origin = _origin;
			direction = _direction.normalized;
		}

		public Vector3 GetPoint(float _distance) {
			return origin + direction * _distance;
		}
	}

	public struct Plane {
		private Vector3 normal;
		private float distance;

		public Plane(Vector3 _normal, Vector3 _point) {
			normal = _normal.normalized;
			distance = -Vector3.Dot(normal, _point);
		}

		public bool Raycast(Ray _ray, out float _enter) {
			float along = Vector3.Dot(_ray.direction, normal);
			if (Math.Abs(along) < 1e-6f) {
				_enter = 0f;
				return false;
			}
			_enter = -(Vector3.Dot(_ray.origin, normal) + distance) / along;
			return _enter > 0f;
		}
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());

		// How near a sphere comes to a collider to touch it.
		const float touch = 0.001f;

		// Every layer but Ignore Raycast (2), as Unity's default.
		public static bool Linecast(Vector3 _start, Vector3 _end, out RaycastHit _hit) {
			return Cast(_start, 0f, _end - _start, out _hit, (_end - _start).magnitude, ~(1 << 2));
		}

		public static bool SphereCast(Vector3 _origin, float _radius, Vector3 _direction, out RaycastHit _hit, float _distance, int _layerMask) {
			return Cast(_origin, _radius, _direction, out _hit, _distance, _layerMask);
		}

		// Sweeps a sphere along the direction and reports the nearest collider of the mask's layers it meets on its way; one it starts in or touching is ignored.
		private static bool Cast(Vector3 _origin, float _radius, Vector3 _direction, out RaycastHit _hit, float _distance, int _layerMask) {
			_hit = new RaycastHit();
			Vector3 direction = _direction.normalized;
			float nearest = _distance;
			foreach (GameObject thing in Host.objects) {
				if (!thing.activeInHierarchy || (_layerMask & (1 << thing.layer)) == 0)
					continue;
				foreach (Collider collider in thing.GetComponents<Collider>()) {
					if (!collider.enabled)
						continue;
					collider.Place();
					if (collider.Distance(_origin) - _radius < touch)
						continue;
					float t = 0f;
					for (int i = 0; i < 64 && t <= nearest; i++) {
						float gap = collider.Distance(_origin + direction * t) - _radius;
						if (gap < touch) {
							nearest = t;
							_hit.collider = collider;
							break;
						}
						t += gap;
					}
				}
			}
			return _hit.collider != null;
		}

		// One fixed step: moves the rigidbodies, then sends the trigger messages of the overlapping pairs.
		internal static void Simulate(float _step) {
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject thing in Host.objects) {
				if (!thing.activeInHierarchy)
					continue;
				Component[] parts = thing.GetComponents<Component>();
				foreach (Component part in parts)
					if (part is Rigidbody body)
						body.Integrate(_step);
				foreach (Component part in parts)
					if (part is Collider collider && collider.enabled)
						colliders.Add(collider);
			}
			foreach (Collider collider in colliders)
				collider.Place();

			// Sweep along x: only pairs whose spans on x meet are tested.
			colliders.Sort((_p, _q) => _p.shapeLeft.CompareTo(_q.shapeLeft));
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(new PairComparer());
			for (int i = 0; i < colliders.Count; i++) {
				Collider a = colliders[i];
				for (int j = i + 1; j < colliders.Count && colliders[j].shapeLeft <= a.shapeRight; j++) {
					Collider b = colliders[j];
					// Any pair of two different objects where one is a trigger counts in this
					// stub, unlike Unity, which sends trigger messages only when at least one of
					// the two has a Rigidbody or is a CharacterController.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
						now.Add((a, b));
				}
			}

			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach ((Collider, Collider) pair in now)
				Send(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((Collider, Collider) pair in before)
				if (!now.Contains(pair))
					Send(pair, "OnTriggerExit");
		}

		private static bool Overlap(Collider _a, Collider _b) {
			float reach = _a.shapeReach + _b.shapeReach;
			if ((_a.shapeMiddle - _b.shapeMiddle).sqrMagnitude > reach * reach)
				return false;
			// The closest points of the two cores, by projecting from one onto the other in turn.
			Vector3 onA = _a.Closest(_b.shapeMiddle);
			Vector3 onB = _b.Closest(onA);
			for (int i = 0; i < 8; i++) {
				onA = _a.Closest(onB);
				onB = _b.Closest(onA);
			}
			float touch = _a.shapeRadius + _b.shapeRadius;
			return (onA - onB).sqrMagnitude <= touch * touch;
		}

		private static void Send((Collider, Collider) _pair, string _message) {
			Tell(_pair.Item1, _pair.Item2, _message);
			Tell(_pair.Item2, _pair.Item1, _message);
		}

		private static void Tell(Collider _to, Collider _other, string _message) {
			if (_to != null && _to.gameObject.activeInHierarchy)
				_to.gameObject.SendMessage(_message, _other, SendMessageOptions.DontRequireReceiver);
		}

		// Pairs by identity, either way round.
		private class PairComparer : IEqualityComparer<(Collider, Collider)> {
			public bool Equals((Collider, Collider) _x, (Collider, Collider) _y) {
				return (object.ReferenceEquals(_x.Item1, _y.Item1) && object.ReferenceEquals(_x.Item2, _y.Item2))
					|| (object.ReferenceEquals(_x.Item1, _y.Item2) && object.ReferenceEquals(_x.Item2, _y.Item1));
			}

			public int GetHashCode((Collider, Collider) _pair) {
				return RuntimeHelpers.GetHashCode(_pair.Item1) ^ RuntimeHelpers.GetHashCode(_pair.Item2);
			}
		}
	}
}

// Stand-in for Unity's physics, kept plain: a body drives along its forward axis from its wheels'
// torques, boxes are axis-aligned in world space, rays hit the nearest box they enter, and a body's
// first overlap with another box sends OnTriggerEnter or OnCollisionEnter to both sides. No
// gravity; angular velocity stays as the host sets it. Unity is not on these machines, see README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None = 0, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		public float maxAngularVelocity = 7;
		public bool isKinematic;
		internal float speed;

		/// <summary>Always along the body's forward axis.</summary>
		public Vector3 velocity { get { return transform.forward * speed; } }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 min { get { return transform.TransformPoint(center) - Half; } }
		internal Vector3 max { get { return transform.TransformPoint(center) + Half; } }
		private Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.localScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f; } }
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public struct WheelHit
	{
		public Collider collider;
		public float forwardSlip, sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, suspensionDistance = 0.3f;
		public float motorTorque, brakeTorque, steerAngle;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
		/// <summary>Set by the host, as the tyre model would report them.</summary>
		public float forwardSlip, sidewaysSlip;
		public float rpm { get; internal set; }

		/// <summary>Casts down from the wheel's centre by suspensionDistance + radius; triggers are not ground.</summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (!Physics.Cast(transform.TransformPoint(center), -transform.up, suspensionDistance + radius, false, out RaycastHit ray))
				return false;
			hit = new WheelHit { collider = ray.collider, forwardSlip = forwardSlip, sidewaysSlip = sidewaysSlip };
			return true;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision { }

	public struct LayerMask
	{
		/// <summary>The project's layer names (Unity's Tags and Layers settings); the host fills its own.</summary>
		public static readonly string[] layerNames = new string[32];

		public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			return Cast(origin, direction, maxDistance, true, out hit);
		}

		/// <summary>The nearest active box that the ray enters within its length.</summary>
		internal static bool Cast(Vector3 origin, Vector3 direction, float length, bool triggers, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction * (1 / direction.magnitude);
			foreach (BoxCollider box in Boxes())
			{
				if (box.isTrigger && !triggers) continue;
				float enter = float.MinValue, exit = float.MaxValue;
				Vector3 lo = box.min, hi = box.max;
				for (int axis = 0; axis < 3; axis++)
				{
					float o = Get(origin, axis), dir = Get(d, axis), a = Get(lo, axis), b = Get(hi, axis);
					if (Math.Abs(dir) < 1e-9f)
					{
						if (o < a || o > b) exit = float.MinValue;
						continue;
					}
					float t1 = (a - o) / dir, t2 = (b - o) / dir;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter >= 0 && enter <= exit && enter <= length && enter < hit.distance)
					hit = new RaycastHit { distance = enter, point = origin + d * enter, collider = box };
			}
			return hit.collider != null;
		}

		private static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		private static BoxCollider[] Boxes() { return StandInHost.Active().SelectMany(g => g.components.OfType<BoxCollider>()).ToArray(); }

		private static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		/// <summary>One fixed step: drive each body from its wheels, move it, then report new overlaps.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in StandInHost.Active().Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null))
			{
				WheelCollider[] wheels = body.gameObject.GetComponentsInChildren<WheelCollider>().ToArray();
				if (body.isKinematic) body.speed = 0;
				else
				{
					body.speed += wheels.Sum(w => w.motorTorque / w.radius) / body.mass * dt;
					body.speed = Math.Max(0, body.speed - wheels.Sum(w => w.brakeTorque / w.radius) / body.mass * dt);
					body.transform.position = body.transform.position + body.velocity * dt;
				}
				foreach (WheelCollider w in wheels)
					w.rpm = body.speed / (2 * (float)Math.PI * w.radius) * 60;
				Touch(body);
			}
		}

		private static void Touch(Rigidbody body)
		{
			BoxCollider[] all = Boxes();
			foreach (BoxCollider own in body.gameObject.GetComponentsInChildren<BoxCollider>())
				foreach (BoxCollider other in all)
				{
					if (other.GetComponentInParent<Rigidbody>() == body) continue;
					if (!Overlap(own, other))
					{
						contacts.Remove((own, other));
						continue;
					}
					bool solid = !own.isTrigger && !other.isTrigger;
					// A solid box holds the body still while they overlap.
					if (solid) body.speed = 0;
					if (!contacts.Add((own, other))) continue;
					if (!solid)
					{
						Notify(other.gameObject, "OnTriggerEnter", own);
						Notify(own.gameObject, "OnTriggerEnter", other);
					}
					else
					{
						Notify(other.gameObject, "OnCollisionEnter", new Collision());
						Notify(own.gameObject, "OnCollisionEnter", new Collision());
					}
				}
		}

		private static void Notify(GameObject g, string message, object value)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
				if (b.awoken && !b.destroyed) StandInHost.Call(b, message, value);
		}
	}
}

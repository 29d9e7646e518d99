// Stand-in for Unity's physics (PhysX), plain and 2D-minded: rigid bodies, box and sphere colliders
// on axis-aligned bounds (no shape rotation), contacts and triggers by message, sleep, raycasts and
// sphere overlaps. Scale: Physics.gravity is set by the host to suit the world's large units.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		Vector3 vel, angVel;
		bool kinematic;
		internal bool asleep;
		internal int slowSteps;
		internal float maxAngular = 7f;	// Unity's default, radians per second
		public float mass = 1f;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		// Setting a non-zero velocity wakes the body.
		public Vector3 velocity { get { return vel; } set { vel = value; if (value.sqrMagnitude > 0) Wake(); } }
		public Vector3 angularVelocity { get { return angVel; } set { angVel = value; if (value.sqrMagnitude > 0) Wake(); } }
		public bool isKinematic { get { return kinematic; } set { if (kinematic && !value) Wake(); kinematic = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		internal float InvMass { get { return mass > 0 ? 1f / mass : 1f; } }
		internal void Wake() { if (asleep) { asleep = false; slowSteps = 0; } }
		internal void SetVel(Vector3 v) { vel = v; }
		internal void SetAngVel(Vector3 w) { angVel = w; }
		internal bool Frozen(RigidbodyConstraints c) { return (constraints & c) != 0; }

		// Asleep at once, its motion stopped, until a force, a new velocity or a hit wakes it.
		public void Sleep() { asleep = true; vel = angVel = Vector3.zero; slowSteps = 0; }
		public bool IsSleeping() { return asleep; }

		// ForceMode.Force: the force acts over one fixed step. Kinematic bodies ignore forces.
		public void AddForce(Vector3 force)
		{
			if (kinematic) return;
			vel += force * (InvMass * Time.fixedDeltaTime);
			Wake();
		}
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }

		// Away from the explosion (lowered by upwardsModifier, which lifts the push), falling off
		// linearly with the distance from the explosion to the body's bounds, nothing beyond radius.
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
		{
			if (kinematic) return;
			Vector3 centre, ext;
			Physics.BodyBounds(this, out centre, out ext);
			float dist = Vector3.Distance(position, Physics.Clamp(position, centre, ext));
			if (radius > 0 && dist > radius) return;
			float falloff = radius > 0 ? 1f - dist / radius : 1f;
			Vector3 dir = centre - (position - Vector3.up * upwardsModifier);
			dir = dir.sqrMagnitude > 0 ? dir.normalized : Vector3.up;
			AddForce(dir * (force * falloff));
		}

		// Spin about z only (the game is 2D); capped by SetMaxAngularVelocity.
		public void AddRelativeTorque(float x, float y, float z)
		{
			if (kinematic) return;
			if (!Frozen(RigidbodyConstraints.FreezeRotationZ)) angVel.z = Mathf.Clamp(angVel.z + z * InvMass * Time.fixedDeltaTime, -maxAngular, maxAngular);
			Wake();
		}
		public void SetMaxAngularVelocity(float a) { maxAngular = a; }
	}

	public class Collider : Component
	{
		public bool isTrigger;

		public Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Vector3 c, e;
			Bounds(out c, out e);
			return Physics.Clamp(p, c, e);
		}

		// World centre and half-extents: position plus scaled centre, no rotation.
		internal virtual void Bounds(out Vector3 c, out Vector3 e) { c = transform.position; e = Vector3.zero; }

		// The Rigidbody on this object or its nearest parent, if live and active.
		internal Rigidbody Body()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Rigidbody rb = t.GetComponent<Rigidbody>();
				if (!ReferenceEquals(rb, null)) return rb.gameObject.active ? rb : null;
			}
			return null;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal override void Bounds(out Vector3 c, out Vector3 e)
		{
			Vector3 s = transform.lossyScale;
			c = transform.position + Vector3.Scale(center, s);
			e = Physics.Abs(Vector3.Scale(size, s) * 0.5f);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override void Bounds(out Vector3 c, out Vector3 e)
		{
			Vector3 s = Physics.Abs(transform.lossyScale);
			c = transform.position;
			float r = Mathf.Abs(radius) * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
			e = new Vector3(r, r, r);
		}
	}

	public class HingeJoint : Component { }

	public class Collision
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Vector3 relativeVelocity;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Tuning, in world units (the game's are large, hundreds per screen).
		const float Slop = 0.005f;		// penetration left alone
		const float Skin = 0.05f;		// gap still counted as touching
		const float Friction = 0.1f;		// share of sliding and spin lost per step in contact
		const float AngularDrag = 0.05f;	// Unity's default
		const float SleepSpeed = 5f;		// units per second
		const float SleepSpin = 0.5f;		// radians per second
		const int SleepSteps = 25;		// 0.5 s of fixed steps
		const int Iterations = 4;

		class Shape { public Collider col; public Rigidbody body; public GameObject owner; public Vector3 c, e; public bool dyn, active; public List<Shape> group; }

		// An unordered pair of objects, compared by reference.
		sealed class Pair
		{
			public readonly object a, b;
			public Pair(object a, object b) { this.a = a; this.b = b; }
			public override bool Equals(object o)
			{
				Pair p = o as Pair;
				return p != null && (ReferenceEquals(a, p.a) && ReferenceEquals(b, p.b) || ReferenceEquals(a, p.b) && ReferenceEquals(b, p.a));
			}
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		static Dictionary<Pair, Pair> contacts = new Dictionary<Pair, Pair>();	// owner objects touching
		static Dictionary<Pair, Pair> triggers = new Dictionary<Pair, Pair>();	// colliders overlapping
		static Dictionary<Rigidbody, Vector3> lastPos = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);

		// ---- Queries ----

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }

		// The nearest collider (triggers included, as in Unity 3) whose bounds the ray enters;
		// colliders holding the origin are not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit();
			if (direction.sqrMagnitude == 0) return false;
			Vector3 d = direction.normalized;
			float best = float.PositiveInfinity;
			foreach (Collider col in Engine.Live<Collider>())
			{
				Vector3 c, e;
				col.Bounds(out c, out e);
				float t;
				if (Slab(origin, d, c, e, out t) && t < best)
				{
					best = t;
					hit.collider = col;
					hit.distance = t;
				}
			}
			return hit.collider != null;
		}

		static bool Slab(Vector3 o, Vector3 d, Vector3 c, Vector3 e, out float tIn)
		{
			tIn = float.NegativeInfinity;
			float tOut = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = Get(o, i), di = Get(d, i), lo = Get(c, i) - Get(e, i), hi = Get(c, i) + Get(e, i);
				if (Mathf.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				tIn = Mathf.Max(tIn, Mathf.Min(t1, t2));
				tOut = Mathf.Min(tOut, Mathf.Max(t1, t2));
			}
			return tIn <= tOut && tIn > 0;
		}

		// Colliders whose bounds come within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider col in Engine.Live<Collider>())
			{
				Vector3 c, e;
				col.Bounds(out c, out e);
				if ((Clamp(position, c, e) - position).sqrMagnitude <= radius * radius) found.Add(col);
			}
			return found.ToArray();
		}

		// ---- The fixed step ----

		static float stepDt;

		internal static void Step(float dt)
		{
			stepDt = dt;
			List<Rigidbody> bodies = Engine.Live<Rigidbody>().ToList();
			Dictionary<Rigidbody, Vector3> moved = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);
			Dictionary<Rigidbody, Vector3> before = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);
			foreach (Rigidbody rb in bodies)
			{
				Vector3 p = rb.transform.position, last;
				if (!lastPos.TryGetValue(rb, out last)) last = p;
				// A kinematic body is moved by its scripts: its velocity is what they moved it by.
				before[rb] = rb.isKinematic ? (p - last) / dt : rb.velocity;
				if (!rb.isKinematic && !rb.asleep) Integrate(rb, dt);
				moved[rb] = rb.transform.position - last;
			}

			// Shapes with their bodies and bounds.
			List<Shape> shapes = new List<Shape>();
			Dictionary<Rigidbody, List<Shape>> groups = new Dictionary<Rigidbody, List<Shape>>(ReferenceEqualityComparer.Instance);
			foreach (Collider col in Engine.Live<Collider>())
			{
				Shape s = new Shape { col = col, body = col.Body() };
				s.owner = Has(s.body) ? s.body.gameObject : col.gameObject;
				s.dyn = Dynamic(s.body);
				s.active = Has(s.body) && (s.body.isKinematic || !s.body.asleep);
				if (Has(s.body))
				{
					if (!groups.TryGetValue(s.body, out s.group)) groups[s.body] = s.group = new List<Shape>();
					s.group.Add(s);
				}
				col.Bounds(out s.c, out s.e);
				shapes.Add(s);
			}

			// Solids near enough to overlap once pushed (by no more than this step's motion), with
			// something awake among them, lowest first so stacks settle from the bottom up; then
			// pushed apart in a few passes.
			float reach = Skin + moved.Values.Select(v => Mathf.Max(Mathf.Abs(v.x), Mathf.Abs(v.y))).DefaultIfEmpty(0).Max();
			List<(Shape a, Shape b)> near = Near(shapes.Where(s => !s.col.isTrigger), reach)
				.Where(q => (q.a.dyn || q.b.dyn) && !(Has(q.a.body) && ReferenceEquals(q.a.body, q.b.body)) && Overlap(q.a, q.b, reach)).ToList();
			// A sleeping body that something awake may strike joins in, so what it rests on holds it up.
			foreach (var q in near.Where(q => q.a.active != q.b.active && (q.a.active ? q.b : q.a).group != null).ToList())
				foreach (Shape o in (q.a.active ? q.b : q.a).group) o.active = true;
			List<(Shape a, Shape b)> pairs = near.Where(q => q.a.active || q.b.active)
				.OrderBy(q => Mathf.Min(Bottom(q.a), Bottom(q.b))).ThenBy(q => Mathf.Max(Bottom(q.a), Bottom(q.b))).ToList();
			Dictionary<Rigidbody, int> touched = new Dictionary<Rigidbody, int>(ReferenceEqualityComparer.Instance);
			HashSet<Rigidbody> grounded = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);
			for (int it = 0; it < Iterations; it++)
				foreach (var q in pairs) Resolve(q.a, q.b, moved, before, touched, grounded);

			// Simple friction for bodies resting or sliding on something; then sleep.
			foreach (Rigidbody rb in bodies)
			{
				if (!Dynamic(rb) || rb.asleep) continue;
				int axes;
				if (touched.TryGetValue(rb, out axes))
				{
					Vector3 v = rb.velocity;
					if ((axes & 1) != 0) v.x *= 1 - Friction;
					if ((axes & 2) != 0) v.y *= 1 - Friction;
					v.z *= 1 - Friction;
					rb.SetVel(v);
					rb.SetAngVel(rb.angularVelocity * (1 - Friction));
				}
				if (rb.velocity.sqrMagnitude < SleepSpeed * SleepSpeed && rb.angularVelocity.sqrMagnitude < SleepSpin * SleepSpin)
				{
					if (++rb.slowSteps >= SleepSteps) rb.Sleep();
				}
				else rb.slowSteps = 0;
			}

			lastPos.Clear();
			foreach (Rigidbody rb in bodies) lastPos[rb] = rb.transform.position;

			// Contacts and trigger overlaps as they stand now; messages go out once all is known.
			List<Action> messages = new List<Action>();
			Dictionary<Pair, Pair> nowContacts = new Dictionary<Pair, Pair>();
			Dictionary<Pair, Pair> nowTriggers = new Dictionary<Pair, Pair>();
			foreach (var q in Near(shapes, Skin))
			{
				Shape a = q.a, b = q.b;
				if (!Has(a.body) && !Has(b.body) || ReferenceEquals(a.owner, b.owner)) continue;
				if (a.col.isTrigger || b.col.isTrigger)
				{
					if (!Overlap(a, b, 0)) continue;
					Pair p = new Pair(a.col, b.col);
					nowTriggers[p] = p;
					if (!triggers.ContainsKey(p)) messages.Add(() => { Trigger(a.col, b.col, "OnTriggerEnter"); Trigger(b.col, a.col, "OnTriggerEnter"); });
				}
				else if (Overlap(a, b, Skin))
				{
					Pair p = new Pair(a.owner, b.owner);
					if (nowContacts.ContainsKey(p)) continue;
					nowContacts[p] = p;
					Vector3 rel = Before(a.body, before) - Before(b.body, before);
					if (!contacts.ContainsKey(p)) messages.Add(() => { Hit(a.owner, b.owner, rel, "OnCollisionEnter"); Hit(b.owner, a.owner, -rel, "OnCollisionEnter"); });
					// Stay only to objects with a script that listens: it goes out every step.
					else messages.Add(() => { Stay(a.owner, b.owner, rel); Stay(b.owner, a.owner, -rel); });
				}
			}
			foreach (Pair p in contacts.Keys)
				if (!nowContacts.ContainsKey(p))
				{
					GameObject a = (GameObject)p.a, b = (GameObject)p.b;
					// Whatever lost its support wakes; only live objects hear the parting.
					WakeOwner(a);
					WakeOwner(b);
					if (Alive(a) && Alive(b)) messages.Add(() => { Hit(a, b, Vector3.zero, "OnCollisionExit"); Hit(b, a, Vector3.zero, "OnCollisionExit"); });
				}
			foreach (Pair p in triggers.Keys)
				if (!nowTriggers.ContainsKey(p))
				{
					Collider a = (Collider)p.a, b = (Collider)p.b;
					if (Alive(a.gameObject) && Alive(b.gameObject)) messages.Add(() => { Trigger(a, b, "OnTriggerExit"); Trigger(b, a, "OnTriggerExit"); });
				}
			contacts = nowContacts;
			triggers = nowTriggers;
			foreach (Action m in messages) m();
		}

		// Forget every contact and trigger pair (scene load, host reset).
		internal static void Reset()
		{
			contacts.Clear();
			triggers.Clear();
			lastPos.Clear();
		}

		// Gravity, motion and spin of one awake dynamic body, honouring its constraints.
		static void Integrate(Rigidbody rb, float dt)
		{
			Vector3 v = rb.velocity;
			if (rb.useGravity) v += gravity * dt;
			if (rb.Frozen(RigidbodyConstraints.FreezePositionX)) v.x = 0;
			if (rb.Frozen(RigidbodyConstraints.FreezePositionY)) v.y = 0;
			if (rb.Frozen(RigidbodyConstraints.FreezePositionZ)) v.z = 0;
			rb.SetVel(v);
			if (v.sqrMagnitude > 0) rb.transform.position += v * dt;

			Vector3 w = rb.angularVelocity * (1 - AngularDrag * dt);
			w.x = w.y = 0;
			if (rb.Frozen(RigidbodyConstraints.FreezeRotationZ)) w.z = 0;
			w.z = Mathf.Clamp(w.z, -rb.maxAngular, rb.maxAngular);
			rb.SetAngVel(w);
			if (w.z != 0)
			{
				Vector3 e = rb.transform.eulerAngles;
				e.z += w.z * Mathf.Rad2Deg * dt;
				rb.transform.eulerAngles = e;
			}
		}

		// Separates two overlapping solids along x or y (the axis they came in on, else the one of
		// least penetration) and stops their closing speed along it (restitution 0). A body resting
		// on something immovable counts as immovable for what lies on it (grounded), so stacks settle.
		static void Resolve(Shape a, Shape b, Dictionary<Rigidbody, Vector3> moved, Dictionary<Rigidbody, Vector3> before, Dictionary<Rigidbody, int> touched, HashSet<Rigidbody> grounded)
		{
			Vector3 d = a.c - b.c, sum = a.e + b.e;
			float px = sum.x - Mathf.Abs(d.x), py = sum.y - Mathf.Abs(d.y), pz = sum.z - Mathf.Abs(d.z);
			if (px <= Slop || py <= Slop || pz < 0) return;

			// Where a stood relative to b before this step's motion.
			Vector3 was = d - (Moved(a.body, moved) - Moved(b.body, moved));
			bool wasX = sum.x - Mathf.Abs(was.x) > 0, wasY = sum.y - Mathf.Abs(was.y) > 0;
			int axis = wasX && !wasY ? 1 : wasY && !wasX ? 0 : (px < py ? 0 : 1);
			float side = Get(was, axis) != 0 ? Mathf.Sign(Get(was, axis)) : Mathf.Sign(Get(d, axis));
			float depth = Get(sum, axis) - side * Get(d, axis);

			Vector3 n = axis == 0 ? new Vector3(side, 0, 0) : new Vector3(0, side, 0);
			float closing = Vector3.Dot(Vel(a.body, before) - Vel(b.body, before), n);
			// What lies under a resting weight holds it up without giving: a body already supported
			// this step, or an asleep one landed on gently (a hard landing wakes it).
			bool gentle = -closing < SleepSpeed + 2 * gravity.magnitude * stepDt;
			// A hit wakes both, even one that cannot give along this axis (as in PhysX).
			if (!gentle) { WakeOwner(a.owner); WakeOwner(b.owner); }
			float wa = InvMass(a.body, axis), wb = InvMass(b.body, axis);
			bool aOnTop = axis == 1 && side > 0, bOnTop = axis == 1 && side < 0;
			if (bOnTop && Has(a.body) && (grounded.Contains(a.body) || a.body.asleep && gentle)) wa = 0;
			if (aOnTop && Has(b.body) && (grounded.Contains(b.body) || b.body.asleep && gentle)) wb = 0;
			if (wa + wb == 0) return;
			if (aOnTop && wb == 0 && Has(a.body)) grounded.Add(a.body);
			if (bOnTop && wa == 0 && Has(b.body)) grounded.Add(b.body);
			Move(a, n * (depth * wa / (wa + wb)));
			Move(b, n * (-depth * wb / (wa + wb)));

			if (closing < 0)
			{
				float j = -closing / (wa + wb);
				if (wa > 0) a.body.SetVel(a.body.velocity + n * (j * wa));
				if (wb > 0) b.body.SetVel(b.body.velocity - n * (j * wb));
			}
			Touch(a.body, wa, axis, touched);
			Touch(b.body, wb, axis, touched);
		}

		static void Touch(Rigidbody rb, float w, int axis, Dictionary<Rigidbody, int> touched)
		{
			if (w == 0) return;
			rb.Wake();
			int axes;
			touched.TryGetValue(rb, out axes);
			touched[rb] = axes | (axis == 0 ? 2 : 1);
		}

		// Moves a shape's body and every shape of that body.
		static void Move(Shape s, Vector3 by)
		{
			if (s.group == null || by.sqrMagnitude == 0) return;
			s.body.transform.position += by;
			foreach (Shape o in s.group) o.c += by;
		}

		// ---- Helpers ----

		static bool Has(Rigidbody rb) { return !ReferenceEquals(rb, null); }
		static bool Dynamic(Rigidbody rb) { return Has(rb) && !rb.isKinematic; }
		static bool Alive(GameObject go) { return go != null && go.active; }
		static void WakeOwner(GameObject go) { Rigidbody rb = go != null ? go.rigidbody : null; if (rb != null) rb.Wake(); }

		static float InvMass(Rigidbody rb, int axis)
		{
			if (!Dynamic(rb) || rb.Frozen(axis == 0 ? RigidbodyConstraints.FreezePositionX : RigidbodyConstraints.FreezePositionY)) return 0;
			return rb.InvMass;
		}
		static Vector3 Vel(Rigidbody rb, Dictionary<Rigidbody, Vector3> before) { return Dynamic(rb) ? rb.velocity : Before(rb, before); }
		static Vector3 Before(Rigidbody rb, Dictionary<Rigidbody, Vector3> before) { Vector3 v; return Has(rb) && before.TryGetValue(rb, out v) ? v : Vector3.zero; }
		static Vector3 Moved(Rigidbody rb, Dictionary<Rigidbody, Vector3> moved) { Vector3 v; return Has(rb) && moved.TryGetValue(rb, out v) ? v : Vector3.zero; }

		// Bounds overlapping, or within gap of each other in x and y (z must overlap or touch).
		static bool Overlap(Shape a, Shape b, float gap)
		{
			Vector3 d = a.c - b.c, sum = a.e + b.e;
			return Mathf.Abs(d.x) < sum.x + gap && Mathf.Abs(d.y) < sum.y + gap && Mathf.Abs(d.z) <= sum.z + gap;
		}

		static Dictionary<Type, bool> staying = new Dictionary<Type, bool>();
		static void Stay(GameObject to, GameObject other, Vector3 rel)
		{
			if (!Alive(to)) return;
			foreach (MonoBehaviour mb in to.GetComponents<MonoBehaviour>())
			{
				Type t = mb.GetType();
				bool has;
				if (!staying.TryGetValue(t, out has))
				{
					for (Type u = t; u != null && !has; u = u.BaseType)
						has = u.GetMethod("OnCollisionStay", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly) != null;
					staying[t] = has;
				}
				if (has) { Hit(to, other, rel, "OnCollisionStay"); return; }
			}
		}

		// Pairs of shapes whose bounds come within gap of each other along x (a sweep), for finer tests.
		static List<(Shape a, Shape b)> Near(IEnumerable<Shape> list, float gap)
		{
			List<Shape> sorted = list.OrderBy(s => s.c.x - s.e.x).ToList();
			List<(Shape, Shape)> near = new List<(Shape, Shape)>();
			for (int i = 0; i < sorted.Count; i++)
				for (int j = i + 1; j < sorted.Count && sorted[j].c.x - sorted[j].e.x <= sorted[i].c.x + sorted[i].e.x + gap; j++)
					near.Add((sorted[i], sorted[j]));
			return near;
		}
		static float Bottom(Shape s) { return s.c.y - s.e.y; }

		static void Hit(GameObject to, GameObject other, Vector3 rel, string message)
		{
			if (Alive(to) && other != null) to.Send(message, new Collision { gameObject = other, relativeVelocity = rel });
		}

		// To the trigger side's object and, if elsewhere, its body's object.
		static void Trigger(Collider to, Collider other, string message)
		{
			if (to == null || other == null) return;
			if (Alive(to.gameObject)) to.gameObject.Send(message, other);
			Rigidbody rb = to.Body();
			if (rb != null && !ReferenceEquals(rb.gameObject, to.gameObject) && Alive(rb.gameObject)) rb.gameObject.Send(message, other);
		}

		internal static Vector3 Clamp(Vector3 p, Vector3 c, Vector3 e)
		{
			return new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
		}
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
		static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		// The union of a body's colliders (its position alone if it has none).
		internal static void BodyBounds(Rigidbody rb, out Vector3 c, out Vector3 e)
		{
			bool any = false;
			Vector3 lo = rb.transform.position, hi = lo;
			foreach (Collider col in rb.GetComponentsInChildren<Collider>())
			{
				if (!ReferenceEquals(col.Body(), rb)) continue;
				Vector3 cc, ce;
				col.Bounds(out cc, out ce);
				Vector3 l = cc - ce, h = cc + ce;
				if (!any) { lo = l; hi = h; any = true; continue; }
				lo = new Vector3(Mathf.Min(lo.x, l.x), Mathf.Min(lo.y, l.y), Mathf.Min(lo.z, l.z));
				hi = new Vector3(Mathf.Max(hi.x, h.x), Mathf.Max(hi.y, h.y), Mathf.Max(hi.z, h.z));
			}
			c = (lo + hi) * 0.5f;
			e = (hi - lo) * 0.5f;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules of the physics stand-in the course rests on: forces, ray casts, resting on boxes, triggers.</summary>
public class PhysicsTests : TestSupport.Fresh {
	public class Probe : MonoBehaviour {
		public readonly List<string> log = new List<string>();
		void OnCollisionEnter(Collision c) { log.Add("enter " + c.gameObject.name); }
		void OnCollisionExit(Collision c) { log.Add("exit " + c.gameObject.name); }
		void OnTriggerEnter(Collider other) { log.Add("trigger " + other.name); }
	}

	static GameObject Box(string name, Vector3 position, Vector3 size, float yaw = 0, bool trigger = false) {
		GameObject go = new GameObject(name, typeof(BoxCollider), typeof(Probe));
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0, yaw, 0);
		go.GetComponent<BoxCollider>().size = size;
		go.GetComponent<BoxCollider>().isTrigger = trigger;
		return go;
	}

	static Rigidbody Body(Vector3 position) {
		GameObject go = Box("Body", position, Vector3.one);
		return go.AddComponent<Rigidbody>();
	}

	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual); }

	[Fact]
	public void ForcesThenGravityMoveTheBodyAndDragSlowsIt() {
		Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
		body.transform.rotation = Quaternion.Euler(0, 90, 0);
		body.mass = 2;
		body.AddRelativeForce(Vector3.forward * 10);                          // world +x, 10 N on 2 kg
		body.AddRelativeForce(Vector3.up * 1, ForceMode.Acceleration);
		body.AddForce(new Vector3(0, 0, 4), ForceMode.Impulse);
		body.AddForce(new Vector3(0, 0, 1), ForceMode.VelocityChange);
		Physics.Step(0.02f);
		Vector3 v = new Vector3(5 * 0.02f, (1 - 9.81f) * 0.02f, 4 / 2f + 1);
		Near(v, body.velocity);
		Near(v * 0.02f, body.transform.position);
		body.drag = 10;
		body.useGravity = false;
		Physics.Step(0.02f);
		Near(v * 0.8f, body.velocity);
		body.isKinematic = true;
		Physics.Step(0.02f);
		Near(v * 0.02f + v * 0.8f * 0.02f, body.transform.position);
	}

	[Fact]
	public void RaysHitTheNearestOrientedScaledBoxOnTheMaskAndSkipTheBoxTheyStartIn() {
		GameObject slab = Box("Slab", new Vector3(0, -1, 0), new Vector3(2, 1, 2), 45);
		slab.transform.localScale = new Vector3(1, 2, 1);                   // 2 high: top at y 0
		GameObject high = Box("High", new Vector3(0, 5, 0), Vector3.one);
		high.layer = 9;
		RaycastHit hit;
		Assert.True(Physics.Raycast(new Vector3(0, 10, 0), -Vector3.up, out hit));
		Assert.Equal("High", hit.transform.name);
		Assert.True(Physics.Raycast(new Vector3(0, 10, 0), -Vector3.up, out hit, 20, ~(1 << 9)));
		Assert.Equal("Slab", hit.collider.name);
		Assert.Equal(10, hit.distance, 3);
		Near(Vector3.zero, hit.point);
		Near(Vector3.up, hit.normal);
		Assert.False(Physics.Raycast(new Vector3(0, 10, 0), -Vector3.up, out hit, 9.5f, ~(1 << 9)));
		Assert.True(Physics.Raycast(new Vector3(0, 5, 0), -Vector3.up, out hit));  // starts inside High
		Assert.Equal("Slab", hit.collider.name);
		// the 45° turn: a ray along x at y -1 meets the slab's corner at x = -√2
		Assert.True(Physics.Raycast(new Vector3(-5, -1, 0), Vector3.right, out hit));
		Assert.Equal(5 - Mathf.Sqrt(2), hit.distance, 3);
	}

	[Fact]
	public void ABodyIsKeptOnTopOfASolidBoxWithEnterAndExitOnBothSides() {
		GameObject ground = Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(10, 1, 10));
		Rigidbody body = Body(new Vector3(0, 2, 0));
		for (int i = 0; i < 100; i++) Physics.Step(0.02f);
		Assert.Equal(0.5f, body.transform.position.y, 2);
		Assert.Equal(0, body.velocity.y, 1);
		Assert.Equal(new[] { "enter Ground" }, body.GetComponent<Probe>().log);
		Assert.Equal(new[] { "enter Body" }, ground.GetComponent<Probe>().log);
		body.velocity = new Vector3(0, 5, 0);
		for (int i = 0; i < 5; i++) Physics.Step(0.02f);
		Assert.Equal(new[] { "enter Ground", "exit Ground" }, body.GetComponent<Probe>().log);
		Assert.Equal("exit Body", ground.GetComponent<Probe>().log[1]);
	}

	[Fact]
	public void ABodyInAWallLeavesThroughTheFaceItSankLeastIntoAndStopsGoingIn() {
		Box("Wall", new Vector3(0, 0, 5), new Vector3(10, 10, 2));
		Rigidbody body = Body(new Vector3(0, 0, 3.8f));                      // 0.3 into the wall's near face
		body.useGravity = false;
		body.velocity = new Vector3(1, 0, 10);
		Physics.Step(0.02f);                                                   // moves 0.2 more in, pushed back out
		Near(new Vector3(0.02f, 0, 3.5f), body.transform.position);
		Near(new Vector3(1, 0, 0), body.velocity);
	}

	[Fact]
	public void EnteringATriggerTellsBothSidesOncePerEntryAndDoesNotStopTheBody() {
		GameObject gate = Box("Gate", new Vector3(0, 0, 2), new Vector3(4, 4, 1), 0, true);
		Rigidbody body = Body(Vector3.zero);
		body.useGravity = false;
		body.velocity = new Vector3(0, 0, 10);
		for (int i = 0; i < 30; i++) Physics.Step(0.02f);
		Assert.Equal(6, body.transform.position.z, 3);
		body.transform.position = Vector3.zero;
		for (int i = 0; i < 30; i++) Physics.Step(0.02f);
		Assert.Equal(new[] { "trigger Gate", "trigger Gate" }, body.GetComponent<Probe>().log);
		Assert.Equal(new[] { "trigger Body", "trigger Body" }, gate.GetComponent<Probe>().log);
	}
}

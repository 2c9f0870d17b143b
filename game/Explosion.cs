/*
 * A pickup's burst. Pickup sets followObject right after instantiating it; from Start on the burst
 * keeps its offset to that object, and it removes itself after lifetime seconds.
 */
using UnityEngine;
using System;

[Serializable]
public class Explosion : MonoBehaviour {
	public GameObject followObject;
	public float lifetime = 2.0f;

	private Vector3 offset;

	public virtual void Start () {
		if (followObject) offset = transform.position - followObject.transform.position;
		Destroy(gameObject, lifetime);
	}

	public virtual void LateUpdate () {
		if (followObject) transform.position = followObject.transform.position + offset;
	}
}

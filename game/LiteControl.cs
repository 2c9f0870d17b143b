/*
 * Empty MonoBehaviour; its Update and Main hooks do nothing.
 */
using UnityEngine;

[System.Serializable]
public class LiteControl : MonoBehaviour {
	
	
	public virtual void Update () {
	}
	
	public virtual void Main () {
	}
	
	public LiteControl () {
	}
	
}

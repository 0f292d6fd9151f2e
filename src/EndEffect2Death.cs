/*
 * Spawns a copy of DropItem at this object's position and rotation, and separately destroys this
 * object.
 */
using UnityEngine;

public class EndEffect2Death : MonoBehaviour {
	public GameObject DropItem;

	private void Drop(){
		Instantiate( DropItem, this.transform.position, this.transform.rotation );
	}
	private void objDeath() {
		Destroy( this.gameObject );
	}

}

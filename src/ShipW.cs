/*
 * A player ship whose Fire adds two homing shots below it, 80 units to each side, with their
 * speeds turned to point left and right.
 */
using UnityEngine;

public class ShipW : Ship
{
	public override void Fire()
	{
		if( state == STATE_MISS )
			return;

		base.Fire();

		GameObject homing = homingShoot.Create( transform.position + new Vector3( -80.0f, -128.0f, 0.0f ), 0 );
		homing.transform.eulerAngles = new Vector3(0, 0, 90.0f);
		Shoot shoot = homing.GetComponent<Shoot>();
		// A limit of π radians covers any angle, so the speed is turned fully onto the left
		// direction and keeps its length.
		shoot.speed = Vector3.RotateTowards( shoot.speed, Vector3.left, Mathf.PI, 0 );
		homing.SetActive( true );

		homing = homingShoot.Create( transform.position + new Vector3(  80.0f, -128.0f, 0.0f ), 0 );
		shoot = homing.GetComponent<Shoot>();
		shoot.speed = Vector3.RotateTowards( shoot.speed, Vector3.right, Mathf.PI, 0 );
		homing.transform.eulerAngles = new Vector3(0, 0, -90.0f);
		homing.SetActive( true );
	}
}

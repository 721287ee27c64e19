/*
 * A player missile that starts straight up and turns toward its enemy target while the target is
 * alive and not invincible, by a limit that grows each frame. Its power is the rapid-fire level,
 * and homingCount tracks how many missiles are enabled.
 */
using UnityEngine;

public class HomingShoot : Shoot
{
	public static int homingCount = 0;

	[SerializeField]
	float			velocity;
	[SerializeField]
	float			strength;
	float			growStrength;
	Enemy			target;

	[SerializeField]
	protected GameObject anim;

	public void Awake()
	{
		if( anim == null )
			anim = gameObject;

		if( anim.activeInHierarchy == false )
		{
			GameObject parent = anim;

			anim = (GameObject)Instantiate(parent);
			anim.name = parent.name;
			anim.transform.SetParent(this.transform,false);
		}
	}

	protected override void Init()
	{
		power = PlayerRecord.GetRapidFireLevel( Game.Instance.gameScore.rapidFire );
		growStrength = strength;

		Enemy target = Enemy.GetEnemyTarget();
		if( target )
		{
			this.target = target;
		}

		float length = 1.0f;

		speed = new Vector3( 0, velocity * length, 0 );
	}

	public void OnEnable()
	{
		++homingCount;
	}

	protected override void Sync()
	{
		if( target && (target.IsDead() == false) && (target.invincible == false) )
		{
			Vector3 direction = target.transform.position - transform.position;
			// This is the turn limit in radians for this frame. RotateTowards with a magnitude
			// change of zero keeps the speed's length, and the limit grows by one fiftieth of each
			// step, so the missile's curve tightens over time.
			float maxRadiansDelta = growStrength * App.deltaTime;

			speed = Vector3.RotateTowards( speed, direction, maxRadiansDelta, 0.0f );

			growStrength += maxRadiansDelta / 50.0f;
		}
	}

	public void OnDisable()
	{
		--homingCount;
	}
}

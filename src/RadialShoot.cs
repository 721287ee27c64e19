/*
 * A player spread shot whose direction is set at spawn from the shot index and the power level,
 * with its power taken from the shoot power table.
 */
using UnityEngine;

public class RadialShoot : Shoot
{
	public static int		fireCount = 0;

	[SerializeField]
	float		velocity;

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

	public override void Spawn( Vector3 pos, int count )
	{
		base.Spawn( pos, count );

		int level = PlayerRecord.GetShootPowerLevel( Game.Instance.gameScore.shootPower );
		// Example: level 2 gives 20° steps, so counts 0 to 3 head at 50°, 70°, 110° and 130°,
		// skipping straight up.
		float angle = (Mathf.PI * 60.0f / 180.0f) / (level + 1);

		if( level > count )
		{
			angle *= (count + 1);
		}
		else
		{
			angle *= (count + 2);
		}

		angle += (Mathf.PI * 30.0f / 180.0f);
		speed = velocity * new Vector3( Mathf.Cos(angle), Mathf.Sin(angle), 0.0f );
	}

	protected override void Init()
	{
		power = PlayerRecord.GetShootPower( Game.Instance.gameScore.shootPower );
	}
}

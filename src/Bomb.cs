/*
 * A bomb blast whose circular hit area follows its animation's progress: it grows from 80 to 800
 * in the first quarter, holds, shrinks to 60 by 85%, and the bomb sleeps when the animation ends.
 * While it overlaps enemy bullets it subtracts its power from theirs on every physics step. Any
 * bullet brought to zero or below is removed, with pooled bullets put to sleep instead of
 * destroyed.
 */
using UnityEngine;

public class Bomb : Shoot
{
	const float START_RADIUS	= 80.0f;
	const float MAX_RADIUS		= 800.0f;
	const float MIN_RADIUS		= 60.0f;
	const float MAGNIFY_RATE	= 0.25f;	// ‹­‹’‰»‚·‚éŠ„‡
	const float REDUCE_RATE		= 0.6f;		// k¬‚·‚éŠ„‡

	[SerializeField]
	CircleCollider2D	hit;
	[SerializeField]
	GameObject			anim;

	SMAnimExtender		smae;

	protected override void Init()
	{
		if( anim == null )
			anim = gameObject;

		// An inactive animation object is cloned under the bomb, so the clone plays and the source
		// is left as it was.
		if( anim.activeInHierarchy == false )
		{
			GameObject parent = anim;

			anim = (GameObject)Instantiate( parent );
			anim.name = parent.name;
			anim.transform.SetParent( this.transform, false );
		}

		if( anim.GetComponent<SMAnimExtender>() == null )
			anim.AddComponent<SMAnimExtender>();
		smae = anim.GetComponent<SMAnimExtender>();

		hit.radius = START_RADIUS;
	}

	protected override void Sync()
	{
		if( smae.IsFinish() )
		{
			Sleep();
		}
		else
		{
			// Example: rate 0.125 gives 80 + 720 × 0.5 = 440. Between 0.25 and 0.6 no branch runs,
			// so the radius stays at 800. Rate 0.6 gives 800 and rate 0.85 gives 60.
			float rate = smae.GetCurrentFrame() / smae.GetCurrentTotalFrame();
			if( rate <= (MAGNIFY_RATE) )
			{
				hit.radius = START_RADIUS + (MAX_RADIUS - START_RADIUS) * rate / (MAGNIFY_RATE);
			}
			else if( rate >= (REDUCE_RATE) )
			{
				if( rate < 0.85f )
				{
					hit.radius = MAX_RADIUS - (MAX_RADIUS - MIN_RADIUS) * (rate - (REDUCE_RATE)) / (MAGNIFY_RATE);
				}
				else
				{
					hit.radius = MIN_RADIUS;
				}
			}
		}
	}

	/// <summary>
	/// Returning false keeps the collider enabled wherever the blast is, because Shoot.Update turns
	/// the collider off when this reports outside.
	/// </summary>
	protected override bool IsColliderOut()
	{
		return false;
	}

	public void OnTriggerEnter2D( Collider2D col )
	{
		// ƒ|[ƒY’†‚Í“–‚½‚è”»’è‚È‚µB
		if( App.pause == true )
			return;

		string name = LayerMask.LayerToName(col.gameObject.layer);
		if( name == "BulletE" )
		{
			// “G‚Ì’e‚ğíœ
			bool erase = true;

			// “G‚Ì’e‚©‚ç”üŒ‚ˆ—‚ğg‚Ü‚È‚¢‚æ‚¤‚É‚·‚é
			Shoot shoot = col.gameObject.GetComponent<Shoot>();
			if( shoot )
			{
				shoot.power -= power;
				erase = (shoot.power <= 0);
			}
			
			// ƒTƒuƒIƒuƒWƒFƒNƒg‚·‚é‚Æ‚±‚ë‚©‚çGameObject‚ğíœ
			if( erase == true )
			{
				SpawnSeed spawn = col.gameObject.GetComponent<SpawnSeed>();
				if( spawn )
				{
					spawn.Sleep();
				}
				else
				{
					Destroy( col.gameObject );
				}
			}
		}
		else if( name == "Enemy" )
		{
		}
	}

	public void OnTriggerStay2D(Collider2D col)
	{
		OnTriggerEnter2D(col);
	}


	public void OnTriggerExit2D(Collider2D col)
	{
	}
}

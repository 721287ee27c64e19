/*
 * The player's straight shot. Spawn widens its box collider by the shoot power and Sleep restores
 * the saved width, while Init attaches an animation clone chosen by power level and rebuilds it
 * only when that level's source changes.
 */
using UnityEngine;
using SmoothMoves;

public class NormalShoot : Shoot
{
	[SerializeField]
	BoneAnimation[]	animArray;

	GameObject		animSource;
	GameObject		anim;
	Vector2			initSize;

	public override void Spawn( Vector3 pos, int count )
	{
		base.Spawn( pos, count );

		power = PlayerRecord.GetShootPower( Game.Instance.gameScore.shootPower );

		BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
		if( boxCollider )
		{
			// initSize has to be the unscaled size, so each Spawn relies on Sleep having restored
			// it first. Example: power 2.5 turns a width of 40 into 100.
			initSize = boxCollider.size;
			Vector2 size = boxCollider.size;
			size.x *= power;
			boxCollider.size = size;
		}
	}

	protected override void Init()
	{
		int level = PlayerRecord.GetShootPowerLevel( Game.Instance.gameScore.shootPower );
		// A level with no matching animation falls back to the first entry.
		if( (level < 0) || (level >= animArray.Length) )
			level = 0;

		if( (anim != null) && (animSource != null) && (animSource != animArray[level].gameObject) )
		{
			Destroy(anim);
			anim = null;
		}

		if( anim == null )
		{
			animSource = animArray[level].gameObject;
			anim = (GameObject)Instantiate(animSource);
		}

		if( anim )
		{
			anim.transform.SetParent(this.transform,false);

			if( anim.GetComponent<SMAnimExtender>() == null )
				anim.AddComponent<SMAnimExtender>();
			anim.GetComponent<SMAnimExtender>().SetExtraTimeSpan(Game.Instance.GetAnimationDeltaTime);
		}
	}

	public override void Sleep()
	{
		base.Sleep();

		BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
		if( boxCollider )
		{
			boxCollider.size = initSize;
		}
    }
}

/*
 * A boss bullet placed under the game object at x −360 and at the player's height. It stays still
 * until Go launches it along +x, its animation scales with its power, and it only counts as off
 * screen well beyond the view horizontally.
 */
using UnityEngine;

public class EnemyShootBoss01 : Shoot
{
	[SerializeField]
	float		velocity;
	[SerializeField]
	float		difficultyRate;
	[SerializeField]
	float		velocityCeiling;
    [SerializeField]
    GameObject  anim;

   public override void Spawn( Vector3 pos, int count )
	{
		base.Spawn( pos, count );
		Vector3 playerPos = Game.Instance.GetPlayer().gameObject.transform.localPosition;
		transform.SetParent( Game.Instance.gameObject.transform, false );

		playerPos.x = -360.0f;
		transform.localPosition = playerPos;
    }

	protected override void Init()
	{
		// With zero speed the shot stays where Spawn put it until Go sets a speed.
		speed = Vector3.zero;
	}

	protected override void Sync()
	{
		if( anim )
		{
			anim.transform.localScale = new Vector3( power, power, 1.0f );
		}
    }

	protected override bool IsFrameOut()
	{
		Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
		// スクリーン外
		if( (screenPos.x < -1.0f) || (screenPos.y < 0.0f) || (screenPos.x > 2.0f) || (screenPos.y > 1.0f - App.bannerRate) )
		{
			return true;
		}

		return false;
	}

	public void Go()
	{
		float spd = velocity;
		if( difficultyRate > 0.0f )
		{
			spd = velocity * (1.0f + (difficultyRate * Game.Instance.gameScore.difficulty));
			if( velocityCeiling != 0.0f )
			{
				if( spd > velocityCeiling )
					spd = velocityCeiling;
			}
		}
		else if( difficultyRate < 0.0f )
		{
			// A negative difficultyRate slows the shot as difficulty rises, and velocityCeiling
			// then acts as a floor. Example: velocity 500, rate −0.1 and difficulty 3 give 350,
			// which is raised to 400 when the ceiling is 400.
			spd = velocity * (1.0f + (difficultyRate * Game.Instance.gameScore.difficulty));
			if( velocityCeiling != 0.0f )
			{
				if( spd < velocityCeiling )
					spd = velocityCeiling;
			}
		}

		speed = new Vector3( spd, 0, 0 );
	}
}

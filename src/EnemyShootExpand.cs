using UnityEngine;

public class EnemyShootExpand : Shoot
{
	[SerializeField]
	float		velocity;
	[SerializeField]
	float		difficultyRate;
	[SerializeField]
	float		velocityCeiling;
	float		velocityLength;
	float		initScale;
	[SerializeField]
	float		baseSize = 1.0f;

   public override void Spawn( Vector3 pos, int count )
	{
		base.Spawn( pos, count );

		Vector3 scale = transform.localScale;
		initScale = scale.y;
		scale.y = 0.0f;
		transform.localScale = scale;
	}

	protected override void Init()
	{
		Vector3 playerPos = Game.Instance.GetPlayer().gameObject.transform.position;
		playerPos -= gameObject.transform.position;
		playerPos.z = 0;
		playerPos.Normalize();

		velocityLength = velocity;
		if( difficultyRate > 0.0f )
		{
			velocityLength = velocity * (1.0f + (difficultyRate * Game.Instance.gameScore.difficulty));
			if( velocityCeiling > 0.0f )
			{
				if( velocityLength > velocityCeiling )
					velocityLength = velocityCeiling;
			}
		}
	
		speed = playerPos * velocityLength;

		float rad = 0.0f;
		if( speed.y != 0 )
		{
			if( speed.x == 0 )
			{
				if( speed.y > 0 )
				{
					rad = (180.0f * Mathf.PI / 180.0f);
				}
				else
				{
					rad = (  0.0f * Mathf.PI / 180.0f);
				}
			}
			else
			{
				rad = Mathf.Atan2( speed.x, -speed.y );
#if UNITY_IPHONE
				rad *= -1.0f;
#endif
			}
		}
		else if( speed.x < 0 )
		{
			rad = (90.0f * Mathf.PI / 180.0f);
		}
		else
		{
			rad = (270.0f * Mathf.PI / 180.0f);
		}

		transform.rotation = Quaternion.AngleAxis( Mathf.Rad2Deg * rad, Vector3.forward );
	}

	protected override void Sync()
	{
		Vector3 scale = transform.localScale;
		if( scale.y < initScale )
		{
			scale.y += App.deltaTime * velocityLength * baseSize / 20.0f;
			if( scale.y > initScale )
				scale.y = initScale;
			transform.localScale = scale;
		}
    }

	protected override bool IsFrameOut()
	{
		Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
		// スクリーン外
		if( (screenPos.x < -1.0f) || (screenPos.y < 0.0f) || (screenPos.x > 1.0f) || (screenPos.y > 1.0f - App.bannerRate) )
		{
			Vector3 head = transform.TransformPoint( new Vector3( 0, baseSize, 0 ) );
			screenPos = Camera.main.WorldToViewportPoint( head );
			if( (screenPos.x < -1.0f) || (screenPos.y < 0.0f) || (screenPos.x > 1.0f) || (screenPos.y > 1.0f - App.bannerRate) )
			{
				return true;
			}
		}

		return false;
	}

	public override void Sleep()
	{
		Vector3 scale = transform.localScale;
		scale.y = initScale;
		transform.localScale = scale;

        base.Sleep();
    }
}

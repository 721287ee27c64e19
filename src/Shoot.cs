/*
 * Base for pooled projectiles. Spawn activates and places the shot and clears init, so the next
 * Update runs the subclass Init once. Each frame after that, Update calls Sync, moves by speed,
 * enables the collider only inside Game.rangeMove, and puts the shot to sleep once it is off
 * screen. Sleep restores the power saved at Spawn and deactivates the object so it can be reused.
 */
using UnityEngine;

public class Shoot : SpawnSeed
{
	public int		group;

	[SerializeField]
	public Vector3	speed;
	public float	power;
	private float	initPower;
	protected bool	init = false;

	protected virtual bool IsColliderOut()
	{
		bool isOut = false;

		Vector3 trans = transform.localPosition;
		Rect rect = Game.Instance.rangeMove;
		float xMin = 0.0f;
		float xMax = 0.0f;
		float yMin = 0.0f;
		float yMax = 0.0f;

		BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
		if( boxCollider )
		{
			xMin = boxCollider.center.x - boxCollider.size.x / 2.0f;
			xMax = boxCollider.center.x + boxCollider.size.x / 2.0f;
			yMin = boxCollider.center.y - boxCollider.size.y / 2.0f;
			yMax = boxCollider.center.y + boxCollider.size.y / 2.0f;
		}
		else
		{
			CircleCollider2D circleCollider = gameObject.GetComponent<CircleCollider2D>();
			if( circleCollider )
			{
				xMin = circleCollider.center.x - circleCollider.radius;
				xMax = circleCollider.center.x + circleCollider.radius;
				yMin = circleCollider.center.y - circleCollider.radius;
				yMax = circleCollider.center.y + circleCollider.radius;
			}
		}
		
		// The shot is out only when its collider box lies entirely past an edge. Example: at x 500
		// with a half width of 20 and a rect xMax of 480, 500 − 20 > 480, so it reports out.
		if( trans.x + xMax < rect.xMin )
		{
			isOut = true;
		}
		else if( trans.x + xMin > rect.xMax )
		{
			isOut = true;
		}

		if( trans.y + yMax < rect.yMin )
		{
			isOut = true;
		}
		else if( trans.y + yMin > rect.yMax )
		{
			isOut = true;
		}

		return isOut;
    }

	protected virtual bool IsFrameOut()
	{
		Vector3 screenPos = Camera.main.WorldToViewportPoint( transform.position );
		// スクリーン外
		if( (screenPos.x < 0.0f) || (screenPos.y < 0.0f) || (screenPos.x > 1.0f) || (screenPos.y > 1.0f - App.bannerRate) )
		{
			return true;
		}

		return false;
    }

	public void Update()
	{
		if( init == false )
		{
			Init();
			init = true;
		}

		Sync();

		transform.position += speed * App.deltaTime;

		bool outside = IsColliderOut();

		Collider2D collider = gameObject.GetComponent<Collider2D>();
		if( collider )
		{
			collider.enabled = !outside;
		}
	
		if( IsFrameOut() )
		{
			Sleep();
        }
	}

	protected virtual void Init()
	{
	}

	protected virtual void Sync()
	{
    }

    public override void Spawn( Vector3 pos, int count )
	{
		initPower = power;
		gameObject.SetActive( true );

		Collider2D collider = gameObject.GetComponent<Collider2D>();
		if( collider )
		{
			collider.enabled = true;
		}

		// Parenting first with worldPositionStays false and then setting the world position puts
		// the shot at pos whatever its old parent was.
		transform.SetParent( Game.Instance.gameObject.transform, false );
		transform.position = pos;

		init = false;
	}

	public override bool CanSleep()
	{
		return true;
	}

	public override void Sleep()
	{
		power = initPower;
		gameObject.SetActive( false );
	}

	public override bool IsSleep()
	{
		return (gameObject == null) || !gameObject.activeSelf;
	}
}

/*
 * An enemy bullet that aims at the player's position on its first update and then flies there in a
 * straight line, at a speed scaled by difficulty and with its rotation set from that direction.
 */
using UnityEngine;

public class EnemyShoot : Shoot
{
	[SerializeField]
	float velocity;
	[SerializeField]
	float difficultyRate;
	[SerializeField]
	float velocityCeiling;

	protected override void Init()
	{
		Vector3 playerPos = Game.Instance.GetPlayer().gameObject.transform.position;
		playerPos -= gameObject.transform.position;
		playerPos.z = 0;
		playerPos.Normalize();

		float speedCalc = velocity;
		if( difficultyRate > 0.0f )
		{
			// Example: velocity 300, difficultyRate 0.1 and difficulty 5 give 450, which is cut to
			// 400 if velocityCeiling is 400; a ceiling of zero or less means no cap.
			speedCalc = velocity * (1.0f + (difficultyRate * Game.Instance.gameScore.difficulty));
			if( velocityCeiling > 0.0f )
			{
				if( speedCalc > velocityCeiling )
					speedCalc = velocityCeiling;
			}
		}
	
		speed = playerPos * speedCalc;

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
}

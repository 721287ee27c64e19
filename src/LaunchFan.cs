/*
 * Emits one shot per Spawn call, aimed at one slot of a downward fan, where count picks the slot
 * among num. Shot count and speed grow with difficulty, each capped only when its ceiling is
 * positive. Update calls Sleep every frame.
 */
using UnityEngine;

public class LaunchFan : SpawnSeed
{
	[SerializeField]
	private SpawnSeed seed;
	[SerializeField]
	protected int spawnNum;
	[SerializeField]
	protected float difficultyNumRate;
	[SerializeField]
	protected int difficultyNumCeiling;
	[SerializeField]
	protected float shootSpeed;
	[SerializeField]
	protected float totalTime;
	[SerializeField]
	protected float fanAngle;
	[SerializeField]
	protected float difficultySpeedRate;
	[SerializeField]
	protected float difficultySpeedCeiling;

	public override void Spawn(Vector3 pos, int count)
	{
		float dif;

		dif = difficultyNumRate * (float)Game.Instance.gameScore.difficulty;
		int num = (int)(spawnNum + dif);
		if (difficultyNumCeiling > 0 && num > difficultyNumCeiling)
		{
			num = difficultyNumCeiling;
		}	
		dif = 1 + difficultySpeedRate * (float)Game.Instance.gameScore.difficulty;
		float speed = shootSpeed * dif;
		if (difficultySpeedCeiling > 0 && speed > difficultySpeedCeiling)
		{
			speed = difficultySpeedCeiling;
		}			

		GameObject aObj = seed.Create(pos, 0);
		Shoot shoot = aObj.GetComponent<Shoot>();
		if (shoot)
		{
			// The angle is in half-turns: with fanAngle 90, num 4 and count 1 it is (22.5 -
			// 45)/180 = -0.125, i.e. -22.5 degrees, and count 0 gives -45.
			float angle = ((fanAngle * count / num) - fanAngle/2)/180;
			// The negated sin and cos make an angle of 0 point straight down (-y).
			Vector3 v = new Vector3(-speed*Mathf.Sin(Mathf.PI*angle), -speed*Mathf.Cos(Mathf.PI*angle), 0);
			shoot.speed = v;
		}
	}

	public void Update()
	{
		Sleep();
	}
}

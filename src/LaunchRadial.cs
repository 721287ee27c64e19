/*
 * Emits num shots at once from pos, spread evenly from startAngle toward endAngle. Both num and
 * speed are raised by difficulty and clamped only by positive ceilings. Update calls Sleep every
 * frame.
 */
using UnityEngine;

public class LaunchRadial : SpawnSeed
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
	protected float difficultySpeedRate;
	[SerializeField]
	protected float difficultySpeedCeiling;

	[SerializeField]
	protected float startAngle;
	[SerializeField]
	protected float endAngle = 360;

	public override void Spawn(Vector3 pos, int count)
	{
		float dif;

		// With spawnNum 8, rate 0.5 and difficulty 3, num = (int)9.5 = 9; a ceiling of 0 or less
		// disables the cap.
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

		for (int i = 0;i < num;i++)
		{
			GameObject aObj = seed.Create(pos, 0);
			Shoot shoot = aObj.GetComponent<Shoot>();
			if (shoot)
			{
				// The step is (endAngle - startAngle)/num, so the end angle itself is excluded: 0
				// to 360 with num 4 gives 0, 90, 180 and 270 degrees, where 0 points up (+y).
				float angle = Mathf.PI * 2 * ((startAngle/360) + i * (endAngle - startAngle)/(360*num));
				Vector3 v = new Vector3(speed*Mathf.Sin(angle), speed*Mathf.Cos(angle), 0);
				shoot.speed = v;
			}
		}
	}

	public void Update()
	{
		Sleep();
	}
}

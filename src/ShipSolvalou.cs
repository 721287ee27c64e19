/*
 * A player ship with two option ships. Each frame, while extendTime is zero, it turns on option 0
 * when shootPower is above zero and option 1 when rapidFire is above zero, and otherwise turns
 * them off. A newly shown option slides in from above over 1.5 seconds with a sound, and Fire and
 * Miss are passed on to each active option.
 */
using UnityEngine;

public class ShipSolvalou : Ship
{
	private const float INTRO_TERM	= 1.5f;

	[SerializeField]
	Ship[]		optionArray;
	bool[]		introMove			= new bool[2];
	float[]		intro				= new float[2];
	Vector3[]	optionPositionSrc	= { new Vector3(-256, 1280.0f, 0), new Vector3( 256, 1280.0f, 0) };
	Vector3[]	optionPositionDst	= { new Vector3(-128,    0.0f, 0), new Vector3( 128,    0.0f, 0) };

	public override void Init()
	{
		base.Init();

		foreach( Ship ship in optionArray )
		{
			ship.Init();
			ship.gameObject.SetActive( false );
		}

		for( int i=0 ; i<intro.Length ; i++ )
			intro[i] = 0.0f;

		for( int i=0 ; i<introMove.Length ; i++ )
			introMove[i] = false;
	}

	public void Update()
	{
		base.Update();

		// type is picked again every frame from 0, 1 or 2, since the integer Random.Range excludes
		// its upper bound.
		type = Random.Range( 0, 3 );

		bool[] active = new bool[2];
		active[0] = (extendTime == 0) && (Game.Instance.gameScore.shootPower > 0);
		active[1] = (extendTime == 0) && (Game.Instance.gameScore.rapidFire > 0);

		for( int i=0 ; i<active.Length ; i++ )
		{
			if( active[i] == true )
			{
				int[] se = { Constants.SE_PLAYERSELECT2, Constants.SE_PLAYERSELECT1 };

				bool playSE = false;

				// An entry that is inactive in the hierarchy is cloned under the ship, and the
				// clone replaces it in the array; an entry that is only switched off itself is
				// simply turned back on.
				if( optionArray[i].gameObject.activeInHierarchy == false )
				{
					GameObject work = (GameObject)Instantiate( optionArray[i].gameObject );
					work.transform.SetParent( this.transform, false );
					work.transform.localPosition = optionArray[i].gameObject.transform.localPosition;
					work.transform.localScale    = optionArray[i].gameObject.transform.localScale;
					work.gameObject.SetActive( true );

					optionArray[i] = work.GetComponent<Ship>();

					playSE = true;
				}
				else if( optionArray[i].gameObject.activeSelf == false )
				{
					optionArray[i].gameObject.SetActive( true );

					playSE = true;
				}

				if( (introMove[i] == false) && (playSE == true) )
					App.soundManager.PlaySE( se[i] );
			}
			else
			{
				if( optionArray[i].gameObject.activeInHierarchy && optionArray[i].gameObject.activeSelf )
					optionArray[i].gameObject.SetActive( false );
			}
		}

		for( int i=0 ; i<introMove.Length ; i++ )
		{
			if( (active[i] == true) && (introMove[i] == false) )
			{
				intro[i] += Time.deltaTime;

				float t = 1.0f;
				if( intro[i] < INTRO_TERM )
				{
					// Example: 0.75 s into the intro gives t = 0.5, which places option 0 at
					// (−192, 640). introMove is cleared only in Init, so the slide runs once per
					// Init.
					t = intro[i] / INTRO_TERM;
				}
				else
				{
					t = 1.0f;
					introMove[i] = true;
				}

				GameObject opt = optionArray[i].gameObject;
				opt.transform.localPosition = Vector3.Lerp( optionPositionSrc[i], optionPositionDst[i], t );
			}
		}
	}

	public override void Fire()
	{
		if( state == STATE_MISS )
			return;

		base.Fire();

		foreach( Ship option in optionArray )
		{
			if( option && option.gameObject.activeInHierarchy && option.gameObject.activeSelf )
				option.Fire();
		}
	}

	public override void Miss()
	{
		base.Miss();
		
		foreach( Ship option in optionArray )
		{
			if( option && option.gameObject.activeInHierarchy && option.gameObject.activeSelf )
				option.Miss();
		}
	}
}

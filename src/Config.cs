/*
 * Runs the options scene, where buttons switch music and sound effects on or off and open a help
 * or staff panel. A click only records a choice in select. UpdateImpl acts on it in the next
 * frame: it writes App.playerRecord, mutes or unmutes App.soundManager, saves, and refreshes the
 * buttons through OptionButtonUpdate. A state machine hides the options body while help or staff
 * is shown.
 */
using UnityEngine;

public class Config : SceneBase
{
	enum OPTIONBUTTON
	{
		NONE =-1,
		BACK,
		BGM_ON, BGM_OFF,
		SE_ON, SE_OFF,
		HELP,
		STAFF,
	}

	enum STATE
	{
		CONFIG,
		HELP,
		STAFF,
	}

	[SerializeField] private GameObject body;
	[SerializeField] private GameObject staff;
	[SerializeField] private GameObject help;

	/// <summary>
	/// Order matters because each slot's index becomes its id and is cast to OPTIONBUTTON: 0 is
	/// BACK, 1 and 2 are BGM on and off, 3 and 4 are SE on and off, 5 is HELP and 6 is STAFF.
	/// </summary>
	[SerializeField] private SMAnimationButton[] btnArray;

	STATE state;

	OPTIONBUTTON select;

	protected override void StartImpl ()
	{
		for( int i=0; i<btnArray.Length; ++i )
		{
			SMAnimationButton btn = btnArray[i];
			btn.id = i;
			btn.SetSelectedFunc(Button);
		}

		select = OPTIONBUTTON.NONE;
		OptionButtonUpdate();

		App.fader.ExecFadeIn(0.5f);

		state = STATE.CONFIG;
	}
	
	protected override void UpdateImpl ()
	{
		switch(state)
		{
		case STATE.CONFIG:

		switch( select )
		{
		case OPTIONBUTTON.NONE:
		case OPTIONBUTTON.BACK:
			// Reached both with no pending choice and with BACK, and it always returns before the
			// save block below.
			if( backKey || select == OPTIONBUTTON.BACK )
			{
				App.soundManager.PlaySE(Constants.SE_CANCEL);
				StartLoadSceneCoroutine("menu", 0.0f);
			}
			return;
		case OPTIONBUTTON.BGM_ON:
			if( App.playerRecord.bgm != 1 )
			{
				App.playerRecord.bgm = 1;
				App.soundManager.MuteBGM(false);
			}
			else
			{
				// Choosing the setting already in force clears the choice, so no sound plays and
				// nothing is saved.
				select = OPTIONBUTTON.NONE;
			}
			break;
		case OPTIONBUTTON.BGM_OFF:
			if( App.playerRecord.bgm != 0 )
			{
				App.playerRecord.bgm = 0;
				App.soundManager.MuteBGM(true);
			}
			else
			{
				select = OPTIONBUTTON.NONE;
			}
			break;
		case OPTIONBUTTON.SE_ON:
			if( App.playerRecord.se != 1 )
			{
				App.playerRecord.se = 1;
				App.soundManager.MuteSE(false);
			}
			else
			{
				select = OPTIONBUTTON.NONE;
			}
			break;
		case OPTIONBUTTON.SE_OFF:
			if( App.playerRecord.se != 0 )
			{
				App.playerRecord.se = 0;
				App.soundManager.MuteSE(true);
			}
			else
			{
				select = OPTIONBUTTON.NONE;
			}
			break;
		case OPTIONBUTTON.HELP:
			state = STATE.HELP;
			body.SetActive(false);
			help.SetActive(true);
			break;
		case OPTIONBUTTON.STAFF:
			state = STATE.STAFF;
			body.SetActive(false);
			staff.SetActive(true);
			break;
		}
		// This also runs after HELP and STAFF, so opening a panel plays the select sound and saves
		// as well.
		if( select != OPTIONBUTTON.NONE )
		{
			App.soundManager.PlaySE(Constants.SE_SELECT);
			App.SaveGame();
			OptionButtonUpdate();
			select = OPTIONBUTTON.NONE;
		}
		break;

		case STATE.HELP:
			// Stays in this state until something else deactivates the help object.
			if(!help.activeSelf)
			{
				state = STATE.CONFIG;
				body.SetActive(true);
			}
			break;
		case STATE.STAFF:
			if(backKey ||Input.touchCount>0 || Input.GetMouseButtonDown(0))
			{
				state = STATE.CONFIG;
				body.SetActive(true);
				staff.SetActive(false);
			}
			break;
		}
	}

	public bool Button(SMAnimationButton btn)
	{
		select = (OPTIONBUTTON)System.Enum.ToObject(typeof(OPTIONBUTTON), btn.id);
		return true;
	}

	void OptionButtonUpdate()
	{
		// The button matching the current setting gets normal 0 and its partner gets 1. With bgm
		// 0, slot 2 (OFF) gets 0.
		if( App.playerRecord.bgm != 0 )
		{
			btnArray[1].normal = 0;
			btnArray[2].normal = 1;
		}
		else
		{
			btnArray[1].normal = 1;
			btnArray[2].normal = 0;
		}
		if( App.playerRecord.se != 0 )
		{
			btnArray[3].normal = 0;
			btnArray[4].normal = 1;
		}
		else
		{
			btnArray[3].normal = 1;
			btnArray[4].normal = 0;
		}

	}


}

/*
 * Drives a paged panel. Left and right buttons scroll a ScrollPlane one page at a time, and the
 * arrows hide at the ends. BACK or Escape deactivates the panel's GameObject. A click only sets
 * select, and Update consumes it once.
 */
using UnityEngine;

public class SlidePage : MonoBehaviour
{
	private enum BUTTON
	{
		NONE =-1,
		LEFT,
		RIGHT,
		BACK,
	}

	[SerializeField] private ScrollPlane slide;
	/// <summary>
	/// Each slot's index becomes its id, cast to BUTTON: 0 is LEFT, 1 is RIGHT and 2 is BACK.
	/// seArray uses the same order for sounds, and a missing entry plays nothing.
	/// </summary>
	[SerializeField] private SMAnimationButton[] btnArray;
	[SerializeField] private string soundManagerName;
	[SerializeField] private int[] seArray;
	private SoundManager soundMan;
	bool close;

	BUTTON select;

	public void Start()
	{
		for( int i=0; i<btnArray.Length; ++i )
		{
			SMAnimationButton btn = btnArray[i];
			btn.id = i;
			btn.SetSelectedFunc(Button);
		}

		if( soundManagerName != null )
		{
			GameObject obj = GameObject.Find(soundManagerName);
			if( obj )
			{
				soundMan = obj.GetComponent<SoundManager>();
			}
		}

		select = BUTTON.NONE;
		close = false;
	}

	public void OnEnable()
	{
		close = false;
	}
	public void OnDisable()
	{
		btnArray[0].gameObject.SetActive(false);
		btnArray[1].gameObject.SetActive(false);
	}

	public void Update( )
	{
		// Set during the 0.25 s delay before Close, so clicks in that time are ignored.
		if( close )
			return;

		if( Input.GetKeyDown(KeyCode.Escape))
		{
			gameObject.SetActive(false);
			return;
		}

		int page = slide.GetVPage();
		// The left arrow shows only past page 0, and the right arrow only while page is below
		// GetVPageNum(). SetActive is called only when the state differs.
		if( btnArray[0].gameObject.activeSelf != (page>0) )
		{
			btnArray[0].gameObject.SetActive(page>0);
		}
		if( btnArray[1].gameObject.activeSelf != (page<slide.GetVPageNum()) )
		{
			btnArray[1].gameObject.SetActive(page<slide.GetVPageNum());
		}

		switch( select )
		{
		case BUTTON.NONE:
			break;
		case BUTTON.BACK:
			if(soundMan!=null&&seArray!= null&&seArray.Length>2)
			{
				soundMan.PlaySE(seArray[2]);
			}
			this.close = true;
			Invoke("Close", 0.25f);
			break;
		case BUTTON.LEFT:
			if(soundMan!=null&&seArray!= null&&seArray.Length>0)
			{
				soundMan.PlaySE(seArray[0]);
			}
			slide.ScrollVPage(page - 1, 0.5f);
			break;
		case BUTTON.RIGHT:
			if(soundMan!=null&&seArray!= null&&seArray.Length>1)
			{
				soundMan.PlaySE(seArray[1]);
			}
			slide.ScrollVPage(page + 1, 0.5f);
			break;
		}

		select = BUTTON.NONE;
	}

	public bool Button(SMAnimationButton btn)
	{
		select = (BUTTON)System.Enum.ToObject(typeof(BUTTON), btn.id);
		return true;
	}

	public void Close()
	{
		gameObject.SetActive(false);
		this.close = false;
	}
}

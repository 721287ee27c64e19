/*
 * Draws a long integer as a row of sprite copies, one per digit in any base, with optional
 * separators every commaOrder digits, a sign sprite and sprites before and after. Layout runs
 * right to left. GetNumberSpritesWidth sums the widths first, and the anchor turns that total into
 * a starting x. AddNumberSprite then places the trailing sprite, the digits from least significant
 * up with separators, the sign and the leading sprite, each moving x left. CreateNumber recycles
 * the current copies: it pools them, rebuilds from the pool where names match, and destroys what
 * was not reused.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Common/SMSpriteNumber")]
public class SMSpriteNumber : MonoBehaviour
{
	public enum ANCHOR
	{
		CENTER,
		LEFT,
		RIGHT,
	}

	public long number = 0;
	/// <summary>
	/// Base for digit extraction; numberSpriteList needs at least this many entries, indexed by
	/// digit value.
	/// </summary>
	public int bases = 10;
	/// <summary>
	/// A separator goes before every commaOrder-th digit counted from the right; used as a modulus,
	/// so it must not be zero.
	/// </summary>
	public int commaOrder = 3;
	/// <summary>
	/// Extra space per digit: added to the measured width and subtracted from x after each digit,
	/// so measuring and placing stay equal.
	/// </summary>
	public float numberDensity = 0f;

	/// <summary>
	/// Minimum digit count; shorter numbers are padded with zero digits, e.g. 7 with fixDigit 3
	/// draws 007.
	/// </summary>
	public int fixDigit = 0;
	public SmoothMoves.Sprite preSprite = null;
	public SmoothMoves.Sprite postSprite = null;
	public SmoothMoves.Sprite commaSprite = null;
	public SmoothMoves.Sprite plusSprite = null;
	public SmoothMoves.Sprite minusSprite = null;
	public List<SmoothMoves.Sprite> numberSpriteList = new List<SmoothMoves.Sprite>();
	public ANCHOR anchor = ANCHOR.CENTER;

	/// <summary>
	/// Copies currently drawn; each sits under its own parent object named after the source sprite
	/// plus "_base".
	/// </summary>
	protected List<SmoothMoves.Sprite> drawSpriteList = new List<SmoothMoves.Sprite>();
	/// <summary>
	/// Pool of earlier copies keyed by parent name; filled and emptied within one CreateNumber
	/// call.
	/// </summary>
	private Dictionary<string, List<GameObject>> spriteListDictionary = new Dictionary<string, List<GameObject>>();
	
	/// <summary>
	/// Moves every drawn copy that has a parent into the pool; i steps back after each removal so
	/// the element that shifted down is not skipped.
	/// </summary>
	private void CreateSpritePool()
	{
		for (int i = 0 ; i < drawSpriteList.Count ; i++)
		{
			SmoothMoves.Sprite baseSprite = drawSpriteList[i];
			GameObject baseObject = baseSprite.gameObject.transform.parent.gameObject;
			if (baseObject != null)
			{
				List<GameObject> spriteList;
				if (!spriteListDictionary.TryGetValue(baseObject.name, out spriteList))
				{
					spriteList = new List<GameObject>();
					spriteListDictionary.Add(baseObject.name, spriteList);
				}
				spriteList.Add(baseSprite.gameObject);
				drawSpriteList.Remove(baseSprite);
				i--;
			}
		}
	}

	/// <summary>
	/// Destroys pooled copies the rebuild did not reuse, together with their parent objects.
	/// </summary>
	private void DestroySpritePool()
	{
		foreach (List<GameObject> spriteList in spriteListDictionary.Values)
		{
			foreach (GameObject spriteObject in spriteList)
			{
				SmoothMoves.Sprite sprite = spriteObject.GetComponent<SmoothMoves.Sprite>();
				sprite.Dispose();
				if (spriteObject.transform.parent != null)
				{
					Destroy(spriteObject.transform.parent.gameObject);
				}
				Destroy(spriteObject);
			}
			spriteList.Clear();
		}
	}

	/// <summary>
	/// Takes the first pooled copy for a parent name, or returns null so AddSprite instantiates a
	/// new one.
	/// </summary>
	private GameObject GetSpritePool(string name)
	{
		List<GameObject> spriteList;
		if (spriteListDictionary.TryGetValue(name, out spriteList) && spriteList.Count > 0)
		{
			GameObject sprite = spriteList[0];
			spriteList.RemoveAt(0);
			return sprite;
		}
		return null;
	}

	// Use this for initialization
	public void Start()
	{
	}
	
	// Update is called once per frame
	public void Update()
	{
		
	}
	
	public void OnEnable()
	{
		CreateNumber();
	}
	
	public void OnDisable()
	{
		Clear();
	}

	public void UpdateNumber(long number)
	{
		this.number = number;
		CreateNumber();
	}

	/// <summary>
	/// Pooling first empties drawSpriteList so Clear destroys nothing reusable; the pool is
	/// destroyed only after the rebuild has taken what it needs.
	/// </summary>
	public void CreateNumber()
	{
		CreateSpritePool();

		Clear();
		CreateSpriteList();

		DestroySpritePool();
	}

	protected virtual void CreateSpriteList()
	{
		float width = GetNumberSpritesWidth(number, bases, commaOrder);

		float addX;
		// Sprites go leftward from addX, so RIGHT starts at 0, CENTER at half the width and LEFT
		// at the full width; e.g. width 3 centred spans 1.5 to -1.5.
		switch (anchor)
		{
		case ANCHOR.CENTER: addX = width / 2f; break;
		case ANCHOR.LEFT: addX = width; break;
		case ANCHOR.RIGHT: default: addX = 0f; break;
		}
		AddNumberSprite(number, bases, commaOrder, addX);
	}

	protected float GetNumberSpritesWidth(long num, int bases, int commaOrder)
	{
		bool isPlus;
		if (num < 0)
		{
			isPlus = false;
			num = -num;
		} else
		{
			isPlus = true;
		}

		float spriteX = 0;

		if (postSprite != null)
		{
			spriteX += postSprite.transform.localScale.x * postSprite.size.x;
		}

		int index = 0;
		// The do-while always emits at least one digit, so zero draws a single 0 sprite.
		do
		{
			// Example: 1234 in base 10 with commaOrder 3 gives digits 4, 3, 2, then a separator
			// before 1, because index 3 is a multiple of 3.
			int numIndex = (int)(num % bases);
			if (index > 0 && (index % commaOrder) == 0 && commaSprite != null)
			{
				spriteX += commaSprite.transform.localScale.x * commaSprite.size.x;
			}
			spriteX += numberSpriteList[numIndex].transform.localScale.x * numberSpriteList[numIndex].size.x + numberDensity;
			index++;
			
			num /= bases;
			
		} while (num > 0 || index < fixDigit);
		
		if (isPlus && plusSprite != null)
		{
			spriteX += plusSprite.transform.localScale.x * plusSprite.size.x;
		}
		
		if (!isPlus && minusSprite != null)
		{
			spriteX += minusSprite.transform.localScale.x * minusSprite.size.x;
		}
		
		if (preSprite != null)
		{
			spriteX += preSprite.transform.localScale.x * preSprite.size.x;
		}

		return spriteX;
	}

	protected float AddNumberSprite(long num, int bases, int commaOrder, float x)
	{
		bool isPlus;
		if (num < 0)
		{
			isPlus = false;
			num = -num;
		} else
		{
			isPlus = true;
		}

		if (postSprite != null)
		{
			x = AddSprite(x, 0f, 0f, postSprite);
		}
		
		int index = 0;
		do
		{
			int numIndex = (int)(num % bases);
			if (index > 0 && (index % commaOrder) == 0 && commaSprite != null)
			{
				x = AddSprite(x, 0f, 0f, commaSprite);
			}
			x = AddSprite(x, 0f, 0f, numberSpriteList[numIndex]) - numberDensity;
			index++;
			
			num /= bases;
			
		} while (num > 0 || index < fixDigit);
		
		if (isPlus && plusSprite != null)
		{
			x = AddSprite(x, 0f, 0f, plusSprite);
		}
		
		if (!isPlus && minusSprite != null)
		{
			x = AddSprite(x, 0f, 0f, minusSprite);
		}
		
		if (preSprite != null)
		{
			x = AddSprite(x, 0f, 0f, preSprite);
		}
		return x;
	}

	protected void Clear()
	{
		foreach (SmoothMoves.Sprite sprite in drawSpriteList)
		{
			sprite.Dispose();
			if (sprite.gameObject.transform.parent != null)
			{
				Destroy(sprite.gameObject.transform.parent.gameObject);
			}
			Destroy(sprite.gameObject);
		}
		drawSpriteList.Clear();
	}
	
	protected float AddSprite(float x, float y, float z, SmoothMoves.Sprite sprite, bool active = true)
	{
		// The pool is searched by the same parent name AddSprite gives new parents, so copies of
		// one source sprite are reused.
		GameObject addObject = GetSpritePool(sprite.name + "_base");
		if (addObject == null)
		{
			addObject = Instantiate(sprite.gameObject) as GameObject;
		}
		if (addObject != null)
		{
			GameObject baseObject;
			if (addObject.transform.parent != null)
			{
				baseObject = addObject.transform.parent.gameObject;
			} else
			{
				baseObject = new GameObject(sprite.name + "_base");
			}
			baseObject.transform.parent = gameObject.transform;
			// The parent sits half the scaled width left of x, so the sprite's right edge lands on
			// x.
			baseObject.transform.localPosition = new Vector3(x - sprite._halfSize.x * sprite.gameObject.transform.localScale.x, y, z);
			baseObject.transform.localRotation = Quaternion.identity;
			baseObject.transform.localScale = Vector3.one;

			SmoothMoves.Sprite smSprite = addObject.GetComponent<SmoothMoves.Sprite>();
			smSprite.DisconnectInstance();
			addObject.transform.parent = baseObject.transform;
			addObject.transform.localPosition = Vector3.zero;
			addObject.transform.localRotation = Quaternion.identity;
			addObject.transform.localScale = sprite.gameObject.transform.localScale;
			addObject.SetActive(active);
			addObject.layer = gameObject.layer;

			drawSpriteList.Add(smSprite);

			// Moves x left by the scaled width, so the next sprite ends where this one begins.
			x -= sprite.size.x * addObject.transform.localScale.x;
		}
		
		return x;
	}

	/// <summary>
	/// True while any drawn sprite is inactive or still playing a non-looping animation short of
	/// its end; an inactive number object itself is never busy.
	/// </summary>
	public bool IsBusy()
	{
		if (!gameObject.activeSelf)
		{
			return false;
		}
		
		for (int i = 0; i < drawSpriteList.Count; i++)
		{
			if (!drawSpriteList[i].gameObject.activeSelf)
			{
				return true;
			}
			
			Animation anim = drawSpriteList[i].gameObject.animation;
			if (anim)
			{
				if (!anim.isPlaying)
					continue;
				if (anim.wrapMode == WrapMode.Loop || anim.wrapMode == WrapMode.PingPong)
					continue;
				
				AnimationState state = anim[anim.clip.name];
				if (state.time >= state.length)
					continue;
				
				return true;
			}
		}
		return false;
	}
}

/*
 * The player ship extends Option movement with several behaviours. It fires at a rate from
 * PlayerRecord while On is called each frame, and it keeps as many option children as the option
 * level. It applies pickups and turns bullet or enemy contact into a miss. Static timers for entry
 * motion, spawn invincibility and a temporary power-up are shared by every ship, but only a ship
 * with optionShip false counts them down and manages options.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ship : Option
{
	[SerializeField]
	protected List<Item> itemList = new List<Item>();

	protected List<Option> optionList = new List<Option>();

	/// <summary>
	/// Option slots come two per row: count/2 picks the row and odd counts mirror x, so the first
	/// six options sit at x = 100, -100, 200, -200, 300, -300.
	/// </summary>
	private static Vector3[] optionPositionTable =
	{
		new Vector3(100, -10, -0),
		new Vector3(200, -10, -0),
		new Vector3(300, -10, -0),
		new Vector3(150, 50, -0.1f),
		new Vector3(250, 50, -0.1f),
		new Vector3(200, 110, -0.2f),
	};

	protected float fireCount = 0.0f;
	protected bool fireOn = false;
	[SerializeField]
	public int type;
	[SerializeField]
	protected Shoot homingShoot;
	[SerializeField]
	private Bomb bomb;

	/// <summary>
	/// 出現時の無敵時間.
	/// </summary>
	public static float invincibleTime = 0;
	/// <summary>
	/// 自機を一時的にパワーアップ中の残り時間.
	/// </summary>
	public static float extendTime = 0;
	public static float appearMove = 0;
	protected static float APPEARMOVETIME = 1.0f;

	/// <summary>
	/// Restart grants 2 s of invincibility and APPEARMOVETIME (1 s) of upward entry motion.
	/// </summary>
	public static void Restart()
	{
		invincibleTime = 2;
		appearMove = APPEARMOVETIME;
	}

	public bool invincible = false;
	public bool optionShip = false;
	private Bomb activeBomb = null;
	private SMAnimExtender activeBarrier = null;

	public void Start()
	{
		base.Start();
	}

	public override void Init()
	{
		base.Init();
		Collider2D col;
		col = gameObject.GetComponent<Collider2D>();
		if (col)
		{
			col.enabled = true;
		}
	}

	public void Update()
	{
		// fireOn must be set by On every frame, because it is cleared below; at 10 shots per
		// second, term is 0.1, fireCount keeps the remainder, and at most one volley fires per
		// frame.
		if (fireOn)
		{
			fireCount += App.deltaTime;
		}
		float term = 1.0f/PlayerRecord.GetShootNumberPerSecond(Game.Instance.gameScore.rapidFire);
		if (fireCount >= term)
		{
			fireCount -= term;
			Fire();
		}
		fireOn = false;
		Sync();

		if (!optionShip)
		{
			if (appearMove > 0)
			{
				// Entry motion uses Time.deltaTime rather than App.deltaTime and rises 8 units per
				// 1/60 s while appearMove lasts.
				transform.Translate( new Vector3(0, 8 * 60 * Time.deltaTime, 0) );
				appearMove -= Time.deltaTime;
			}
			if (0 < invincibleTime)
			{
				invincibleTime -= App.deltaTime;
				if (invincibleTime < 0)
				{
					invincibleTime = 0;
				}
			}
			int optionLevel = Game.Instance.gameScore.optionLevel;
			if (0 < extendTime)
			{
				extendTime -= App.deltaTime;
				if (extendTime < 0)
				{
					extendTime = 0;
				}
				// A power-up forces level 12, which is the six table rows times two sides.
				optionLevel = 12;
			}
			// Surplus options are removed from the end before missing ones are created, so the
			// list length ends equal to optionLevel.
			while (optionLevel < optionList.Count)
			{
				Option anOption = optionList[optionList.Count - 1];
				optionList.Remove(anOption);
				Destroy(anOption.gameObject);
			}
			while(optionLevel > optionList.Count)
			{
				GameObject anObj = (GameObject)Instantiate(Resources.Load("Prefabs/Option"), new Vector3(0,0,0), Quaternion.identity);
				anObj.name = "Option" + (optionList.Count + 1);
				anObj.transform.SetParent(transform, false);
				Vector3 v = optionPositionTable[optionList.Count / 2];
				v.x *= (optionList.Count & 1) != 0 ? -1 :1;
				anObj.transform.localPosition = v;
				anObj.SetActive(true);
				optionList.Add(anObj.GetComponent<Option>());
			}
			// Options copy the ship's bank state each frame.
			foreach (Option anOption in optionList)
			{
				anOption.SetState(state);
			}

			// activeBomb is cleared once it is destroyed or asleep, which lets ExecBomb run again.
			if (!activeBomb || activeBomb.IsSleep() )
			{
				activeBomb = null;
			}
		}
	}

	public override void Fire()
	{
		if (state == STATE_MISS)
		{
			return;
		}
		base.Fire();
		foreach (Option anOption in optionList)
		{
			anOption.Fire();
		}
	}

	public void On()
	{
		if (state == STATE_MISS)
		{
			return;
		}
		fireOn = true;
	}

	public virtual void Miss()
	{
		state = STATE_MISS;
		Collider2D col;
		col = gameObject.GetComponent<Collider2D>();
		if (col)
		{
			col.enabled = false;
		}
	}

	/// <summary>
	/// Drops one upgrade item for each of shoot power, rapid fire and bombs that is above zero, so
	/// itemList needs at least three entries.
	/// </summary>
	public void PopupItem()
	{
		if (Game.Instance.gameScore.shootPower > 0)
		{
			PopupItem(itemList[0]);
		}
		if (Game.Instance.gameScore.rapidFire > 0)
		{
			PopupItem(itemList[1]);
		}
		if (Game.Instance.gameScore.bombNum > 0)
		{
			PopupItem(itemList[2]);
		}
	}

	private void PopupItem(Item item)
	{
		GameObject aObj;
		aObj = item.CreateInstance();
		aObj.transform.SetParent(Game.Instance.transform, false);
		aObj.transform.position = transform.position;			
		// A random angle within 45 degrees of straight up; RotateTowards with maxRadians π turns
		// the item's speed fully onto that direction and keeps its magnitude, because
		// maxMagnitudeDelta is 0.
		float angle = Random.Range(0f, Mathf.PI/2) - Mathf.PI / 4;

		Item anItem = aObj.GetComponent<Item>();
		anItem.SetSpeed(Vector3.RotateTowards(anItem.GetSpeed(), new Vector3(Mathf.Sin(angle) * 500, Mathf.Cos(angle) * 500, 0), Mathf.PI, 0));
	}

	public bool IsMiss()
	{
		return state == STATE_MISS;
	}

	public bool IsExecBomb()
	{
		return activeBomb != null;
	}

	public bool ExecBomb()
	{
		if (activeBomb)
		{
			return false;
		}

		GameObject obj;
		obj = bomb.Create(transform.position + new Vector3(0, 0, 1.5f), 0);
		obj.SetActive(true);
		activeBomb = obj.GetComponent<Bomb>();
		App.soundManager.PlaySE(Constants.SE_BOMB);

		return true;
	}

	public void OnTriggerEnter2D(Collider2D col)
	{
		if (App.pause)
		{
			return;
		}

		string aLayerName = LayerMask.LayerToName(col.gameObject.layer);
		if (aLayerName == "Item")
		{
			Item anItem = col.gameObject.GetComponent<Item>();
			int voice = Constants.SE_ITEM;
			switch (anItem.sort)
			{
				case Constants.Item.SPEEDUP:
					speed += 0.05f; 
					break;
				case Constants.Item.SHOOTPOWER:
					if (Game.Instance.gameScore.shootPower < Constants.SHOOTPOWER_MAX)
					{
						Game.Instance.gameScore.shootPower++;
					}
					break;
				case Constants.Item.RAPIDFIRE:
					if (Game.Instance.gameScore.rapidFire < Constants.RAPIDFIRE_MAX)
					{
						Game.Instance.gameScore.rapidFire++;
					}
					break;
				case Constants.Item.BOMB:
					// Bombs are added three at a time and then clamped, so at BOMB_MAX - 1 the sum
					// is capped to BOMB_MAX.
					if (Game.Instance.gameScore.bombNum < Constants.BOMB_MAX)
					{
						Game.Instance.gameScore.bombNum += 3;
					}
					if (Game.Instance.gameScore.bombNum > Constants.BOMB_MAX)
					{
						Game.Instance.gameScore.bombNum = Constants.BOMB_MAX;
					}
					break;
				case Constants.Item.MULTIPLE:
					if (Game.Instance.gameScore.optionLevel < Constants.OPTION_MAX)
					{
						Game.Instance.gameScore.optionLevel++;
					}
					break;
				case Constants.Item.MEGACRASH:
					break;
				// A card also starts the power-up timer from the card's ExtendTime and plays the
				// yell instead of the item sound.
				case Constants.Item.CARD:
					ItemCard itemCard = anItem as ItemCard;
					Card card = Game.Instance.AddCard(itemCard.no);
					extendTime = card.ExtendTime();
					voice = Constants.SE_YELL;
					break;
			}
			Destroy(col.gameObject);
			App.soundManager.PlaySE(voice);
		}
		else if (invincibleTime == 0 && !invincible && activeBomb == null)
		{
			if (aLayerName == "BulletE")
			{
				bool active = false;
				Shoot shoot = col.gameObject.GetComponent<Shoot>();
				// Damage always causes a miss, and the bullet survives only if its power stays
				// above zero after losing 1.
				if (shoot)
				{
					shoot.power = Damage(shoot.power);
					active = (0 < shoot.power) ? true : false;
				}
				if (!active)
				{
					// Spent bullets that are spawners are put to sleep instead of destroyed.
					SpawnSeed seed = col.gameObject.GetComponent<SpawnSeed>();
					if (seed)
					{
						seed.Sleep();
					}
					else
					{
						Destroy(col.gameObject);
					}
				}
			}
			else
			{
				Enemy enemy = col.gameObject.GetComponent<Enemy>();
				if (enemy)
				{
					// The enemy takes 1 damage, and the ship is damaged by the enemy's life as it
					// was before that hit.
					float tmp = enemy.life;
					enemy.Hit(1);
					Damage(tmp);
				}
			}
		}
	}

	public void OnTriggerStay2D(Collider2D col)
	{
		// Overlaps rerun the enter logic on every physics step, so staying in contact with an item
		// or hazard keeps counting.
		OnTriggerEnter2D(col);
	}

	public float Damage(float damage)
	{
		damage -= 1.0f;

		Miss();
		return damage;
	}

	public void OnTriggerExit2D(Collider2D col)
	{
	}

	public new void Move(Vector2 move)
	{
		// Any steering cancels the entry motion; because this method hides Option.Move with new,
		// it only runs when called through a Ship-typed reference.
		appearMove = 0;
		base.Move(move);
	}
}

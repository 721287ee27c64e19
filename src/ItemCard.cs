/*
 * Clones itself and asks the game which card to pop. It stores that index in the clone's no and
 * attaches an instance of cardArray[no] to the clone as a child.
 */
using UnityEngine;

public class ItemCard : Item
{
	[SerializeField]
	private GameObject[] cardArray;
	public int no;


	public override GameObject CreateInstance()
	{
		GameObject aObj;
		aObj = (GameObject)Instantiate(gameObject);
		ItemCard aCard = aObj.GetComponent<ItemCard>();
		aCard.no = Game.Instance.GetPopupCard();

		GameObject cardObj;
		cardObj = (GameObject)Instantiate(cardArray[aCard.no]);
		cardObj.transform.SetParent(aObj.transform, false);			

		return aObj;
	}
}

/*
 * Creates whichever itemArray entry Game.GetPopupItem selects.
 */
using UnityEngine;

public class ItemVariable : Item
{
	[SerializeField]
	private Item[] itemArray;

	public override GameObject CreateInstance()
	{
		int i = Game.Instance.GetPopupItem();

		return itemArray[i].CreateInstance();
	}
}

/*
 * Shows a time in seconds as minutes and seconds, optionally with hundredths, by packing the parts
 * into one decimal number drawn with colonSprite every two digits.
 */
using UnityEngine;

[AddComponentMenu("Common/SMSpriteTime")]
public class SMSpriteTime : SMSpriteNumber
{
	public SmoothMoves.Sprite colonSprite = null;

	public bool drawDecimal = false;

	int decNum;
	int secNum;
	int minNum;

	public void UpdateTime(float time)
	{
		// Example: 83.456 s gives 1 min, 23 s and 45 hundredths, drawn as 1:23:45 with
		// drawDecimal, or as 1:23 without it.
		System.TimeSpan ts = new System.TimeSpan((long) (time * 10000000));

		minNum = ts.Minutes;
		secNum = ts.Seconds;
		decNum = ts.Milliseconds / 10;

		long num = minNum * 100 + secNum;
		if (drawDecimal)
		{
			num = num * 100 + decNum;
		}

		// Rebuilds only when the packed value changes, without pooling, so every sprite is
		// recreated.
		if (number != num)
		{
			number = num;
			Clear();

			int _bases = 10;
			int _commaOrder = 2;
			commaSprite = colonSprite;
			float width = GetNumberSpritesWidth(number, _bases, _commaOrder);
			float addX;
			switch (anchor)
			{
			case ANCHOR.CENTER: addX = width / 2f; break;
			case ANCHOR.LEFT: addX = width; break;
			case ANCHOR.RIGHT: default: addX = 0f; break;
			}
			AddNumberSprite(number, _bases, _commaOrder, addX);
		}
	}
}

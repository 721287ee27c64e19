/*
 * Card records an area, a municipal kind and an annex group number; ExtendTime maps the kind to a
 * number of seconds.
 */
using UnityEngine;

public class Card {
	public enum AREA {
		NORTH, CENTER, SOUTH
	}
	public enum MUNICIPAL {
		CITY, TOWN, VILLAGE, ANNEX
	}

	public Card.AREA area;
	public Card.MUNICIPAL municipal;
	public int annex;

	public Card( Card.AREA area, Card.MUNICIPAL municipal, int annex ) {
		this.area = area;
		this.municipal = municipal;
		this.annex = annex;
	}

	public float ExtendTime() {
		switch (municipal) {
		case MUNICIPAL.CITY:
			return 7.0f;
		case MUNICIPAL.TOWN:
			return 5.0f;
		case MUNICIPAL.VILLAGE:
			return 3.0f;
		}
		// ANNEX, or any kind not matched above, gives zero seconds.
		return 0.0f;
	}
}

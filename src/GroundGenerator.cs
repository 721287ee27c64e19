/*
 * Scrolls a grid of randomly chosen ground pieces, each covering a block of grid cells, and keeps
 * refilling it as it scrolls. groundArray is a ring of baseSize[1] rows, each baseSize[0] cells
 * wide; Update moves baseObject and, for every row height passed, recycles the oldest row as a new
 * row above the newest. GenerateLine first continues pieces still running from the row below, then
 * fills the gaps with pieces picked by weight in GenerateParts. Only a piece's corner cell
 * instantiates its visual, which is handed up row by row until the piece's last row leaves.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GroundParts {
	/// <summary>
	/// Relative weight used by GenerateParts; size[0] is the piece's width and size[1] its height
	/// in cells.
	/// </summary>
	public float rate;
    public GameObject seed;
    public int[] size = new int[2];
};

[System.Serializable]
public class Ground {
    public GroundParts parts;
    public GameObject draw;
    public int[] pos = new int[2];

    public Ground(GroundParts parts, int x, int y) {
        this.parts = parts;
        this.pos[0] = x;
        this.pos[1] = y;

        // Only the corner cell of a piece creates the visual; the other cells just record their
        // offset in pos.
        if ((x == 0) && (y == 0)) {
            this.draw = (GameObject)Object.Instantiate(parts.seed);
        }
    }
};

public class GroundGenerator : MonoBehaviour {
	[SerializeField]
	protected Vector2 gridSize;

	[SerializeField]
	protected GameObject baseObject;

	[SerializeField]
	protected List<GroundParts> partsList;
	[SerializeField]
	protected int[] baseSize = new int[2];

	[SerializeField]
	protected Vector2 speed;

	protected Ground[][] groundArray;

    public int scroll;

	public void Awake() {
		this.groundArray = new Ground[this.baseSize[1]][];
	}
	
	public void Start() {
        for (int index = 0; index < this.baseSize[1]; ++index) {
            groundArray[index] = GenerateLine((index == 0) ? null : groundArray[index - 1], index);
        }

        this.scroll = 0;
	}

    public void Update() {
        Vector3 pos = this.baseObject.transform.localPosition;
        pos.x += this.speed.x * App.deltaTime;
        pos.y += this.speed.y * App.deltaTime;
        this.baseObject.transform.localPosition = pos;

        // Runs once per row crossed, so a large frame step recycles several rows. With 4 rows and
        // scroll 0, slot 0 leaves, slot 1 is the next row up, slot 3 is the newest and the new row
        // is placed at y 4.
        while (-pos.y > this.scroll * this.gridSize.y) {
            int index = this.scroll % this.baseSize[1];
            int prevIndex = (index + 1) % this.baseSize[1];
            int lastIndex = (this.scroll + this.baseSize[1] - 1) % this.baseSize[1];

            Ground[] currentLine = this.groundArray[index];
            Ground[] prevLine = this.groundArray[prevIndex];
            Ground[] lastLine = this.groundArray[lastIndex];
            for (int pIndex = 0; pIndex < this.baseSize[0]; ++pIndex) {
                Ground parts = currentLine[pIndex];
                // A visual in the piece's last row is destroyed; otherwise it moves to the same
                // column of the next row so it outlives the leaving row.
                if (parts.draw != null && (parts.pos[1] + 1) == parts.parts.size[1]) {
                    Destroy(parts.draw);
                } else if (parts.draw != null) {
                    prevLine[pIndex].draw = parts.draw;
                }
            }

            groundArray[index] = GenerateLine(lastLine, this.scroll + this.baseSize[1]);

            ++this.scroll;
        }
    }

    private Ground[] GenerateLine(Ground[] prevLineArray, float y) {
        Ground[] _return = new Ground[this.baseSize[0]];
        if (prevLineArray != null) {
            for (int index = 0; index < this.baseSize[0]; ++index) {
                GroundParts parts = prevLineArray[index].parts;
                // A piece continues while rows remain: height 3 at offset 1 gives 3 - 1 = 2 > 1,
                // so the next row gets offset 2; at offset 2 the piece ends.
                if (parts != null && (parts.size[1] - prevLineArray[index].pos[1]) > 1) {
                    _return[index] = new Ground(parts, prevLineArray[index].pos[0], prevLineArray[index].pos[1] + 1);
                }
            }
        }

        for (int index = 0; index < this.baseSize[0]; ++index) {
            if (_return[index] == null) {
                // count is the run of free cells from here, so the chosen piece must fit before
                // the next occupied cell.
                int count = 1;
                while (((index + count) < this.baseSize[0]) && (_return[index + count] == null)) {
                    ++count;
                }

                GroundParts parts = this.GenerateParts();
                // Rerolls until the piece is no wider than the free run.
                while (count < parts.size[0]) {
                    parts = this.GenerateParts();
                }

    			_return[index] = new Ground(parts, 0, 0);
    			_return[index].draw.transform.SetParent(this.baseObject.transform, false);
    			_return[index].draw.transform.localPosition = new Vector3(index * this.gridSize.x, y * this.gridSize.y);

    			// Fills the rest of the piece's width and advances index with it, so the outer
    			// loop resumes after the piece.
    			for (;((parts.size[0] - _return[index].pos[0]) > 1);++index) {
    				_return[index + 1] = new Ground(parts, _return[index].pos[0] + 1, _return[index].pos[1]);
    			}
            }
        }

        return _return;
    }

	private GroundParts GenerateParts() {
		float rate = 0;
		foreach (GroundParts parts in this.partsList) {
			rate += parts.rate;
		}
		// Weighted pick: with rates 1 and 3 the sum is 4; a roll of 2.5 exceeds 1, leaving 1.5,
		// which is not above 3, so the second piece is returned.
		rate = Random.Range(0, rate);

		int index = 0;
		for (;rate > this.partsList[index].rate; ++index) {
			rate -= this.partsList[index].rate;
		}

		return this.partsList[index];
	}
}

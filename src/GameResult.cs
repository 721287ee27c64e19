/*
 * Builds the result screen: a grid of defeated enemy icons with their kill counts, and a centred
 * row of collected cards. Result activates the object and instantiates prefabs under beatEnemyArea
 * and cardListRoot, reading kill counts from Game.Instance.gameScore.destroyEnemy. Close destroys
 * everything under those two roots and deactivates the object, so Result and Close are meant to
 * alternate. Enemy names are mapped to prefab slots in enemyArray by name prefix.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameResult : MonoBehaviour {
    [SerializeField]
    private GameObject[] cardArray;
    [SerializeField]
    private GameObject cardListRoot;
    [SerializeField]
    private GameObject beatEnemyArea;
    [SerializeField]
    private GameObject beatCount;
    [SerializeField]
    private GameObject[] enemyArray;

    /// <summary>
    /// Maps an enemy name to its enemyArray slot by prefix; "enemyFarmer2" is tested before
    /// "enemyFarmer" because the shorter prefix also matches the longer name. Unknown names give
    /// -1, which Result skips.
    /// </summary>
    private static int GetEnemyTypeToIndex(string name) {
        if (name.StartsWith("enemyBanker")) {
            return 0;
        } else if (name.StartsWith("enemyBusinessman")) {
            return 1;
        } else if (name.StartsWith("enemyCasinoman")) {
            return 2;
        } else if (name.StartsWith("enemyConstructor")) {
            return 3;
        } else if (name.StartsWith("enemyFarmer2")) {
            return 5;
        } else if (name.StartsWith("enemyFarmer")) {
            return 4;
        } else if (name.StartsWith("enemyFisher")) {
            return 6;
        } else if (name.StartsWith("enemyMiner")) {
            return 7;
        } else if (name.StartsWith("enemyPolitician")) {
            return 8;
        } else if (name.StartsWith("enemySportsman")) {
            return 9;
        } else if (name.StartsWith("enemyVenture")) {
            return 10;
        } else if (name.StartsWith("enemyWorker")) {
            return 11;
        } else if (name.StartsWith("enemyBoss01")) {
            return 12;
        } else if (name.StartsWith("enemyBoss02")) {
            return 13;
        } else if (name.StartsWith("enemyBoss03")) {
            return 14;
        } else {
            return -1;
        }
    }

    /// <summary>
    /// リザルト開く.
    /// </summary>
    /// <param name="getCardList">取得したアイテムのリスト.</param>
    public void Result(List<int> getCardList) {
        // 自身をON.
        this.gameObject.SetActive(true);

        // 敵討伐数のリストを作成する.
        {
            float posX, posY;
            int index = 0;
            foreach (var keyVal in Game.Instance.gameScore.destroyEnemy) {
                int enemyType = GetEnemyTypeToIndex(keyVal.Key);
                // Index grows only for enemies that get an icon, so skipped names leave no gap in
                // the grid.
                if (0 <= enemyType && enemyType < enemyArray.Length) {
                    // Five columns 130 apart centred on zero sit at -260, -130, 0, 130 and 260;
                    // rows start at y 120 and step down by 160, so the sixth icon (index 5) lands
                    // at (-260, -40).
                    posX = (index % 5) * 130 - (130 * 4 / 2);
                    posY = (index / 5) * -160 + 120;

                    // リストを作る.
                    GameObject prefab = (GameObject)Instantiate(enemyArray[enemyType]);
                    prefab.transform.SetParent(beatEnemyArea.transform, false);
                    prefab.transform.localPosition = new Vector3(posX, posY, 0);
                    // ボスはサイズ調整.
                    if (keyVal.Key.StartsWith("enemyBoss")) {
                        prefab.transform.localScale = new Vector3(0.25f, 0.25f, 1);
                    } else {
                        prefab.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    }

                    prefab = (GameObject)Instantiate(beatCount);
                    prefab.transform.SetParent(beatEnemyArea.transform, false);
                    // The count label sits 80 below its icon and one unit nearer the camera on z.
                    prefab.transform.localPosition = new Vector3(posX, posY - 80, -1);
                    prefab.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                    SMSpriteNumber prefabNum = prefab.GetComponent<SMSpriteNumber>();
                    if (prefabNum) {
                        prefabNum.UpdateNumber(keyVal.Value);
                    }

                    // カウント.
                    ++index;
                }
            }
        }

        // 取得したカードリストを作成する.
        {
            // Centres the card row on zero with 160 spacing: with three cards, top starts at -160
            // and the cards sit at -160, 0 and 160. Each list value is used directly as a
            // cardArray index.
            float top = -((getCardList.Count - 1) * 160) / 2;
            for (int index = 0; index < getCardList.Count; ++index) {
                GameObject prefab = (GameObject)Instantiate(cardArray[getCardList[index]]);
                prefab.transform.SetParent(cardListRoot.transform, false);
                prefab.transform.localPosition = new Vector3(top, 0, 0);
                top += 160;
            }
        }
    }

    public void Start() {
    }

    public void Update() {
    }

    public void Close() {
        // リストをクリアする.
        while (beatEnemyArea.transform.childCount > 0) {
            GameObject child = beatEnemyArea.transform.GetChild(beatEnemyArea.transform.childCount - 1).gameObject;
            if (child) {
                child.transform.parent = null;
                GameObject.Destroy(child);
            }
        }
        while (cardListRoot.transform.childCount > 0) {
            GameObject child = cardListRoot.transform.GetChild(cardListRoot.transform.childCount - 1).gameObject;
            if (child) {
                child.transform.parent = null;
                GameObject.Destroy(child);
            }
        }

        // 自身をOFF.
        this.gameObject.SetActive(false);
    }
}

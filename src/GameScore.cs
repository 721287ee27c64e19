/*
 * Holds one run's score state and writes it to or reads it from a binary stream. Serialize and
 * Deserialize must keep the same field order: version, score, counted kill-count pairs, six ints,
 * the four popup card values, then a counted card list. A version mismatch makes Deserialize stop
 * reading and return a default-constructed score.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class GameScore {
    public const int DATA_VERSION = 1;

    public long score;
    public int currentShip = -1;
    public Dictionary<string, int> destroyEnemy;
    public int difficulty;
    public int rapidFire;
    public int shootPower;
    public int optionLevel;
    public int bombNum;
    public List<int> cardList;
    public int[] popupCardArray = new int[4];

    /// <summary>
    /// Init zeroes bombNum, so the starting value of 5 has to be set after it.
    /// </summary>
    public GameScore() {
        Init();
        score = 0L;
        bombNum = 5;
        optionLevel = 0;
    }

    /// <summary>
    /// Resets the per-run counters and lists; score, difficulty, optionLevel, currentShip and
    /// popupCardArray are left as they are.
    /// </summary>
    public void Init() {
        destroyEnemy = new Dictionary<string, int>();
        rapidFire = 0;
        shootPower = 0;
        bombNum = 0;
        cardList = new List<int>();
    }

    public static GameScore Deserialize(Stream stream) {
        GameScore value = new GameScore();
        // The reader is not closed, so the stream stays open for the caller.
        BinaryReader reader = new BinaryReader(stream);
        if (reader != null) {
            int dataVersion = reader.ReadInt32();
            if (dataVersion == DATA_VERSION) {
                value.score = reader.ReadInt64();
                int enemyListCount = reader.ReadInt32();
                for (int index = 0; index < enemyListCount; ++index) {
                    // Dictionary.Add throws on a repeated name, so the stream must not hold
                    // duplicate keys.
                    value.destroyEnemy.Add(reader.ReadString(), reader.ReadInt32());
                }
                value.difficulty = reader.ReadInt32();
                value.rapidFire = reader.ReadInt32();
                value.shootPower = reader.ReadInt32();
                value.optionLevel = reader.ReadInt32();
                value.bombNum = reader.ReadInt32();
                value.currentShip = reader.ReadInt32();
                // No count is stored for popupCardArray; exactly its four entries are read,
                // matching Serialize.
                for (int index = 0; index < value.popupCardArray.Length; ++index) {
                    value.popupCardArray[index] = reader.ReadInt32();
                }
                // The card list count reuses the enemy count variable.
                enemyListCount = reader.ReadInt32();
                for (int index = 0; index < enemyListCount; ++index) {
                    value.cardList.Add(reader.ReadInt32());
                }
            }
        }
        return value;
    }

    public void Serialize(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        if (writer != null) {
            writer.Write(DATA_VERSION);
            writer.Write(score);
            writer.Write(destroyEnemy.Count);
            foreach (var key in destroyEnemy.Keys) {
                writer.Write(key);
                writer.Write(destroyEnemy[key]);
            }
            writer.Write(difficulty);
            writer.Write(rapidFire);
            writer.Write(shootPower);
            writer.Write(optionLevel);
            writer.Write(bombNum);
            writer.Write(currentShip);
            for (int index = 0; index < popupCardArray.Length; ++index) {
                writer.Write(popupCardArray[index]);
            }
            writer.Write(cardList.Count);
            foreach (var value in cardList) {
                writer.Write(value);
            }
        }
    }
}

/*
 * Picks strings at random from a pool seeded with the given array. Each GetNext removes one random
 * pool entry; whenever some array entry is then absent from the pool, the whole array is appended
 * to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomString
{
    private string[] pieceTable;
    private List<string> pieceList = new List<string>();

    public RandomString(string[] list) {
        pieceTable = list;
        pieceList.Clear();
        pieceList.AddRange(list);
    }

    public string GetNext() {
        int ranIdx = Random.Range(0, pieceList.Count);
        string id = pieceList[ranIdx];
        pieceList.RemoveAt(ranIdx);

        for (int i = 0; i < pieceTable.Length; i++) {
            if (!pieceList.Contains(pieceTable[i])) {
                pieceList.AddRange(pieceTable);
                break;
            }
        }
        return id;
    }
}

/*
 * Picks a random walkable map tile inside a square area of size by size tiles whose top-left tile
 * is position. GetRandomPosition draws from the list that GetWalkableNodeMapping builds, and falls
 * back to position when that list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathSeekerExtension
{
    public Vector2 GetRandomPosition(Vector2 position, int size, int[] walkableNodeMap, List<int> mapTileIDs, int columnCount)
    {
        List<Vector2> a = GetWalkableNodeMapping(position, size, walkableNodeMap, mapTileIDs, columnCount);
        // Random.Range with int arguments excludes the upper bound, so idx is a valid index
        // whenever the list has entries; with zero entries it returns 0 and the position fallback
        // applies.
        int idx = UnityEngine.Random.Range(0, a.Count);
		if (a.Count > 0 && idx < a.Count) {
			return a [idx];
		}
		return position;
    }

    private List<Vector2> GetWalkableNodeMapping(Vector2 position, int size, int[] walkableNodeMap, List<int> mapTileIDs, int columnCount)
    {
        List<Vector2> walkableTileIDs = new List<Vector2>();
        // A layout whose length is not size * size yields an empty list.
        if (walkableNodeMap.Length == size * size)
        {
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    int i = y * size + x;
                    if (walkableNodeMap[i] == 1)
                    {
                        // Row-major map tile ID: area at (3,2), offset x = 1, y = 0, columnCount
                        // 10 gives 2 * 10 + 4 = 24; only IDs listed in mapTileIDs are kept.
                        int mapTileID = Mathf.FloorToInt((position.y + y) * columnCount + (position.x + x));
                        Vector2 walkableTileID = new Vector2(position.x + x, position.y + y);
                        if (mapTileIDs.Contains(mapTileID) && !walkableTileIDs.Contains(walkableTileID))
                        {
                            walkableTileIDs.Add(walkableTileID);
                        }
                    }
                }
            }
            
        }
        return walkableTileIDs;
    }
}

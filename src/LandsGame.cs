/*
 * Lands variant of the inlay puzzle, built with scale 1.5 and a 45° rotation about x. LoadGame
 * picks a tile set and maps each tile id to its prefab path. CreatePiece then fills a new piece
 * with tile ids, hands it that map and adds it to the deck.
 */
using System.Collections.Generic;
using UnityEngine;

public class LandsGame : PuzzleInlay
{
    const int MAX_TILE_SETS = 1;
    int currentTileSet;
    Dictionary<string, string> tilePrefabs;

    public LandsGame() : base(1.5f, new Vector3(45f, 0, 0))
    {
    }

    public override void LoadGame()
    {
        base.LoadGame();
        if (!gameStarted) {
            // Integer Random.Range excludes its maximum, so with MAX_TILE_SETS at 1 the set is
            // always 0, giving paths such as Prefabs/Lands/Tiles0/One.
            currentTileSet = Random.Range(0, MAX_TILE_SETS);
            tilePrefabs = new Dictionary<string, string>();
            tilePrefabs.Add(LandTile.one, "Prefabs/Lands/Tiles" + currentTileSet + "/One");
            tilePrefabs.Add(LandTile.two, "Prefabs/Lands/Tiles" + currentTileSet + "/Two");
            tilePrefabs.Add(LandTile.three, "Prefabs/Lands/Tiles" + currentTileSet + "/Three");
            tilePrefabs.Add(LandTile.four, "Prefabs/Lands/Tiles" + currentTileSet + "/Four");
            tilePrefabs.Add(LandTile.five, "Prefabs/Lands/Tiles" + currentTileSet + "/Five");
            tilePrefabs.Add(LandTile.six, "Prefabs/Lands/Tiles" + currentTileSet + "/Six");
        }
        
    }

    public override InlayPiece CreatePiece(string pieceKey)
    {
        PiecePattern data = Book.currentBook.GetShapeOrganizer(ShapePattern).GetPieceData(pieceKey);
        string[] tiles = new string[data.TileCount];
        // The piece keyed PieceId.one gets LandTile.one in its first tile. Every other piece draws
        // each of its tiles from tileRandom.
        if (pieceKey.Equals(PieceId.one))
        {
            tiles[0] = LandTile.one;
        }
        else
        {
            for(int i = 0; i < tiles.Length; i++)
                tiles[i] = tileRandom.GetNext();       
        }

        InlayPiece piece = new InlayPiece(data, tiles, tilePrefabs, GlobalScale, GlobalRotation);
        

        piece.InitRotation();       
        piecesDeck.Add(piece);

        return piece;
    }
}

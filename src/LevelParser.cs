/*
 * Builds ShapePattern levels from a text resource. Its first line holds a family name and an
 * optional TILES, COLORS or ENIGMA flag. Each level is an id line, then digit rows, then a
 * comma-separated pieces line, plus a tiles line when TILES is set. Errors are logged rather than
 * thrown, and the list is returned either way.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelParser{

	public static List<ShapePattern> ParseLevelsData( Shape shapeType, Mode shapeMode, string path) {

		List<ShapePattern> levelList = new List<ShapePattern>();

		TextAsset textAsset = (TextAsset)Resources.Load( path );
		string[] levelRows = textAsset.text.Split( '\n' ); 
		string[] header = levelRows[0].Trim().Split(' ');

		string family = header[0];

		bool useTiles = header.Length > 1 && header[1].Equals("TILES");
		bool useColors = header.Length > 1 && header[1].Equals("COLORS");
		bool isEnigma = header.Length > 1 && header[1].Equals("ENIGMA");

		string id = null;
		string[] args = null;
		List<string> data = new List<string>();

		bool endState = false;

		for( int i = 1; i< levelRows.Length && !endState; i++ ) {
			string input = levelRows[i].Trim();

			if( input.Length > 0 ) {
				//PARSE TABLE
				if( id == null ){

					if(input.ToUpper().Equals( "END" )) {
						endState = true;
					}

					// While no level is open, each non-empty line is taken as the id line, and its
					// space-split words are kept in args for the ROT check and for pattern.Args.
					args = input.Split(' ');
					id = args[0];
				}
				else if(char.IsLetter( input[0] )) {

					GemGeometry geometry = GemGeometry.GetGeometry( shapeType );

					int startRotation = 1;
					// An argument of "ROTn" sets the start rotation n. Without it the start rotation is 1.
					if(
						args.Length > 1 &&
						args[1].Length > 3 &&
						args[1].Substring(0,3).Equals("ROT") ) {
						startRotation = int.Parse( args[1].Substring( 3 ) );
					}

					// Rows are flipped before conversion, so for rows "12" and "34" the converted
					// table gets 3,4 as row 0.
					int[,] originalTable = FlipTable( ParseTable( data ));

					int[,] rotationTable = geometry.ExtendTable( geometry.ConvertRotationTable( originalTable , startRotation ));

					int[,] tileTable = geometry.ExtendTable( geometry.ConvertTileTable( originalTable ));

					string[] availablePieces = ParsePieces( input );

					ShapePattern pattern = new ShapePattern( shapeType, shapeMode, family + id, rotationTable, tileTable, availablePieces );
					pattern.UseTiles = useTiles;
					pattern.UseColors = useColors;
					pattern.UseEnigma = isEnigma;
					pattern.Args = args;

					if(useTiles) {
						// With TILES, the next line is consumed here by advancing i, so it is
						// never read as an id or digit row.
						string[] tileList = ParseTiles( levelRows[++i].Trim() );
						pattern.AvailableTiles = tileList;
					}

					levelList.Add( pattern );

					id = null;
					data.Clear();
				}
				else {
					data.Add( input );
				}
			}
		}

		// Compares every pair of NameKeys. A duplicate only triggers the error log below, and both
		// levels stay in the list.
		bool unique = true;
		for(int i = 0; i< levelList.Count - 1; i++ ) {
			for(int j = i + 1; j < levelList.Count; j++ ) {
				if( levelList[i].NameKey == levelList[j].NameKey ) {
					unique = false;
				}
			}
		}
		
		if( !endState || !unique ) {
			Debug.Log( "[Levels parsed-ERROR] " + family);
		}

		return levelList;
	}

	public static string[] ParsePieces( string pieces ) {
		string[] retval = pieces.Split( ',' );

		for( int n = 0; n < retval.Length; n++ ) {
			retval[n] = retval[n].Trim();
			string pieceId = retval[n];

			// A leading uppercase letter is skipped for the id check but kept in the returned
			// string. An empty entry, as after a trailing comma, throws here.
			if( char.IsUpper( retval[n][0] ) ) {
				pieceId = retval[n].Substring( 1 );
			}

			if( !PieceId.idList.Contains( pieceId ) ) {
				Debug.Log( "[Pieces parse ERROR] " + retval[n] );
			}
		}

		return retval;
	}


	public static string[] ParseTiles( string tiles ) {
		string[] retval = tiles.Split( ',' );
		
		for( int n = 0; n < retval.Length; n++ ) {
			retval[n] = retval[n].Trim();

			if( !LandTile.stringIdList.Contains( retval[n] ) ) {
				Debug.Log( "[Tiles parse ERROR] " + retval[n] );
			}
		}

		return retval;
	}

	public static int[,] ParseTable( List<string> levelData ) {
		// Width comes from the first row and each character must be one digit, so a shorter row or
		// a non-digit throws. Rows "102" and "340" give [0,2]=2 and [1,0]=3.
		int w = levelData [0].Length;
		int h = levelData.Count;
		int[,] retval = new int[h, w];

		for( int x = 0; x < w; x++ ) {
			for( int y = 0; y < h; y++ ) {
				retval [y, x] = int.Parse (levelData [y][x].ToString ());
			}
		}

		return retval;
	}

	public static int[,] FlipTable( int[,] table ) {

		int xMax = table.GetLength(1);
		int yMax = table.GetLength(0);

		int[,] retval = new int[yMax,xMax];

		for(int i = 0; i< yMax; i++ ) {
			for(int j = 0; j < xMax; j++ ) {
				retval[i,j] = table[yMax - 1 -i,j];
			}
		}

		return retval;
	}
}

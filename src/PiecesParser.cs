/*
 * Builds PiecePattern objects with point values from a text resource whose first line is the
 * family name. The digit rows of each piece go through ParseTable and FlipTable, and the shape's
 * GemGeometry turns them into a rotation table. The file must end with END, or an error is logged.
 * ConvertTriTable recolours a grid by checkerboard parity.
 */
using UnityEngine;
using System.Collections.Generic;

public class PiecesParser{

	/// <summary>
	/// Each piece is an id line with its points value, then digit rows, then any line starting
	/// with a letter. That letter line is then read again as the next id line.
	/// </summary>
	public static List<PiecePattern> ParsePiecesData( Shape shapeType, string path) {
		
		List<PiecePattern> pieceList = new List<PiecePattern>();

		TextAsset textAsset = (TextAsset)Resources.Load( path );
		string[] pieceData = textAsset.text.Split( '\n' ); 
		string family = pieceData[0].Trim ();
		
		string id = null;
		// Each piece's points come from its id line; 10 is the value this is reset to after each
		// piece.
		int points = 10;
		List<string> data = new List<string>();

		bool endState = false;

		for( int i = 1; i< pieceData.Length && !endState; i++ ) {
			string input = pieceData[i].Trim();

			if( input.Length > 0 ) {
				//PARSE TABLE
				if( id == null ){

					if(input.ToUpper().Equals( "END" )) {
						endState = true;
					}
					else {
						string[] args = input.Split(' ');
						id = args[0].Trim();
						// A missing points argument throws IndexOutOfRange.
						points = int.Parse( args[1].Trim() );
					}
				}
				else if(char.IsLetter( input[0] )) {

					int[,] rotationTable = GemGeometry.GetGeometry( shapeType ).ConvertRotationTable( FlipTable( ParseTable( data )) , -1 );
 
					PiecePattern pattern = new PiecePattern( shapeType, id, rotationTable, points );
					pieceList.Add( pattern );


					id = null;
					points = 10;
					data.Clear();
					// END also starts with a letter, so it closes the last piece and is then
					// re-read to set endState.
					i--;
				}
				else {
					data.Add( input );
				}
			}
		}

		if( !endState ) {
			Debug.Log( "[Pieces parsed-ERROR] " + family);
		}

		return pieceList;
	}


	public static int[,] ParseTable( List<string> levelData ) {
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

	public static int[,] ConvertTable( int[,] table ) {

		return ConvertTriTable ( table );
	}

	/// <summary>
	/// Changes the given table in place and returns it. The first non-zero cell, scanning from the
	/// last row, sets the reference colour. Later non-zero cells whose row and column parity both
	/// match the reference, or both differ, take that colour; the rest take the other colour, which
	/// is 1, or 2 when the reference is 1. With reference 3 at row 2, column 0, cell (2,1) becomes
	/// 1 and cell (1,1) becomes 3. Zeros are left as they are.
	/// </summary>
	public static int[,] ConvertTriTable(int[,] table) {
		
		int xMax = table.GetLength(1);
		int yMax = table.GetLength(0);
		
		int color = 0;

		bool colBool = false;
		bool rowBool = false;

		for(int j = yMax - 1; j >=0 ; j-- )
			for(int i = 0; i < xMax; i++ ) {
				if( color == 0 && table[j,i] != 0 ) {
					color = table[j,i];

					colBool = i %2 == 0;
					rowBool = j %2 == 0;
				}
				else if( table[j,i] != 0 ) {
					bool colBoolLoc = i %2 == 0;
					bool rowBoolLoc = j %2 == 0;

					if(colBoolLoc == colBool ) {
						table[j,i] = (rowBoolLoc != rowBool) ? 
							(color != 1) ? 1 : 2:
							color;

					}
					else{
						table[j,i] = (rowBoolLoc != rowBool) ? 
							color :
							(color != 1) ? 1 : 2;

					}
				}
			}	
		return table;
	}
}

using System;

using UnityEngine;

using SharpChess.Model;
using Schach_und_Matt;
using Schach_und_Matt.Lesson.Action;


/// <summary>
/// Several utility methods.
/// </summary>
public static class CSuMUtils
	{
	//------------------------------------------------------------------------------
	// public methods
	//------------------------------------------------------------------------------
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public static void AddEventListener(ref Delegate evnt, Delegate callback)
		{
		// Removing before combining leaves the callback in the resulting list at most once, even
		// if it was already present.
		evnt = Delegate.Remove(evnt, callback);
		evnt = Delegate.Combine(evnt, callback);
		}

	/// <summary>
	/// Removes an event listener.
	/// </summary>
	/// <param name="evnt">Evnt.</param>
	/// <param name="callback">Callback.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public static void RemoveEventListener(ref Delegate evnt, Delegate callback)
		{
		// Removing a callback that is not in the list leaves the list as it was.
		evnt = Delegate.Remove(evnt, callback);
		}

	//------------------------------------------------------------------------------
	// public static methods
	//------------------------------------------------------------------------------
	/// <summary>
	/// Tries to add a piece to the board for the player and the given position.
	/// Searches for it directly on the capuured target player's field.
	/// If it can't be found it seaches for different piece types that can be promoted
	/// to what is needed.
	/// </summary>
	/// <param name="aPlayer">The player that should place a piece.</param>
	/// <param name="aPieceName">The Name of the piece to be placed.</param>
	/// <param name="aSquare">Square to place the piece to.</param>
	public static void AddPieceToBoard(Player aPlayer, Piece.PieceNames aPieceName, Square aSquare)
		{
		// The lookup searches only the opponent's CapturedEnemyPieces pile, the pieces the
		// opponent took from this player.
		CDralaviaDebug.Log("AddPieceToBoard: " + aPlayer.Colour + " " + aPieceName);

		Piece		pieceToPlace = null;
		bool		isPromoted = false;

		// look for the piece on the others teams pile
		foreach(Piece pieceIter in aPlayer.OpposingPlayer.CapturedEnemyPieces)
			{
			// The first captured piece with the requested name wins, so duplicates are taken in
			// list order.
			if(pieceIter.Name == aPieceName)
				{
				pieceToPlace = pieceIter;
				break;
				}
			}

		// search for any promotable piece that can be promoted to what is needed
		if(pieceToPlace == null)
			{
			CDralaviaDebug.Log("Cannot add " + aPlayer.Colour + " " + aPieceName + " directly. Searching for promotable pieces.");

			// As a fallback, any captured pawn is used and later promoted. If a pawn itself was
			// requested, this finds nothing new, because the first loop already failed.
			foreach(Piece pieceIter in aPlayer.OpposingPlayer.CapturedEnemyPieces)
				{
				if(pieceIter.Name == Piece.PieceNames.Pawn)
					{
					pieceToPlace = pieceIter; isPromoted = true;
					break;
					}
				}
			}

		// could not be placed
		if(pieceToPlace == null)
			{
			// Placement fails when the pile holds neither the requested piece nor any pawn.
			throw new Exception("Piece could not be added.");
			}

		// forced placement: no king movement
		pieceToPlace.Uncapture(0);

		// Promotion happens only after Uncapture, so the piece is back in play before its type
		// changes.
		if(isPromoted)
			{
			CDralaviaDebug.Log("Promoting pawn to" + aPieceName);
			pieceToPlace.Promote(aPieceName);
			}

		// Square and piece must reference each other; setting only one side leaves the board
		// inconsistent.
		aSquare.Piece = pieceToPlace;
		pieceToPlace.Square = aSquare;

		// a one here is the same as using ForceMove()
		pieceToPlace.NoOfMoves = 1;
		}

	/// <summary>
	/// Gets all squares of the chess board.
	/// </summary>
	/// <returns>All squares of the chess board.</returns>
	public static Square[] GetAllSquares()
		{
		// The loop fills the array with the first GetSquare argument as the outer loop, so index =
		// col * 8 + row; for example, col 2, row 3 lands at index 19.
		Square[]	squares = new Square[64];

		int i = 0;
		for(int col = 0; col < 8; col ++)
			{
			for(int row = 0; row < 8; row ++)
				{
				squares[i] = Board.GetSquare(col, row);

				i ++;
				}
			}

		return squares;
		}

	/// <summary>
	/// Parses a string to one or more squares.
	/// </summary>
	/// <returns>The list of squares contained in the string.</returns>
	/// <param name="aSquaresString">A square string sperated by commas.</param>
	public static Square[] ParseSquares(string aSquaresString)
		{
		// The "*" case must be an exact match; any other text is treated as a comma list.
		Square[]	squares;

		// special case: all squares
		if(aSquaresString == "*")
			{
			squares = GetAllSquares();
			}
		else
			{
			// split list into single square strings
			string[] squareStrings = aSquaresString.Split(',');

			// An empty input still splits into one empty element, so the array has length 1.
			// Spaces are not trimmed, so "a1, b2" passes " b2" to GetSquare.
			squares = new Square[squareStrings.Length];

			for(int i = 0; i < squareStrings.Length; i ++)
				{
				squares[i] = Board.GetSquare(squareStrings[i].ToLower());
				}
			}

		return squares;
		}

	/// <summary>
	/// Parses a move as string to square array.
	/// Input square is first, out square is second.
	/// </summary>
	/// <returns>The array of input and output square.</returns>
	/// <param name="aMoveString">A move as string.</param>
	public static Square[] ParseMove(string aMoveString)
		{
		string[]	squareStrings = new string[2];
		// The move must be at least four characters; "e2e4" gives "e2" and "e4". Any characters
		// after the fourth are ignored, and shorter input makes Substring throw.
		squareStrings[0] = aMoveString.Substring(0, 2);
		squareStrings[1] = aMoveString.Substring(2, 2);

		Square[] squares = new Square[2];
		for(int i = 0; i < 2; i ++)
			{
			squares[i] = Board.GetSquare(squareStrings[i].ToLower());
			}

		return squares;
		}

	/// <summary>
	/// Parses a string to a square.
	/// </summary>
	/// <returns>The square contained in the string.</returns>
	/// <param name="aSquareString">A square string.</param>
	public static Square ParseSquare(string aSquareString)
		{
		// Lower-casing lets "E4" and "e4" resolve to the same square.
		return Board.GetSquare(aSquareString.ToLower());
		}

	/// <summary>
	/// Parses a marker color to an enum.
	/// </summary>
	/// <returns>The marker color parsed.</returns>
	/// <param name="aMarkerColorString">A marker color string.</param>
	public static EMarkerColor ParseMarkerColor(string aMarkerColorString)
		{
		EMarkerColor	color = EMarkerColor.NONE;

		// Matching is case-insensitive. "none" is accepted explicitly, so it stays distinct from
		// unknown text, which throws.
		if(aMarkerColorString.ToLower() == "blink_green")
			{
			color = EMarkerColor.GREEN_ANIMATED;
			}
		else if(aMarkerColorString.ToLower() == "blink_red")
			{
			color = EMarkerColor.RED_ANIMATED;
			}
		else if(aMarkerColorString.ToLower() == "green")
			{
			color = EMarkerColor.GREEN;
			}
		else if(aMarkerColorString.ToLower() == "red")
			{
			color = EMarkerColor.RED;
			}
		else if(aMarkerColorString.ToLower() == "none")
			{
			color = EMarkerColor.NONE;
			}
		else
			{
			throw new System.Exception(aMarkerColorString + " cannot be parsed to EMarkerColor.");
			}

		return color;
		}

	/// <summary>
	/// Parses a yes/no answer to an enum.
	/// </summary>
	/// <returns>The yes/no answer parsed.</returns>
	/// <param name="aAnswerString">A yes/no answer string.</param>
	public static CPromptYesNoAction.EAnswer ParseYesNoAnswer(string aAnswerString)
		{
		// NONE is only the initial value; any text other than yes or no throws rather than
		// returning NONE.
		CPromptYesNoAction.EAnswer	answer = CPromptYesNoAction.EAnswer.NONE;

		if(aAnswerString.ToLower() == "yes")
			{
			answer = CPromptYesNoAction.EAnswer.YES;
			}
		else if(aAnswerString.ToLower() == "no")
			{
			answer = CPromptYesNoAction.EAnswer.NO;
			}
		else
			{
			throw new System.Exception(aAnswerString + " cannot be parsed to CPromptYesNoAction.EAnswer.");
			}

		return answer;
		}

	/// <summary>
	/// Prints a move.
	/// </summary>
	/// <param name="aMove">Move to print in the log.</param>
	public static void DebugPrintMove(Move aMove)
		{
		string moveString = "";

		moveString += "\nTurnNo: " + aMove.TurnNo;
		moveString += "\nLastMoveTurnNo: " + aMove.LastMoveTurnNo;
		moveString += "\nName: " + aMove.Name;
		// Piece, From and To are dereferenced, so the move must have all three set.
		moveString += "\nPiece: " + aMove.Piece.Name;
		moveString += "\nFrom: " + aMove.From.Name;
		moveString += "\nTo: " + aMove.To.Name;
		moveString += "\nPieceCaptured: " + aMove.PieceCaptured;
		moveString += "\nPieceCapturedOrdinal: " + aMove.PieceCapturedOrdinal;
		moveString += "\nScore: " + aMove.Score;

		CDralaviaDebug.Log("Move: " + aMove.Description + moveString);
		}
	}

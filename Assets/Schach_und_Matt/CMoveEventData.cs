/*
 * Bundles a moved piece and its from/to coordinates; only the Move-based constructor also keeps
 * that move and any captured piece, so the other constructors leave move and pieceCaptured null.
 */
namespace Schach_und_Matt
{
	public class CMoveEventData
	{
		public SharpChess.Model.Move move = null;
		public SharpChess.Model.Piece piece;
		public CMoveData moveData;
		public SharpChess.Model.Piece pieceCaptured;

		public CMoveEventData(SharpChess.Model.Piece aPiece, CMoveData aMoveData)
		{
			this.piece = aPiece;
			this.moveData = aMoveData;
		}

		public CMoveEventData(SharpChess.Model.Move aMove)
		{
			this.move = aMove;
			this.piece = aMove.Piece;
			this.moveData = new CMoveData(aMove.From.File, aMove.From.Rank, aMove.To.File, aMove.To.Rank);
			this.pieceCaptured = aMove.PieceCaptured;
		}
		
		public CMoveEventData()
		{
		}
	}
}

/*
 * Holds small move and match records. CMoveMatchData turns a comma-separated list of from/to
 * square patterns into matchers and reports whether a CMoveData move fits any of them.
 * CMatchResultData carries a match outcome that round-trips through a four-key JSON object and can
 * be copied.
 */
using System.Collections.Generic;
using SimpleJSON;
using Dralavia.Xml;
using SharpChess.Model;

#region CMoveMatchData

namespace Schach_und_Matt
{
	class CCastleData
	{
		public CCastleData()
		{
			
		}
	}
	
	class CMoveMatchData
	{
		class CMatch
		{
			public SharpChess.Model.Square from = null;
			public SharpChess.Model.Square to = null;
		}
		
		List<CMatch> m_matchList = new List<CMatch>();
		
		public CMoveMatchData()
		{
			
		}
		
		/// <summary>
		/// Each comma-separated entry, trimmed, becomes one pattern, e.g. "e2e4, *e5" yields two
		/// patterns, kept in input order.
		/// </summary>
		public static CMoveMatchData FromString(string aString)
		{
			CMoveMatchData result = new CMoveMatchData();
			
			string[] parts = aString.Split(',');
			for(int i = 0; i < parts.Length; i++)
			{
				string matchString = parts[i].Trim();
				CMatch match = ParseMatch(matchString);
				result.AddMatch(match);
			}
			
			return result;
		}
		
		private void AddMatch(CMatch aMatch)
		{
			m_matchList.Add(aMatch);
		}
		
		private static CMatch ParseMatch(string aMatchString)
		{
			CMatch result = new CMatch();
			
			// Padding makes every entry four characters with ** as a wildcard half: "*" becomes
			// "****", "*e5" becomes "**e5" and "a1*" becomes "a1**". A null from or to then
			// matches any square, and entries still shorter than four characters make Substring
			// throw.
			if(aMatchString == "*") aMatchString = "**";
			if(aMatchString.StartsWith("*")) aMatchString = "*" + aMatchString;
			if(aMatchString.EndsWith("*")) aMatchString = aMatchString + "*";
			
			
			string fromSquareNotation = aMatchString.Substring(0,2);
			if(fromSquareNotation != "**")
			{
				result.from = SharpChess.Model.Board.GetSquare(fromSquareNotation.ToLower());
			}
			
			string toSquareNotation = aMatchString.Substring(2,2);
			if(toSquareNotation != "**")
			{
				result.to = SharpChess.Model.Board.GetSquare(toSquareNotation.ToLower());
			}
			
			return result;
		}
		
		/**
		 * matches a move (definition: move of one piece)
		 */
		public bool Match(CMoveData aMoveData)
		{
			// Returns true as soon as one pattern matches; an empty pattern list never matches.
			for(int i = 0; i < m_matchList.Count; i++)
			{
				if(MatchMoveData(aMoveData, m_matchList[i]))
				{
					return true;
				}
			}
			return false;
		}
		
		private bool MatchMoveData(CMoveData aMoveData, CMatch aMatch)
		{
			
			bool fromRankAndFileMatches = true;
			if(aMatch.from != null)
			{
				// File and Rank are compared directly with the CMoveData integers, so those must
				// use the same numbering as SharpChess squares.
				if(aMatch.from.File != aMoveData.fromFile || aMatch.from.Rank != aMoveData.fromRank)
				{
					fromRankAndFileMatches = false;
				}
			}
				
			bool toRankAndFileMatches = true;
			// The to check is skipped when the from check already failed, since the result would
			// be false anyway.
			if(fromRankAndFileMatches) // optimization
			{
				if(aMatch.to != null)
				{
					if(aMatch.to.File != aMoveData.toFile || aMatch.to.Rank != aMoveData.toRank)
					{
						toRankAndFileMatches = false;
					}
				}
			}
				
			return fromRankAndFileMatches && toRankAndFileMatches;
		}
	}
	#endregion
	
	public class CMoveData
	{
		public int fromFile;
		public int fromRank;
		public int toFile;
		public int toRank;
		
		public CMoveData(
			int aFromFile,
			int aFromRank,
			int aToFile,
			int aToRank)
		{
			this.fromFile = aFromFile;
			this.fromRank = aFromRank;
			this.toFile = aToFile;
			this.toRank = aToRank;
		}
	}
    
    
    public class CMatchResultData
    {
        public EMatchResult result = EMatchResult.NONE;
        public SharpChess.Model.Player.PlayerColourNames winnerColor;
        public EWinType winType;
        public EDrawType drawType;

        public CMatchResultData()
        {
        }

        public static CMatchResultData FromJSON(JSONNode json)
        {
            CMatchResultData matchResult = new CMatchResultData();
            matchResult.result = (EMatchResult) json["r"].AsInt;
            matchResult.winnerColor = (SharpChess.Model.Player.PlayerColourNames) json["c"].AsInt;
            matchResult.winType = (EWinType) json["wt"].AsInt;
            matchResult.drawType = (EDrawType) json ["dt"].AsInt;
            return matchResult;
        }

        public JSONNode ToJSON()
        {
            JSONNode json = new JSONClass();
            // Enum values are stored as integer strings under short keys and read back with AsInt,
            // so changing the order of enum members changes the meaning of saved data.
            json["r"] =	((int) result).ToString();
            json["c"] = ((int) winnerColor).ToString();
            json["wt"] = ((int) winType).ToString();
            json["dt"] = ((int) drawType).ToString();
            return json;
        }
        
        public CMatchResultData Clone()
        {
        	CMatchResultData clone = new CMatchResultData();
        	clone.result = this.result;
        	clone.winnerColor = this.winnerColor;
        	clone.winType = this.winType;
        	clone.drawType = this.drawType;
        	return clone;
        }
        
        public override string ToString ()
        {
        	return "CMatchResultData:" + this.result + " WinnerColor:" + winnerColor + " WinType:" + winType +" DrawType:" + drawType;
        }
    }
}

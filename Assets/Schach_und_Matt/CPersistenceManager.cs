/*
 * Keeps the game's saved data in Unity PlayerPrefs as strings: save game, tutorial progress,
 * preferences, purchases, player score and single chess matches. Each data set has its own key and
 * follows the same pattern. Load reads the string, builds a fresh object and deserializes into it.
 * If that throws, Clear replaces the object with a new one and writes it back. OnAddManager loads
 * all five data sets when the manager is added. Matches are stored as FEN strings under keys
 * chosen by the caller and are checked on load.
 */
using System;
using SharpChess.Model;
using UnityEngine;

namespace Schach_und_Matt
{
	public class CPersistenceManager : CDralaviaManagerBase
	{
		#region MEMBERS

		/// <summary>
		/// Initialized here so the property is not null before LoadGame runs. The other data fields
		/// follow the same rule.
		/// </summary>
		private CSaveGameData m_saveGameData = new CSaveGameData();
		public CSaveGameData saveGameData
		{
			get
			{
				return m_saveGameData;
			}
		}

		private CTutorialData m_tutorialData = new CTutorialData();
		public CTutorialData tutorialData
		{
			get
			{
				return m_tutorialData;
			}
		}

		private CPurchaseData m_purchaseData = new CPurchaseData();
		private CPreferencesData m_preferencesData = new CPreferencesData();
		public CPreferencesData preferencesData
		{
			get
			{
				return m_preferencesData;
			}
		}

		public CPurchaseData purchaseData
		{
			get
			{
				return m_purchaseData;
			}
		}

		private CPlayerScoreData m_playerScoreData = new CPlayerScoreData();
		public CPlayerScoreData playerScoreData
		{
			get
			{
				return m_playerScoreData;
			}
		}

		#endregion //MEMBERS

		protected override void OnAddManager()
		{
			base.OnAddManager();
			LoadGame();
			LoadPlayerScoreData();
			LoadPreferencesData();
			LoadPurchaseData();
			LoadTutorialData();
		}

		protected override void OnRemoveManager()
		{
			base.OnRemoveManager();
		}

		public void SaveGame()
		{
			string serializedData = m_saveGameData.Serialize();
			CDralaviaDebug.Log("saving game: "+serializedData);
			// SetString only updates Unity's PlayerPrefs store; Unity writes that store to disk on
			// PlayerPrefs.Save or when the application quits.
			PlayerPrefs.SetString("game", serializedData);
		}

		public void LoadGame()
		{
			// PlayerPrefs.GetString returns an empty string for a key that is missing.
			string serializedData = PlayerPrefs.GetString("game");
			CDralaviaDebug.Log("loading game: "+serializedData);
			// Starting from a fresh object means a failed deserialize does not leave old data in
			// place; Clear then replaces it and writes it back.
			m_saveGameData = new CSaveGameData();
			try
			{
				m_saveGameData.Deserialize(serializedData);
			}
			catch(Exception e)
			{
				CDralaviaDebug.LogError("error loading game: "+e);
				ClearSavedGame();
			}
		}

		public void ClearSavedGame()
		{
			m_saveGameData = new CSaveGameData();
			SaveGame();

			// Clearing the save game also resets both stored matches to empty strings. LoadMatch
			// validates these on the next load.
			SaveMatch("matchCaptain","");
			SaveMatch("matchTraining","");
		}

		public void SaveTutorialData()
		{
			string serializedData = m_tutorialData.Serialize();
			CDralaviaDebug.Log("saving tutorial: "+serializedData);
			PlayerPrefs.SetString("tutorial", serializedData);
		}

		public void LoadTutorialData()
		{
			string serializedData = PlayerPrefs.GetString("tutorial");
			CDralaviaDebug.Log("loading tutorial: "+serializedData);
			m_tutorialData = new CTutorialData();
			try
			{
				m_tutorialData.Deserialize(serializedData);
			}
			catch(Exception e)
			{
				CDralaviaDebug.LogError("error loading tutorial: "+e);
				ClearSavedTutorialData();
			}
		}

		public void ClearSavedTutorialData()
		{
			m_tutorialData = new CTutorialData();
			SaveTutorialData();
		}

		public void SavePreferencesData()
		{
			string serializedData = m_preferencesData.Serialize();
			CDralaviaDebug.Log("saving preferences: "+serializedData);
			PlayerPrefs.SetString("preferences", serializedData);
		}

		public void LoadPreferencesData()
		{
			string serializedData = PlayerPrefs.GetString("preferences");
			CDralaviaDebug.Log("loading preferences: "+serializedData);
			m_preferencesData = new CPreferencesData();
			try
			{
				m_preferencesData.Deserialize(serializedData);
			}
			catch(Exception e)
			{
				CDralaviaDebug.LogError("error loading preferences: "+e);
				ClearSavedPreferencesData();
			}
		}

		public void ClearSavedPreferencesData()
		{
			m_preferencesData = new CPreferencesData();
			SavePreferencesData();
		}

		public void LoadPurchaseData()
		{
			// Purchases are stored under the key "purchases".
			string serializedData = PlayerPrefs.GetString("purchases");
			CDralaviaDebug.Log("loading purchases: "+serializedData);
			m_purchaseData = new CPurchaseData();
			try
			{
				m_purchaseData.Deserialize(serializedData);
			}
			catch(Exception e)
			{
				CDralaviaDebug.LogError("error loading purchases: "+e);
				ClearSavedPurchaseData();
			}
		}

		public void ClearSavedPurchaseData()
		{
			m_purchaseData = new CPurchaseData();
			SavePurchaseData();
		}

		public void SavePurchaseData()
		{
			string serializedData = m_purchaseData.Serialize();
			CDralaviaDebug.Log("saving purchases: "+serializedData);
			PlayerPrefs.SetString("purchases", serializedData);
		}

		public void LoadPlayerScoreData()
		{
			string serializedData = PlayerPrefs.GetString("score");
			CDralaviaDebug.Log("loading player score: "+serializedData);
			m_playerScoreData = new CPlayerScoreData();
			try
			{
				m_playerScoreData.Deserialize(serializedData);
			}
			catch(Exception e)
			{
				CDralaviaDebug.LogError("error loading player score data: "+e);
				ClearSavedPlayerScoreData();
			}
		}

		public void ClearSavedPlayerScoreData()
		{
			m_playerScoreData = new CPlayerScoreData();
			SavePlayerScoreData();
		}

		public void SavePlayerScoreData()
		{
			string serializedData = m_playerScoreData.Serialize();
			CDralaviaDebug.Log("saving player score: "+serializedData);
			PlayerPrefs.SetString("score", serializedData);
		}

		public string LoadMatch(string aMatchId)
		{
			CDralaviaDebug.Log("Loading match "+aMatchId);

			string fen = PlayerPrefs.GetString(aMatchId);
			// PlayerPrefs.GetString returns "" rather than null for a missing key; the check maps
			// null to an empty string before validation.
			if (fen == null) fen = string.Empty;

			try
			{
				Fen.Validate(fen);
			}
			catch (Exception)
			{
				CDralaviaDebug.LogWarning("Current saved match [" + aMatchId + "]: FEN invalid. Reseting it.");
				// An invalid FEN is replaced by the start position and written back, so the next
				// load reads a valid position directly.
				fen = Fen.GameStartPosition;
				SaveMatch(aMatchId, fen);
			}

			CDralaviaDebug.Log("Match "+aMatchId+" FEN: " + fen);

			return fen;
		}

		public void SaveMatch(string aMatchId, string aFen)
		{
			CDralaviaDebug.Log("Saving match "+aMatchId+" FEN: " + aFen);
			// Stored as given, without validation. Checking happens only in LoadMatch.
			PlayerPrefs.SetString(aMatchId, aFen);
		}
	}
}

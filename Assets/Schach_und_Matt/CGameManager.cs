/*
 * Switches the game between its top-level states. It keeps one state logic registered with
 * CLogicManager, replaces it on each SwitchGameState call and tells listeners about the change.
 * StartGame must run first: it adds the background and achievement overlay logics and enters MENU.
 * The singleton is fetched from CDralaviaMasterManager on first access. The white text material is
 * loaded from Resources on first use.
 */
using UnityEngine;

namespace Schach_und_Matt
{
	public class CGameManager : CDralaviaManagerBase
	{
		/// <summary>
		/// Event id dispatched with the new EGameState as its payload.
		/// </summary>
		public static int EVENT_GAME_STATE_SWITCHED = 0;

        // VARIABLES
        private CGuiBackground m_guiBackground;
		private CGuiAchievementOverlay m_guiAchievementOverlay;

		private EGameState m_gameState = EGameState.NONE;
		public static string SpeechLanguage = "eng";

        // LOGIC
        private CLogic m_gameStateLogic = null;

        // EVENT DISPATCHER
        private CDralaviaEventDispatcher m_EventDispatcher;

        private static CGameManager sm_instance = null;
        /// <summary>
        /// Cached after the first non-null result. A null result is looked up again on the next
        /// access.
        /// </summary>
        public static CGameManager Instance
        {
            get
            {
                if (sm_instance == null)
                {
                    sm_instance = CDralaviaMasterManager.Instance.Get<CGameManager>();
                }
                return sm_instance;
            }
        }

		private static Material s_WhiteTextMaterial = null;
		public static Material WhiteTextMaterial
		{
			get
			{
				// Resources.Load returns null when the asset is missing, so a failed load is tried
				// again on the next access.
				if (s_WhiteTextMaterial == null)
				{
					s_WhiteTextMaterial = Resources.Load("Font/BlackChanceryFontmaterial_white", typeof(Material)) as Material;
				}
				return s_WhiteTextMaterial;
			}
		}

		public CGameManager()
        {
            // The dispatcher is created in the constructor, so listeners can be added before
            // StartGame runs.
            m_EventDispatcher = new CDralaviaEventDispatcher(this);
        }

        public void AddDralaviaEventListener(IDralaviaEventListener aEventListener)
        {
            m_EventDispatcher.AddDralaviaEventListener(aEventListener);
        }

        public void RemoveDralaviaEventListener(IDralaviaEventListener aEventListener)
        {
            m_EventDispatcher.RemoveDralaviaEventListener(aEventListener);
        }

        protected override void OnAddManager()
        {
            base.OnAddManager();
        }

        protected override void OnRemoveManager()
        {
            base.OnRemoveManager();
        }

        public void StartGame()
        {
            // These two logics are not stored in m_gameStateLogic, so they stay registered across
            // state switches.
            m_guiBackground = CLogicManager.Instance.AddLogic<CGuiBackground>();
		    m_guiAchievementOverlay = CLogicManager.Instance.AddLogic<CGuiAchievementOverlay>();

            SwitchGameState(EGameState.MENU, null);
        }

        public void SwitchGameState(EGameState aState, CLogicParams aParams = null)
        {
            // The old logic is removed before the new one is added, so two state logics never run
            // together. On the first switch the field is still null.
            if (m_gameStateLogic != null)
            {
                CLogicManager.Instance.RemoveLogic(m_gameStateLogic);
            }

            switch (aState)
            {
                case EGameState.MENU:
                    m_gameStateLogic = CLogicManager.Instance.AddLogic<CMenuLogic>(aParams);
                    break;

                case EGameState.CASTLE:
                    m_gameStateLogic = CLogicManager.Instance.AddLogic<CCastleLogic>(aParams);
                    break;

                case EGameState.LESSON:
                    m_gameStateLogic = CLogicManager.Instance.AddLogic<CLessonLogic>(aParams);
                    break;

                case EGameState.MATCH_HOTSEAT:
                    m_gameStateLogic = CLogicManager.Instance.AddLogic<CHotseatMatchLogic>(aParams);
                    break;

                case EGameState.MATCH_CAPTAIN:
                    m_gameStateLogic = CLogicManager.Instance.AddLogic<CCaptainMatchLogic>(aParams);
                    break;

                case EGameState.MATCH_TRAINING:
                    m_gameStateLogic = CLogicManager.Instance.AddLogic<CTrainingMatchLogic>(aParams);
                    break;

                case EGameState.MATCH_ONLINE_MP_ASYNC:
                    m_gameStateLogic = CLogicManager.Instance.AddLogic<CGamecenterMatchLogic>(aParams);
                    break;

                case EGameState.VIDEO_PLAYBACK:
                    m_gameStateLogic = CLogicManager.Instance.AddLogic<CVideoLogic>(aParams);
                    break;

                default:
                    // An unlisted state throws. By then the previous logic has already been
                    // removed, and m_gameState still holds the old value.
                    throw new System.Exception("Game state " + aState + " not implemented.");
            }

            m_gameState = aState;

            // Dispatched after m_gameState is updated, so a listener that calls getCurrentState
            // sees the new state.
            m_EventDispatcher.DispatchDralaviaEvent(EVENT_GAME_STATE_SWITCHED, m_gameState);

            CGuiAchievementOverlay achievementOverlay = CLogicManager.Instance.GetLogic <CGuiAchievementOverlay>();
			// Hides the achievement dialog on every switch. The null check covers a switch made
			// before StartGame added the overlay.
			if (achievementOverlay != null) achievementOverlay.achievementDialog.SetVisible(false);
		}

        public EGameState getCurrentState()
        {
            return m_gameState;
        }
    }
}

/*
 * Describes one tutorial step as a type tag plus up to two untyped parameters. Steps are built
 * only through the static factories, so each type carries the parameter shapes that
 * CTutorialLogic.PlayTutorialAction casts back. CTutorialLogicParams holds the room logic a
 * tutorial runs in and the camera aspect choice for its help scene.
 */
namespace Schach_und_Matt 
{
    public class CTutorialAction
    {
        public enum EType
        {
            NONE                    = -1,
            TEXT_POPUP              = 0,
            SPEECH                  = 1,
            SPEECH_AND_WAIT         = 2,
            HIGHLIGHT_LOOPED        = 3,
            HIGHLIGHT_ONCE          = 4,
            HIGHLIGHT_ONCE_AND_WAIT = 5,
            GUI_ELEMENT_VISIBLE     = 6,
            BACK_BUTTON_VISIBLE     = 7,
            HIDE_HIGHLIGHT          = 8
        }

        /// <summary>
        /// Private setters mean only the factories below fill in a step.
        /// </summary>
        public EType type { get; private set; }
        /// <summary>
        /// Holds an anchor or element name for highlight and visibility steps, a text id for
        /// popups, a bool for the back button and a sound id for speech.
        /// </summary>
        public object param { get; private set; }
        /// <summary>
        /// Holds the visibility bool for GUI_ELEMENT_VISIBLE and the subtitle text id for speech
        /// steps; other factories leave it null.
        /// </summary>
        public object param2 { get; private set; }

        public static CTutorialAction HideHighlight(string aName)
        {
            return new CTutorialAction() { type = EType.HIDE_HIGHLIGHT,  param = aName };
        }
        
        public static CTutorialAction GuiElementVisible(string aName, bool bVisible)
        {
            return new CTutorialAction() { type = EType.GUI_ELEMENT_VISIBLE,  param = aName, param2 = bVisible };
        }
        
        public static CTutorialAction BackButtonVisible(bool bVisible)
        {
            return new CTutorialAction() { type = EType.BACK_BUTTON_VISIBLE,  param = bVisible };
        }

        public static CTutorialAction TextPopup(int aLocaId)
        {
            return new CTutorialAction() { type = EType.TEXT_POPUP, param = aLocaId };
        }

        public static CTutorialAction HighlightLooped(string aAnchorName)
        {
            return new CTutorialAction() { type = EType.HIGHLIGHT_LOOPED, param = aAnchorName };
        }

        public static CTutorialAction HighlightOnce(string aAnchorName)
        {
            return new CTutorialAction() { type = EType.HIGHLIGHT_ONCE, param = aAnchorName };
        }

        public static CTutorialAction HighlightOnceAndWait(string aAnchorName)
        {
            return new CTutorialAction() { type = EType.HIGHLIGHT_ONCE_AND_WAIT, param = aAnchorName };
        }


        public static CTutorialAction Speech(string aSoundId, int aSubtitleLocaId)
        {
            return new CTutorialAction() { type = EType.SPEECH, param = aSoundId, param2 = aSubtitleLocaId };
        }

        public static CTutorialAction SpeechAndWait(string aSoundId, int aSubtitleLocaId)
        {
            return new CTutorialAction() { type = EType.SPEECH_AND_WAIT, param = aSoundId, param2 = aSubtitleLocaId };
        }
    }

    public class CTutorialLogicParams : CLogicParams
    {

        public CTutorialLogicParams(CLogic aBaseLogic)
        {
            baseLogic = aBaseLogic;
        }

        public CLogic baseLogic { get; private set; }
        /// <summary>
        /// True makes CTutorialLogic load "HelpScene", false loads "HelpSceneNoAdj".
        /// </summary>
        public bool doCamAspectAdjustment = true;
    }
}

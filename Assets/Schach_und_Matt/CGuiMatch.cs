/*
 * Match-screen GUI logic that exposes the board and sidebar components by looking up named GUI
 * elements. It marks itself loaded once its first update has run, and it turns a release of the
 * BackInGame button into EVENT_BACK_PRESSED for its listeners.
 */
using UnityEngine;

namespace Schach_und_Matt {
  class CGuiMatch : CLogicGuiBase {

    public bool IsLoaded { get; private set; }

    public const int EVENT_START_PRESSED = 0;
    public const int EVENT_BACK_PRESSED = 1;


    public CGuiMatch() {
      GuiScene = "DummyGuiScene";
    }


    public CSuMBoardGui boardGui {
      get {
        // The lookup is repeated on every access; the component is not cached.
        return FindElement("BoardImage").gameObject.GetComponent<CSuMBoardGui>();
      }
    }


    public MelveLio.CSuMGameSidebar sidebarGui {
      get {
        return FindElement("GameSidebar").gameObject.GetComponent<MelveLio.CSuMGameSidebar>();
      }
    }


    // Use this for initialization
    public override void OnStart() {
      base.OnStart();
    }


    public override void OnLoad() {
      base.OnLoad();
    }





    // Update is called once per frame
    public override void OnUpdate() {
      base.OnUpdate();

      // This is set after the base update, so IsLoaded turns true only once a full update has
      // completed.
      IsLoaded = true;
    }


    public override void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier ) {
      base.OnGuiButtonReleased( _Button, _EventIdentifier );

      if( _Button.name == "BackInGame" ) {
        DispatchDralaviaEvent( EVENT_BACK_PRESSED );
      }
    }
  }
}

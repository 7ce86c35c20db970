using UnityEngine;
using System;
using System.Collections.Generic;
using SharpChess.Model;

/*!
 * \ingroup schach_und_matt
 * @{
 * \addtogroup schach_und_matt_gui GUI
 * @}
 */

/*!
 * \ingroup schach_und_matt_gui
 *  
 * This class is mainly responsible about placing the pieces
 * on the 8x8 board, and moving them. It acts as the interface
 * between the "model" and the GUI in this game.
 * 
 * It can draw colored field markers (to tell the human player
 * where figures can be moved, for example), highlights, glowing
 * pieces and indicator circles, and it animates moves.
 * 
 * It sends various lower-level GUI events to whoever cares about that,
 * by declaring "EVENT_*" constants. 
 */
public class CSuMBoardGui : MonoBehaviour, IGuiCallbackReceiver
{
    #region Events
    public const int EVENT_HUMAN_REQUESTED_MOVE = 0;
    public const int EVENT_MOVE_ANIM_COMPLETE = 1;
    public const int EVENT_CIRCLE_ANIM_COMPLETE = 2;
    public const int EVENT_SQUARE_SELECTED = 3;
    #endregion

    public void Awake()
    {
        SetInputMode(EInputMode.INPUT_MODE_MOVE_FIGURES);
        highlightLegalMoves = false;
        // Keeping the screen awake lasts for this board's lifetime; OnDestroy reverts it.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        CDralaviaDebug.Log("Settings sleepTimeout to SleepTimeout.NeverSleep, result: " + Screen.sleepTimeout);
    }

    //! Looks up the GUI screen this board belongs to
    public void Start()
    {
        BoardNeedsResync = false;
        AllowWhiteToMove = false;
        AllowBlackToMove = false;

        Transform parent = transform.parent;
        // Ancestors are walked upward until one has a CGuiScreen. The GuiCamera of that screen is
        // needed to convert input positions.
        while (parent != null && parent.GetComponent<CGuiScreen>() == null)
        {
            parent = parent.parent;
        }
        CDralaviaDebug.Assert(parent != null, "BoardGui must be a child of a GuiScreen!");
        // If no ancestor matched, parent is null here and GetComponent throws
        // NullReferenceException after the assert.
        m_guiScreen = parent.GetComponent<CGuiScreen>();
    }

    //! Clears all circles, markers, glows and the current move animation
    public void Reset()
    {
        ClearAllBoardCircles();
        ClearAllBoardMarkers();
        ClearAllPieceGlows();
        StopCurrentMoveAnim();
    }

    //! Restores the screen sleep timeout
    public void OnDestroy()
    {
        // This sets a fixed 300 second timeout instead of restoring whatever value was in place
        // before Awake.
        Screen.sleepTimeout = 300;
        CDralaviaDebug.Log("Settings sleepTimeout to CGlobalsBase.SCREEN_DARKEN_TIMEOUT, result: " + Screen.sleepTimeout);
    }

    //! Whether a piece is currently being dragged
    private bool m_bIsDragging = false;
    //! The current piece being dragged
    private Piece m_draggedPiece;

    public bool highlightLegalMoves { get; set; }

    private Square m_lastDragOverSquare;

    //! Maps all pieces to the object that visualizes them
    private Dictionary<Piece, GameObject> m_PieceToObject = null;

    private CDralaviaEventDispatcher m_EventDispatcher;

    //! The GUI screen this board is a child of
    private CGuiScreen m_guiScreen;

	public CSuMBoardGui ()
	{
		m_EventDispatcher = new CDralaviaEventDispatcher(this);
	}

    #region Input Mode

    public enum EInputMode
    {
        //! Input disabled (for instance during move animation)
        INPUT_MODE_NONE,

        //! Allow dragging chess pieces around
        INPUT_MODE_MOVE_FIGURES,

        //! Allow selecting one square by clicking
        INPUT_MODE_SELECT_SQUARES,
    }

    //! The current input mode
    private EInputMode m_mode;

    //! Sets the operating mode of this GUI - usually only one mode of operation is required.
    public void SetInputMode(EInputMode aMode)
    {
        CDralaviaDebug.Log("SetInputMode: " + aMode);

        // Both containers are disabled first, so INPUT_MODE_NONE leaves both pieces and markers
        // unresponsive. Each of the other modes then enables exactly one.
        GameObject markers = CUnityUtils.FindGameObject(gameObject, "Markers");
        GameObject pieces = CUnityUtils.FindGameObject(gameObject, "Pieces");
        markers.GetComponent<CGuiElement>().Enabled = false;
        pieces.GetComponent<CGuiElement>().Enabled = false;

        switch (aMode)
        {
            case EInputMode.INPUT_MODE_MOVE_FIGURES:
                pieces.GetComponent<CGuiElement>().Enabled = true;
                break;

            case EInputMode.INPUT_MODE_SELECT_SQUARES:
                markers.GetComponent<CGuiElement>().Enabled = true;
                break;
        }

        m_mode = aMode;
    }

    //! Retrives the current input mode
    public EInputMode GetInputMode()
    {
        return m_mode;
    }

    #endregion

    #region Board Setup

    //! Whether whites can move (don't care about blacks)
    public bool AllowWhiteToMove { get; set; }

    //! Whether blacks can move (don't care about whites)
    public bool AllowBlackToMove { get; set; }

    //! Show legal moves when you drag a piece
    public bool HighlightLegalMovesOnDrag { get; set; }

    //! If this flag is set, the entire board will be resynchronized to the game model on next frame update
    public bool BoardNeedsResync { get; set; }

    //! Creates all the GameObjects that represent chess pieces, markers, etc.
    public void SetupBoard()
    {
        // The map is rebuilt on every setup, so GameObjects from an earlier setup are no longer
        // reachable through it.
        m_PieceToObject = new Dictionary<Piece, GameObject>();
        
        //! Receive the GUI events of the board image
        gameObject.GetComponent<CGuiImage>().GuiCallbackReceiver = this;
        
        //! Each created object gets the layer of the board
        int layer = gameObject.layer;

        // Delete old pieces
        GameObject pieces = CUnityUtils.FindGameObject(gameObject, "Pieces");
        // Destroy is deferred until the end of the frame, so old children still exist while the
        // new ones are created this frame.
        foreach (Transform t in pieces.transform)
        {
            Destroy(t.gameObject);
        }

        // Create Pieces
        List<Piece> piecesList = new List<Piece>();
        // Captured pieces are included so that each of them keeps a GameObject; SetPieceProperties
        // hides those that are not in play.
        foreach (Piece p in Game.PlayerWhite.Pieces)
        {
            piecesList.Add(p);
        }
        foreach (Piece p in Game.PlayerWhite.CapturedEnemyPieces)
        {
            piecesList.Add(p);
        }
        foreach (Piece p in Game.PlayerBlack.Pieces)
        {
            piecesList.Add(p);
        }
        foreach (Piece p in Game.PlayerBlack.CapturedEnemyPieces)
        {
            piecesList.Add(p);
        }
        foreach (Piece p in piecesList)
        {
            // Create game object
            GameObject piece = (GameObject)Instantiate(Resources.Load(CSuMConstants.PIECE_PREFAB_PATH, typeof(GameObject)));
            CGuiButton g = piece.GetComponent<CGuiButton>();
            g.RenderActive = false;
            g.SfxPress = "#NONE#";
            
            //! Setup parenting, then the local position, and lastly the layer
            piece.transform.parent = pieces.transform;
            
            // Only z is reset here; x and y are set later by UpdateBoard from the model.
            Vector3 v = piece.transform.localPosition;
            v.z = 0;
            piece.transform.localPosition = v;

            CUnityUtils.SetLayerRecursive(piece, layer);

            m_PieceToObject.Add(p, piece);
        }
        
        // Delete old board markers
        GameObject markers = CUnityUtils.FindGameObject(gameObject, "Markers");
        foreach (Transform t in markers.transform)
        {
            Destroy(t.gameObject);
        }
        for (int rank = 0; rank < 8; rank++)
        {
            for (int file = 0; file < 8; file++)
            {
                GameObject markerInstance = (GameObject)Instantiate(Resources.Load(CSuMConstants.MARKER_PREFAB_PATH, typeof(GameObject)));
                markerInstance.transform.parent = markers.transform;
                CUnityUtils.SetLayerRecursive(markerInstance, layer);

                // The array must be filled before SetBoardMarker, which reads the marker back from
                // m_markers.
                m_markers[rank, file] = markerInstance;
                Vector3 vPixelPos = GetPixelPositionAtSquare(rank, file);
                markerInstance.transform.localPosition = vPixelPos;

                Square sq = Board.GetSquare(file, rank);
                // Board.GetSquare takes (file, rank), the reverse of the array index order.
                SetBoardMarker(sq, Schach_und_Matt.EMarkerColor.NONE);
            }
        }

        // Delete old circles
        GameObject circles = CUnityUtils.FindGameObject(gameObject, "Circles");
        foreach (Transform t in circles.transform)
        {
            Destroy(t.gameObject);
        }
        for (int rank = 0; rank < 8; rank++)
        {
            for (int file = 0; file < 8; file++)
            {
                GameObject circle = (GameObject)Instantiate(Resources.Load(CSuMConstants.CIRCLE_PREFAB_PATH, typeof(GameObject)));
                circle.transform.parent = circles.transform;
                CUnityUtils.SetLayerRecursive(circle, layer);

                m_circles[rank, file] = circle;
                Vector3 vPixelPos = GetPixelPositionAtSquare(rank, file);
                circle.transform.localPosition = vPixelPos;

                Square sq = Board.GetSquare(file, rank);
                SetCircleVisible(sq, false);
            }
        }

        // Delete old highlights
        GameObject highlights = CUnityUtils.FindGameObject(gameObject, "Highlights");
        foreach (Transform t in highlights.transform)
        {
            Destroy(t.gameObject);
        }
        for (int rank = 0; rank < 8; rank++)
        {
            for (int file = 0; file < 8; file++)
            {
                GameObject highlight = (GameObject)Instantiate(Resources.Load(CSuMConstants.HIGHLIGHT_PREFAB_PATH, typeof(GameObject)));
                highlight.transform.parent = highlights.transform;
                CUnityUtils.SetLayerRecursive(highlight, layer);
                m_highlights[rank, file] = highlight;
                Vector3 vPixelPos = GetPixelPositionAtSquare(rank, file);
                highlight.transform.localPosition = vPixelPos;
                Square sq = Board.GetSquare(file, rank);
                SetHighlightVisible(sq, false);
            }
        }
    }

    //! Returns the piece in the GameObject passed
    private Piece GetPieceFromButton(CGuiButton btn)
    {
        // This is a linear search over at most 32 entries. It throws when the button belongs to no
        // piece.
        foreach (KeyValuePair<Piece, GameObject> kp in m_PieceToObject)
        {
            if (kp.Value == btn.gameObject)
                return kp.Key;
        }
        throw new System.Exception("piece not found.");
    }
    #endregion

    #region Board Markers

    //! Returns what pixel position to expect a certain square at
    public static Vector3 GetPixelPositionAtSquare(int aRank, int aFile)
    {
        // Each square is 84 units wide and square (0,0) sits at -290 on both axes. For example,
        // file 0 maps to x = -290 and file 7 to 84*7 - 290 = 298. The z value is always 0, so
        // callers that need elevation must keep their own z.
        const int tileWidth = 84;
        const int origin = 290;

        return new Vector3(tileWidth * aFile - origin, tileWidth * aRank - origin, 0);
    }

    //! Returns what square to expect at a certain pixel position
    public static Square GetSquareAtPixelPosition(Vector3 aPixelPos)
    {
        const int tileWidth = 84;
        const int origin = 290;
        // Adding half a tile rounds to the nearest square centre instead of the lower edge. For
        // example, x = -250 gives (-250 + 290 + 42) / 84 = 82 / 84 = 0, while x = -247 gives 85 /
        // 84 = 1. The int cast truncates toward zero, so far negative positions can come out as 0
        // or as a negative value; the clamp below fixes that.
        int file = ((int)aPixelPos.x + origin + tileWidth/2) / tileWidth;
        int rank = ((int)aPixelPos.y + origin + tileWidth/2) / tileWidth;

        // Clamp
        rank = Math.Min(7, Math.Max(0, rank));
        // Clamping makes a position off the board resolve to the nearest edge square rather than
        // failing in Board.GetSquare. A piece dropped outside the board is therefore reported as a
        // move to an edge square.
        file = Math.Min(7, Math.Max(0, file));

        return Board.GetSquare(file, rank);
    }

    //! Changes which color a square indicator has
    public void SetBoardMarker(Square aSquare, Schach_und_Matt.EMarkerColor aMarkerColor)
    {
        GameObject markerInstance = m_markers[aSquare.Rank, aSquare.File];

        CGuiImage red = CUnityUtils.FindGameObject(markerInstance, "Red").GetComponent<CGuiImage>();
        red.RenderActive = (aMarkerColor == Schach_und_Matt.EMarkerColor.RED || aMarkerColor == Schach_und_Matt.EMarkerColor.RED_ANIMATED);
        red.Enabled = red.RenderActive;

        CGuiImage green = CUnityUtils.FindGameObject(markerInstance, "Green").GetComponent<CGuiImage>();
        green.RenderActive = (aMarkerColor == Schach_und_Matt.EMarkerColor.GREEN || aMarkerColor == Schach_und_Matt.EMarkerColor.GREEN_ANIMATED);
        green.Enabled = green.RenderActive;

        Animation anim = markerInstance.GetComponent<Animation>();
        // The clip is reset on every call so a marker that changes from animated to static does
        // not freeze mid-animation.
        anim.Rewind("FieldMarkerAnim");
        anim.Stop("FieldMarkerAnim");
        if (aMarkerColor == Schach_und_Matt.EMarkerColor.GREEN_ANIMATED || aMarkerColor == Schach_und_Matt.EMarkerColor.RED_ANIMATED)
        {
            anim.Play("FieldMarkerAnim");
        }

        CGuiElement root = markerInstance.GetComponent<CGuiElement>();
        // The root is hidden and disabled only for NONE; any color keeps it visible and receiving
        // input.
        root.RenderActive = !(aMarkerColor == Schach_und_Matt.EMarkerColor.NONE);
        root.Enabled = root.RenderActive;
    }

    //! Clears all indicator markers
    public void ClearAllBoardMarkers()
    {
        CDralaviaDebug.Log("ClearAllBoardMarkers()");
        for (int rank = 0; rank < 8; rank++)
        {
            for (int file = 0; file < 8; file++)
            {
                Square s = Board.GetSquare(file, rank);
                SetBoardMarker(s, Schach_und_Matt.EMarkerColor.NONE);
            }
        }
    }
    #endregion

    #region Indicators

    //! Turns the glow of the piece on a square on or off
    public void SetPieceGlow(Square aSquare, bool aGlow)
    {
        Piece piece = aSquare.Piece;
        if (piece == null)
            return;

        // The dictionary indexer throws KeyNotFoundException for a piece that was never registered
        // in SetupBoard. The null check below only catches a registered piece whose value is null.
        GameObject pieceObj = m_PieceToObject[aSquare.Piece];
        if (pieceObj == null)
        {
            throw new System.Exception("There is no GameObject associated to piece " + aSquare.Piece);
        }

        Animation anim = pieceObj.GetComponent<Animation>();
        // Jumping to the end of the clip and playing it leaves the piece in the clip's final,
        // non-glowing pose. Only when aGlow is set is the clip rewound and played from the start.
        anim["PieceGlowAnim"].time = anim["PieceGlowAnim"].length;
        anim.Play("PieceGlowAnim");

        if (aGlow)
        {
            anim.Rewind("PieceGlowAnim");
            anim.Play("PieceGlowAnim");
        }
    }

    //! Clears all visual glowing highlights of the pieces
    public void ClearAllPieceGlows()
    {
        for (int rank = 0; rank < 8; rank++)
        {
            for (int file = 0; file < 8; file++)
            {
                Square s = Board.GetSquare(file, rank);
                SetPieceGlow(s, false);
            }
        }
    }

    //! Puts all pieces down to their layer
    public void PutAllPiecesDown()
    {
        for (int rank = 0; rank < 8; rank++)
        {
            for (int file = 0; file < 8; file++)
            {
                Square s = Board.GetSquare(file, rank);
                // Only squares holding a piece are lowered; captured pieces keep their z.
                if (s.Piece != null)
                {
                    PutPieceDown(s.Piece);
                }
            }
        }
    }
    #endregion

    #region Circle Animations

    //! Shows or hides a circle
    public void SetCircleVisible(Square aSquare, bool aVisible)
    {
        GameObject circle = m_circles[aSquare.Rank, aSquare.File];

        CGuiImage c = CUnityUtils.FindGameObject(circle, "Normal").GetComponent<CGuiImage>();
        c.RenderActive = aVisible;

        Animation anim = circle.GetComponent<Animation>();
        // Rewind and then Stop reset the clip to its first frame, so a hidden circle does not keep
        // a half-played pose.
        anim.Rewind("FieldCircleAnim");
        anim.Stop("FieldCircleAnim");

        if (aVisible)
        {
            anim.Play("FieldCircleAnim");

            CCircleAnimData animData = new CCircleAnimData()
            {
                anim = anim,
                square = aSquare
            };
            if (!m_activeCircleAnims.Contains(animData))
                m_activeCircleAnims.Add(animData);
        }
    }

    //! Clears all indicator circles
    public void ClearAllBoardCircles()
    {
        for (int rank = 0; rank < 8; rank++)
        {
            for (int file = 0; file < 8; file++)
            {
                Square s = Board.GetSquare(file, rank);
                SetCircleVisible(s, false);
            }
        }
        // The animations are stopped and the list is replaced, so circles cleared here never raise
        // EVENT_CIRCLE_ANIM_COMPLETE.
        foreach (CCircleAnimData anim in m_activeCircleAnims)
        {
            anim.anim.Stop();
        }
        m_activeCircleAnims = new List<CCircleAnimData>();
    }
    #endregion

    #region Highlights

    //! Shows or hides a highlight
    public void SetHighlightVisible(Square aSquare, bool aVisible)
    {
        GameObject highlight = m_highlights[aSquare.Rank, aSquare.File];
        CGuiImage h = CUnityUtils.FindGameObject(highlight, "Normal").GetComponent<CGuiImage>();
        h.RenderActive = aVisible;
    }

    //! Clears all highlights
    public void ClearAllHighlights()
    {
        for (int rank = 0; rank < 8; rank++)
        {
            for (int file = 0; file < 8; file++)
            {
                Square s = Board.GetSquare(file, rank);
                SetHighlightVisible(s, false);
            }
        }
    }
    #endregion

    #region Animations - Move, Circle

    //! Initiates moving a piece from one square to another
    public void AnimateMove(Piece aPiece, Square aDestSquare)
    {
        //! Put all pieces down first
        PutAllPiecesDown();

        GameObject pieceObj = m_PieceToObject[aPiece];
        Vector3 vStartPos = pieceObj.transform.localPosition;
        Vector3 vDestPos = GetPixelPositionAtSquare(aDestSquare.Rank, aDestSquare.File);

        //! Define animation
        m_curMoveAnimData = new CMoveAnimationData();
        m_curMoveAnimData.piece = aPiece;
        m_curMoveAnimData.pieceObj = pieceObj;
        // The source square is taken from the model now, before the game applies the move, so the
        // completion event reports the true origin.
        m_curMoveAnimData.fromSquare = aPiece.Square;
        m_curMoveAnimData.destSquare = aDestSquare;
        m_curMoveAnimData.startPos = vStartPos;
        m_curMoveAnimData.destPos = vDestPos;
        // The move vector is stored once so each frame interpolates linearly from the start
        // position rather than from the current position.
        m_curMoveAnimData.moveVector = vDestPos - vStartPos;
        m_curMoveAnimData.fMoveProgress = 0.0f;

        // Play sound
        CAudioManager.Instance.Play("sfx_ingame_move_pickup");
        
        //! Lift up piece
        LiftPieceUp(aPiece, -1.0f);

        //! A piece is captured on the destination square
        if (aDestSquare.Piece != null)
        {
            //! Set dest object to beaten
            m_curMoveAnimData.pieceObjBeaten = m_PieceToObject[aDestSquare.Piece];
        }
    }
    #endregion

    #region Update

    //! Called every frame, updates various animations
    public void Update()
    {
        //! Check whether board needs to be updated fully
        if (BoardNeedsResync)
        {
            // The flag is cleared before the update, so a resync requested during UpdateBoard
            // waits for the next frame instead of looping.
            BoardNeedsResync = false;
            UpdateBoard();
        }

        //! Update current animations
        UpdateMoveAnimations();
        UpdateCircleAnimations();

        if (m_bIsDragging)
        {
            //! Using GetTouch(0) does not always give us the most current position, especially
            //! when using TouchPhase.Moved, because sometimes when using this phase the specified fingerId is stationary, whereas another fingerId is not. This seems to be a bug, because by using TouchPhase.Began, we always match the fingerId to the one we used to start the drag and we get the correct updated position

            //! In the editor, we have our mouse, which always works
            Vector2 inputPos = Input.mousePosition;

            //! On a device (e.g. iOS), we get at least one first touch we can use
            if (Input.touchCount > 0 && m_iDragFingerId != Int32.MinValue)
            {
                //! so we loop through all the touches until we can match this fingerId with the one we use for dragging. This gives us the correct/most current position for sure
                foreach (Touch t in Input.touches)
                {
                    // The last matching touch wins. If none matches, the mouse position stays in
                    // effect.
                    if (t.fingerId == m_iDragFingerId)
                    {
                        inputPos = t.position;
                    }
                }
            }

            //! Convert input position to ingame 3D coodinates
            Vector3 worldSpace = CUnityUtils.GetInputPosInWorldspace(inputPos, m_guiScreen.GuiCamera);
            GameObject pieceObj = m_PieceToObject[m_draggedPiece].gameObject;
            // The world position is set first and the local z is overwritten afterwards, so the
            // dragged piece always draws at z = -1 regardless of the -2 set in BeginDrag.
            pieceObj.transform.position = worldSpace;

            //! Keep Z-position for elevated drawing
            pieceObj.transform.localPosition = new Vector3(pieceObj.transform.localPosition.x, pieceObj.transform.localPosition.y, -1.0f);

            UpdateDraggingHighlights();
        }
    }

    //! Check whether a new highlight needs to be drawn
    private void UpdateDraggingHighlights()
    {
        //! Get piece we are currnetly dragging
        GameObject pieceObj = m_PieceToObject[m_draggedPiece].gameObject;

        //! Get the square we are currnetly dragging the piece over
        Square dragOverSquare = GetSquareAtPixelPosition(pieceObj.transform.localPosition);

        //! If we are dragging over a different square than last frame, we need to change the highlight we show
        if (dragOverSquare != m_lastDragOverSquare)
        {
            //! Turn the old ones off
            ClearAllHighlights();

            //! Show highlight in column and row
            for (int rank = 0; rank < 8; rank++)
            {
                SetHighlightVisible(Board.GetSquare(dragOverSquare.File, rank), true);
                // Here the loop index is used as the file, so this call covers the whole row while
                // the line above covers the column. Board.GetSquare takes (file, rank), while the
                // marker, circle and highlight arrays are indexed [rank, file].
                SetHighlightVisible(Board.GetSquare(rank, dragOverSquare.Rank), true);
            }
        }

        //! Store for next loop
        m_lastDragOverSquare = dragOverSquare;
    }

    //! Updates positions etc of all pieces
    public void UpdateBoard()
    {
        foreach (KeyValuePair<Piece, GameObject> kp in m_PieceToObject)
        {
            SetPieceProperties(kp.Key, kp.Value);
        }
    }
    #endregion

    #region dralaVia Events

    //! Adds a listener
    public void AddDralaviaEventListener(IDralaviaEventListener aEventListener)
    {
        m_EventDispatcher.AddDralaviaEventListener(aEventListener);
    }

    //! Removes a listener
    public void RemoveDralaviaEventListener(IDralaviaEventListener aEventListener)
    {
        m_EventDispatcher.RemoveDralaviaEventListener(aEventListener);
    }
    #endregion
    
    #region Piece Snapping to Board

    //! Enables or disables the button for the figure on a square
    public void SetPiecePickable(Square aSquare, bool aPickable)
    {
        Piece p = aSquare.Piece;
        if (p != null)
            SetPiecePickable(p, aPickable);
    }

    //! Enables or disables the button for a figure
    public void SetPiecePickable(Piece aPiece, bool aPickable)
    {
        GameObject pieceObject = m_PieceToObject[aPiece];
        CGuiButton g = pieceObject.GetComponent<CGuiButton>();
        g.Enabled = aPickable;
    }

    //! Enables or disables the button for all figures
    public void SetAllPiecesPickable(bool aPickable)
    {
        foreach (Piece p in m_PieceToObject.Keys)
        {
            SetPiecePickable(p, aPickable);
        }
    }

    //! Flips the pieces of one color by scaling them with the orientation
    public void SetPiecesOrientation(Player.PlayerColourNames aColor, int aOrientation)
    {
        // Zero is ignored because a zero scale would collapse the sprites. A value of -1 mirrors a
        // color's pieces and 1 restores them.
        if (aOrientation == 0)
            return;

        // This can be called before SetupBoard has created the map.
        if(m_PieceToObject == null)
        {
            //! Not ready
            return;
        }

        foreach (Piece p in m_PieceToObject.Keys)
        {
            if (p.Player.Colour == aColor)
            {
                // Only x and y are scaled, so the z scale and elevation stay unchanged.
                Vector3 scale = m_PieceToObject[p].transform.localScale;
                scale.x = aOrientation;
                scale.y = aOrientation;
                m_PieceToObject[p].transform.localScale = scale;
            }
        }
    }
    #endregion

    #region Events - IGuiCallbackReceiver

    //! Called when a property changes, that has been marked to do so
    public void OnGuiEvent(string _EventName, bool _bEventStart)
    {
        
    }

    //! Called when a button changes and has been marked to send events here
    public void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier)
    {
        if (_Button.name == "Markers")
        {
            if (m_mode == EInputMode.INPUT_MODE_SELECT_SQUARES)
            {
                //! Ignore up events - drag doesn't work, projection only on drag start
                if (_eState == CStateObjects.EState.STATE_PRESSED)
                {
                    HandleSquareButtonEvent(_Button, _eState, _EventIdentifier);
                }
            }
        }
        else
        {
            if (m_mode == EInputMode.INPUT_MODE_MOVE_FIGURES)
            {
                HandlePiecesButtonEvent(_Button, _eState, _EventIdentifier);
            }
        }
    }

    private void HandleSquareButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier)
    {
        CDralaviaDebug.Log("HandleSquareButtonEvent " + _Button.name + " " + _EventIdentifier);

        // Convert scenespace to localspace
        // Scene Space -> World Space -> Local Space
        Vector2 scenespace = Input.mousePosition;
        // The input position is converted to world space and then into the Markers local space,
        // the same space that GetSquareAtPixelPosition expects.
        Vector2 scene = CUnityUtils.GetInputPosInWorldspace(scenespace, m_guiScreen.GuiCamera);
        GameObject targettf = CUnityUtils.FindGameObject(gameObject, "Markers");
        // z is passed as 0 because only x and y are used for square lookup.
        Vector2 local = targettf.transform.InverseTransformPoint(scene.x, scene.y, 0);
        scene = new Vector2(local.x,local.y);
            
        // Query square by pixel position
        Square sq = GetSquareAtPixelPosition(scene);

        m_EventDispatcher.DispatchDralaviaEvent(CSuMBoardGui.EVENT_SQUARE_SELECTED, sq);
    }

    private void HandlePiecesButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier)
    {
        Piece piece = null;
        if (_Button != null)
        {
            piece = GetPieceFromButton(_Button);
        }

        // GetPieceFromButton throws when the button is not registered, so null is reached only for
        // a null button.
        if (piece == null)
            return;

        // Presses on a piece whose color may not move are dropped before any drag begins.
        if (piece.Player.Colour == Player.PlayerColourNames.White && !this.AllowWhiteToMove)
            return;

        if (piece.Player.Colour == Player.PlayerColourNames.Black && !this.AllowBlackToMove)
            return;

        // The incoming state is compared with the button's current state to detect a press or a
        // release edge. Repeated events with the same state do nothing.
        if (_eState == CStateObjects.EState.STATE_PRESSED && _Button.m_eState != CStateObjects.EState.STATE_PRESSED)
        {
            // Mouse down
            BeginDrag(piece);
        }
        else if (_eState != CStateObjects.EState.STATE_PRESSED && _Button.m_eState == CStateObjects.EState.STATE_PRESSED)
        {
            // Mouse up
            if (m_bIsDragging)
            {
                EndDrag(piece);
            }
        }
    }



    #endregion

    #region Internal

    //! This inner class holds information about an animated move
    private class CMoveAnimationData
    {
        public Piece piece;
        public Square fromSquare;
        public Square destSquare;
        public GameObject pieceObj;
        public GameObject pieceObjBeaten;
        public Vector3 startPos;
        public Vector3 destPos;
        public Vector3 moveVector;
        public void Update()
        {
            // Progress grows by 0.75 per second, so a move takes about 1 / 0.75 ≈ 1.33 seconds
            // whatever the frame rate.
            fMoveProgress += Time.deltaTime * 0.75f;
            if (fMoveProgress >= 1.0f)
            {
                // The captured piece is hidden only when the moving piece arrives, so it stays
                // visible during the slide.
                SetToDestination();
                fMoveProgress = 1.0f;
            }
            else
            {
                Vector3 newPos = startPos + moveVector * fMoveProgress;
                newPos.z = -1.0f;
                pieceObj.transform.localPosition = newPos;
            }
        }
        public void SetToDestination()
        {
            if (pieceObjBeaten != null)
            {
                CGuiButton g = pieceObjBeaten.GetComponent<CGuiButton>();
                g.RenderActive = false;
            }
        }
        public float fMoveProgress = 0.0f;
    }

    //! The current move that is being animated
    private CMoveAnimationData m_curMoveAnimData = null;

    //! Called by Update, updates the current move animation
    private void UpdateMoveAnimations()
    {
        if (m_curMoveAnimData != null)
        {
            //! Update till completion
            m_curMoveAnimData.Update();
            // Exact float comparison is valid here because CMoveAnimationData.Update assigns
            // exactly 1.0f once progress reaches or passes 1.
            if (m_curMoveAnimData.fMoveProgress == 1.0f)
            {
                // Play sound
                CAudioManager.Instance.Play("sfx_ingame_move_drop");
                
                //! Do signaling and cleanup
                var e = new Schach_und_Matt.CMoveEventData(m_curMoveAnimData.piece, new Schach_und_Matt.CMoveData(m_curMoveAnimData.fromSquare.File, m_curMoveAnimData.fromSquare.Rank, m_curMoveAnimData.destSquare.File, m_curMoveAnimData.destSquare.Rank));
                // The animation data is cleared before dispatching, so a listener may call
                // AnimateMove from inside the event without having its new animation wiped
                // afterwards.
                m_curMoveAnimData = null;
                // The resync runs on the next Update and snaps every piece, including the captured
                // one, to its model state with z kept.
                BoardNeedsResync = true;
                m_EventDispatcher.DispatchDralaviaEvent(CSuMBoardGui.EVENT_MOVE_ANIM_COMPLETE, e);
            }
        }
    }

    //! Stops animating the current move, if any
    public void StopCurrentMoveAnim()
    {
        m_curMoveAnimData = null;
    }

    //! This inner class holds information about an animated circle
    private class CCircleAnimData
    {
        public Animation anim;
        public Square square;
    }
    private List<CCircleAnimData> m_activeCircleAnims = new List<CCircleAnimData>();

    //! Called by Update, updates current animations
    private void UpdateCircleAnimations()
    {
        var killList = new List<CCircleAnimData>();
        foreach (CCircleAnimData anim in m_activeCircleAnims)
        {
            if (!anim.anim.IsPlaying("FieldCircleAnim"))
            {
                // This is raised once per finished circle animation, on the first frame its clip
                // is no longer playing.
                m_EventDispatcher.DispatchDralaviaEvent(CSuMBoardGui.EVENT_CIRCLE_ANIM_COMPLETE, anim.square);
                // Finished entries are collected and removed after the loop, because removing from
                // a List while iterating it with foreach throws InvalidOperationException.
                killList.Add(anim);
            }
        }
        foreach (CCircleAnimData anim in killList)
        {
            m_activeCircleAnims.Remove(anim);
        }
    }
    #endregion

    #region Piece Dragging

    //! Begins dragging a piece
    private void BeginDrag(Piece piece)
    {
        m_bIsDragging = true;
        m_draggedPiece = piece;

        //! Finger Id handling for iOS
        if (Input.touchCount > 0)
        {
            //! Move to closest
            Vector3 v = m_PieceToObject[piece].transform.position;
            // The first touch is the fallback, so a finger id is always assigned whenever any
            // touch exists.
            Touch best = Input.touches[0];
            float bestDist = Single.MaxValue;
            foreach (Touch t in Input.touches)
            {
                // The squared distance is enough for finding the minimum, so no square root is
                // taken. Using <= lets a later touch win a tie.
                float dist = (t.position.x - v.x) * (t.position.x - v.x) + (t.position.y - v.y) * (t.position.y - v.y);
                if (dist <= bestDist)
                {
                    best = t;
                    bestDist = dist;
                }
            }

            m_iDragFingerId = best.fingerId;
        }

        // Play sound
        CAudioManager.Instance.Play("sfx_ingame_move_pickup");

        //! Lift up piece
        LiftPieceUp(piece, -2.0f);

        if (HighlightLegalMovesOnDrag)
        {
            ClearAllBoardMarkers();

            // Highlight where the piece can go from here
            Moves moves = new Moves();
            // Moves is filled by the piece from its current model square; the markers shown are
            // those target squares in green.
            piece.GenerateLegalMoves(moves);

            foreach (Move m in moves)
            {
                SetBoardMarker(m.To, Schach_und_Matt.EMarkerColor.GREEN);
            }
        }
    }

    //! Stop dragging a piece
    private void EndDrag(Piece piece)
    {
        // EndDrag must be called with the same piece BeginDrag stored, otherwise it throws before
        // any state is reset.
        if (m_draggedPiece != piece)
        {
            throw new System.Exception("Dragged pieces do not match");
        }
        
        // Play sound
        CAudioManager.Instance.Play("sfx_ingame_move_drop");
        
        //! Put piece back down first of all
        PutPieceDown(piece);

        m_bIsDragging = false;
        // Int32.MinValue marks that no finger is tracking a drag.
        m_iDragFingerId = Int32.MinValue;
        m_lastDragOverSquare = null;
        ClearAllHighlights();

        if (HighlightLegalMovesOnDrag)
        {
            // Clear markers
            ClearAllBoardMarkers();
        }

        // Find out where the figure is trying to go to
        GameObject pieceObj = m_PieceToObject[m_draggedPiece];
        // The square is read before UpdateBoard, which moves the piece back to its model square.
        Square sq = GetSquareAtPixelPosition(pieceObj.transform.localPosition);
        // The origin comes from piece.Square, that is, from the model as it stands when the event
        // is sent. The move is only requested here; whether it is legal is up to the listener.
        m_EventDispatcher.DispatchDralaviaEvent(CSuMBoardGui.EVENT_HUMAN_REQUESTED_MOVE, new Schach_und_Matt.CMoveEventData(piece, new Schach_und_Matt.CMoveData(piece.Square.File, piece.Square.Rank, sq.File, sq.Rank)));

        // Update all figures
        UpdateBoard();
    }

    //! Finger id of the touch that drags the piece
    private int m_iDragFingerId = Int32.MinValue;
    #endregion

    #region Piece Elevation

    //! Puts a piece "up"
    private void LiftPieceUp(Piece aPiece, float aAmount)
    {
        GameObject pieceObj = m_PieceToObject[aPiece];
        Vector3 vNewPos = pieceObj.transform.localPosition;
        vNewPos.z = aAmount;
        pieceObj.transform.localPosition = vNewPos;
    }

    //! Puts a piece back "down"
    private void PutPieceDown(Piece aPiece)
    {
        GameObject pieceObj = m_PieceToObject[aPiece];
        Vector3 vNewPos = pieceObj.transform.localPosition;
        vNewPos.z = 0.0f;
        pieceObj.transform.localPosition = vNewPos;
    }
    #endregion

    #region Piece Pixel Positioning/Orienting

    //! Updates position, button state, name and sprite of a piece
    private void SetPieceProperties(Piece piece, GameObject pieceObject)
    {
        Vector3 pos = GetPixelPositionAtSquare(piece.Square.Rank, piece.Square.File);
        bool whitePiece = (piece.Player == Game.PlayerWhite);

        CGuiButton pieceButton = pieceObject.GetComponent<CGuiButton>();
        // Collect properties
        CGuiImage pieceImage = CUnityUtils.FindGameObject(pieceObject, "Normal").GetComponent<CGuiImage>();

        // Configure button state
            pieceButton.RenderActive = piece.IsInPlay;
            // Pieces out of play are hidden and set back to NORMAL; pieces in play are set to
            // ACTIVE.
            if (!piece.IsInPlay)
                pieceButton.NextState = CStateObjects.EState.STATE_NORMAL;
            else
                pieceButton.NextState = CStateObjects.EState.STATE_NORMAL;

        pieceObject.name = "Piece_" + (whitePiece ? "White" : "Black") + '_' + piece.Name;

        // Set position
        pos.z = pieceObject.transform.localPosition.z;
        pieceObject.transform.localPosition = pos;

        // Set sprite image
        string pieceName = piece.Name + "_" + (whitePiece ? "White" : "Black");
        // The sprite name is built as piece name, then "_White" or "_Black", and must exist in the
        // same sprite collection.
        CUnityUtils.ChangeSpriteSameCollection(pieceImage.Sprite, pieceName);
    }
	#endregion
	
	#region Debug

    public void DebugPieces()
    {
        foreach (KeyValuePair<Piece, GameObject> kp in m_PieceToObject)
        {
            CDralaviaDebug.Log(kp.Key.Abbreviation + " " + kp.Key.Square.FileName + kp.Key.Square.RankName + " " + kp.Key.IsInPlay);
            // Besides logging, this also re-applies each piece's position and sprite.
            SetPieceProperties(kp.Key, kp.Value);
        }
    }
    #endregion
	
	#region Resources

    /// <summary>
    /// Indexed [rank, file]; the arrays are filled by SetupBoard and are empty until then.
    /// </summary>
    private GameObject[,] m_markers = new GameObject[8, 8];
    private GameObject[,] m_circles = new GameObject[8, 8];
    private GameObject[,] m_highlights = new GameObject[8, 8];
    #endregion
}

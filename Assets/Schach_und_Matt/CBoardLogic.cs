/*
 * Runs a chess match between the SharpChess Game model and a CSuMBoardGui board. Init loads the
 * position and each side's intelligence from the params, StartListening subscribes to board
 * events, and StartMatch moves to DURING_MATCH. A human move arrives as a board event, is matched
 * against the piece's legal moves and committed. A computer move starts when OnUpdate calls
 * Game.Think after a delay; the last move in the history, which may be swapped for a random legal
 * move, is animated and finished when the animation-complete event returns. Both paths end in
 * PostMovePlayed, which refreshes the board, checks for the end of the match, enables the side to
 * move and re-arms the computer delay.
 */
namespace Schach_und_Matt
{
    using System;
    using System.Collections.Generic;
    using SharpChess.Model;
    using SharpChess.Model.AI;

    public class CBoardLogic : CLogic, IDralaviaEventListener
    {
        /// <summary>
        /// Event ids sent to listeners: EVENT_MOVE_PLAYED carries a CMoveEventData,
        /// EVENT_MATCH_FINISHED the CMatchResultData, and EVENT_PROMOTION_CHOICE_NEEDED the bare
        /// promotion Move, which has not been played.
        /// </summary>
        public const int EVENT_MOVE_PLAYED = 0;
        public const int EVENT_MATCH_FINISHED = 2;
        public const int EVENT_PROMOTION_CHOICE_NEEDED = 4;

		/// <summary>
		/// Seconds added up from CUtils.DeltaTime before the computer may think; at 60 frames a
		/// second Think runs after about 150 frames, because the timer must go past this value.
		/// </summary>
		public const float TIME_BETWEEN_MOVES = 2.5f;

        public enum EMatchState
        {
              PRE_MATCH
            , DURING_MATCH
            , POST_MATCH
        }

        /// <summary>
        /// Set only in OnParams; Init reads it without a null check, so OnParams with a
        /// CBoardLogicParams must come first.
        /// </summary>
        CBoardLogicParams m_params;

        /// <summary>
        /// Only DURING_MATCH lets OnUpdate run the computer delay and lets PostMovePlayed check for
        /// the end of the match.
        /// </summary>
        EMatchState m_matchState;

        /// <summary>
        /// In edit mode a dragged piece goes to any empty square with no legality check and no move
        /// history.
        /// </summary>
        private bool m_bEditMode = false;
        /// <summary>
        /// OnBoardChanged resyncs the board only while this is true; entering DURING_MATCH or
        /// POST_MATCH clears it.
        /// </summary>
        private bool m_bAutoSync = false;

		/// <summary>
		/// While set and the computer is to move, OnUpdate adds frame time to m_fNextMoveTimer and
		/// calls Game.Think once the delay has passed.
		/// </summary>
		private bool m_bWaitForNextMove;
		private float m_fNextMoveTimer;

        /// <summary>
        /// Each square appears at most once, and every listed square has a green marker.
        /// </summary>
        private List<Square> m_selectedSquares = new List<Square>();

        /// <summary>
        /// Chance of replacing the engine's move with a random legal one: a value of 0.2 with a
        /// roll of 0.15 picks a random move, and with a roll of 0.25 keeps the engine's.
        /// </summary>
        private float m_fCPURandomMovePercentage = 0;

        /// <summary>
        /// Counts king captures in human moves during one match; ResetBoard, StartMatch and
        /// EndMatch set it back to 0.
        /// </summary>
        private int m_achCounterBeatFigureWithKing = 0;

        /// <summary>
        /// Achievements are on by default, and resultData stays null until a match finishes.
        /// </summary>
        public CBoardLogic()
        {
            m_bEditMode = false;
            m_bWaitForNextMove = false;
            m_fNextMoveTimer = 0;
            this.resultData = null;
            this.achievementsEnabled = true;
        }

        public CSuMBoardGui boardGui { get; set; }

        public CBoardLogicParams boardParams { get { return m_params; } }

        public bool achievementsEnabled { get; set; }

        public float CPURandomMovePercentage
        {
            get { return m_fCPURandomMovePercentage; }
            set
            {
                this.m_fCPURandomMovePercentage = value;
                CDralaviaDebug.Log(("Setting CPURandomMovePercentage: " + m_fCPURandomMovePercentage));
            }
        }

        /// <summary>
        /// A null argument keeps the current params; any params that are not a CBoardLogicParams
        /// make m_params null.
        /// </summary>
        public override void OnParams(CLogicParams _Params)
        {
            base.OnParams(_Params);

            if (_Params != null)
            {
                this.m_params = _Params as CBoardLogicParams;
            }
        }

        /// <summary>
        /// The same handlers go on both brains, so either colour can be played by the computer;
        /// OnRemove removes each one.
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();

            Game.PlayerWhite.Brain.AddMoveConsideredEventHandler(OnMoveConsidered);
            Game.PlayerBlack.Brain.AddMoveConsideredEventHandler(OnMoveConsidered);

            Game.PlayerWhite.Brain.AddReadyToMakeMoveEventHandler(this.OnReadyToMakeMove);
            Game.PlayerBlack.Brain.AddReadyToMakeMoveEventHandler(this.OnReadyToMakeMove);

            Game.PlayerWhite.Brain.AddThinkingBeginningEventHandler(this.EmptyHandler);
            Game.PlayerBlack.Brain.AddThinkingBeginningEventHandler(this.EmptyHandler);

            Game.AddBoardPositionChangedHandler(this.OnBoardChanged);
        }

        /// <summary>
        /// Unhooks every handler added in OnLoad before ending the game, so the engine holds no
        /// delegates into this object once it is removed.
        /// </summary>
        public override CLogicResult OnRemove()
        {
            Game.PlayerWhite.Brain.RemoveMoveConsideredEventHandler(OnMoveConsidered);
            Game.PlayerBlack.Brain.RemoveMoveConsideredEventHandler(OnMoveConsidered);

            Game.PlayerWhite.Brain.RemoveReadyToMakeMoveEventHandler(this.OnReadyToMakeMove);
            Game.PlayerBlack.Brain.RemoveReadyToMakeMoveEventHandler(this.OnReadyToMakeMove);

            Game.PlayerWhite.Brain.RemoveThinkingBeginningEventHandler(this.EmptyHandler);
            Game.PlayerBlack.Brain.RemoveThinkingBeginningEventHandler(this.EmptyHandler);

            Game.RemoveBoardPositionChangedHandler(this.OnBoardChanged);

            Game.TerminateGame();

            System.GC.Collect();

            return base.OnRemove();
        }

        public override void OnStart()
        {
            base.OnStart();

            System.GC.Collect();

            CDralaviaDebug.Log("CBoardLogic.OnStart()");
        }

        /// <summary>
        /// Needs m_params and boardGui. The intelligences are set before Game.New loads the FEN,
        /// and the match ends up in PRE_MATCH with board input off.
        /// </summary>
        public void Init()
        {
            m_bEditMode = false;

            Game.PlayerWhite.Intellegence = m_params.intellegenceWhite;
            Game.PlayerBlack.Intellegence = m_params.intellegenceBlack;

            Game.New(m_params.fen);

            boardGui.SetupBoard();

            SetMatchState(EMatchState.PRE_MATCH);
        }

        /// <summary>
        /// Clearing m_curComputerMove stops a late animation-complete event from finishing a
        /// computer move from the old game.
        /// </summary>
        public void ResetBoard()
        {
            CDralaviaDebug.Log("CBoardLogic::ResetBoard()");

            boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_NONE); // Do not allow drag&drop during move animation

            m_selectedSquares = new List<Square>();

            boardGui.Reset();
            Game.New("");
            boardGui.UpdateBoard();

            m_curComputerMove = null;
            m_bCurComputerMoveScheduled = false;
            m_achCounterBeatFigureWithKing = 0;

            SyncEnabledFigures();
        }

        /// <summary>
        /// BoardNeedsResync makes the GUI redraw from the model, and SyncEnabledFigures enables
        /// only the side to move if that side is human.
        /// </summary>
        public void StartListening()
        {
            boardGui.AddDralaviaEventListener(this);
            boardGui.BoardNeedsResync = true;
            SyncEnabledFigures();
        }

        public void StopListening()
        {
            boardGui.RemoveDralaviaEventListener(this);
        }

        /// <summary>
        /// If the computer moves first, this arms the delay, and OnUpdate calls Think after
        /// TIME_BETWEEN_MOVES.
        /// </summary>
        public void StartMatch()
        {
            SetMatchState(EMatchState.DURING_MATCH);

            CAudioManager.Instance.Play("sfx_ingame_match_start");

            SyncEnabledFigures();
            m_achCounterBeatFigureWithKing = 0;

            if (Game.PlayerToPlay.Intellegence == Player.PlayerIntellegenceNames.Computer)
            {
                m_bWaitForNextMove = true;
                m_fNextMoveTimer = 0;
            }
        }

        public void EndMatch()
        {
            this.m_achCounterBeatFigureWithKing = 0;
            SetMatchState(EMatchState.POST_MATCH);
        }

        /// <summary>
        /// Turning this on lets both colours be dragged; turning it off leaves both allowed until
        /// SyncEnabledFigures runs again.
        /// </summary>
        public void SetEditModeEnabled(bool bEnabled)
        {
            CDralaviaDebug.Log("Edit board mode enabled: " + bEnabled);
            m_bEditMode = bEnabled;
            boardGui.AllowBlackToMove = bEnabled;
            boardGui.AllowWhiteToMove = bEnabled;
            boardGui.HighlightLegalMovesOnDrag = !bEnabled;
        }

        public void SetAutoSyncEnabled(bool bEnabled)
        {
            m_bAutoSync = bEnabled;
        }

        /// <summary>
        /// Board input is on only during the match; POST_MATCH also stops any pending computer
        /// delay so no further Think is started.
        /// </summary>
        private void SetMatchState(EMatchState aState)
        {
            switch (aState)
            {
                case (EMatchState.PRE_MATCH):
                    boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_NONE);
                    break;

                case (EMatchState.DURING_MATCH):
                    this.SetAutoSyncEnabled(false);
                    boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_MOVE_FIGURES);
                    break;

                case (EMatchState.POST_MATCH):
                    this.m_fNextMoveTimer = 0;
                    this.m_bWaitForNextMove = false;
                    this.SetAutoSyncEnabled(false);
                    boardGui.SetInputMode(CSuMBoardGui.EInputMode.INPUT_MODE_NONE);
                    break;
            }

            m_matchState = aState;
        }

        /// <summary>
        /// Loads a position from a FEN code without changing the match state or which side may
        /// move.
        /// </summary>
        public void SetupBoard(string aFenCode)
        {
            Game.New(aFenCode);
            boardGui.BoardNeedsResync = true;
        }

        // ------------------ SELECTED SQUARES ------------------

        public void SetSquareSelected(Square aSquare, bool aSelected)
        {
            // Selecting an already selected square, or deselecting one that is not selected,
            // changes nothing.
            if (aSelected)
            {
                if (!m_selectedSquares.Contains(aSquare))
                {
                    m_selectedSquares.Add(aSquare);
                    boardGui.SetBoardMarker(aSquare, EMarkerColor.GREEN);
                }
            }
            else
            {
                if (m_selectedSquares.Contains(aSquare))
                {
                    boardGui.SetBoardMarker(aSquare, EMarkerColor.NONE);
                    m_selectedSquares.Remove(aSquare);
                }
            }
        }

        public bool IsSquareSelected(Square aSquare)
        {
            return m_selectedSquares.Contains(aSquare);
        }

        // ------------------ MOVING PIECES ------------------

        public void ChangePiecePosition(Square aFrom, Square aTo, bool aAnimated)
        {
            // Moves the piece by changing the model's square links directly, not through
            // Game.MakeAMove, so no move is recorded; throws if aFrom is empty, and captures any
            // piece on aTo.
            Piece piece = aFrom.Piece;
            if (piece == null)
            {
                throw new Exception("Cannot move piece: Square aFrom contains no piece.");
            }

            // When animated, the animation starts before the model changes; otherwise the board is
            // redrawn after the change.
            if (aAnimated)
            {
                boardGui.AnimateMove(piece, aTo);

                if (aTo.Piece != null)
                {
                    // Capture
                    aTo.Piece.Capture();
                }

                piece.Square.Piece = null; // Remove from square
                piece.Square = aTo; // Associate with new square
                aTo.Piece = piece; // Fill square
            }
            else
            {
                if (aTo.Piece != null)
                {
                    // Capture
                    aTo.Piece.Capture();
                }

                piece.Square.Piece = null; // Remove from square
                piece.Square = aTo; // Associate with new square
                aTo.Piece = piece; // Fill square

                boardGui.UpdateBoard();
            }
        }

        // ------------------ MOVES ------------------

        public Move GetLegalMove(Square aFrom, Square aTo)
        {
            // Builds the piece's legal moves and returns the first one whose target matches aTo by
            // rank and file; returns null for an empty square or a target the piece cannot reach.
            Piece piece = aFrom.Piece;
            if (piece == null)
            {
                return null;
            }

            SharpChess.Model.Moves availableMoves = new Moves();
            piece.GenerateLegalMoves(availableMoves);

            foreach (Move move in availableMoves)
            {
                if (move.To.Rank == aTo.Rank && move.To.File == aTo.File)
                {
                    return move;
                }
            }

            return null;
        }

        /// <summary>
        /// Think runs once per armed delay, because the flag is cleared at the same moment;
        /// PostMovePlayed arms it again after each move.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();

            if (m_matchState == EMatchState.DURING_MATCH)
            {
                if (m_bWaitForNextMove)
                {
                    if (Game.PlayerToPlay.Intellegence == Player.PlayerIntellegenceNames.Computer)
                    {
                        m_fNextMoveTimer += CUtils.DeltaTime;

                        if (m_fNextMoveTimer > TIME_BETWEEN_MOVES)
                        {
                            Game.Think();
                            m_fNextMoveTimer = 0;
                            m_bWaitForNextMove = false;
                        }
                    }
                }
            }

            // A computer move set up by OnReadyToMakeMove is animated here, once, whatever the
            // match state.
            if (m_bCurComputerMoveScheduled)
            {
                this.boardGui.AnimateMove(m_curComputerMove.Piece, m_curComputerMove.To);
                m_bCurComputerMoveScheduled = false;
            }
        }

        /// <summary>
        /// Events from any source other than this logic's boardGui are ignored.
        /// </summary>
        public void OnDralaviaEvent(object aSource, int aEventId, object aEventData)
        {
            if (aSource == this.boardGui)
            {
                this.HandleBoardGuiEvent(aEventId, aEventData);
            }
        }

        #region BoardGui related methods

        /// <summary>
        /// Both cases expect aEventData to be a CMoveEventData.
        /// </summary>
        private void HandleBoardGuiEvent(int aEventId, object aEventData)
        {
            switch (aEventId)
            {
                case CSuMBoardGui.EVENT_HUMAN_REQUESTED_MOVE:
                    {
                        CMoveEventData moveEventData = aEventData as CMoveEventData;

                        Square fromSquare = Board.GetSquare(moveEventData.moveData.fromFile, moveEventData.moveData.fromRank);
                        Square toSquare = Board.GetSquare(moveEventData.moveData.toFile, moveEventData.moveData.toRank);

                        if (m_bEditMode)
                        {
                            if (toSquare.Piece == null)
                            {
                                this.ChangePiecePosition(fromSquare, toSquare, false);
                            }
                            else
                            {
                                // In edit mode, dropping a piece on an occupied square only
                                // redraws the board, so the piece goes back to where it was.
                                boardGui.UpdateBoard();
                            }
                        }
                        else
                        {
                            Move move = this.GetLegalMove(fromSquare, toSquare);

                            if (move != null)
                            {
                                if (move.IsPromotion())
                                {
                                    // A promotion is not played here; the move goes out in the
                                    // event for the piece choice.
                                    this.DispatchDralaviaEvent(CBoardLogic.EVENT_PROMOTION_CHOICE_NEEDED, move);
                                }
                                else
                                {
                                    this.CommitMove(move);

                                    if (this.achievementsEnabled)
                                    {
                                        if (move.Piece.Name == Piece.PieceNames.Pawn)
                                        {
                                            // Progress equals the ranks the pawn moved: e2 to e4
                                            // gives 2, and a one-square step or capture gives 1.
                                            int n = System.Math.Abs(move.From.Rank - move.To.Rank);
                                            CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_PAWN_500, n);
                                        }

                                        if (move.Piece.Name == Piece.PieceNames.King)
                                        {
                                            if (move.PieceCaptured != null)
                                            {
                                                // Progress is credited only when the count reaches
                                                // exactly 3, so a fourth king capture in the same
                                                // match adds nothing.
                                                m_achCounterBeatFigureWithKing++;
                                                if (m_achCounterBeatFigureWithKing == 3)
                                                {
                                                    CSocialGamingManager.Instance.IncreaseAchievementProgress(CSuMConstants.ACH_ID_BEAT_3_WITH_KING, 1);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;

                // Only the animation of the pending computer move's piece finishes a move; human
                // moves were already finished by CommitMove.
                case CSuMBoardGui.EVENT_MOVE_ANIM_COMPLETE:
                    {
                        CMoveEventData moveEventData = aEventData as CMoveEventData;

                        if (m_curComputerMove != null && m_curComputerMove.Piece == moveEventData.piece)
                        {
                            this.PostMovePlayed(m_curComputerMove);
                            m_curComputerMove = null;
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// CheckMatchFinished may switch to POST_MATCH, so the second state check keeps the
        /// computer delay from being armed after the match has ended.
        /// </summary>
        private void PostMovePlayed(Move aMove)
        {
            boardGui.BoardNeedsResync = true;
            boardGui.UpdateBoard();
            
            if (m_matchState == EMatchState.DURING_MATCH)
            {
                this.CheckMatchFinished();
            }

            if (aMove.PieceCaptured != null)
            {
                CAudioManager.Instance.Play("sfx_ingame_figurine_defeat");
            }

            this.SyncEnabledFigures();

            if (m_matchState == EMatchState.DURING_MATCH)
            {
                if (Game.PlayerToPlay.Intellegence == Player.PlayerIntellegenceNames.Computer)
                {
                    // Wait before thinking my next move!
                    m_bWaitForNextMove = true;
                    m_fNextMoveTimer = 0;
                }
            }

            // Listeners get EVENT_MOVE_PLAYED after any EVENT_MATCH_FINISHED that this move
            // caused.
            CMoveEventData moveEventData = new CMoveEventData(aMove);
            this.DispatchDralaviaEvent(CBoardLogic.EVENT_MOVE_PLAYED, moveEventData);
        }

        /// <summary>
        /// Plays the move in the model by its name, piece and target, then runs the shared
        /// after-move steps; used for human moves, including a chosen promotion.
        /// </summary>
        public void CommitMove(Move aMove)
        {
            Game.MakeAMove(aMove.Name, aMove.Piece, aMove.To);
            PostMovePlayed(aMove);
        }

        /// <summary>
        /// Both colours are blocked first, so while the computer is to move no piece can be
        /// dragged.
        /// </summary>
        public void SyncEnabledFigures()
        {
            CDralaviaDebug.Log("SyncEnabledFigures: " + Game.PlayerToPlay.Colour);
            boardGui.AllowBlackToMove = false;
            boardGui.AllowWhiteToMove = false;

            if (Game.PlayerToPlay.Intellegence == Player.PlayerIntellegenceNames.Human)
            {
                boardGui.AllowBlackToMove = (Game.PlayerToPlay.Colour == Player.PlayerColourNames.Black);
                boardGui.AllowWhiteToMove = (Game.PlayerToPlay.Colour == Player.PlayerColourNames.White);
            }
        }

        private void OnBoardChanged()
        {
            if (m_bAutoSync)
            {
                boardGui.BoardNeedsResync = true;
                SyncEnabledFigures();
            }
        }

        /// <summary>
        /// Registered on both brains but does nothing.
        /// </summary>
        private void OnMoveConsidered()
        {
        }

        /// <summary>
        /// The move to animate and the flag telling OnUpdate to start that animation.
        /// </summary>
        Move m_curComputerMove;
        bool m_bCurComputerMoveScheduled;

        /// <summary>
        /// If the roll is below CPURandomMovePercentage, the engine's move is undone and a legal
        /// move of the side to move is picked by random index and played in its place. Either way,
        /// the last history entry is the move shown.
        /// </summary>
        private void OnReadyToMakeMove()
        {
            CDralaviaDebug.Log("OnReadyToMakeMove");

            float r = (float)CRandom.instance.NextDouble();
            CDralaviaDebug.Log("(Random move Percent Chance: " + CPURandomMovePercentage + " Random Roll: " + r + ")");
            if (r < CPURandomMovePercentage)
            {
                Game.UndoMove();
                Moves availableMoves = new Moves();
                Game.PlayerToPlay.GenerateLegalMoves(availableMoves);
                Move randMove = availableMoves[CRandom.instance.Next(availableMoves.Count)];
                Game.MakeAMove(randMove.Name, randMove.Piece, randMove.To);

                CDralaviaDebug.Log("CPU playing random move!");
            }

            m_curComputerMove = Game.MoveHistory.Last;
            m_bCurComputerMoveScheduled = true;
        }
        #endregion

        #region Match logic

        /// <summary>
        /// Examines only the side to move. A side that cannot move is checkmated if in checkmate
        /// and stalemated if not in check; otherwise the first draw claim that applies, in the
        /// order shown, ends the match. If none applies, play goes on.
        /// </summary>
        private void CheckMatchFinished()
        {
            CDralaviaDebug.Log("CheckMatchFinished()");
            if (Game.PlayerToPlay == Game.PlayerWhite)
            {
                if (!Game.PlayerWhite.CanMove && Game.PlayerWhite.IsInCheckMate)
                {
                    this.FinishMatchWin(Game.PlayerBlack, EWinType.CHECK_MATE);
                }
                else if (!Game.PlayerWhite.CanMove && !Game.PlayerWhite.IsInCheck)
                {
                    this.FinishMatchDraw(EDrawType.WHITE_STALE_MATE);
                }
                else if (Game.PlayerWhite.CanClaimThreeMoveRepetitionDraw)
                {
                    this.FinishMatchDraw(EDrawType.THREE_MOVE_REPETITION);
                }
                else if (Game.PlayerWhite.CanClaimFiftyMoveDraw)
                {
                    this.FinishMatchDraw(EDrawType.FIFTY_MOVE);
                }
                else if (Game.PlayerWhite.CanClaimInsufficientMaterialDraw)
                {
                    this.FinishMatchDraw(EDrawType.INSUFFICIENT_MATERIAL);
                }
            }
            else
            {
                if (!Game.PlayerBlack.CanMove && Game.PlayerBlack.IsInCheckMate)
                {
                    this.FinishMatchWin(Game.PlayerWhite, EWinType.CHECK_MATE); 
                }
                else if (!Game.PlayerBlack.CanMove && !Game.PlayerBlack.IsInCheck)
                {
                    this.FinishMatchDraw(EDrawType.BLACK_STALE_MATE);
                }
                else if (Game.PlayerBlack.CanClaimThreeMoveRepetitionDraw)
                {
                    this.FinishMatchDraw(EDrawType.THREE_MOVE_REPETITION);
                }
                else if (Game.PlayerBlack.CanClaimFiftyMoveDraw)
                {
                    this.FinishMatchDraw(EDrawType.FIFTY_MOVE);
                }
                else if (Game.PlayerBlack.CanClaimInsufficientMaterialDraw)
                {
                    this.FinishMatchDraw(EDrawType.INSUFFICIENT_MATERIAL);
                }   
            }
        }

        /// <summary>
        /// The sound follows whether the winner is human, and the result records the winner's
        /// colour and how the match was won.
        /// </summary>
        public void FinishMatchWin(Player aWinner, EWinType aWinType)
        {
            if (aWinner.Intellegence == Player.PlayerIntellegenceNames.Human)
            {
                CAudioManager.Instance.Play("sfx_ingame_player_win");
            }
            else
            {
                CAudioManager.Instance.Play("sfx_ingame_player_loose");
            }

            CMatchResultData resultData = new CMatchResultData();
            resultData.result = EMatchResult.WIN;
            resultData.winnerColor = aWinner.Colour;
            resultData.winType = aWinType;

            this.FinishMatchInternal(resultData);
        }

        public void FinishMatchDraw(EDrawType aDrawType)
        {
            CAudioManager.Instance.Play("sfx_ingame_player_remi");

            CMatchResultData resultData = new CMatchResultData();
            resultData.result = EMatchResult.DRAW;
            resultData.drawType = aDrawType;

            this.FinishMatchInternal(resultData);
        }

        /// <summary>
        /// resultData is stored before EndMatch and the event, so listeners can read it while
        /// handling EVENT_MATCH_FINISHED.
        /// </summary>
        private void FinishMatchInternal(CMatchResultData aResultData)
        {
            CDralaviaDebug.Log("Match Finished: " + aResultData.ToString());

            this.resultData = aResultData;
            this.EndMatch();
            this.DispatchDralaviaEvent(CBoardLogic.EVENT_MATCH_FINISHED, this.resultData);
        }

        #endregion

        /// <summary>
        /// Null until a match finishes; Init and ResetBoard do not clear it.
        /// </summary>
        public CMatchResultData resultData { get; set; }
        
        public EMatchState state { get; set; }

        private void EmptyHandler()
        {
        }
    }
}

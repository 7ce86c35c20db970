/*
 * Shows or hides circle markers on a list of board squares. When squares are given, it waits for
 * the board GUI to report a circle animation on one of them before completing. Parse fills the
 * squares, the visibility flag and the clear flag from XML. OnExecute can first clear every
 * circle, then applies the flag to each square and registers as a listener. OnDralaviaEvent then
 * unregisters and completes, and OnCleanup unregisters if the action ends before that event
 * arrives.
 */
using System;
using Dralavia.Xml;
using SharpChess.Model;

namespace Schach_und_Matt.Lesson.Action {
    class CBoardCircleAction : CAction, IDralaviaEventListener {
        /// <summary>
        /// Event id compared against events raised by the board GUI; an event with this id carries
        /// the animated Square as its data.
        /// </summary>
        private const int CIRCLE_ANIMATION_DONE = 2;

        private Square[] m_squares = null;
        private bool m_bVisible = true;
        private bool m_bClearInitially = true;

        public CBoardCircleAction() : base( EAction.BOARD_CIRCLE ) {
        }

        public CBoardCircleAction( Square[] aSquares, bool aVisible ) : this( aSquares, aVisible, true ) {
        }

        public CBoardCircleAction( Square[] aSquares, bool aVisible, bool aClearInitially ) : this() {
            m_squares = aSquares;
            m_bVisible = aVisible;
            m_bClearInitially = aClearInitially;
        }

        public override void Parse( CLessonContext aContext, XmlElement aActionElement ) {
            // A single "square" attribute wins over "squares" when both are present. With neither,
            // m_squares keeps its value, and OnExecute completes at once if that value is null.
            if( aActionElement.HasAttribute( "square" ) ) {
                m_squares = new Square[] { CSuMUtils.ParseSquare( aActionElement.GetAttribute( "square" ) ) };
            }
            else if( aActionElement.HasAttribute( "squares" ) ) {
                m_squares = CSuMUtils.ParseSquares( aActionElement.GetAttribute( "squares" ) );
            }

            if( aActionElement.HasAttribute( "visible" ) ) {
                // Boolean.Parse accepts "true" or "false" in any letter case and throws on any
                // other text.
                m_bVisible = Boolean.Parse( aActionElement.GetAttribute( "visible" ) );
            }

            if( aActionElement.HasAttribute( "clear" ) ) {
                m_bClearInitially = Boolean.Parse( aActionElement.GetAttribute( "clear" ) );
            }
        }

        protected override void OnExecute() {
            CDralaviaDebug.Log( "CBoardCircleAction executing." );

            if( m_bClearInitially ) {
                context.boardLogic.boardGui.ClearAllBoardCircles();
            }

            if( m_squares != null ) {
                foreach( Square square in m_squares ) {
                    context.boardLogic.boardGui.SetCircleVisible( square, m_bVisible );
                }
                context.boardLogic.boardGui.AddDralaviaEventListener( this );
            }
            else {
                DispatchSelfCompleted();                
            }
        }


        protected override void OnCleanup() {
            context.boardLogic.boardGui.RemoveDralaviaEventListener( this );
        }

        #region IDralaviaEventListener implementation

        public void OnDralaviaEvent( object aSource, int aEventId, object aEventData ) {
            if( aSource == context.boardLogic.boardGui ) {
                if( aEventId == CIRCLE_ANIMATION_DONE ) {
                    Square squareAnimated = aEventData as Square;
                    // The first listed square that matches the animated one completes the action;
                    // events for other squares are ignored.
                    foreach( Square square in m_squares ) {
                        if( square == squareAnimated ) {
                            context.boardLogic.boardGui.RemoveDralaviaEventListener( this );
                            DispatchSelfCompleted();
                            break;
                        }
                    }
                }
            }
        }

        #endregion
    }
}

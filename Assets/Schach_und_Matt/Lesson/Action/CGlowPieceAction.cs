/*
 * Switches a glow effect on or off for the pieces on given squares and completes immediately,
 * without waiting for any animation. Parse takes a single "square" or a "squares" list, reads the
 * glow flag from the "visible" attribute and reads the "clear" flag. OnExecute first removes all
 * glows when the clear flag is set.
 */
using System;
using Dralavia.Xml;
using SharpChess.Model;

namespace Schach_und_Matt.Lesson.Action {
    class CGlowPieceAction : CAction {
        private Square[] m_squares = null;
        private bool m_bGlow = true;
        private bool m_bClearInitially = true;

        public CGlowPieceAction() : base( EAction.GLOW_PIECE ) {
        }

        public CGlowPieceAction( Square[] aSquares, bool aGlow ) : this( aSquares, aGlow, true ) {
        }

        public CGlowPieceAction( Square[] aSquares, bool aGlow, bool aClearInitially ) : this() {
            m_squares = aSquares;
            m_bGlow = aGlow;
            m_bClearInitially = aClearInitially;
        }

        public override void Parse( CLessonContext aContext, XmlElement aActionElement ) {
            if( aActionElement.HasAttribute( "square" ) ) {
                m_squares = new Square[] {CSuMUtils.ParseSquare( aActionElement.GetAttribute( "square" ) )};
            }
            else if( aActionElement.HasAttribute( "squares" ) ) {
                m_squares = CSuMUtils.ParseSquares( aActionElement.GetAttribute( "squares" ) );
            }


            // The glow flag is read from the attribute named "visible", the same name the circle
            // action uses.
            if( aActionElement.HasAttribute( "visible" ) ) {
                m_bGlow = Boolean.Parse( aActionElement.GetAttribute( "visible" ) );
            }

            if( aActionElement.HasAttribute( "clear" ) ) {
                m_bClearInitially = Boolean.Parse( aActionElement.GetAttribute( "clear" ) );
            }
        }

        protected override void OnExecute() {
            CDralaviaDebug.Log( "GlowPieceAction executing." );

            if( m_bClearInitially ) {
                context.boardLogic.boardGui.ClearAllPieceGlows();
            }

            // With no squares parsed, the action still clears all glows if asked to, so it can
            // serve as a plain reset.
            if( m_squares != null ) {
                foreach( Square square in m_squares ) {
                    context.boardLogic.boardGui.SetPieceGlow( square, m_bGlow );
                }
            }

            DispatchSelfCompleted();
        }
    }
}

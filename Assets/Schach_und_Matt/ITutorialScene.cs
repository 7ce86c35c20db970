/*
 * Declares what a tutorial scene supplies: its id, a position per marker id, and hooks before and
 * after each tutorial state's action sequence.
 */
using UnityEngine;

namespace Schach_und_Matt
{
    public interface ITutorialScene
    {
        string GetTutorialSceneId();

        Vector3 GetTutorialMarkerPosition( string aMarkerId );

        void PreStartTutorialActionSequence( ETutorialState aTutorialState );

        void PostTutorialActionSequence( ETutorialState aTutorialState );
    }
}

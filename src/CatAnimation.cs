/*
 * Holds an inspector-set list pairing each cat state with a FadeController; it has no behaviour of
 * its own.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CatAnimation : MonoBehaviour {
	

    [System.Serializable]
    public class CatFrame
    {
        public ECatState state;
        public FadeController fader;
    }

    public List<CatFrame> catFrames;
    	
}

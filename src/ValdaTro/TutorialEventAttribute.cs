/*
 * Marks a UnityEvent field TutorialManager can hook to finish phases.
 */
using System;

namespace ValdaTro {
    public class TutorialEventAttribute : Attribute {
        public TutorialEventAttribute() {

        }
    }    
}

/*
 * Marks a class whose tagged events TutorialManager may hook.
 */
using System;

namespace ValdaTro {
    public class TutorialClassAttribute : Attribute {
        public TutorialClassAttribute() {

        }
    }
}

/*
 * Keeps a list of input listeners and, on an Update after a change is flagged, drops those marked
 * toRemove and sets topGroup to the highest inputGroup among listeners that can receive input.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    public abstract class BaseInputManager<T> : BaseSingleton<T> where T : BaseInputManager<T>
    {
        /// <summary>
        /// Each closed generic type has its own copy of this static flag; setting it makes the next
        /// Update rescan once.
        /// </summary>
        public static bool inputListenerChanged = false;
        public int topGroup = 0;
        protected List<BaseInputListener> inputList = new List<BaseInputListener>();

        [HideInInspector]
        public bool uiClicked = false;
        public virtual void AddInputListener(BaseInputListener l)
        {
            inputList.Add(l);
        }
        protected virtual void Update()
        {
            if (inputListenerChanged)
            {
                topGroup = 0;
                for (int i = 0; i < inputList.Count; i++)
                {
                    BaseInputListener l = inputList[i];
                    if (l.toRemove)
                    {
                        inputList.Remove(l);
                        // Remove shifts later items down one place, so stepping i back makes the
                        // loop check the item that moved into slot i.
                        i--;
                    }

                    else if (l.CanReceiveInput() && l.inputGroup > topGroup)
                    {
                        topGroup = l.inputGroup;
                    }
                }
                inputListenerChanged = false;
            }
        }


    }
}

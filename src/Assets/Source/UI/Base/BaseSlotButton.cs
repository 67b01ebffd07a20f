/*
 * Base for clickable slot buttons. On every pointer click it passes selectionData and
 * selectionDatas to the two sendSelectionData overloads, whose base bodies do nothing. Each
 * subclass overrides the overload it uses.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

namespace Assets.Source.UI.Base
{
    public class BaseSlotButton : MonoBehaviour, IPointerClickHandler
    {
        public Action clickAction;

        protected object selectionData;
        protected object[] selectionDatas;

        public virtual void initializeButton(object initData) { }
        public virtual void initializeButton(object[] initDatas) { }

        /// <summary>
        /// PROTECTED
        /// </summary>
        /// 
        protected virtual void sendSelectionData(object param) { }

        protected virtual void sendSelectionData(object[] args) { }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Both overloads run on every click; whichever one a subclass leaves alone stays a
            // no-op.
            sendSelectionData(selectionData);
            sendSelectionData(selectionDatas);
        }
    }
}

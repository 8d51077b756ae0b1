/*
 * Connects a popup prefab's text fields and two buttons to the dialog view that the alert builder
 * fills in. The prefab wires up the click handlers, so they are marked as used implicitly. Each
 * handler runs its stored action, if there is one, and then destroys the popup's game object. Both
 * a button click and Dispose end the popup's life, so a closed window cannot be shown again.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace ZalroTor.DialogPopupWindow
{
    public class DialogPopupWindow : MonoBehaviour, IDialogView
    {
        [SerializeField]
        private Text TitleText;

        [SerializeField]
        private Text MessageText;

        [SerializeField]
        private Text FirstButtonText;

        [SerializeField]
        private Text SecondButtonText;

        private Action _onFirstButtonClickDelegate;
        private Action _onSecondButtonClickDelegate;

        public Action onFirstButtonClickDelegate
        {
            // The getter is private, so callers can set the action but cannot read it back.
            private get { return _onFirstButtonClickDelegate; }
            set { _onFirstButtonClickDelegate = value; }
        }

        public Action onSecondButtonClickDelegate
        {
            private get { return _onSecondButtonClickDelegate; }
            set { _onSecondButtonClickDelegate = value; }
        }

        [UsedImplicitly]
        public void OnFirstButtonClick()
        {
            if (onFirstButtonClickDelegate != null)
            {
                onFirstButtonClickDelegate();
            }

            // The action runs before the window is destroyed, so it can open a new popup. An
            // exception thrown from the action skips the hide.
            HideWindow();
            // Clearing the field after the Destroy request still works, because Unity removes the
            // object at the end of the frame rather than at once.
            onFirstButtonClickDelegate = null;
        }

        [UsedImplicitly]
        public void OnSecondButtonClick()
        {
            if (onSecondButtonClickDelegate != null)
            {
                onSecondButtonClickDelegate();
            }

            HideWindow();
            onSecondButtonClickDelegate = null;
        }

        public void ShowWindow()
        {
            gameObject.SetActive(true);
        }

        private void HideWindow()
        {
            Dispose();
        }

        public void SetTitleText(string titleText)
        {
            TitleText.text = titleText;
        }

        public void SetMessageText(string messageText)
        {
            MessageText.text = messageText;
        }

        public void SetFirstButtonText(string buttonText)
        {
            FirstButtonText.text = buttonText;
        }

        public void SetSecondButtonText(string buttonText)
        {
            SecondButtonText.text = buttonText;
        }

        /// <summary>
        /// Destroys the whole popup object, not just this component.
        /// </summary>
        public void Dispose()
        {
            Destroy(gameObject);
        }
    }
}

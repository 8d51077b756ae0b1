/*
 * Counterpart of the two-button popup with a single button. It fills in the title, message and
 * button label of a message prefab. When the prefab's OK button calls OnOkButtonClick, it runs the
 * stored action and then destroys the popup object. Dispose closes the popup the same way but does
 * not run the action.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace ZalroTor.DialogPopupWindow
{
    public class MessagePopupWindow : MonoBehaviour, IMessageView
    {
        [SerializeField]
        private Text TitleText;

        [SerializeField]
        private Text MessageText;

        [SerializeField]
        private Text OkButtonText;

        private Action _onOkButtonClickDelegate;

        public Action onOkButtonClickDelegate
        {
            private get { return _onOkButtonClickDelegate; }
            set { _onOkButtonClickDelegate = value; }
        }

        public void Dispose()
        {
            Destroy(gameObject);
        }

        public void SetMessageText(string messageText)
        {
            MessageText.text = messageText;
        }

        public void SetOkButtonText(string buttonText)
        {
            OkButtonText.text = buttonText;
        }

        public void SetTitleText(string titleText)
        {
            TitleText.text = titleText;
        }

        public void ShowWindow()
        {
            gameObject.SetActive(true);
        }

        private void HideWindow()
        {
            Dispose();
        }

        [UsedImplicitly]
        public void OnOkButtonClick()
        {
            if (onOkButtonClickDelegate != null)
            {
                onOkButtonClickDelegate();
            }

            // Hiding destroys the object, so each window can be shown only once.
            HideWindow();
            onOkButtonClickDelegate = null;
        }
    }
}

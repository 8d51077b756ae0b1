using System;

namespace ZalroTor.DialogPopupWindow
{
    /// <summary>
    /// DialogView interface
    /// </summary>
    public interface IDialogView : IDisposable
    {
        /// <value>
        /// On first button click delegate
        /// </value>
        Action onFirstButtonClickDelegate { set; }

        /// <value>
        /// On second button click delegate
        /// </value>
        Action onSecondButtonClickDelegate { set; }

        /// <summary>
        /// Set title text to the DialogView
        /// </summary>
        /// <param name="titleText">Title text</param>
        void SetTitleText(string titleText);

        /// <summary>
        /// Set message text to the DialogView
        /// </summary>
        /// <param name="messageText">Message text</param>
        void SetMessageText(string messageText);

        /// <summary>
        /// Set first button text to the DialogView
        /// </summary>
        /// <param name="buttonText">Button text</param>
        void SetFirstButtonText(string buttonText);

        /// <summary>
        /// Set second button text to the DialogView
        /// </summary>
        /// <param name="buttonText">Button text</param>
        void SetSecondButtonText(string buttonText);

        /// <summary>
        /// Show the DialogView
        /// </summary>
        void ShowWindow();
    }
}

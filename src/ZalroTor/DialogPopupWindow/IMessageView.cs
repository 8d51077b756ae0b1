using System;

namespace ZalroTor.DialogPopupWindow
{
    /// <summary>
    /// MessageView interface
    /// </summary>
    public interface IMessageView : IDisposable
    {
        /// <value>
        /// On OK button click delegate
        /// </value>
        Action onOkButtonClickDelegate { set; }

        /// <summary>
        /// Set title text to the MessageView
        /// </summary>
        /// <param name="titleText">Title text</param>
        void SetTitleText(string titleText);

        /// <summary>
        /// Set message text to the MessageView
        /// </summary>
        /// <param name="messageText">Message text</param>
        void SetMessageText(string messageText);

        /// <summary>
        /// Set OK button text to the MessageView
        /// </summary>
        /// <param name="buttonText">Button text</param>
        void SetOkButtonText(string buttonText);

        /// <summary>
        /// Show the MessageView
        /// </summary>
        void ShowWindow();
    }
}

using System;

namespace ZalroTor.DialogPopupWindow
{

    /// <summary>
    /// Alert message builder interface
    /// </summary>
    public interface IAlertMessageBuilder
    {

        /// <summary>
        /// Sets the title.
        /// </summary>
        /// <returns>The <see cref="ZalroTor.DialogPopupWindow.IAlertMessageBuilder">IAlertMessageBuilder</see>.</returns>
        /// <param name="title">Title.</param>
        IAlertMessageBuilder Title(string title);

        /// <summary>
        /// Sets the message.
        /// </summary>
        /// <returns>The <see cref="ZalroTor.DialogPopupWindow.IAlertMessageBuilder">IAlertMessageBuilder</see>.</returns>
        /// <param name="message">Message.</param>
        IAlertMessageBuilder Message(string message);


        /// <summary>
        /// Button the specified name and action.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="action">Action.</param>
        IAlertMessageBuilder Button(string name, Action action);

        /// <summary>
        /// Show message window with parameters 
        /// </summary>
        IDisposable Show ();

    }

}
